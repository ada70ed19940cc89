/*
 * Dialog that edits embankment and backfill inputs for a bridge abutment and shows the stiffness
 * and ultimate force these give in the longitudinal and transverse directions. The caller must set
 * msbDoc, bridgeAbutments and bridgeAbutmentData before the window loads. Window_Loaded copies the
 * stored abutment values into an EmbankmentData object that the controls bind to, then sets up the
 * controls for the model type and unit system. CalculateStiffness passes the parsed inputs to
 * msbDoc.CalculateSDCAbutmentStiffness and writes the rounded results back as text. OK parses the
 * inputs, writes them to bridgeAbutments and closes the window. The view buttons plot each
 * direction's result as a two-segment curve.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace DormeRex
{
    /// <summary>
    /// Interaction logic for EmbankmentLateralStiffness.xaml
    /// </summary>
    public partial class EmbankmentLateralStiffness : Window
    {
        /// <summary>
        /// Abutment object being edited; read in Window_Loaded and written only by the OK button
        /// after the input checks pass.
        /// </summary>
        public BridgeAbutments bridgeAbutments;
        /// <summary>
        /// Binding source for the dialog's controls; every value is held as text so the controls
        /// can hold anything the user types until it is parsed.
        /// </summary>
        public EmbankmentData embankmentData;
        public BridgeAbutmentData bridgeAbutmentData;
        /// <summary>
        /// Copied from bridgeAbutments on load; 2, 3 and 4 select the SDC models that lock two
        /// inputs, and 5 selects the EPP-Gap model.
        /// </summary>
        public int m_intAbutmentModelType;
        /// <summary>
        /// Backwall width and height are read once on load from bridgeAbutmentData; the wingwall
        /// width is re-read from the input on every recalculation.
        /// </summary>
        double wbw, hbw, www;
        public DormeRexDoc msbDoc;
        bool m_blLoaded = false;

        public EmbankmentLateralStiffness()
        {
            InitializeComponent();

            // Placeholder values for the window before it loads; Window_Loaded replaces the five
            // inputs with the abutment's stored values, and the four outputs stay "0" until
            // CalculateStiffness runs.
            embankmentData = new EmbankmentData();
            embankmentData.InitialStiffness = "50";
            embankmentData.MaximumPassivePressure = "5";
            embankmentData.WingwallWidth = "13";
            embankmentData.TransverseBackfillPressureFactor = "0.9";
            embankmentData.PostYieldStiffnessRatio = "0.01";
            embankmentData.InitialLongitudinalStiffness = "0";
            embankmentData.UltimateLongitudinalForce = "0";
            embankmentData.InitialTransverseStiffness = "0";
            embankmentData.UltimateTransverseForce = "0";

            DataContext = embankmentData;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // When the model is locked the dialog still opens, so values can be viewed and
            // recalculated, but OK is disabled and nothing can be saved.
            btnOK.IsEnabled = !msbDoc.m_blModelLocked;

            embankmentData.InitialStiffness = bridgeAbutments.InitialStiffness.ToString();
            embankmentData.MaximumPassivePressure = bridgeAbutments.MaximumPassivePressure.ToString();
            embankmentData.WingwallWidth = bridgeAbutments.WingwallWidth.ToString();
            embankmentData.TransverseBackfillPressureFactor = bridgeAbutments.TransverseBackfillPressureFactor.ToString();
            embankmentData.PostYieldStiffnessRatio = bridgeAbutments.PostYieldStiffnessRatio.ToString();

            m_intAbutmentModelType = bridgeAbutments.m_intAbutmentModelType;
            // The SDC models (types 2, 3 and 4) lock the initial stiffness and maximum passive
            // pressure fields; the values are still shown and still used by CalculateStiffness.
            if (m_intAbutmentModelType == 2 || m_intAbutmentModelType == 3 || m_intAbutmentModelType == 4)
            {
                txtInitialStiffness.IsEnabled = false;
                txtMaximumPassivePressure.IsEnabled = false;
                txtInitialStiffness.Background = Brushes.LightGray;
                txtMaximumPassivePressure.Background = Brushes.LightGray;
            }
            // The post-yield ratio panel starts collapsed and is made visible again below only for
            // model type 5.
            pnlPostYieldStiffnessRatio.Visibility = Visibility.Hidden;
            pnlPostYieldStiffnessRatio.Visibility = Visibility.Collapsed;

            // The simple elastic-perfectly-plastic gap checkbox only applies to model type 5 and
            // is collapsed for any other type.
            if (m_intAbutmentModelType != 5)
            {
                chkSimpleElasticPPGapAbutment.Visibility = Visibility.Hidden;
                chkSimpleElasticPPGapAbutment.Visibility = Visibility.Collapsed;
            }

            // For a model type outside 2 to 5 the header ends with empty parentheses.
            string strType = "";
            if (m_intAbutmentModelType == 2)
                strType = "SDC 2004 Model";
            else if (m_intAbutmentModelType == 3)
                strType = "SDC 2010 Sand Model";
            else if (m_intAbutmentModelType == 4)
                strType = "SDC 2010 Clay Model";
            else if (m_intAbutmentModelType == 5)
            {
                strType = "EPP-Gap Model";
                pnlPostYieldStiffnessRatio.Visibility = Visibility.Visible;
            }
            grpLongitudinalDirection.Header = "Longitudinal Direction (" + strType + ")";

            string unitStress = "";
            string unitWidth = "";
            string unitForce = "";
            string unitInitialStiffness = "";
            string unitLongitudinalStiffness = "";
            // Unit system 0 gives SI labels and 1 gives US labels; any other value leaves every
            // unit label empty.
            if (msbDoc.m_intUnit == 0)
            {
                unitStress = "[kPa]";
                unitWidth = "[m]";
                unitForce = "[kN]";
                unitInitialStiffness = "[kN/m/m]";
                unitLongitudinalStiffness = "[kN/m]";
            }
            else if (msbDoc.m_intUnit == 1)
            {
                unitStress = "[ksf]";
                unitWidth = "[ft]";
                unitForce = "[kip]";
                unitInitialStiffness = "[kip/in/ft]";
                unitLongitudinalStiffness = "[kip/in]";
            }
            lblWingwallWidthUnit.Content = unitWidth;
            lblInitialStiffnessUnit.Content = unitInitialStiffness;
            lblMaximumPassivePressureUnit.Content = unitStress;
            lblInitialLongitudinalStiffnessUnit.Content = unitLongitudinalStiffness;
            // The transverse stiffness uses the same force-per-length unit as the longitudinal
            // stiffness.
            lblInitialTransverseStiffnessUnit.Content = unitLongitudinalStiffness;
            lblUltimateLongitudinalForceUnit.Content = unitForce;
            lblUltimateTransverseForceUnit.Content = unitForce;

            chkSimpleElasticPPGapAbutment.IsChecked = bridgeAbutments.m_blSimpleElasticPPGapAbutment;

            wbw = Convert.ToDouble(bridgeAbutmentData.BackwallWidth);                   //[m or ft]
            hbw = Convert.ToDouble(bridgeAbutmentData.BackwallHeight);                  //[m or ft]

            // Fills the four output fields at once so they show results and not the constructor's
            // zeros.
            CalculateStiffness();
            m_blLoaded = true;
        }

        private void CalculateStiffness()
        {
            www = Convert.ToDouble(embankmentData.WingwallWidth);                       //[m or ft]
            double initialStiffness = Convert.ToDouble(embankmentData.InitialStiffness);        //[kN/m/m] or [kip/in/ft]
            double pressure = Convert.ToDouble(embankmentData.MaximumPassivePressure);          //[kPa] or [ksf]
            double factor = Convert.ToDouble(embankmentData.TransverseBackfillPressureFactor);  //[-]

            //SDC compression and transverse directions only
            double stiffnessLongitudinal = 0, forceLongitudinal = 0, stiffnessTransverse = 0, forceTransverse = 0;
            msbDoc.CalculateSDCAbutmentStiffness(msbDoc.m_intUnit, initialStiffness, pressure, wbw, hbw, www, factor,
                                                 ref stiffnessLongitudinal, ref forceLongitudinal, ref stiffnessTransverse, ref forceTransverse);

            // Rounded to four decimals for display, so 12.345678 shows as "12.3457"; the view
            // buttons later parse these rounded strings, not the unrounded values.
            embankmentData.InitialLongitudinalStiffness = Math.Round(stiffnessLongitudinal, 4).ToString();
            embankmentData.UltimateLongitudinalForce = Math.Round(forceLongitudinal, 4).ToString();
            embankmentData.InitialTransverseStiffness = Math.Round(stiffnessTransverse, 4).ToString();
            embankmentData.UltimateTransverseForce = Math.Round(forceTransverse, 4).ToString();
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Valid only rejects null fields, so an empty or non-numeric entry is caught by
            // CheckValid before anything is written back.
            if (!embankmentData.Valid || !CheckValid())
            {
                MessageBox.Show("Invalid input! Please correct your input and try again.",
                        "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            // Only the inputs are stored; the computed stiffnesses and forces are not written to
            // bridgeAbutments.
            bridgeAbutments.InitialStiffness = Convert.ToDouble(embankmentData.InitialStiffness);
            bridgeAbutments.MaximumPassivePressure = Convert.ToDouble(embankmentData.MaximumPassivePressure);
            bridgeAbutments.WingwallWidth = Convert.ToDouble(embankmentData.WingwallWidth);
            bridgeAbutments.TransverseBackfillPressureFactor = Convert.ToDouble(embankmentData.TransverseBackfillPressureFactor);
            bridgeAbutments.PostYieldStiffnessRatio = Convert.ToDouble(embankmentData.PostYieldStiffnessRatio);
            // Set from the checkbox even when it is collapsed for model types other than 5.
            bridgeAbutments.m_blSimpleElasticPPGapAbutment = (bool)chkSimpleElasticPPGapAbutment.IsChecked;

            Close();
        }

        //Check whether is valid
        private bool CheckValid()
        {
            // Four inputs are parsed straight from their text boxes, so text not yet pushed to the
            // bound data is still checked. Double.Parse uses the current culture, so the decimal
            // separator must match it. The first failure returns false.
            try
            {
                Double.Parse(txtInitialStiffness.Text);
            }
            catch (Exception)
            {
                return false;
            }

            try
            {
                Double.Parse(txtMaximumPassivePressure.Text);
            }
            catch (Exception)
            {
                return false;
            }

            try
            {
                Double.Parse(txtWingwallWidth.Text);
            }
            catch (Exception)
            {
                return false;
            }

            try
            {
                Double.Parse(txtTransverseBackfillPressureFactor.Text);
            }
            catch (Exception)
            {
                return false;
            }

            try
            {
                // The post-yield ratio is checked from the bound data because its panel may be
                // collapsed.
                Double.Parse(embankmentData.PostYieldStiffnessRatio);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        private void BtnViewLongitudinalResponse_Click(object sender, RoutedEventArgs e)
        {
            //[kN/m] or [kip/in]
            double K = Convert.ToDouble(embankmentData.InitialLongitudinalStiffness);
            //[kN] or [kip]
            double F = Convert.ToDouble(embankmentData.UltimateLongitudinalForce);
            ViewResponse(K, F);
        }

        private void BtnViewTransverseResponse_Click(object sender, RoutedEventArgs e)
        {
            //[kN/m] or [kip/in]
            double K = Convert.ToDouble(embankmentData.InitialTransverseStiffness);
            //[kN] or [kip]
            double F = Convert.ToDouble(embankmentData.UltimateTransverseForce);
            ViewResponse(K, F);
        }

        /// <summary>
        /// Builds a bilinear force-displacement curve: force rises as K times displacement up to
        /// the yield displacement F/K, then stays at F. The x axis runs to 1.2 times the yield
        /// displacement after rounding by msbDoc.RoundSignificant.
        /// </summary>
        private void ViewResponse(double K, double F)
        {
            int i = 0;
            int m_iMaxNumCurvePoints = 200;
            // Flat array of 200 (displacement, force) pairs: even indices hold displacement and
            // odd indices hold force.
            double[] dbCurveValue = new double[m_iMaxNumCurvePoints * 2]; //[displacement force]
            double displacementY = F / K;
            double curveMaxD = msbDoc.RoundSignificant(displacementY * 1.2, 1);

            for (i = 0; i < m_iMaxNumCurvePoints; i++)
            {
                // Points start at curveMaxD/200 and end exactly at curveMaxD, so the origin is not
                // included. Example: K = 1000 and F = 500 give a yield displacement of 0.5. If
                // curveMaxD is 0.6, a point at 0.3 has force 300, and the points from 0.5 to 0.6
                // have force 500.
                double curveDisplacementXValue = curveMaxD * (i + 1) / m_iMaxNumCurvePoints;
                double curveForceYValue = (curveDisplacementXValue < displacementY) ? curveDisplacementXValue * K : F;
                dbCurveValue[i * 2] = curveDisplacementXValue;
                dbCurveValue[i * 2 + 1] = curveForceYValue;
            }

            ViewCurve viewStrainCurve = new ViewCurve();
            viewStrainCurve.msbDoc = msbDoc;
            viewStrainCurve.Owner = this;
            viewStrainCurve.m_strTitle = "Force-displacement Curve";
            // Unit system 1 labels the axes in inches and kips to match kip/in stiffness; any
            // other value uses metres and kilonewtons.
            string strDisplacement = msbDoc.m_intUnit == 1 ? "in" : "m";
            viewStrainCurve.m_strXTitle = "Displacement (" + strDisplacement + ")";
            string strForce = msbDoc.m_intUnit == 1 ? "kip" : "kN";
            viewStrainCurve.m_strYTitle = "Force (" + strForce + ")";
            viewStrainCurve.m_dbData = dbCurveValue;
            // Modal with this window as owner, so the dialog waits until the curve window closes.
            viewStrainCurve.ShowDialog();

        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Runs the same checks as OK so CalculateStiffness never parses invalid text, but stores
        /// nothing; this lets results be recalculated even when OK is disabled.
        /// </summary>
        private void btnRecaculateStiffness_Click(object sender, RoutedEventArgs e)
        {
            if (!embankmentData.Valid || !CheckValid())
            {
                MessageBox.Show("Invalid input! Please correct your input and try again.",
                        "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            CalculateStiffness();
        }
    }

    /// <summary>
    /// Text-valued binding model for the dialog; each setter raises PropertyChanged with its own
    /// property name so bound controls refresh when code such as CalculateStiffness assigns new
    /// values.
    /// </summary>
    public class EmbankmentData : System.ComponentModel.INotifyPropertyChanged
    {
        private string m_strInitialStiffness;
        private string m_strMaximumPassivePressure;
        private string m_strWingwallWidth;
        private string m_strTransverseBackfillPressureFactor;
        private string m_strPostYieldStiffnessRatio;
        private string m_strInitialLongitudinalStiffness;
        private string m_strUltimateLongitudinalForce;
        private string m_strInitialTransverseStiffness;
        private string m_strUltimateTransverseForce;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public string InitialStiffness
        {
            get { return m_strInitialStiffness; }
            set { m_strInitialStiffness = value; OnPropertyChanged("InitialStiffness"); }
        }

        public string MaximumPassivePressure
        {
            get { return m_strMaximumPassivePressure; }
            set { m_strMaximumPassivePressure = value; OnPropertyChanged("MaximumPassivePressure"); }
        }

        public string WingwallWidth
        {
            get { return m_strWingwallWidth; }
            set { m_strWingwallWidth = value; OnPropertyChanged("WingwallWidth"); }
        }

        public string TransverseBackfillPressureFactor
        {
            get { return m_strTransverseBackfillPressureFactor; }
            set { m_strTransverseBackfillPressureFactor = value; OnPropertyChanged("TransverseBackfillPressureFactor"); }
        }

        public string PostYieldStiffnessRatio
        {
            get { return m_strPostYieldStiffnessRatio; }
            set { m_strPostYieldStiffnessRatio = value; OnPropertyChanged("PostYieldStiffnessRatio"); }
        }

        public string InitialLongitudinalStiffness
        {
            get { return m_strInitialLongitudinalStiffness; }
            set { m_strInitialLongitudinalStiffness = value; OnPropertyChanged("InitialLongitudinalStiffness"); }
        }

        public string UltimateLongitudinalForce
        {
            get { return m_strUltimateLongitudinalForce; }
            set { m_strUltimateLongitudinalForce = value; OnPropertyChanged("UltimateLongitudinalForce"); }
        }

        public string InitialTransverseStiffness
        {
            get { return m_strInitialTransverseStiffness; }
            set { m_strInitialTransverseStiffness = value; OnPropertyChanged("InitialTransverseStiffness"); }
        }

        public string UltimateTransverseForce
        {
            get { return m_strUltimateTransverseForce; }
            set { m_strUltimateTransverseForce = value; OnPropertyChanged("UltimateTransverseForce"); }
        }

        /// <summary>
        /// True when all five inputs are non-null; the four computed outputs are not checked, and
        /// empty or non-numeric text still counts as valid here.
        /// </summary>
        public bool Valid
        {
            get
            {
                return (m_strInitialStiffness != null)
                    && (m_strMaximumPassivePressure != null)
                    && (m_strWingwallWidth != null)
                    && (m_strTransverseBackfillPressureFactor != null)
                    && (m_strPostYieldStiffnessRatio != null);
            }
        }

        private void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local first means a handler removed between the null check
            // and the call cannot cause a null invocation.
            System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
