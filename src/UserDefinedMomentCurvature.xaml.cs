/*
 * Lets the user edit a bridge column's user-defined moment-curvature text and three rigidity
 * values in a WPF dialog bound to a UserDefinedMomentCurvatureData object. The caller must set
 * msbDoc and bridgeColumnProperties before the window loads. Window_Loaded copies the column's
 * stored values into the data object, which pushes them to the bound controls through
 * PropertyChanged. On OK the input is checked for nulls, for numeric rigidities and, through
 * msbDoc.CheckMultiLinear, for valid curve strings; only then does UItoData write everything back
 * into the same BridgeColumnProperties instance. The curve buttons parse the current text and show
 * it in a modal ViewCurve window.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace DormeRex
{
    /// <summary>
    /// Interaction logic for UserDefinedMomentCurvature.xaml
    /// </summary>
    public partial class UserDefinedMomentCurvature : Window
    {
        /// <summary>
        /// Column read on load and overwritten by UItoData; the dialog edits it in place, so the
        /// caller sees changes through its own reference rather than through a DialogResult.
        /// </summary>
        public BridgeColumnProperties bridgeColumnProperties;
        public UserDefinedMomentCurvatureData userDefinedMomentCurvatureData;
        /// <summary>
        /// Supplies the unit system, the model lock flag and the parsing and checking helpers; it
        /// must be set before the window is shown, or Window_Loaded fails on the first access.
        /// </summary>
        public DormeRexDoc msbDoc;

        public UserDefinedMomentCurvature()
        {
            InitializeComponent();

            // Placeholder defaults give the bound controls parseable text until Window_Loaded
            // replaces them with the column's stored values.
            userDefinedMomentCurvatureData = new UserDefinedMomentCurvatureData();
            userDefinedMomentCurvatureData.LongMomentCurvature = "1";
            userDefinedMomentCurvatureData.DiffTransMomentCurvature = false;
            userDefinedMomentCurvatureData.TransMomentCurvature = "1";
            userDefinedMomentCurvatureData.ShearRigidityAboutLong = "1";
            userDefinedMomentCurvatureData.TorsionalRigidity = "1";
            userDefinedMomentCurvatureData.AxialRigidity = "1";

            // Binding target for the XAML controls; because the data class raises PropertyChanged,
            // later assignments in Window_Loaded appear in the controls.
            this.DataContext = userDefinedMomentCurvatureData;
        }
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Valid only rejects null strings, while CheckValid parses the three rigidity text
            // boxes, so an entry like "abc" or an empty box fails here and shows the warning.
            if (userDefinedMomentCurvatureData.Valid == false || CheckValid() == false)
            {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "DormeRex",
                    MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            // A false result only returns, leaving the dialog open and the column unchanged.
            if (msbDoc.CheckMultiLinear("Longitudinal Direction", userDefinedMomentCurvatureData.LongMomentCurvature) == false)
            {
                return;
            }
            // The transverse curve is checked only when a separate transverse curve is chosen;
            // otherwise its text is not validated, although UItoData still copies it.
            if (userDefinedMomentCurvatureData.DiffTransMomentCurvature == true)
            {
                if (msbDoc.CheckMultiLinear("Transverse Direction", userDefinedMomentCurvatureData.TransMomentCurvature) ==
                    false)
                {
                    return;
                }
            }

            // Writing happens only after every check passes, so rejected input leaves
            // bridgeColumnProperties untouched.
            UItoData();
            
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
                double temp = Convert.ToDouble(txtShearRigidityAboutLong.Text);
            }
            catch (Exception)
            {
                return false;
            }
            try
            {
                double temp = Convert.ToDouble(txtTorsionalRigidity.Text);
            }
            catch (Exception)
            {
                return false;
            }
            try
            {
                double temp = Convert.ToDouble(txtAxialRigidity.Text);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }
        /// <summary>
        /// Copies the data object into the column, converting the rigidity strings again; both the
        /// longitudinal and the transverse shear rigidity receive the value parsed from
        /// ShearRigidityAboutLong.
        /// </summary>
        private void UItoData()
        {
            bridgeColumnProperties.m_strUserDefinedMomentCurvatureAboutLong = userDefinedMomentCurvatureData.LongMomentCurvature;
            bridgeColumnProperties.m_blDiffUserDefinedMomentCurvatureAboutTrans = userDefinedMomentCurvatureData.DiffTransMomentCurvature;
            bridgeColumnProperties.m_strUserDefinedMomentCurvatureAboutTrans = userDefinedMomentCurvatureData.TransMomentCurvature;
            bridgeColumnProperties.m_dbUserDefinedShearRigidityAboutLong = Convert.ToDouble(userDefinedMomentCurvatureData.ShearRigidityAboutLong);
            bridgeColumnProperties.m_dbUserDefinedShearRigidityAboutTrans = Convert.ToDouble(userDefinedMomentCurvatureData.ShearRigidityAboutLong);
            bridgeColumnProperties.m_dbUserDefinedTorsionalRigidity = Convert.ToDouble(userDefinedMomentCurvatureData.TorsionalRigidity);
            bridgeColumnProperties.m_dbUserDefinedAxialRigidity = Convert.ToDouble(userDefinedMomentCurvatureData.AxialRigidity);
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // A locked model disables OK, so the dialog can still be viewed and curves plotted,
            // but nothing is written back.
            btnOK.IsEnabled = !msbDoc.m_blModelLocked;

            // The user-defined values assigned just after replace these three strings, so the
            // rigidity boxes end up showing the m_dbUserDefined values.
            userDefinedMomentCurvatureData.ShearRigidityAboutLong = bridgeColumnProperties.m_dbColumnE.ToString();
            userDefinedMomentCurvatureData.TorsionalRigidity = bridgeColumnProperties.m_dbColumnG.ToString();
            userDefinedMomentCurvatureData.AxialRigidity = bridgeColumnProperties.m_dbColumnRou.ToString();

            userDefinedMomentCurvatureData.LongMomentCurvature = bridgeColumnProperties.m_strUserDefinedMomentCurvatureAboutLong;
            userDefinedMomentCurvatureData.DiffTransMomentCurvature = bridgeColumnProperties.m_blDiffUserDefinedMomentCurvatureAboutTrans;
            userDefinedMomentCurvatureData.TransMomentCurvature = bridgeColumnProperties.m_strUserDefinedMomentCurvatureAboutTrans;
            userDefinedMomentCurvatureData.ShearRigidityAboutLong = bridgeColumnProperties.m_dbUserDefinedShearRigidityAboutLong.ToString();
            userDefinedMomentCurvatureData.TorsionalRigidity = bridgeColumnProperties.m_dbUserDefinedTorsionalRigidity.ToString();
            userDefinedMomentCurvatureData.AxialRigidity = bridgeColumnProperties.m_dbUserDefinedAxialRigidity.ToString();

            // US labels are the default; only unit 0 switches to SI, so any other unit value keeps
            // the US text.
            string sCurvatureUnit = "[rad/in]";
            string sMomentUnit = "[kip-ft]";
            string sForceUnit = "[kip]";
            string sRigidityUnit = "[kip-ft2]";
            if (msbDoc.m_intUnit == 0) // SI
            {
                sCurvatureUnit = "[rad/m]";
                sMomentUnit = "[kN-m]";
                sForceUnit = "[kN]";
                sRigidityUnit = "[kN-m2]";
            }

            string sLongMoment = string.Format("Enter moment-curvature data below (in pairs of curvature {0} and bending moment {1}):"
                , sCurvatureUnit, sMomentUnit);
            this.txtLongMomentCurvatureDescription.Text = sLongMoment;

            // Axial and shear rigidity share the force label, while torsional rigidity uses the
            // moment-times-length label.
            this.lblAxialRigidityUnit.Content = sForceUnit;
            this.lblShearRigidityAboutLongUnit.Content = sForceUnit;
            this.lblTorsionalRigidityUnit.Content = sRigidityUnit;

            // Sets the transverse panel's initial enabled state from the loaded flag; the checkbox
            // handler keeps it in step afterward.
            this.pnlTransMomentCurvature.IsEnabled = userDefinedMomentCurvatureData.DiffTransMomentCurvature;
        }
        private void chkDiffTransMomentCurvature_Click(object sender, RoutedEventArgs e)
        {
            // Reads the bound property rather than the checkbox, so it depends on the binding
            // having already pushed the new check state into the data object when Click runs.
            this.pnlTransMomentCurvature.IsEnabled = userDefinedMomentCurvatureData.DiffTransMomentCurvature;
        }
        private void btnViewCurve_Click(object sender, RoutedEventArgs e)
        {
            PlotCurve(0);
        }
        private void btnViewCurve2_Click(object sender, RoutedEventArgs e)
        {
            PlotCurve(1);
        }
        /// <summary>
        /// num selects the curve: 1 plots the transverse text, and 0 or any other value plots the
        /// longitudinal text.
        /// </summary>
        private void PlotCurve(int num)
        {
            string sTemp = userDefinedMomentCurvatureData.LongMomentCurvature;
            if (num == 1)
            {
                sTemp = userDefinedMomentCurvatureData.TransMomentCurvature;
            }

            int iNumber = 0;
            double[] dbData = new double[1];
            // dbData is a one-element array that ConvertStringToNumbers fills or replaces through
            // ref; on failure the warning is shown and no plot window opens.
            if (msbDoc.ConvertStringToNumbers(sTemp, 2, ref iNumber, ref dbData) == false)
            {
                MessageBox.Show("Error in processing Moment-Curvature data!", "DormeRex",
                    MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            ViewCurve viewCurve = new ViewCurve();
            viewCurve.msbDoc = msbDoc;
            viewCurve.m_strTitle = "Moment-Curvature Curve";
            string sCurvatureUnit = "";
            string sMomentUnit = "";
            // Unlike Window_Loaded, unit values other than 0 and 1 leave both unit strings empty,
            // so the axis titles read only "Curvature " and "Moment ".
            if (msbDoc.m_intUnit == 0)
            {
                // SI
                sCurvatureUnit = "(rad/m)";
                sMomentUnit = "(kN-m)";
            }
            else if (msbDoc.m_intUnit == 1)
            {
                // US
                sCurvatureUnit = "(rad/in)";
                sMomentUnit = "(kip-ft)";
            }
            viewCurve.m_strXTitle = "Curvature " + sCurvatureUnit;
            viewCurve.m_strYTitle = "Moment " + sMomentUnit;
            viewCurve.m_dbData = dbData;
            // Owner ties the plot window to this dialog, and ShowDialog blocks until the plot
            // window closes.
            viewCurve.Owner = this;
            viewCurve.ShowDialog();
        }
    }

    /// <summary>
    /// Bindable holder for the dialog's entries; every property except the flag is kept as text, so
    /// bad typing reaches this object unchanged and is rejected only on OK, and each setter raises
    /// PropertyChanged with its own name.
    /// </summary>
    public class UserDefinedMomentCurvatureData : System.ComponentModel.INotifyPropertyChanged
    {
        private string m_strLongMomentCurvature;
        private bool m_blDiffTransMomentCurvature;
        private string m_strTransMomentCurvature;
        private string m_strShearRigidityAboutLong;
        private string m_strTorsionalRigidity;
        private string m_strAxialRigidity;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public string LongMomentCurvature
        {
            get { return m_strLongMomentCurvature; }
            set { m_strLongMomentCurvature = value; OnPropertyChanged("LongMomentCurvature"); }
        }

        public bool DiffTransMomentCurvature
        {
            get { return m_blDiffTransMomentCurvature; }
            set { m_blDiffTransMomentCurvature = value; OnPropertyChanged("DiffTransMomentCurvature"); }
        }

        public string TransMomentCurvature
        {
            get { return m_strTransMomentCurvature; }
            set { m_strTransMomentCurvature = value; OnPropertyChanged("TransMomentCurvature"); }
        }

        public string ShearRigidityAboutLong
        {
            get { return m_strShearRigidityAboutLong; }
            set { m_strShearRigidityAboutLong = value; OnPropertyChanged("ShearRigidityAboutLong"); }
        }

        public string TorsionalRigidity
        {
            get { return m_strTorsionalRigidity; }
            set { m_strTorsionalRigidity = value; OnPropertyChanged("TorsionalRigidity"); }
        }

        public string AxialRigidity
        {
            get { return m_strAxialRigidity; }
            set { m_strAxialRigidity = value; OnPropertyChanged("AxialRigidity"); }
        }

        /// <summary>
        /// True when the longitudinal curve and all three rigidity strings are non-null;
        /// TransMomentCurvature is not checked, and no string is parsed.
        /// </summary>
        public bool Valid
        {
            get
            {
                return (m_strLongMomentCurvature != null)
                    && (m_strShearRigidityAboutLong != null)
                    && (m_strTorsionalRigidity != null)
                    && (m_strAxialRigidity != null);
            }
        }

        private void OnPropertyChanged(string propertyName)
        {
            // Copying the handler to a local means an unsubscribe between the null check and the
            // call cannot cause a NullReferenceException.
            System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
