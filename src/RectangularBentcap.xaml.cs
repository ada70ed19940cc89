/*
 * Edits the width and height of a solid rectangular bent cap and derives its area, both moments of
 * inertia, torsion constant and weight per unit length from them. The window binds a
 * RectangularBentcapData object whose Width and Height setters rerun Compute, so every typed
 * dimension refreshes the derived strings through PropertyChanged. The caller must set msbDoc,
 * bridgeBentCaps and bridgeBentcapData before the window loads, because Window_Loaded reads all
 * three. On OK the validated strings are copied into bridgeBentcapData, the two dimensions are
 * parsed into bridgeBentCaps, and the document is flagged as modified.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace DormeRex
{
	/// <summary>
	/// Interaction logic for RectangularBentcap.xaml
	/// </summary>
	public partial class RectangularBentcap : Window
	{
		public BridgeBentCaps bridgeBentCaps;
		public BridgeBentcapData bridgeBentcapData;
		private double m_dbCrossSectionArea;
		private double m_dbIhori;

		private double m_dbIvert;
		private double m_dbShearModulus;
		private double m_dbTorsionConstant;
		private double m_dbUnitWeight;

		private double m_dbWeightPerUnitLength;
		private double m_dbYoungsModulus;
		public DormeRexDoc msbDoc;
		public DormeRexMainWindow dormerex;
		public RectangularBentcapData rectangularBentcapData;

		public RectangularBentcap()
		{
			InitializeComponent();

			// Setting Width does nothing in Compute while Height is still null. Setting Height
			// then computes 6 × 4 with a unit weight of 0, so the weight comes out as "0". The
			// explicit values below replace everything Compute wrote.
			rectangularBentcapData = new RectangularBentcapData();
			rectangularBentcapData.Width = "6.0";
			rectangularBentcapData.Height = "4.0";

			rectangularBentcapData.CrossSectionArea = "24";
			rectangularBentcapData.HoriMomentOfInertia = "32";
			rectangularBentcapData.VertMomentOfInertia = "72";
			rectangularBentcapData.TorsionConstant = "75";
			rectangularBentcapData.WeightPerUnitLength = "3.6";

			DataContext = rectangularBentcapData;
		}

		private void btnOK_Click(object sender, RoutedEventArgs e)
		{
			// Valid only rejects null strings, so the two parse checks on the text boxes are what
			// catch non-numeric dimensions. The derived fields are not parsed here.
			if (!(rectangularBentcapData.Valid && CheckValid()))
			{
				MessageBox.Show("Invalid input! Please correct your input and try again.",
					"DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
				return;
			}

			UItoData();

			msbDoc.m_blIsModified = true;

			// Setting DialogResult tells a ShowDialog caller that the edit was accepted.
			DialogResult = true;
			Close();
		}

		private void btnCancel_Click(object sender, RoutedEventArgs e)
		{
			Close();
		}

		private bool CheckValid()
		{
			try
			{
				Convert.ToDouble(txtWidth.Text);
			}
			catch (Exception)
			{
				return false;
			}

			try
			{
				Convert.ToDouble(txtHeight.Text);
			}
			catch (Exception)
			{
				return false;
			}

			return true;
		}

		private void UItoData()
		{
			// The derived values are copied as strings, exactly as shown in the form, including
			// any edits the user made after Compute ran.
			bridgeBentcapData.CrossSectionArea = rectangularBentcapData.CrossSectionArea;
			bridgeBentcapData.HoriMomentOfInertia = rectangularBentcapData.HoriMomentOfInertia;
			bridgeBentcapData.VertMomentOfInertia = rectangularBentcapData.VertMomentOfInertia;
			bridgeBentcapData.TorsionConstant = rectangularBentcapData.TorsionConstant;
			bridgeBentcapData.WeightPerUnitLength = rectangularBentcapData.WeightPerUnitLength;

			bridgeBentCaps.m_dbBentcapHorizontalWidth = Convert.ToDouble(rectangularBentcapData.Width);
			bridgeBentCaps.m_dbBentcapVerticalHeight = Convert.ToDouble(rectangularBentcapData.Height);
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			btnOK.IsEnabled = !msbDoc.m_blModelLocked;

			// Unit weight and unit system must be set before Width and Height below, because those
			// setters run Compute, which reads both.
			rectangularBentcapData.m_dbBentcapRho = Convert.ToDouble(bridgeBentcapData.UnitWeight);
			rectangularBentcapData.m_intUnit = msbDoc.m_intUnit;

			// The Width setter computes with the constructor's default height, and the Height
			// setter then recomputes with the loaded pair. The loaded dimensions therefore replace
			// the default section properties.
			rectangularBentcapData.Width = bridgeBentCaps.m_dbBentcapHorizontalWidth.ToString();
			rectangularBentcapData.Height = bridgeBentCaps.m_dbBentcapVerticalHeight.ToString();

			string strAreaUnit = "";
			string strMomentOfInertiaUnit = "";
			string strUnitLengthWeightUnit = "";
			string strLengthUnit = "";
			// A unit code that is neither SI nor US leaves every unit label empty.
			if (msbDoc.m_intUnit == (int)Units.SI)
			{
				strAreaUnit = "[m2]";
				strMomentOfInertiaUnit = "[m4]";
				strUnitLengthWeightUnit = "[kN/m]";
				strLengthUnit = "[m]";
			}
			else if (msbDoc.m_intUnit == (int)Units.US)
			{
				strAreaUnit = "[ft2]";
				strMomentOfInertiaUnit = "[ft4]";
				strUnitLengthWeightUnit = "[kip/ft]";
				strLengthUnit = "[ft]";
			}

			lblWidthUnit.Content = strLengthUnit;
			lblHeightUnit.Content = strLengthUnit;
			lblCrossSectionAreaUnit.Content = strAreaUnit;
			lblIhoriUnit.Content = strMomentOfInertiaUnit;
			lblIvertUnit.Content = strMomentOfInertiaUnit;
			lblTorsionConstantUnit.Content = strMomentOfInertiaUnit;
			lblUnitLengthWeightUnit.Content = strUnitLengthWeightUnit;
		}
	}

	public class RectangularBentcapData : System.ComponentModel.INotifyPropertyChanged
	{
		private string m_strWidth;
		private string m_strHeight;
		private string m_strCrossSectionArea;
		private string m_strHoriMomentOfInertia;
		private string m_strVertMomentOfInertia;
		private string m_strTorsionConstant;
		private string m_strWeightPerUnitLength;
		public double m_dbBentcapRho;
		public int m_intUnit;

		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		public string Width
		{
			get { return m_strWidth; }
			set { m_strWidth = value; OnPropertyChanged("Width"); Compute(); }
		}

		public string Height
		{
			get { return m_strHeight; }
			set { m_strHeight = value; OnPropertyChanged("Height"); Compute(); }
		}

		public string CrossSectionArea
		{
			get { return m_strCrossSectionArea; }
			set { m_strCrossSectionArea = value; OnPropertyChanged("CrossSectionArea"); }
		}

		public string HoriMomentOfInertia
		{
			get { return m_strHoriMomentOfInertia; }
			set { m_strHoriMomentOfInertia = value; OnPropertyChanged("HoriMomentOfInertia"); }
		}

		public string VertMomentOfInertia
		{
			get { return m_strVertMomentOfInertia; }
			set { m_strVertMomentOfInertia = value; OnPropertyChanged("VertMomentOfInertia"); }
		}

		public string TorsionConstant
		{
			get { return m_strTorsionConstant; }
			set { m_strTorsionConstant = value; OnPropertyChanged("TorsionConstant"); }
		}

		public string WeightPerUnitLength
		{
			get { return m_strWeightPerUnitLength; }
			set { m_strWeightPerUnitLength = value; OnPropertyChanged("WeightPerUnitLength"); }
		}

		/// <summary>
		/// This only checks for null. An empty string passes here and is caught by the caller's
		/// parse checks.
		/// </summary>
		public bool Valid
		{
			get
			{
				return (m_strWidth != null)
					&& (m_strHeight != null)
					&& (m_strCrossSectionArea != null)
					&& (m_strHoriMomentOfInertia != null)
					&& (m_strVertMomentOfInertia != null)
					&& (m_strTorsionConstant != null)
					&& (m_strWeightPerUnitLength != null);
			}
		}

		// section properties of the solid rectangle (width horizontal, height vertical)
		private void Compute()
		{
		    // Unparsable, zero or negative dimensions leave the previous derived values in place.
		    double b, h;
		    if (!double.TryParse(m_strWidth, out b) || !double.TryParse(m_strHeight, out h) || b <= 0 || h <= 0)
		        return;
		    // The torsion formula needs the longer side as a and the shorter as c, whatever the
		    // orientation. For width 6 and height 4, a = 6 and c = 4.
		    double a = Math.Max(b, h);
		    double c = Math.Min(b, h);
		    // The g5 format keeps five significant digits, for example 24 becomes "24".
		    CrossSectionArea = string.Format("{0:g5}", b * h);
		    // The horizontal moment cubes the height, b·h³/12; 6·4³/12 = 32. The vertical one
		    // cubes the width, h·b³/12 = 72.
		    HoriMomentOfInertia = string.Format("{0:g5}", b * h * h * h / 12.0);
		    VertMomentOfInertia = string.Format("{0:g5}", h * b * b * b / 12.0);
		    // For a = 6 and c = 4 the bracket is 1/3 − 0.21·0.6667·(1 − 0.1975/12) ≈ 0.19564,
		    // times 6·4³ = 384, giving "75.125".
		    TorsionConstant = string.Format("{0:g5}", a * c * c * c * (1.0 / 3.0 - 0.21 * c / a * (1.0 - Math.Pow(c / a, 4) / 12.0)));
		    // unit weight in kN/m3 (SI) or pcf (US): weight in kN/m or kip/ft
		    WeightPerUnitLength = string.Format("{0:g5}", b * h * m_dbBentcapRho / (m_intUnit == 0 ? 1.0 : 1000.0));
		}

		private void OnPropertyChanged(string propertyName)
		{
			// Copying the delegate to a local means the null check and the call use the same
			// handler list.
			System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null)
				handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
		}
	}
}
