/*
 * Edits the hyperbolic force-displacement parameters of a bridge abutment backfill in a WPF
 * dialog: ymax, K50 and a maximum passive pressure, kept as a separate triple for sand (soil type
 * 0), clay (1) and user-defined soil (2). Window_Loaded copies all three triples, the wall
 * geometry and the soil type from bridgeAbutments, which must be assigned before the window loads;
 * OK writes them back through UItoData, and Cancel writes nothing. A working triple holds the
 * values of the selected soil, and each soil switch saves it into the triple of the soil being
 * left. CalculateHyperbolicCurve turns the working triple and the wall height into constants C and
 * D, which the two view buttons sample as F = C·y/(1 + D·y). The three inputs are pushed as
 * strings into an HFDAbutmentModelData object set as the data context.
 */
using System;
using System.Windows;

namespace DormeRex
{
    public partial class HFDAbutmentModel : Window
    {
        /// <summary>
        /// Binding source for the three input strings; its Valid flag is checked together with
        /// CheckValid before values are accepted.
        /// </summary>
        HFDAbutmentModelData hfdAbutmentModelData;
        public DormeRexDoc msbDoc;
        /// <summary>
        /// Source and destination of the dialog's values: it is read in Window_Loaded and written
        /// in UItoData, so the caller has to set it before the window is shown.
        /// </summary>
        public BridgeAbutments bridgeAbutments;
        /// <summary>
        /// Curve constants from the latest successful CalculateHyperbolicCurve run; a failed
        /// validation leaves them unchanged, and both view buttons read them as they stand.
        /// </summary>
        public double m_dbHyperbolicGapAbutModelConstantC;
        public double m_dbHyperbolicGapAbutModelConstantD;
        /// <summary>
        /// Per-soil triples of ymax, K50 and Fult (the maximum passive pressure) for clay, sand and
        /// user-defined soil, loaded from and returned to bridgeAbutments under the same names.
        /// </summary>
        public double m_dbHyperbolicGapAbutModelClayFult;
        public double m_dbHyperbolicGapAbutModelClayK50;
        public double m_dbHyperbolicGapAbutModelClayymax;
        public double m_dbHyperbolicGapAbutModelSandFult;
        public double m_dbHyperbolicGapAbutModelSandK50;
        public double m_dbHyperbolicGapAbutModelSandymax;
        public double m_dbHyperbolicGapAbutModelUSoilFult;
        public double m_dbHyperbolicGapAbutModelUSoilK50;
        public double m_dbHyperbolicGapAbutModelUSoilmax;
        /// <summary>
        /// Wall height from bridgeAbutments; CalculateHyperbolicCurve uses it to derive sand and
        /// clay ymax and to turn the pressure into force per unit wall width.
        /// </summary>
        public double m_dbHyperbolicGapAbutModelWallHeight;
        /// <summary>
        /// Selected soil: 0 sand, 1 clay, 2 user-defined. The value-copying if-chains send any
        /// value other than 0 or 1 down the user-defined branch.
        /// </summary>
        public int m_intHyperbolicGapAbutModelSoilType;
        /// <summary>
        /// Backwall width from bridgeAbutments; it only scales the per-width curve into total force
        /// in BtnViewForceDisplacementCurve.
        /// </summary>
        private double m_dbBackwallWidth;

        public double m_dbDeckDepth;
        public double m_dbDeckWidth;

        /// <summary>
        /// Seeds the bound strings so Valid is true from the start; Window_Loaded replaces these
        /// seeds with the stored values of the selected soil.
        /// </summary>
        public HFDAbutmentModel()
        {
            InitializeComponent();

            hfdAbutmentModelData = new HFDAbutmentModelData();
            hfdAbutmentModelData.Ymax = "3.6";
            hfdAbutmentModelData.K50 = "50";
            hfdAbutmentModelData.MaxPassivePressure = "5.5";
            DataContext = hfdAbutmentModelData;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Both checks are needed: Valid only rejects null strings, while CheckValid makes sure
            // every text box parses as a double.
            if (!hfdAbutmentModelData.Valid || CheckValid() == false)
            {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            // Write-back runs only after validation, because UItoData converts the text boxes
            // without any error handling of its own.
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
                Convert.ToDouble(txtYmax.Text);
            }
            catch (Exception)
            {
                return false;
            }

            try
            {
                Convert.ToDouble(txtK50.Text);
            }
            catch (Exception)
            {
                return false;
            }

            try
            {
                Convert.ToDouble(txtMaxPassivePressure.Text);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        void UItoData()
        {
            // The text boxes are the final source of the values; for sand and clay, the Ymax
            // string was last set by CalculateHyperbolicCurve from the wall height.
            m_dbHyperbolicGapAbutModelymax = Convert.ToDouble(txtYmax.Text);
            m_dbHyperbolicGapAbutModelK50 = Convert.ToDouble(txtK50.Text);
            m_dbHyperbolicGapAbutModelFult = Convert.ToDouble(txtMaxPassivePressure.Text);

            // Only the selected soil's slot receives the parsed values; the other two soils keep
            // what they held, which is why all nine values are copied back below.
            if (m_intHyperbolicGapAbutModelSoilType == 0)
            {
                m_dbHyperbolicGapAbutModelSandymax = m_dbHyperbolicGapAbutModelymax;
                m_dbHyperbolicGapAbutModelSandK50 = m_dbHyperbolicGapAbutModelK50;
                m_dbHyperbolicGapAbutModelSandFult = m_dbHyperbolicGapAbutModelFult;
            }
            else if (m_intHyperbolicGapAbutModelSoilType == 1)
            {
                m_dbHyperbolicGapAbutModelClayymax = m_dbHyperbolicGapAbutModelymax;
                m_dbHyperbolicGapAbutModelClayK50 = m_dbHyperbolicGapAbutModelK50;
                m_dbHyperbolicGapAbutModelClayFult = m_dbHyperbolicGapAbutModelFult;
            }
            else
            {
                m_dbHyperbolicGapAbutModelUSoilmax = m_dbHyperbolicGapAbutModelymax;
                m_dbHyperbolicGapAbutModelUSoilK50 = m_dbHyperbolicGapAbutModelK50;
                m_dbHyperbolicGapAbutModelUSoilFult = m_dbHyperbolicGapAbutModelFult;
            }

            // Only the soil type and the nine per-soil values return to bridgeAbutments; the wall
            // and deck sizes read in Window_Loaded are not written back.
            bridgeAbutments.m_intHyperbolicGapAbutModelSoilType = m_intHyperbolicGapAbutModelSoilType;
            bridgeAbutments.m_dbHyperbolicGapAbutModelSandymax = m_dbHyperbolicGapAbutModelSandymax;
            bridgeAbutments.m_dbHyperbolicGapAbutModelSandK50 = m_dbHyperbolicGapAbutModelSandK50;
            bridgeAbutments.m_dbHyperbolicGapAbutModelSandFult = m_dbHyperbolicGapAbutModelSandFult;
            bridgeAbutments.m_dbHyperbolicGapAbutModelClayymax = m_dbHyperbolicGapAbutModelClayymax;
            bridgeAbutments.m_dbHyperbolicGapAbutModelClayK50 = m_dbHyperbolicGapAbutModelClayK50;
            bridgeAbutments.m_dbHyperbolicGapAbutModelClayFult = m_dbHyperbolicGapAbutModelClayFult;
            bridgeAbutments.m_dbHyperbolicGapAbutModelUSoilmax = m_dbHyperbolicGapAbutModelUSoilmax;
            bridgeAbutments.m_dbHyperbolicGapAbutModelUSoilK50 = m_dbHyperbolicGapAbutModelUSoilK50;
            bridgeAbutments.m_dbHyperbolicGapAbutModelUSoilFult = m_dbHyperbolicGapAbutModelUSoilFult;
        }

        /// <summary>
        /// Working triple for the currently selected soil, shared by the load, switch, calculate
        /// and write-back paths; a soil switch saves these values into the soil being left.
        /// </summary>
        double m_dbHyperbolicGapAbutModelymax;
        double m_dbHyperbolicGapAbutModelK50;
        double m_dbHyperbolicGapAbutModelFult;

        /// <summary>
        /// False until Window_Loaded finishes. While it is false, CalculateHyperbolicCurve neither
        /// validates nor reads the text boxes, so the first calculation runs on the stored values.
        /// </summary>
        bool m_blLoaded;

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // msbDoc is taken from bridgeAbutments here, replacing any value a caller set. A
            // locked model leaves OK disabled, so the dialog can be viewed but not saved.
            msbDoc = bridgeAbutments.msbDoc;

            if (msbDoc.m_blModelLocked)
                btnOK.IsEnabled = false;
            else
                btnOK.IsEnabled = true;

            m_dbBackwallWidth = bridgeAbutments.m_dbHyperbolicGapAbutModelWallWidth;
            m_dbHyperbolicGapAbutModelWallHeight = bridgeAbutments.m_dbHyperbolicGapAbutModelWallHeight;

            m_intHyperbolicGapAbutModelSoilType = bridgeAbutments.m_intHyperbolicGapAbutModelSoilType;
            m_dbHyperbolicGapAbutModelSandymax = bridgeAbutments.m_dbHyperbolicGapAbutModelSandymax;
            m_dbHyperbolicGapAbutModelSandK50 = bridgeAbutments.m_dbHyperbolicGapAbutModelSandK50;
            m_dbHyperbolicGapAbutModelSandFult = bridgeAbutments.m_dbHyperbolicGapAbutModelSandFult;
            m_dbHyperbolicGapAbutModelClayymax = bridgeAbutments.m_dbHyperbolicGapAbutModelClayymax;
            m_dbHyperbolicGapAbutModelClayK50 = bridgeAbutments.m_dbHyperbolicGapAbutModelClayK50;
            m_dbHyperbolicGapAbutModelClayFult = bridgeAbutments.m_dbHyperbolicGapAbutModelClayFult;
            m_dbHyperbolicGapAbutModelUSoilmax = bridgeAbutments.m_dbHyperbolicGapAbutModelUSoilmax;
            m_dbHyperbolicGapAbutModelUSoilK50 = bridgeAbutments.m_dbHyperbolicGapAbutModelUSoilK50;
            m_dbHyperbolicGapAbutModelUSoilFult = bridgeAbutments.m_dbHyperbolicGapAbutModelUSoilFult;

            m_dbDeckDepth = bridgeAbutments.m_dbDeckDepth;
            m_dbDeckWidth = bridgeAbutments.m_dbDeckWidth;

            // Setting IsChecked from code raises Checked, not Click, so none of the soil-switch
            // handlers run during loading; a type outside 0 to 2 leaves no button checked.
            if (m_intHyperbolicGapAbutModelSoilType == 0)
                rbtSand.IsChecked = true;
            else if (m_intHyperbolicGapAbutModelSoilType == 1)
                rbtClay.IsChecked = true;
            else if (m_intHyperbolicGapAbutModelSoilType == 2)
                rbtUserDefined.IsChecked = true;

            // Fills the working triple from the selected soil and pushes it into the bound strings
            // before the first calculation.
            if (m_intHyperbolicGapAbutModelSoilType == 0)
            {
                m_dbHyperbolicGapAbutModelymax = m_dbHyperbolicGapAbutModelSandymax;
                m_dbHyperbolicGapAbutModelK50 = m_dbHyperbolicGapAbutModelSandK50;
                m_dbHyperbolicGapAbutModelFult = m_dbHyperbolicGapAbutModelSandFult;
            }
            else if (m_intHyperbolicGapAbutModelSoilType == 1)
            {
                m_dbHyperbolicGapAbutModelymax = m_dbHyperbolicGapAbutModelClayymax;
                m_dbHyperbolicGapAbutModelK50 = m_dbHyperbolicGapAbutModelClayK50;
                m_dbHyperbolicGapAbutModelFult = m_dbHyperbolicGapAbutModelClayFult;
            }
            else
            {
                m_dbHyperbolicGapAbutModelymax = m_dbHyperbolicGapAbutModelUSoilmax;
                m_dbHyperbolicGapAbutModelK50 = m_dbHyperbolicGapAbutModelUSoilK50;
                m_dbHyperbolicGapAbutModelFult = m_dbHyperbolicGapAbutModelUSoilFult;
            }

            hfdAbutmentModelData.Ymax = m_dbHyperbolicGapAbutModelymax.ToString();
            hfdAbutmentModelData.K50 = m_dbHyperbolicGapAbutModelK50.ToString();
            hfdAbutmentModelData.MaxPassivePressure = m_dbHyperbolicGapAbutModelFult.ToString();

            // Runs with m_blLoaded still false, so it works from the working triple just loaded
            // instead of parsing the text boxes.
            CalculateHyperbolicCurve();

            string units = "";
            string units_1 = "";
            string units_2 = "";
            string units_3 = "";
            string units_4 = "";
            // Unit 0 selects SI labels and any other value selects US labels.
            // CalculateHyperbolicCurve and the curve titles test for 1 instead, so 0 and 1 are the
            // values handled alike everywhere. K50 and constant C share one stiffness label, and D
            // is an inverse length.
            if (msbDoc.m_intUnit == 0)
            {
                units = "[m]";
                units_1 = "[kN/m/m]";
                units_2 = "[kPa]";
                units_3 = "[1/m]";
                units_4 = "[kN/m]";
            }
            else
            {
                units = "[in]";
                units_1 = "[kip/in/ft]";
                units_2 = "[ksf]";
                units_3 = "[1/in]";
                units_4 = "[kip/ft]";
            }
            lblYmaxUnit.Content = units;
            lblK50Unit.Content = units_1;
            lblMaxPassivePressureUnit.Content = units_2;
            lblConstantCUnit.Content = units_1;
            lblConstantDUnit.Content = units_3;
            lblMaxAbutmentForceUnit.Content = units_4;

            // Set last, so that from here on CalculateHyperbolicCurve validates and reads the text
            // boxes.
            m_blLoaded = true;
        }

        private void rbtSand_Click(object sender, RoutedEventArgs e)
        {
            // prevCheckIndex is the soil being left; it decides which per-soil triple receives the
            // working values.
            int prevCheckIndex = m_intHyperbolicGapAbutModelSoilType;
            // When leaving user-defined soil, any typed edits are captured into the working triple
            // first so the save below keeps them; if the text does not parse, the last working
            // values are saved instead.
            if (prevCheckIndex == 2 && CheckValid())
            {
                m_dbHyperbolicGapAbutModelymax = Convert.ToDouble(txtYmax.Text);
                m_dbHyperbolicGapAbutModelK50 = Convert.ToDouble(txtK50.Text);
                m_dbHyperbolicGapAbutModelFult = Convert.ToDouble(txtMaxPassivePressure.Text);
            }
            // Shows the stored sand values. The boxes are disabled because sand ymax is recomputed
            // from the wall height.
            hfdAbutmentModelData.Ymax = m_dbHyperbolicGapAbutModelSandymax.ToString();
            hfdAbutmentModelData.K50 = m_dbHyperbolicGapAbutModelSandK50.ToString();
            hfdAbutmentModelData.MaxPassivePressure = m_dbHyperbolicGapAbutModelSandFult.ToString();

            txtYmax.IsEnabled = false;
            txtK50.IsEnabled = false;
            txtMaxPassivePressure.IsEnabled = false;

            m_intHyperbolicGapAbutModelSoilType = 0;
            // Only a real change of soil triggers the save; clicking the soil that is already
            // selected skips straight to reparsing.
            if (prevCheckIndex != m_intHyperbolicGapAbutModelSoilType)
            {
                if (prevCheckIndex == 0)
                {
                    m_dbHyperbolicGapAbutModelSandymax = m_dbHyperbolicGapAbutModelymax;
                    m_dbHyperbolicGapAbutModelSandK50 = m_dbHyperbolicGapAbutModelK50;
                    m_dbHyperbolicGapAbutModelSandFult = m_dbHyperbolicGapAbutModelFult;
                }
                else if (prevCheckIndex == 1)
                {
                    m_dbHyperbolicGapAbutModelClayymax = m_dbHyperbolicGapAbutModelymax;
                    m_dbHyperbolicGapAbutModelClayK50 = m_dbHyperbolicGapAbutModelK50;
                    m_dbHyperbolicGapAbutModelClayFult = m_dbHyperbolicGapAbutModelFult;
                }
                else
                {
                    m_dbHyperbolicGapAbutModelUSoilmax = m_dbHyperbolicGapAbutModelymax;
                    m_dbHyperbolicGapAbutModelUSoilK50 = m_dbHyperbolicGapAbutModelK50;
                    m_dbHyperbolicGapAbutModelUSoilFult = m_dbHyperbolicGapAbutModelFult;
                }
            }
            // Reloads the working triple from the text boxes before recalculating;
            // CalculateHyperbolicCurve then validates and reads them again because m_blLoaded is
            // true.
            m_dbHyperbolicGapAbutModelymax = Convert.ToDouble(txtYmax.Text);
            m_dbHyperbolicGapAbutModelK50 = Convert.ToDouble(txtK50.Text);
            m_dbHyperbolicGapAbutModelFult = Convert.ToDouble(txtMaxPassivePressure.Text);

            CalculateHyperbolicCurve();
        }

        /// <summary>
        /// Follows the same switch sequence as rbtSand_Click with clay (type 1) as the target; clay
        /// ymax is also derived from the wall height, so its boxes are disabled too.
        /// </summary>
        private void rbtClay_Click(object sender, RoutedEventArgs e)
        {
            int prevCheckIndex = m_intHyperbolicGapAbutModelSoilType;
            if (prevCheckIndex == 2 && CheckValid())
            {
                m_dbHyperbolicGapAbutModelymax = Convert.ToDouble(txtYmax.Text);
                m_dbHyperbolicGapAbutModelK50 = Convert.ToDouble(txtK50.Text);
                m_dbHyperbolicGapAbutModelFult = Convert.ToDouble(txtMaxPassivePressure.Text);
            }
            hfdAbutmentModelData.Ymax = m_dbHyperbolicGapAbutModelClayymax.ToString();
            hfdAbutmentModelData.K50 = m_dbHyperbolicGapAbutModelClayK50.ToString();
            hfdAbutmentModelData.MaxPassivePressure = m_dbHyperbolicGapAbutModelClayFult.ToString();

            txtYmax.IsEnabled = false;
            txtK50.IsEnabled = false;
            txtMaxPassivePressure.IsEnabled = false;

            m_intHyperbolicGapAbutModelSoilType = 1;
            if (prevCheckIndex != m_intHyperbolicGapAbutModelSoilType)
            {
                if (prevCheckIndex == 0)
                {
                    m_dbHyperbolicGapAbutModelSandymax = m_dbHyperbolicGapAbutModelymax;
                    m_dbHyperbolicGapAbutModelSandK50 = m_dbHyperbolicGapAbutModelK50;
                    m_dbHyperbolicGapAbutModelSandFult = m_dbHyperbolicGapAbutModelFult;
                }
                else if (prevCheckIndex == 1)
                {
                    m_dbHyperbolicGapAbutModelClayymax = m_dbHyperbolicGapAbutModelymax;
                    m_dbHyperbolicGapAbutModelClayK50 = m_dbHyperbolicGapAbutModelK50;
                    m_dbHyperbolicGapAbutModelClayFult = m_dbHyperbolicGapAbutModelFult;
                }
                else
                {
                    m_dbHyperbolicGapAbutModelUSoilmax = m_dbHyperbolicGapAbutModelymax;
                    m_dbHyperbolicGapAbutModelUSoilK50 = m_dbHyperbolicGapAbutModelK50;
                    m_dbHyperbolicGapAbutModelUSoilFult = m_dbHyperbolicGapAbutModelFult;
                }
            }

            m_dbHyperbolicGapAbutModelymax = Convert.ToDouble(txtYmax.Text);
            m_dbHyperbolicGapAbutModelK50 = Convert.ToDouble(txtK50.Text);
            m_dbHyperbolicGapAbutModelFult = Convert.ToDouble(txtMaxPassivePressure.Text);

            CalculateHyperbolicCurve();
        }

        /// <summary>
        /// Switches to user-defined soil (type 2). There is no capture of typed text before the
        /// save, and the boxes are enabled so the stored user values can be edited.
        /// </summary>
        private void rbtUserDefined_Click(object sender, RoutedEventArgs e)
        {
            int prevCheckIndex = m_intHyperbolicGapAbutModelSoilType;
            hfdAbutmentModelData.Ymax = m_dbHyperbolicGapAbutModelUSoilmax.ToString();
            hfdAbutmentModelData.K50 = m_dbHyperbolicGapAbutModelUSoilK50.ToString();
            hfdAbutmentModelData.MaxPassivePressure = m_dbHyperbolicGapAbutModelUSoilFult.ToString();

            txtYmax.IsEnabled = true;
            txtK50.IsEnabled = true;
            txtMaxPassivePressure.IsEnabled = true;

            m_intHyperbolicGapAbutModelSoilType = 2;
            if (prevCheckIndex != m_intHyperbolicGapAbutModelSoilType)
            {
                if (prevCheckIndex == 0)
                {
                    m_dbHyperbolicGapAbutModelSandymax = m_dbHyperbolicGapAbutModelymax;
                    m_dbHyperbolicGapAbutModelSandK50 = m_dbHyperbolicGapAbutModelK50;
                    m_dbHyperbolicGapAbutModelSandFult = m_dbHyperbolicGapAbutModelFult;
                }
                else if (prevCheckIndex == 1)
                {
                    m_dbHyperbolicGapAbutModelClayymax = m_dbHyperbolicGapAbutModelymax;
                    m_dbHyperbolicGapAbutModelClayK50 = m_dbHyperbolicGapAbutModelK50;
                    m_dbHyperbolicGapAbutModelClayFult = m_dbHyperbolicGapAbutModelFult;
                }
                else
                {
                    m_dbHyperbolicGapAbutModelUSoilmax = m_dbHyperbolicGapAbutModelymax;
                    m_dbHyperbolicGapAbutModelUSoilK50 = m_dbHyperbolicGapAbutModelK50;
                    m_dbHyperbolicGapAbutModelUSoilFult = m_dbHyperbolicGapAbutModelFult;
                }
            }
            m_dbHyperbolicGapAbutModelymax = Convert.ToDouble(txtYmax.Text);
            m_dbHyperbolicGapAbutModelK50 = Convert.ToDouble(txtK50.Text);
            m_dbHyperbolicGapAbutModelFult = Convert.ToDouble(txtMaxPassivePressure.Text);

            CalculateHyperbolicCurve();
        }

        /// <summary>
        /// Recalculates from the current text boxes; with m_blLoaded true this validates first and
        /// shows a message on bad input.
        /// </summary>
        private void btnRecaculate_Click(object sender, RoutedEventArgs e)
        {
            CalculateHyperbolicCurve();
        }

        private void btnViewHFDModel_Click(object sender, RoutedEventArgs e)
        {
            // UseShellExecute lets the operating system open the HTML page under the application's
            // Help folder with its associated program instead of running it as an executable.
            System.Diagnostics.ProcessStartInfo pssi = new System.Diagnostics.ProcessStartInfo(msbDoc.m_appParentPath + "\\Help\\hfdmodel.html") { UseShellExecute = true };

            System.Diagnostics.Process.Start(pssi);
        }

        private void btnViewHFDParameters_Click(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.ProcessStartInfo pssi = new System.Diagnostics.ProcessStartInfo(msbDoc.m_appParentPath + "\\Help\\hfdparameters.html") { UseShellExecute = true };

            System.Diagnostics.Process.Start(pssi);
        }

        /// <summary>
        /// Enables the inputs only for user-defined soil, then, once loaded, validates and reads
        /// the text boxes. It stores the working triple into the selected soil, replaces ymax for
        /// sand and clay, and finally computes C, D and the maximum abutment force.
        /// </summary>
        void CalculateHyperbolicCurve()
        {
            if (m_intHyperbolicGapAbutModelSoilType == 2)
            {
                txtYmax.IsEnabled = true;
                txtK50.IsEnabled = true;
                txtMaxPassivePressure.IsEnabled = true;
            }
            else
            {
                txtYmax.IsEnabled = false;
                txtK50.IsEnabled = false;
                txtMaxPassivePressure.IsEnabled = false;
            }

            if (m_blLoaded == true)
            {
                // On bad input the method returns after the message. The constants, per-soil
                // triples and force box stay as they were; only the enabled state set above has
                // changed.
                if (hfdAbutmentModelData.Valid == false || CheckValid() == false)
                {
                    MessageBox.Show("Invalid input! Please correct your input and try again.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return;
                }
            }

            if (m_blLoaded == true)
            {
                m_dbHyperbolicGapAbutModelymax = Convert.ToDouble(txtYmax.Text);
                m_dbHyperbolicGapAbutModelK50 = Convert.ToDouble(txtK50.Text);
                m_dbHyperbolicGapAbutModelFult = Convert.ToDouble(txtMaxPassivePressure.Text);
            }

            // Stores the working triple before ymax is overwritten, so for sand and clay the K50
            // and Fult kept are the ones shown, while ymax is recomputed next.
            if (m_intHyperbolicGapAbutModelSoilType == 0)
            {
                m_dbHyperbolicGapAbutModelSandymax = m_dbHyperbolicGapAbutModelymax;
                m_dbHyperbolicGapAbutModelSandK50 = m_dbHyperbolicGapAbutModelK50;
                m_dbHyperbolicGapAbutModelSandFult = m_dbHyperbolicGapAbutModelFult;
            }
            else if (m_intHyperbolicGapAbutModelSoilType == 1)
            {
                m_dbHyperbolicGapAbutModelClayymax = m_dbHyperbolicGapAbutModelymax;
                m_dbHyperbolicGapAbutModelClayK50 = m_dbHyperbolicGapAbutModelK50;
                m_dbHyperbolicGapAbutModelClayFult = m_dbHyperbolicGapAbutModelFult;
            }
            else
            {
                m_dbHyperbolicGapAbutModelUSoilmax = m_dbHyperbolicGapAbutModelymax;
                m_dbHyperbolicGapAbutModelUSoilK50 = m_dbHyperbolicGapAbutModelK50;
                m_dbHyperbolicGapAbutModelUSoilFult = m_dbHyperbolicGapAbutModelFult;
            }

            double Length = m_dbHyperbolicGapAbutModelWallHeight;

            // Sand ymax is 5% of the wall height and clay ymax is 10%, multiplied by 12 when
            // m_intUnit is 1, where ymax is labelled in inches. A height of 3 gives 0.15 for sand
            // and 0.3 for clay, or 1.8 and 3.6 in unit 1. The result also replaces the bound Ymax
            // string.
            if (m_intHyperbolicGapAbutModelSoilType == 0)
            {
                m_dbHyperbolicGapAbutModelSandymax = Length * 0.05;
                if (msbDoc.m_intUnit == 1)
                    m_dbHyperbolicGapAbutModelSandymax *= 12;

                m_dbHyperbolicGapAbutModelymax = m_dbHyperbolicGapAbutModelSandymax;
                hfdAbutmentModelData.Ymax = m_dbHyperbolicGapAbutModelSandymax.ToString();
                m_dbHyperbolicGapAbutModelK50 = m_dbHyperbolicGapAbutModelSandK50;
                m_dbHyperbolicGapAbutModelFult = m_dbHyperbolicGapAbutModelSandFult;
            }
            else if (m_intHyperbolicGapAbutModelSoilType == 1)
            {
                m_dbHyperbolicGapAbutModelClayymax = Length * 0.1;
                if (msbDoc.m_intUnit == 1)
                    m_dbHyperbolicGapAbutModelClayymax *= 12;

                m_dbHyperbolicGapAbutModelymax = m_dbHyperbolicGapAbutModelClayymax;
                hfdAbutmentModelData.Ymax = m_dbHyperbolicGapAbutModelClayymax.ToString();
                m_dbHyperbolicGapAbutModelK50 = m_dbHyperbolicGapAbutModelClayK50;
                m_dbHyperbolicGapAbutModelFult = m_dbHyperbolicGapAbutModelClayFult;
            }
            else
            {
                // user define

                m_dbHyperbolicGapAbutModelymax = m_dbHyperbolicGapAbutModelUSoilmax;
                m_dbHyperbolicGapAbutModelK50 = m_dbHyperbolicGapAbutModelUSoilK50;
                m_dbHyperbolicGapAbutModelFult = m_dbHyperbolicGapAbutModelUSoilFult;
            }

            // Fult is the pressure times the wall height, the force per unit wall width shown as
            // the maximum abutment force; for a pressure of 5 and a height of 2 it is 10.
            double K50 = m_dbHyperbolicGapAbutModelK50;
            double Fult = m_dbHyperbolicGapAbutModelFult * Length;
            double ymax = m_dbHyperbolicGapAbutModelymax;

            // C and D make F = C·y/(1 + D·y) reach Fult at y = ymax and give secant stiffness K50
            // at half of Fult, where y = Fult/(2·K50). With K50 50, Fult 10 and ymax 1: C = 100 −
            // 10 = 90 and D = 2·(5 − 1) = 8, so F(1) = 90/9 = 10 and F(0.1) = 9/1.8 = 5. Both
            // constants are rounded to six decimals. A zero ymax or Fult gives infinite or NaN
            // constants, since this is plain double arithmetic.
            m_dbHyperbolicGapAbutModelConstantC = 2 * K50 - Fult / ymax;
            m_dbHyperbolicGapAbutModelConstantC = Math.Round(m_dbHyperbolicGapAbutModelConstantC, 6);
            m_dbHyperbolicGapAbutModelConstantD = 2 * (K50 / Fult - 1 / ymax);
            m_dbHyperbolicGapAbutModelConstantD = Math.Round(m_dbHyperbolicGapAbutModelConstantD, 6);

            txtConstantC.Text = m_dbHyperbolicGapAbutModelConstantC.ToString();
            txtConstantD.Text = m_dbHyperbolicGapAbutModelConstantD.ToString();
            txtMaxAbutmentForce.Text = Fult.ToString();
        }

        private void BtnViewCurve_Click(object sender, RoutedEventArgs e)
        {
            // Samples 200 points of the per-width curve from ymax/200 up to exactly ymax, leaving
            // out y = 0, and stores them as interleaved x, y pairs for ViewCurve. With ymax 1 the
            // first x is 0.005 and the last is 1. It uses the constants of the last calculation,
            // so edits that have not been recalculated do not show.
            int i = 0;
            int num = 200;
            double[] dbData = new double[num * 2];

            for (i = 0; i < num; i++)
            {
                double x = m_dbHyperbolicGapAbutModelymax * ((double)i + 1) / (double)num;

                double y = m_dbHyperbolicGapAbutModelConstantC * x / (1 + m_dbHyperbolicGapAbutModelConstantD * x);

                dbData[i * 2] = x;
                dbData[i * 2 + 1] = y;
            }

            // Modal child window owned by this dialog; the axis titles follow m_intUnit, with 1
            // meaning US units.
            ViewCurve viewCurve = new ViewCurve();

            viewCurve.msbDoc = msbDoc;
            viewCurve.Owner = this;
            viewCurve.m_strTitle = "Hyperbolic Force-displacement Curve";

            string strLength;
            if (msbDoc.m_intUnit == 1)
                strLength = "in";
            else
                strLength = "m";
            viewCurve.m_strXTitle = "y (" + strLength + ")";

            string strForce;
            if (msbDoc.m_intUnit == 1)
                strForce = "kip/ft";
            else
                strForce = "kN/m";
            viewCurve.m_strYTitle = "F (" + strForce + ")";
            viewCurve.m_dbData = dbData;

            viewCurve.ShowDialog();
        }

        private void BtnViewForceDisplacementCurve_Click(object sender, RoutedEventArgs e)
        {
            int i = 0;
            int num = 200;
            double[] dbData = new double[num * 2];

            for (i = 0; i < num; i++)
            {
                double x = m_dbHyperbolicGapAbutModelymax * ((double)i + 1) / (double)num;

                // Same curve as BtnViewCurve, multiplied by the backwall width to turn force per
                // unit width into total abutment force, hence the kN or kip axis label.
                double y = m_dbHyperbolicGapAbutModelConstantC * x / (1 + m_dbHyperbolicGapAbutModelConstantD * x) * m_dbBackwallWidth;

                dbData[i * 2] = x;
                dbData[i * 2 + 1] = y;
            }

            ViewCurve viewCurve = new ViewCurve();

            viewCurve.msbDoc = msbDoc;
            viewCurve.Owner = this;
            viewCurve.m_strTitle = "Hyperbolic Force-displacement Curve";

            string strLength;
            if (msbDoc.m_intUnit == 1)
                strLength = "in";
            else
                strLength = "m";
            viewCurve.m_strXTitle = "y (" + strLength + ")";

            string strForce;
            if (msbDoc.m_intUnit == 1)
                strForce = "kip";
            else
                strForce = "kN";
            viewCurve.m_strYTitle = "F (" + strForce + ")";
            viewCurve.m_dbData = dbData;

            viewCurve.ShowDialog();
        }
    }

    /// <summary>
    /// String-only binding source for the three inputs; each setter raises PropertyChanged so bound
    /// controls refresh when code assigns a value.
    /// </summary>
    public class HFDAbutmentModelData : System.ComponentModel.INotifyPropertyChanged
    {
        private string m_strYmax;
        private string m_strK50;
        private string m_strMaxPassivePressure;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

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
        /// True when all three strings are non-null. An empty or non-numeric string still counts as
        /// valid here, which is why callers pair this check with CheckValid.
        /// </summary>
        public bool Valid
        {
            get { return ((m_strYmax != null) && (m_strK50 != null) && (m_strMaxPassivePressure != null)); }
        }

        private void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate into a local means a handler removed after the null check
            // cannot make the invocation fail.
            System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
