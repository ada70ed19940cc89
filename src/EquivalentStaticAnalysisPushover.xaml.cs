/*
 * A WPF dialog that edits equivalent static analysis pushover settings for one bridge direction,
 * longitudinal when m_intEquivalentStaticAnalysisType is 0 and transverse when it is 1. The caller
 * must set that field and msbDoc before the window loads, because Window_Loaded copies the
 * matching document fields into the controls and into the ESAPushoverData binding source. OK
 * validates the input and writes it back into the same direction's document fields, then marks the
 * document modified. ESAPushoverData holds three numeric entries as strings and raises change
 * notifications so bound controls stay in step.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace DormeRex {
	/// <summary>
	/// EquivalentStaticAnalysisPushover.xaml 的交互逻辑
	/// </summary>
	public partial class EquivalentStaticAnalysisPushover : Window {
		/// <summary>
		/// The defaults are set before DataContext, so binding starts from non-null strings and
		/// Valid is true until Window_Loaded replaces them with document values.
		/// </summary>
		public EquivalentStaticAnalysisPushover() {
			InitializeComponent();
			esaPushoverData = new ESAPushoverData();
			esaPushoverData.ESAPushoverLoad = "0.2";
			esaPushoverData.ESAPushoverDisplacement = "0";
			esaPushoverData.YieldCurvature = "0";
			this.DataContext = esaPushoverData;
		}

		/// <summary>
		/// Only types 0 and 1 are handled, and any other value leaves the controls at their
		/// defaults. Force-based is selected first, and the stored displacement-based flag may
		/// override it further down.
		/// </summary>
		private void Window_Loaded(object sender, RoutedEventArgs e) {
			rbtForceBasedMethod.IsChecked = true;
			pnlForceBasedMethod.IsEnabled = true;
			pnlDisplacementBasedMethod.IsEnabled = false;
			if (m_intEquivalentStaticAnalysisType == 0) {
				// The last assignment wins, so the bent group ends up Collapsed and takes no
				// layout space in the longitudinal dialog.
				grpBentNumber.Visibility = Visibility.Hidden;
				grpBentNumber.Visibility = Visibility.Collapsed;
				esaPushoverData.ESAPushoverLoad = msbDoc.m_dbESALongitudinalPushoverLoad.ToString();
				esaPushoverData.YieldCurvature = msbDoc.longEsaYieldCurvature.ToString();
				chkUserDefinedSpectrum.IsChecked = msbDoc.m_blESALongitudinalUserDefinedAccSpectrum;
				txtAccelerationSpectra.Text = msbDoc.m_strESALongitudinalUserDefinedAccSpectrum;
				this.Title = "ESA Pushover Load (Bridge Longitudinal Direction)";

				init_Pushoverload = msbDoc.m_dbESALongitudinalPushoverLoad;
				init_blUserDefinedAccSpectrum = msbDoc.m_blESALongitudinalUserDefinedAccSpectrum;
				init_UserDefinedAccSpectrum = msbDoc.m_strESALongitudinalUserDefinedAccSpectrum;
				init_EsaYieldCurvature = msbDoc.longEsaYieldCurvature;
				// The longitudinal direction has no bent choice, so 0 is recorded.
				init_intESABentNo = 0;

				txtTributaryWeight.Text = Math.Round(msbDoc.m_dbESALongitudinalTotalTributaryWeight, 4).ToString();
				chkAdjustAbutmentStiffness.IsChecked = msbDoc.m_blLongESAAdjustAbutmentStiffness;

				rbtDisplacementBasedMethod.IsChecked = msbDoc.m_blLongESADisplacementBasedPushover;

				esaPushoverData.ESAPushoverDisplacement = msbDoc.m_dbLongESAPushoverDisplacement.ToString();
			}
			else if (m_intEquivalentStaticAnalysisType == 1) {
				chkAdjustAbutmentStiffness.Visibility = Visibility.Hidden;
				chkAdjustAbutmentStiffness.Visibility = Visibility.Collapsed;
				cboBentNumber.Items.Clear();
				// The list gets one entry per interior bent, numbered from 2. For example, 4 spans
				// give "Bent 2", "Bent 3" and "Bent 4", and index 0 maps to Bent 2.
				for (int i = 0; i < (msbDoc.m_intNumberOfSpans - 1); i++) {
					cboBentNumber.Items.Add(String.Format("Bent {0:d}", i + 2));
				}

				cboBentNumber.SelectedIndex = msbDoc.m_intESABentNo;
				// A stored index outside the list falls back to the first bent. For example, with
				// 3 spans there are 2 entries, so a stored 2 becomes 0.
				if (msbDoc.m_intESABentNo < 0 || msbDoc.m_intESABentNo >= (msbDoc.m_intNumberOfSpans - 1)) {
					cboBentNumber.SelectedIndex = 0;
				}

				esaPushoverData.ESAPushoverLoad = msbDoc.m_dbESATransversePushoverLoad.ToString();
				esaPushoverData.YieldCurvature = msbDoc.transEsaYieldCurvature.ToString();
				chkUserDefinedSpectrum.IsChecked = msbDoc.m_blESATransverseUserDefinedAccSpectrum;
				txtAccelerationSpectra.Text = msbDoc.m_strESATransverseUserDefinedAccSpectrum;
				this.Title = "ESA Pushover Load (Bridge Transverse Direction)";

				txtTributaryWeight.Text = Math.Round(msbDoc.m_dbESATransverseTotalTributaryWeight, 4).ToString();

				init_Pushoverload = msbDoc.m_dbESATransversePushoverLoad;
				init_blUserDefinedAccSpectrum = msbDoc.m_blESATransverseUserDefinedAccSpectrum;
				init_UserDefinedAccSpectrum = msbDoc.m_strESATransverseUserDefinedAccSpectrum;
				init_EsaYieldCurvature = msbDoc.transEsaYieldCurvature;
				init_intESABentNo = msbDoc.m_intESABentNo;

				rbtDisplacementBasedMethod.IsChecked = msbDoc.m_blTranESADisplacementBasedPushover;

				esaPushoverData.ESAPushoverDisplacement = msbDoc.m_dbTranESAPushoverDisplacement.ToString();
			}

			// Only unit system 0 rewrites the unit labels, and other systems keep whatever the
			// labels already show.
			if (msbDoc.m_intUnit == 0) {
				lblTributaryWeightUnit.Content = "[kN]";
				lblPushoverDisplacementUnit.Content = "[m]";
				lblYieldCurvatureUnit.Content = "[rad/m]";
			}

			// The panels are enabled to match the restored radio and checkbox states, because
			// setting IsChecked in code does not run the Click handlers.
			pnlForceBasedMethod.IsEnabled = !rbtDisplacementBasedMethod.IsChecked.Value;
			pnlDisplacementBasedMethod.IsEnabled = rbtDisplacementBasedMethod.IsChecked.Value;
			pnlUserDefinedSpectrum.IsEnabled = chkUserDefinedSpectrum.IsChecked.Value;
		}

		/// <summary>
		/// These fields snapshot the document values as they were loaded for the selected
		/// direction.
		/// </summary>
		private double init_Pushoverload;
		private bool init_blUserDefinedAccSpectrum;
		private string init_UserDefinedAccSpectrum;
		private double init_EsaYieldCurvature;
		private int init_intESABentNo;

		private void btnOK_Click(object sender, RoutedEventArgs e) {
			// There are two checks: Valid rejects null strings in the binding source, and
			// CheckValid rejects text that does not parse.
			if (!esaPushoverData.Valid || !CheckValid()) {
				MessageBox.Show("Invalid input! Please correct your input and try again.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
				return;
			}
			else if (m_intEquivalentStaticAnalysisType == 0 && !msbDoc.m_blESALongitudinalUserDefinedAccSpectrum
				|| m_intEquivalentStaticAnalysisType == 1 && !msbDoc.m_blESATransverseUserDefinedAccSpectrum) {
				// check at least one input motion is defined.
				if (msbDoc.m_intMultiMotion_numMotions <= 0) {
					MessageBox.Show("Input motion not defined!", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
					return;
				}
				// check at least one input motion is selected.
				if (msbDoc.m_intMultiMotionMotion_numOfSelected <= 0) {
					MessageBox.Show("No input motion chosen! Please choose at least one input motion.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
					return;
				}
			}

			// Only the selected direction's fields are written, and the bent index is stored for
			// the transverse direction alone.
			if (m_intEquivalentStaticAnalysisType == 0) {
				// This parse already succeeded in CheckValid, so it runs on validated text.
				msbDoc.m_dbESALongitudinalPushoverLoad = Convert.ToDouble(txtESAPushoverLoad.Text);
				msbDoc.m_blESALongitudinalUserDefinedAccSpectrum = chkUserDefinedSpectrum.IsChecked.Value;
				msbDoc.m_strESALongitudinalUserDefinedAccSpectrum = txtAccelerationSpectra.Text;
				msbDoc.longEsaYieldCurvature = Convert.ToDouble(txtYieldCurvature.Text);

				msbDoc.m_blLongESADisplacementBasedPushover = rbtDisplacementBasedMethod.IsChecked.Value;
				msbDoc.m_dbLongESAPushoverDisplacement = Convert.ToDouble(txtESAPushoverDisplacement.Text);

				msbDoc.m_blLongESAAdjustAbutmentStiffness = chkAdjustAbutmentStiffness.IsChecked.Value;

				// Setting this flag marks the document as changed by the dialog.
				msbDoc.m_blIsModified = true;
			}
			else if (m_intEquivalentStaticAnalysisType == 1) {
				msbDoc.m_intESABentNo = cboBentNumber.SelectedIndex;
				msbDoc.m_dbESATransversePushoverLoad = Convert.ToDouble(txtESAPushoverLoad.Text);
				msbDoc.m_blESATransverseUserDefinedAccSpectrum = chkUserDefinedSpectrum.IsChecked.Value;
				msbDoc.m_strESATransverseUserDefinedAccSpectrum = txtAccelerationSpectra.Text;
				msbDoc.transEsaYieldCurvature = Convert.ToDouble(txtYieldCurvature.Text);

				msbDoc.m_blTranESADisplacementBasedPushover = rbtDisplacementBasedMethod.IsChecked.Value;
				msbDoc.m_dbTranESAPushoverDisplacement = Convert.ToDouble(txtESAPushoverDisplacement.Text);

				msbDoc.m_blIsModified = true;
			}

			// The owner's ShowDialog call returns true only on this path, while Cancel leaves
			// DialogResult unset.
			DialogResult = true;
			this.Close();
		}

		private bool CheckValid() {
			if (cboBentNumber.SelectedIndex < 0) { return false; }
			try {
				Convert.ToDouble(txtESAPushoverLoad.Text);
			} catch (Exception) {
				return false;
			}
			try {
				Convert.ToDouble(txtYieldCurvature.Text);
			} catch (Exception) {
				return false;
			}
			try {
				Convert.ToDouble(txtESAPushoverDisplacement.Text);
			} catch (Exception) {
				return false;
			}
			// The parsed points are thrown away, because only the success result matters here.
			int numPoints = 0;
			double[] values = null;
			if (!msbDoc.ConvertStringToNumbers(txtAccelerationSpectra.Text, 2, ref numPoints, ref values)) {
				return false;
			}
			return true;
		}

		/// <summary>
		/// Cancel writes no edited values back, but a spectrum checkbox change has already reached
		/// the document through chkUserDefinedSpectrum_Click.
		/// </summary>
		private void btnCancel_Click(object sender, RoutedEventArgs e) {
			this.Close();
		}

		/// <summary>
		/// The flag goes into the document at once, not on OK. This means Cancel does not undo it,
		/// and the input-motion check in btnOK_Click reads this stored flag.
		/// </summary>
		private void chkUserDefinedSpectrum_Click(object sender, RoutedEventArgs e) {
			if (m_intEquivalentStaticAnalysisType == 0) {
				msbDoc.m_blESALongitudinalUserDefinedAccSpectrum = chkUserDefinedSpectrum.IsChecked.Value;
			}
			else if (m_intEquivalentStaticAnalysisType == 1) {
				msbDoc.m_blESATransverseUserDefinedAccSpectrum = chkUserDefinedSpectrum.IsChecked.Value;
			}

			pnlUserDefinedSpectrum.IsEnabled = chkUserDefinedSpectrum.IsChecked.Value;
		}

		/// <summary>
		/// Both radio handlers derive the panel states from the displacement radio alone, so
		/// clicking either one leaves exactly one method panel enabled.
		/// </summary>
		private void rbtForceBasedMethod_Click(object sender, RoutedEventArgs e) {
			pnlForceBasedMethod.IsEnabled = !rbtDisplacementBasedMethod.IsChecked.Value;
			pnlDisplacementBasedMethod.IsEnabled = rbtDisplacementBasedMethod.IsChecked.Value;
		}

		private void rbtDisplacementBasedMethod_Click(object sender, RoutedEventArgs e) {
			pnlForceBasedMethod.IsEnabled = !rbtDisplacementBasedMethod.IsChecked.Value;
			pnlDisplacementBasedMethod.IsEnabled = rbtDisplacementBasedMethod.IsChecked.Value;
		}

		/// <summary>
		/// The plot uses the spectrum text as it is currently typed, not the value saved in the
		/// document, and shows nothing if parsing fails.
		/// </summary>
		private void btnViewCurve_Click(object sender, RoutedEventArgs e) {
			string strSpectrum = txtAccelerationSpectra.Text;
			int numPoints = 0;
			double[] values = new double[1];
			if (!msbDoc.ConvertStringToNumbers(strSpectrum, 2, ref numPoints, ref values)) {
				MessageBox.Show("Error in processing Acceleration Response Spectrum data!", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
				return;
			}

			ViewCurve viewCurve = new ViewCurve();
			viewCurve.msbDoc = msbDoc;
			viewCurve.m_strTitle = "Acceleration Response Spectrum";
			string strXUnit = "(sec)";
			string strYUnit = "(g)";
			viewCurve.m_strXTitle = "Period " + strXUnit;
			viewCurve.m_strYTitle = "Acceleration " + strYUnit;
			// The parsed array is passed as it is, and ViewCurve interprets its layout.
			viewCurve.m_dbData = values;
			viewCurve.Owner = this;
			viewCurve.ShowDialog();
		}

		/// <summary>
		/// The value is 0 for longitudinal and 1 for transverse, and it must be set before the
		/// window is shown.
		/// </summary>
		public int m_intEquivalentStaticAnalysisType;
		public DormeRexDoc msbDoc;
		public DormeRexMainWindow mainWindow;
		public ESAPushoverData esaPushoverData;
	}

	/// <summary>
	/// This is the binding source for the pushover load, displacement and yield curvature text,
	/// which are kept as strings so that unparsed input can be held.
	/// </summary>
	public class ESAPushoverData : System.ComponentModel.INotifyPropertyChanged
	{
		private string m_strESAPushoverLoad;
		private string m_strESAPushoverDisplacement;
		private string m_strYieldCurvature;

		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		public string ESAPushoverLoad
		{
			get { return m_strESAPushoverLoad; }
			set { m_strESAPushoverLoad = value; OnPropertyChanged("ESAPushoverLoad"); }
		}

		public string ESAPushoverDisplacement
		{
			get { return m_strESAPushoverDisplacement; }
			set { m_strESAPushoverDisplacement = value; OnPropertyChanged("ESAPushoverDisplacement"); }
		}

		public string YieldCurvature
		{
			get { return m_strYieldCurvature; }
			set { m_strYieldCurvature = value; OnPropertyChanged("YieldCurvature"); }
		}

		public bool Valid
		{
			// Valid checks only that all three strings are non-null, and the numeric format is
			// checked by CheckValid.
			get { return ((m_strESAPushoverLoad != null) && (m_strESAPushoverDisplacement != null) && (m_strYieldCurvature != null)); }
		}

		private void OnPropertyChanged(string propertyName)
		{
			// The handler is copied to a local first, so an unsubscribe after the null check
			// cannot make the call fail.
			System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null)
				handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
		}
	}
}
