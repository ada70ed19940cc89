/*
 * Lets the user pick one of three hyperbolic abutment soil models (type 0 behind the sand button,
 * 1 behind clay, 2 user-defined), view its five coefficients, and see the ultimate force, K50 and
 * ymax that msbDoc computes from them, together with the curve constants C and D. The window
 * copies every value from bridgeAbutments when it loads. While the user switches types, it keeps
 * each type's results in that type's own fields, and it writes them all back only when OK passes
 * validation. CalculateHyperbolicCurve is the hub: loading, every radio click, Recalculate and OK
 * for the user type all go through it. SHFDAbutmentModelData holds the displayed values as strings
 * for data binding.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;


namespace DormeRex
{
	/// <summary>
	/// Interaction logic for SHFDAbutmentModel.xaml
	/// </summary>
	public partial class SHFDAbutmentModel : Window
	{
		/// <summary>
		/// Source and destination for all values; the caller must assign it before the window
		/// loads, since Window_Loaded reads from it and UItoData writes to it.
		/// </summary>
		public BridgeAbutments bridgeAbutments;

		/// <summary>
		/// Bound as DataContext; the coefficient and result strings shown in the form live here,
		/// not in the double fields.
		/// </summary>
		private readonly SHFDAbutmentModelData sHFDAbutmentModelData;

		/// <summary>
		/// False until Window_Loaded finishes, so the first CalculateHyperbolicCurve skips the
		/// text-box validation and its message box.
		/// </summary>
		bool m_blLoaded = false;

		/// <summary>
		/// Coefficients for type 0; these initializers are replaced from bridgeAbutments in
		/// Window_Loaded.
		/// </summary>
		public double m_dbSHFD_HSR_beta = 11.0;
		public double m_dbSHFD_HSR_xee = 1.8;
		public double m_dbSHFD_HSR_psi = 11.0;
		public double m_dbSHFD_HSR_mu = 40.0;
		public double m_dbSHFD_HSR_kappa = 0.04;

		public double m_dbSHFD_HWY_beta = 5.5;
		public double m_dbSHFD_HWY_xee = 2.37;
		public double m_dbSHFD_HWY_psi = 5.5;
		public double m_dbSHFD_HWY_mu = 20.0;
		public double m_dbSHFD_HWY_kappa = 0.05;

		/// <summary>
		/// User-defined coefficients (type 2), refreshed from the form by TryReadUserCoefficients.
		/// </summary>
		public double m_dbSHFD_User_beta = 11.0;
		public double m_dbSHFD_User_xee = 1.8;
		public double m_dbSHFD_User_psi = 11.0;
		public double m_dbSHFD_User_mu = 40.0;
		public double m_dbSHFD_User_kappa = 0.04;

		public double m_dbDeckDepth = 0;
		public double m_dbDeckWidth = 0;
		/// <summary>
		/// Selected model, 0, 1 or 2; the else branches treat any other value as the user-defined
		/// type.
		/// </summary>
		public int m_intSHFDModelType = 0;

		/// <summary>
		/// Last computed ultimate force, K50 and ymax for each model type, kept so each type's
		/// results survive switching and reach bridgeAbutments through UItoData.
		/// </summary>
		public double m_dbHSRFult;
		public double m_dbHSRK50;
		public double m_dbHSRymax;
		public double m_dbHWYFult;
		public double m_dbHWYK50;
		public double m_dbHWYymax;
		public double m_dbUserFult;
		public double m_dbUserK50;
		public double m_dbUserymax;

		/// <summary>
		/// Results for the type now shown; CalculateHyperbolicCurve overwrites them through ref
		/// arguments, and the radio handlers copy them into the previous type's slots before
		/// switching.
		/// </summary>
		private double m_dbModelFult;
		private double m_dbModelK50;
		private double m_dbModelymax;
		public double m_dbModelWallHeight;
		/// <summary>
		/// Constants of F = C·y/(1 + D·y), derived from the three results and used by both curve
		/// viewers.
		/// </summary>
		private double m_dbModelConstantC;
		private double m_dbModelConstantD;

		/// <summary>
		/// Only scales the curve in BtnViewForceDisplacementCurve_Click.
		/// </summary>
		private double m_dbBackwallWidth;

		public DormeRexDoc msbDoc;

		/// <summary>
		/// Fills the bound data with placeholder strings before binding; Window_Loaded replaces all
		/// eight from bridgeAbutments.
		/// </summary>
		public SHFDAbutmentModel()
		{
			this.InitializeComponent();

			this.sHFDAbutmentModelData = new SHFDAbutmentModelData();
			this.sHFDAbutmentModelData.Beta = "11.0";
			this.sHFDAbutmentModelData.Xee = "1.8";
			this.sHFDAbutmentModelData.Psi = "11.0";
			this.sHFDAbutmentModelData.Mu = "40.0";
			this.sHFDAbutmentModelData.Kappa = "0.04";
			this.sHFDAbutmentModelData.Ymax = "3.6";
			this.sHFDAbutmentModelData.K50 = "50";
			this.sHFDAbutmentModelData.MaxPassivePressure = "5.5";
			this.DataContext = sHFDAbutmentModelData;
		}

		private void btnOK_Click(object sender, RoutedEventArgs e)
		{
			// Commits only when every bound string is non-null, the three result boxes parse as
			// numbers and, for the user type, all five coefficients parse; the short-circuit calls
			// TryReadUserCoefficients only for type 2.
			if (this.sHFDAbutmentModelData.Valid && CheckValid() == true && (m_intSHFDModelType != 2 || TryReadUserCoefficients()))
			{
				// User coefficients may have been edited since the last calculation, so they are
				// recomputed here; types 0 and 1 already hold results from the last
				// CalculateHyperbolicCurve.
				if (m_intSHFDModelType == 2)
				{
					CalculateHyperbolicCurve();
				}

				// Copies the coefficients and results of all three types, not just the selected
				// one.
				UItoData();

				// done
				this.Close();
			}
			else
			{
				MessageBox.Show("Invalid input! Please correct your input and try again.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
			}
		}

		/// <summary>
		/// Closes without calling UItoData, so bridgeAbutments keeps its earlier values and any
		/// edits are lost with the window.
		/// </summary>
		private void btnCancel_Click(object sender, RoutedEventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Checks only that the Ymax, K50 and max passive pressure text boxes convert to double;
		/// the parsed values are discarded and no range is checked, so zero or negative numbers
		/// pass.
		/// </summary>
		private bool CheckValid()
		{
			try
			{
				double m_dbY;

				m_dbY = Convert.ToDouble(txtYmax.Text);
			}
			catch (Exception)
			{
				return false;
			}

			try
			{
				double m_dbK50;

				m_dbK50 = Convert.ToDouble(txtK50.Text);
			}
			catch (Exception)
			{
				return false;
			}

			try
			{
				double m_dbP;

				m_dbP = Convert.ToDouble(txtMaxPassivePressure.Text);
			}
			catch (Exception )
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Parses all five bound coefficient strings; the user fields change only if every one
		/// parses, so a single bad entry leaves all five unchanged.
		/// </summary>
		private bool TryReadUserCoefficients()
		{
			double dbBeta, dbXee, dbPsi, dbMu, dbKappa;
			if (!double.TryParse(sHFDAbutmentModelData.Beta, out dbBeta)
				|| !double.TryParse(sHFDAbutmentModelData.Xee, out dbXee)
				|| !double.TryParse(sHFDAbutmentModelData.Psi, out dbPsi)
				|| !double.TryParse(sHFDAbutmentModelData.Mu, out dbMu)
				|| !double.TryParse(sHFDAbutmentModelData.Kappa, out dbKappa))
			{
				return false;
			}

			m_dbSHFD_User_beta = dbBeta;
			m_dbSHFD_User_xee = dbXee;
			m_dbSHFD_User_psi = dbPsi;
			m_dbSHFD_User_mu = dbMu;
			m_dbSHFD_User_kappa = dbKappa;
			return true;
		}

		/// <summary>
		/// Wall height, backwall width and deck dimensions are read in Window_Loaded but are not
		/// written back here.
		/// </summary>
		private void UItoData()
		{
			bridgeAbutments.m_intSHFDModelType = m_intSHFDModelType;
			bridgeAbutments.m_dbSHFD_HSR_beta = m_dbSHFD_HSR_beta;
			bridgeAbutments.m_dbSHFD_HSR_xee = m_dbSHFD_HSR_xee;
			bridgeAbutments.m_dbSHFD_HSR_psi = m_dbSHFD_HSR_psi;
			bridgeAbutments.m_dbSHFD_HSR_mu = m_dbSHFD_HSR_mu;
			bridgeAbutments.m_dbSHFD_HSR_kappa = m_dbSHFD_HSR_kappa;
			bridgeAbutments.m_dbHSRFult = m_dbHSRFult;
			bridgeAbutments.m_dbHSRK50 = m_dbHSRK50;
			bridgeAbutments.m_dbHSRymax = m_dbHSRymax;

			bridgeAbutments.m_dbSHFD_HWY_beta = m_dbSHFD_HWY_beta;
			bridgeAbutments.m_dbSHFD_HWY_xee = m_dbSHFD_HWY_xee;
			bridgeAbutments.m_dbSHFD_HWY_psi = m_dbSHFD_HWY_psi;
			bridgeAbutments.m_dbSHFD_HWY_mu = m_dbSHFD_HWY_mu;
			bridgeAbutments.m_dbSHFD_HWY_kappa = m_dbSHFD_HWY_kappa;
			bridgeAbutments.m_dbHWYFult = m_dbHWYFult;
			bridgeAbutments.m_dbHWYK50 = m_dbHWYK50;
			bridgeAbutments.m_dbHWYymax = m_dbHWYymax;

			bridgeAbutments.m_dbSHFD_User_beta = m_dbSHFD_User_beta;
			bridgeAbutments.m_dbSHFD_User_xee = m_dbSHFD_User_xee;
			bridgeAbutments.m_dbSHFD_User_psi = m_dbSHFD_User_psi;
			bridgeAbutments.m_dbSHFD_User_mu = m_dbSHFD_User_mu;
			bridgeAbutments.m_dbSHFD_User_kappa = m_dbSHFD_User_kappa;
			bridgeAbutments.m_dbUserFult = m_dbUserFult;
			bridgeAbutments.m_dbUserK50 = m_dbUserK50;
			bridgeAbutments.m_dbUserymax = m_dbUserymax;
		}

		/// <summary>
		/// Runs once the window is shown; everything here starts from bridgeAbutments, so it must
		/// already be set.
		/// </summary>
		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			msbDoc = bridgeAbutments.msbDoc;
			// A locked model can still be viewed, but with OK disabled nothing can be committed.
			btnOK.IsEnabled = !msbDoc.m_blModelLocked;

			m_dbModelWallHeight = bridgeAbutments.m_dbHyperbolicGapAbutModelWallHeight;
			m_dbBackwallWidth = bridgeAbutments.m_dbHyperbolicGapAbutModelWallWidth;

			m_intSHFDModelType = bridgeAbutments.m_intHyperbolicGapAbutModelSoilType;

			m_dbDeckDepth = bridgeAbutments.m_dbDeckDepth;
			m_dbDeckWidth = bridgeAbutments.m_dbDeckWidth;

			m_intSHFDModelType = bridgeAbutments.m_intSHFDModelType;
			m_dbSHFD_HSR_beta = bridgeAbutments.m_dbSHFD_HSR_beta;
			m_dbSHFD_HSR_xee = bridgeAbutments.m_dbSHFD_HSR_xee;
			m_dbSHFD_HSR_psi = bridgeAbutments.m_dbSHFD_HSR_psi;
			m_dbSHFD_HSR_mu = bridgeAbutments.m_dbSHFD_HSR_mu;
			m_dbSHFD_HSR_kappa = bridgeAbutments.m_dbSHFD_HSR_kappa;
			m_dbHSRFult = bridgeAbutments.m_dbHSRFult;
			m_dbHSRK50 = bridgeAbutments.m_dbHSRK50;
			m_dbHSRymax = bridgeAbutments.m_dbHSRymax;
			m_dbSHFD_HWY_beta = bridgeAbutments.m_dbSHFD_HWY_beta;
			m_dbSHFD_HWY_xee = bridgeAbutments.m_dbSHFD_HWY_xee;
			m_dbSHFD_HWY_psi = bridgeAbutments.m_dbSHFD_HWY_psi;
			m_dbSHFD_HWY_mu = bridgeAbutments.m_dbSHFD_HWY_mu;
			m_dbSHFD_HWY_kappa = bridgeAbutments.m_dbSHFD_HWY_kappa;
			m_dbHWYFult = bridgeAbutments.m_dbHWYFult;
			m_dbHWYK50 = bridgeAbutments.m_dbHWYK50;
			m_dbHWYymax = bridgeAbutments.m_dbHWYymax;
			m_dbSHFD_User_beta = bridgeAbutments.m_dbSHFD_User_beta;
			m_dbSHFD_User_xee = bridgeAbutments.m_dbSHFD_User_xee;
			m_dbSHFD_User_psi = bridgeAbutments.m_dbSHFD_User_psi;
			m_dbSHFD_User_mu = bridgeAbutments.m_dbSHFD_User_mu;
			m_dbSHFD_User_kappa = bridgeAbutments.m_dbSHFD_User_kappa;
			m_dbUserFult = bridgeAbutments.m_dbUserFult;
			m_dbUserK50 = bridgeAbutments.m_dbUserK50;
			m_dbUserymax = bridgeAbutments.m_dbUserymax;

			// Only the user-defined type lets the coefficient group be edited; types 0 and 1 show
			// their stored coefficients read-only.
			grpSHFDCoefficients.IsEnabled = (m_intSHFDModelType == 2) ? true : false;
			if (m_intSHFDModelType == 0)
			{
				rbtSand.IsChecked = true;
			}
			else if (m_intSHFDModelType == 1)
			{
				rbtClay.IsChecked = true;
			}
			else if (m_intSHFDModelType == 2)
			{
				rbtUserDefined.IsChecked = true;
			}

			// Loads the selected type's stored results and coefficients into the model fields and
			// bound strings, so the first calculation starts from them.
			if (m_intSHFDModelType == 0)
			{
				m_dbModelymax = m_dbHSRymax;
				m_dbModelK50 = m_dbHSRK50;
				m_dbModelFult = m_dbHSRFult;
				sHFDAbutmentModelData.Beta = m_dbSHFD_HSR_beta.ToString();
				sHFDAbutmentModelData.Xee = m_dbSHFD_HSR_xee.ToString();
				sHFDAbutmentModelData.Psi = m_dbSHFD_HSR_psi.ToString();
				sHFDAbutmentModelData.Mu = m_dbSHFD_HSR_mu.ToString();
				sHFDAbutmentModelData.Kappa = m_dbSHFD_HSR_kappa.ToString();
			}
			else if (m_intSHFDModelType == 1)
			{
				m_dbModelymax = m_dbHWYymax;
				m_dbModelK50 = m_dbHWYK50;
				m_dbModelFult = m_dbHWYFult;
				sHFDAbutmentModelData.Beta = m_dbSHFD_HWY_beta.ToString();
				sHFDAbutmentModelData.Xee = m_dbSHFD_HWY_xee.ToString();
				sHFDAbutmentModelData.Psi = m_dbSHFD_HWY_psi.ToString();
				sHFDAbutmentModelData.Mu = m_dbSHFD_HWY_mu.ToString();
				sHFDAbutmentModelData.Kappa = m_dbSHFD_HWY_kappa.ToString();
			}
			else
			{
				m_dbModelymax = m_dbUserymax;
				m_dbModelK50 = m_dbUserK50;
				m_dbModelFult = m_dbUserFult;
				sHFDAbutmentModelData.Beta = m_dbSHFD_User_beta.ToString();
				sHFDAbutmentModelData.Xee = m_dbSHFD_User_xee.ToString();
				sHFDAbutmentModelData.Psi = m_dbSHFD_User_psi.ToString();
				sHFDAbutmentModelData.Mu = m_dbSHFD_User_mu.ToString();
				sHFDAbutmentModelData.Kappa = m_dbSHFD_User_kappa.ToString();
			}

			sHFDAbutmentModelData.Ymax = m_dbModelymax.ToString();
			sHFDAbutmentModelData.K50 = m_dbModelK50.ToString();
			sHFDAbutmentModelData.MaxPassivePressure = m_dbModelFult.ToString();

			// Recomputes at once, so the shown results come from the current coefficients and wall
			// height rather than from the stored values.
			CalculateHyperbolicCurve();

			string strDisp = "";
			string strF = "";
			string strForceDisp = "";
			string strConstantD = "";
			// Unit 0 selects metric labels and any other value imperial; C shares the K50 label
			// since both are force per displacement per width.
			if (msbDoc.m_intUnit == 0)
			{
				strDisp = "[m]";
				strF = "[kN/m/m]";
				strForceDisp = "[kN/m]";
				strConstantD = "[1/m]";
			}
			else
			{
				strDisp = "[in]";
				strF = "[kip/in/ft]";
				strForceDisp = "[kip/ft]";
				strConstantD = "[1/in]";
			}

			lblYmaxUnit.Content = strDisp;
			lblK50Unit.Content = strF;
			lblMaxPassivePressureUnit.Content = strForceDisp;
			lblConstantCUnit.Content = strF;
			lblConstantDUnit.Content = strConstantD;


			// From here on CalculateHyperbolicCurve validates the result boxes and warns on
			// failure.
			m_blLoaded = true;
		}

		/// <summary>
		/// Shows the type 0 coefficients, files the previous type's current results under that
		/// type, then recomputes for type 0.
		/// </summary>
		private void rbtSand_Click(object sender, RoutedEventArgs e)
		{
			// Remembered so the results still in the model fields can be filed under the type
			// being left.
			int m_intSHFDModelTypeLast = m_intSHFDModelType;

			sHFDAbutmentModelData.Beta = m_dbSHFD_HSR_beta.ToString();
			sHFDAbutmentModelData.Xee = m_dbSHFD_HSR_xee.ToString();
			sHFDAbutmentModelData.Psi = m_dbSHFD_HSR_psi.ToString();
			sHFDAbutmentModelData.Mu = m_dbSHFD_HSR_mu.ToString();
			sHFDAbutmentModelData.Kappa = m_dbSHFD_HSR_kappa.ToString();
			grpSHFDCoefficients.IsEnabled = false;

			m_intSHFDModelType = 0;

			// Clicking the already selected button skips the save, since CalculateHyperbolicCurve
			// stores the new results under the same type anyway.
			if (m_intSHFDModelTypeLast != m_intSHFDModelType)
			{
				if (m_intSHFDModelTypeLast == 0)
				{
					m_dbHSRymax = m_dbModelymax;
					m_dbHSRK50 = m_dbModelK50;
					m_dbHSRFult = m_dbModelFult;
				}
				else if (m_intSHFDModelTypeLast == 1)
				{
					m_dbHWYymax = m_dbModelymax;
					m_dbHWYK50 = m_dbModelK50;
					m_dbHWYFult = m_dbModelFult;
				}
				else
				{
					m_dbUserymax = m_dbModelymax;
					m_dbUserK50 = m_dbModelK50;
					m_dbUserFult = m_dbModelFult;
				}
			}

			CalculateHyperbolicCurve();
		}

		/// <summary>
		/// Same steps as rbtSand_Click, for type 1.
		/// </summary>
		private void rbtClay_Click(object sender, RoutedEventArgs e)
		{
			int m_intSHFDModelTypeLast = m_intSHFDModelType;

			sHFDAbutmentModelData.Beta = m_dbSHFD_HWY_beta.ToString();
			sHFDAbutmentModelData.Xee = m_dbSHFD_HWY_xee.ToString();
			sHFDAbutmentModelData.Psi = m_dbSHFD_HWY_psi.ToString();
			sHFDAbutmentModelData.Mu = m_dbSHFD_HWY_mu.ToString();
			sHFDAbutmentModelData.Kappa = m_dbSHFD_HWY_kappa.ToString();
			grpSHFDCoefficients.IsEnabled = false;

			m_intSHFDModelType = 1;

			if (m_intSHFDModelTypeLast != m_intSHFDModelType)
			{
				if (m_intSHFDModelTypeLast == 0)
				{
					m_dbHSRymax = m_dbModelymax;
					m_dbHSRK50 = m_dbModelK50;
					m_dbHSRFult = m_dbModelFult;
				}
				else if (m_intSHFDModelTypeLast == 1)
				{
					m_dbHWYymax = m_dbModelymax;
					m_dbHWYK50 = m_dbModelK50;
					m_dbHWYFult = m_dbModelFult;
				}
				else
				{
					m_dbUserymax = m_dbModelymax;
					m_dbUserK50 = m_dbModelK50;
					m_dbUserFult = m_dbModelFult;
				}
			}

			CalculateHyperbolicCurve();
		}

		/// <summary>
		/// Unlike the other two buttons, the user coefficients are reloaded into the form only when
		/// switching from another type, so clicking it again keeps unsaved edits in the boxes.
		/// </summary>
		private void rbtUserDefined_Click(object sender, RoutedEventArgs e)
		{
			int m_intSHFDModelTypeLast = m_intSHFDModelType;

			grpSHFDCoefficients.IsEnabled = true;

			m_intSHFDModelType = 2;

			if (m_intSHFDModelTypeLast != m_intSHFDModelType)
			{
				sHFDAbutmentModelData.Beta = m_dbSHFD_User_beta.ToString();
				sHFDAbutmentModelData.Xee = m_dbSHFD_User_xee.ToString();
				sHFDAbutmentModelData.Psi = m_dbSHFD_User_psi.ToString();
				sHFDAbutmentModelData.Mu = m_dbSHFD_User_mu.ToString();
				sHFDAbutmentModelData.Kappa = m_dbSHFD_User_kappa.ToString();

				if (m_intSHFDModelTypeLast == 0)
				{
					m_dbHSRymax = m_dbModelymax;
					m_dbHSRK50 = m_dbModelK50;
					m_dbHSRFult = m_dbModelFult;
				}
				else if (m_intSHFDModelTypeLast == 1)
				{
					m_dbHWYymax = m_dbModelymax;
					m_dbHWYK50 = m_dbModelK50;
					m_dbHWYFult = m_dbModelFult;
				}
				else
				{
					m_dbUserymax = m_dbModelymax;
					m_dbUserK50 = m_dbModelK50;
					m_dbUserFult = m_dbModelFult;
				}
			}

			CalculateHyperbolicCurve();
		}

		/// <summary>
		/// Lets the user type pick up edited coefficients; for types 0 and 1 it repeats the
		/// calculation with the stored coefficients.
		/// </summary>
		private void btnRecaculate_Click(object sender, RoutedEventArgs e)
		{
			CalculateHyperbolicCurve();
		}

		private void btnViewHFDModel_Click(object sender, RoutedEventArgs e)
		{
			// UseShellExecute opens the HTML file with the system's default handler instead of
			// trying to run it as a program.
			Process.Start(new ProcessStartInfo(msbDoc.m_appParentPath + "\\Help\\hfdmodel.html") { UseShellExecute = true });
		}

		private void btnViewHFDParameters_Click(object sender, RoutedEventArgs e)
		{
			Process.Start(new ProcessStartInfo(msbDoc.m_appParentPath + "\\Help\\hfdparameters.html") { UseShellExecute = true });
		}

		/// <summary>
		/// Reads the selected type's coefficients, has msbDoc compute ultimate force, K50 and ymax
		/// for the wall height, rounds and shows them, files them under the type, and derives C and
		/// D.
		/// </summary>
		private void CalculateHyperbolicCurve()
		{
			double dbWallHeight = m_dbModelWallHeight;
			double dbSHFD_beta = 0.0, dbSHFD_xee = 0.0, dbSHFD_psi = 0.0, dbSHFD_mu = 0.0, dbSHFD_kappa = 0.0;

			// Types 0 and 1 read the bound strings, which Window_Loaded and the radio handlers
			// filled from the stored doubles with ToString.
			if (m_intSHFDModelType == 0)
			{
				dbSHFD_beta = Convert.ToDouble(sHFDAbutmentModelData.Beta);
				dbSHFD_xee = Convert.ToDouble(sHFDAbutmentModelData.Xee);
				dbSHFD_psi = Convert.ToDouble(sHFDAbutmentModelData.Psi);
				dbSHFD_mu = Convert.ToDouble(sHFDAbutmentModelData.Mu);
				dbSHFD_kappa = Convert.ToDouble(sHFDAbutmentModelData.Kappa);
			}
			else if (m_intSHFDModelType == 1)
			{
				dbSHFD_beta = Convert.ToDouble(sHFDAbutmentModelData.Beta);
				dbSHFD_xee = Convert.ToDouble(sHFDAbutmentModelData.Xee);
				dbSHFD_psi = Convert.ToDouble(sHFDAbutmentModelData.Psi);
				dbSHFD_mu = Convert.ToDouble(sHFDAbutmentModelData.Mu);
				dbSHFD_kappa = Convert.ToDouble(sHFDAbutmentModelData.Kappa);
			}
			else
			{
				// A user coefficient that fails to parse stops here with a warning, leaving the
				// model results, constants and per-type slots unchanged.
				if (!TryReadUserCoefficients())
				{
					MessageBox.Show("Invalid input! Please correct your input and try again.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
					return;
				}

				dbSHFD_beta = m_dbSHFD_User_beta;
				dbSHFD_xee = m_dbSHFD_User_xee;
				dbSHFD_psi = m_dbSHFD_User_psi;
				dbSHFD_mu = m_dbSHFD_User_mu;
				dbSHFD_kappa = m_dbSHFD_User_kappa;
			}

			// The three results come back through ref, overwriting the model fields.
			msbDoc.CalculateSHFDModel(dbWallHeight, dbSHFD_beta, dbSHFD_xee, dbSHFD_psi, dbSHFD_mu, dbSHFD_kappa,
				ref m_dbModelFult, ref m_dbModelK50, ref m_dbModelymax);

			// Rounded to six decimals before display, so the stored results match the strings
			// shown.
			m_dbModelFult = Math.Round(m_dbModelFult, 6);
			m_dbModelK50 = Math.Round(m_dbModelK50, 6);
			m_dbModelymax = Math.Round(m_dbModelymax, 6);

			sHFDAbutmentModelData.MaxPassivePressure = m_dbModelFult.ToString();
			sHFDAbutmentModelData.K50 = m_dbModelK50.ToString();
			sHFDAbutmentModelData.Ymax = m_dbModelymax.ToString();

			// After loading, a failure here returns once the results are displayed but before they
			// are stored for the type and before C and D are updated.
			if (m_blLoaded == true)
			{
				if (this.sHFDAbutmentModelData.Valid && CheckValid() == true)
				{
				}
				else
				{
					MessageBox.Show("Invalid input! Please correct your input and try again.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
					return;
				}
			}

			// Files the new results under the selected type, which is what UItoData later copies.
			if (m_intSHFDModelType == 0)
			{
				m_dbHSRymax = m_dbModelymax;
				m_dbHSRK50 = m_dbModelK50;
				m_dbHSRFult = m_dbModelFult;
			}
			else if (m_intSHFDModelType == 1)
			{
				m_dbHWYymax = m_dbModelymax;
				m_dbHWYK50 = m_dbModelK50;
				m_dbHWYFult = m_dbModelFult;
			}
			else
			{
				m_dbUserymax = m_dbModelymax;
				m_dbUserK50 = m_dbModelK50;
				m_dbUserFult = m_dbModelFult;
			}

			double m_dbK50 = m_dbModelK50;
			double m_dbFult = m_dbModelFult;
			double m_dbYmax = m_dbModelymax;

			// With C = 2·K50 − Fult/ymax and D = 2·(K50/Fult − 1/ymax), the curve F = C·y/(1 +
			// D·y) passes through Fult at y = ymax and has secant stiffness K50 at F = Fult/2.
			// Example: Fult 5.5, K50 50, ymax 3.6 give C ≈ 98.472222 and D ≈ 17.626263, and at y =
			// 3.6, F = 354.5/64.454545 = 5.5.
			m_dbModelConstantC = 2.0 * m_dbK50 - m_dbFult / m_dbYmax;
			m_dbModelConstantD = 2.0 * (m_dbK50 / m_dbFult - 1.0 / m_dbYmax);

			m_dbModelConstantC = Math.Round(m_dbModelConstantC, 6);
			m_dbModelConstantD = Math.Round(m_dbModelConstantD, 6);

			txtConstantC.Text = m_dbModelConstantC.ToString();
			txtConstantD.Text = m_dbModelConstantD.ToString();
		}

		/// <summary>
		/// Samples the per-width curve at 200 evenly spaced displacements from ymax/200 up to ymax,
		/// leaving out y = 0, and passes them to ViewCurve as interleaved y, F pairs.
		/// </summary>
		private void BtnViewCurve_Click(object sender, RoutedEventArgs e)
		{
			int i;

			int intCount = 200;
			double[] arDoubleAll = new double[intCount * 2];
			for (i = 0; i < intCount; i++)
			{
				// Example: with ymax 3.6, i = 0 gives y = 0.018 and i = 199 gives y = 3.6, where F
				// equals Fult.
				double newY = m_dbModelymax * (i + 1) / intCount;
				double newF = m_dbModelConstantC * newY / (1.0 + m_dbModelConstantD * newY);

				// Even indices hold displacement and odd indices force, so 200 points fill 400
				// entries.
				arDoubleAll[i * 2 + 0] = newY;
				arDoubleAll[i * 2 + 1] = newF;
			}

			ViewCurve m_dlg = new ViewCurve();
			m_dlg.msbDoc = msbDoc;
			m_dlg.Owner = this;

			m_dlg.m_strTitle = "Hyperbolic Force-displacement Curve";
			string strDisp = (msbDoc.m_intUnit == 1) ? "in" : "m";
			m_dlg.m_strXTitle = "y (" + strDisp + ")";
			string strF = (msbDoc.m_intUnit == 1) ? "kip/ft" : "kN/m";
			m_dlg.m_strYTitle = "F (" + strF + ")";

			m_dlg.m_dbData = arDoubleAll;
			m_dlg.ShowDialog();
		}

		/// <summary>
		/// Same samples as BtnViewCurve_Click, but each force is multiplied by the backwall width
		/// to give total force, so the axis label drops the per-length unit.
		/// </summary>
		private void BtnViewForceDisplacementCurve_Click(object sender, RoutedEventArgs e)
		{
			int i;

			int intCount = 200;
			double[] arDoubleAll = new double[intCount * 2];
			for (i = 0; i < intCount; i++)
			{
				double newY = m_dbModelymax * (i + 1) / intCount;
				double newF = m_dbModelConstantC * newY / (1.0 + m_dbModelConstantD * newY) * m_dbBackwallWidth;

				arDoubleAll[i * 2 + 0] = newY;
				arDoubleAll[i * 2 + 1] = newF;
			}

			ViewCurve m_dlg = new ViewCurve();
			m_dlg.msbDoc = msbDoc;
			m_dlg.Owner = this;

			m_dlg.m_strTitle = "Hyperbolic Force-displacement Curve";
			string strDisp = (msbDoc.m_intUnit == 1) ? "in" : "m";
			m_dlg.m_strXTitle = "y (" + strDisp + ")";
			string strF = (msbDoc.m_intUnit == 1) ? "kip" : "kN";
			m_dlg.m_strYTitle = "F (" + strF + ")";

			m_dlg.m_dbData = arDoubleAll;
			m_dlg.ShowDialog();
		}
	}

	/// <summary>
	/// Bindable string holder for the form; each setter raises PropertyChanged with its own
	/// property name, so bound controls refresh when code assigns a value.
	/// </summary>
	public class SHFDAbutmentModelData : System.ComponentModel.INotifyPropertyChanged
	{
		private string m_strBeta;
		private string m_strXee;
		private string m_strPsi;
		private string m_strMu;
		private string m_strKappa;
		private string m_strYmax;
		private string m_strK50;
		private string m_strMaxPassivePressure;

		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		public string Beta
		{
			get { return m_strBeta; }
			set { m_strBeta = value; OnPropertyChanged("Beta"); }
		}

		public string Xee
		{
			get { return m_strXee; }
			set { m_strXee = value; OnPropertyChanged("Xee"); }
		}

		public string Psi
		{
			get { return m_strPsi; }
			set { m_strPsi = value; OnPropertyChanged("Psi"); }
		}

		public string Mu
		{
			get { return m_strMu; }
			set { m_strMu = value; OnPropertyChanged("Mu"); }
		}

		public string Kappa
		{
			get { return m_strKappa; }
			set { m_strKappa = value; OnPropertyChanged("Kappa"); }
		}

		public string Ymax
		{
			get { return m_strYmax; }
			set { m_strYmax = value; OnPropertyChanged("Ymax"); }
		}

		public string K50
		{
			get { return m_strK50; }
			set { m_strK50 = value; OnPropertyChanged("K50"); }
		}

		public string MaxPassivePressure
		{
			get { return m_strMaxPassivePressure; }
			set { m_strMaxPassivePressure = value; OnPropertyChanged("MaxPassivePressure"); }
		}

		/// <summary>
		/// True when all eight strings are non-null; it does not check that they parse, which
		/// CheckValid and TryReadUserCoefficients do.
		/// </summary>
		public bool Valid
		{
			get
			{
				return (m_strBeta != null)
					&& (m_strXee != null)
					&& (m_strPsi != null)
					&& (m_strMu != null)
					&& (m_strKappa != null)
					&& (m_strYmax != null)
					&& (m_strK50 != null)
					&& (m_strMaxPassivePressure != null);
			}
		}

		/// <summary>
		/// Copies the handler to a local before the null check, so a subscriber removed between the
		/// check and the call cannot cause a null invocation.
		/// </summary>
		private void OnPropertyChanged(string propertyName)
		{
			System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null)
				handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
		}
	}
}
