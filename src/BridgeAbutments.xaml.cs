/*
 * Edits a copy of the abutment settings of msbDoc: Window_Loaded copies document values into text
 * boxes and public fields, the sub-dialog buttons hand this window to dialogs that work on those
 * fields, and btnOK_Click validates the text boxes and writes everything back through UItoData.
 * This window itself writes to msbDoc only in UItoData, so edits held in its fields are dropped if
 * it closes any other way. m_intAbutmentModelType follows the combo box index and decides which
 * groups and buttons ShowControls enables. msbDoc must be assigned before the window loads. The
 * lateral embankment values of the four nonlinear types are kept in separate slots, so switching
 * type does not lose them.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace DormeRex
{
    /// <summary>
    /// Interaction logic for BridgeAbutments.xaml: the abutment model and the abutment values of msbDoc;
    /// its sub-dialogs (BearingPad, ShearKey, EmbankmentLateralStiffness, HFDAbutmentModel, SHFDAbutmentModel) edit the fields below.
    /// </summary>
    public partial class BridgeAbutments : Window
    {
        /// <summary>
        /// Source and target of all values; Window_Loaded dereferences it at once, so the caller
        /// assigns it before ShowDialog, and it is also handed to every sub-dialog.
        /// </summary>
        public DormeRexDoc msbDoc;
        public DormeRexMainWindow dormerex;
        /// <summary>
        /// Created in the constructor and set as DataContext; the backwall width and height reach
        /// the view through it, while UItoData and SetWall read them back from txtBackwallWidth and
        /// txtBackwallHeight.
        /// </summary>
        public BridgeAbutmentData bridgeAbutmentData;

        /// <summary>
        /// ShowControls compares it only with 0, 2, 5, 6 and 7, so any value above 7 enables
        /// grpNonlinear alone.
        /// </summary>
        public int m_intAbutmentModelType; // 0 Elastic, 1 Roller, 2 SDC 2004, 3 SDC 2010 Sand, 4 SDC 2010 Clay, 5 EPP-Gap, 6 HFD, 7 SHFD

        // BearingPad
        public double PadLength;
        /// <summary>
        /// These pad values are read from msbDoc at load and written back by UItoData, so they
        /// reach the document unchanged unless a sub-dialog alters them in between.
        /// </summary>
        public double ShearModulus;
        public double YoungsModulus;
        public double VerticalYieldStrength;
        public double YieldStrain;

        // ShearKey
        public double InitialElasticStiffness;
        /// <summary>
        /// Loaded from and saved to m_dbShearKeyUltimateCapacityRatio of msbDoc.
        /// </summary>
        public double UltimateCapacity;
        public double YieldForce;
        public double Gap;
        public bool UseElasticPPGap;

        // EmbankmentLateralStiffness: InitialStiffness and MaximumPassivePressure of the chosen model (types 2-5)
        public double InitialStiffness;
        public double MaximumPassivePressure;
        /// <summary>
        /// WingwallWidth, TransverseBackfillPressureFactor and PostYieldStiffnessRatio map to
        /// m_dbWingwallWidth, m_dbTransverseFillPressureFactor and
        /// m_dbEmbankmentPostYieldStiffnessRatio and are single values shared by all four
        /// embankment types.
        /// </summary>
        public double WingwallWidth;
        public double TransverseBackfillPressureFactor;
        public double PostYieldStiffnessRatio;
        public bool m_blSimpleElasticPPGapAbutment;
        /// <summary>
        /// One slot per embankment type with index = type − 2: slot 0 SDC 2004, 1 SDC 2010 Sand, 2
        /// SDC 2010 Clay, 3 EPP-Gap, the same order Window_Loaded packs and UItoData unpacks.
        /// </summary>
        private double[] m_dbModelInitialStiffness = new double[4];
        private double[] m_dbModelUltimateStrength = new double[4];

        // HFDAbutmentModel and SHFDAbutmentModel (wall = backwall)
        public double m_dbHyperbolicGapAbutModelWallWidth;
        public double m_dbHyperbolicGapAbutModelWallHeight;
        /// <summary>
        /// Deck depth and width are loaded for the sub-dialogs, but UItoData does not write them
        /// back.
        /// </summary>
        public double m_dbDeckDepth;
        public double m_dbDeckWidth;
        /// <summary>
        /// Soil type plus ymax, K50 and Fult for each of three soil sets; all sets are copied in at
        /// load and out at OK, whichever soil type is chosen.
        /// </summary>
        public int m_intHyperbolicGapAbutModelSoilType;
        public double m_dbHyperbolicGapAbutModelSandymax;
        public double m_dbHyperbolicGapAbutModelSandK50;
        public double m_dbHyperbolicGapAbutModelSandFult;
        public double m_dbHyperbolicGapAbutModelClayymax;
        public double m_dbHyperbolicGapAbutModelClayK50;
        public double m_dbHyperbolicGapAbutModelClayFult;
        public double m_dbHyperbolicGapAbutModelUSoilmax;
        public double m_dbHyperbolicGapAbutModelUSoilK50;
        public double m_dbHyperbolicGapAbutModelUSoilFult;

        /// <summary>
        /// SHFD type and the HSR, HWY and User parameter sets with their Fult, K50 and ymax; every
        /// set is kept and saved regardless of m_intSHFDModelType.
        /// </summary>
        public int m_intSHFDModelType;
        public double m_dbSHFD_HSR_beta, m_dbSHFD_HSR_xee, m_dbSHFD_HSR_psi, m_dbSHFD_HSR_mu, m_dbSHFD_HSR_kappa;
        public double m_dbSHFD_HWY_beta, m_dbSHFD_HWY_xee, m_dbSHFD_HWY_psi, m_dbSHFD_HWY_mu, m_dbSHFD_HWY_kappa;
        public double m_dbSHFD_User_beta, m_dbSHFD_User_xee, m_dbSHFD_User_psi, m_dbSHFD_User_mu, m_dbSHFD_User_kappa;
        public double m_dbHSRFult, m_dbHSRK50, m_dbHSRymax;
        public double m_dbHWYFult, m_dbHWYK50, m_dbHWYymax;
        public double m_dbUserFult, m_dbUserK50, m_dbUserymax;

        /// <summary>
        /// The data object must exist before the window loads, since Window_Loaded sets its
        /// backwall properties.
        /// </summary>
        public BridgeAbutments()
        {
            InitializeComponent();

            bridgeAbutmentData = new BridgeAbutmentData();
            DataContext = bridgeAbutmentData;
        }

        /// <summary>
        /// A locked model disables OK, so the dialog can be viewed but not saved. Numbers are shown
        /// with ToString in the current culture, the same culture CheckValid and Convert parse
        /// with, so unedited values parse again.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            btnOK.IsEnabled = !msbDoc.m_blModelLocked;

            txtNumMultiSpanSprings.Text = msbDoc.m_intNumMultiSpanSprings.ToString();
            txtLongitudinalTangent.Text = msbDoc.m_dbLongitudinalTangent.ToString();
            txtTransverseTangent.Text = msbDoc.m_dbTransverseTangent.ToString();
            txtVerticalTangent.Text = msbDoc.m_dbVerticalTangent.ToString();
            txtAbutmentDOF4Stiffness.Text = msbDoc.m_dbAbutmentDOF4Stiffness.ToString();
            txtAbutmentDOF5Stiffness.Text = msbDoc.m_dbAbutmentDOF5Stiffness.ToString();
            txtAbutmentDOF6Stiffness.Text = msbDoc.m_dbAbutmentDOF6Stiffness.ToString();
            txtLongitudinalGap.Text = msbDoc.m_dbLongitudinalGap.ToString();
            // Backwall values go through the data object rather than straight into text boxes.
            bridgeAbutmentData.BackwallWidth = msbDoc.m_dbBackwallWidth.ToString();
            bridgeAbutmentData.BackwallHeight = msbDoc.m_dbBackwallDepth.ToString();
            txtEmbankmentVerticalStiffness.Text = msbDoc.m_dbEmbankmentVerticalStiffness.ToString();
            txtAbutmentNumberOfBearings.Text = msbDoc.m_intAbutmentNumberOfBearings.ToString();
            txtAbutmentBearingHeight.Text = msbDoc.m_dbAbutmentBearingHeight.ToString();
            txtAbutmentNumberOfShearKeys.Text = msbDoc.m_intAbutmentNumberOfShearKeys.ToString();

            // The blocks below copy document values into fields the sub-dialogs work on; nothing
            // is validated here.
            PadLength = msbDoc.m_dbBearingPadLength;
            ShearModulus = msbDoc.m_dbBearingPadShearModulus;
            YoungsModulus = msbDoc.m_dbBearingPadYoungsModulus;
            VerticalYieldStrength = msbDoc.m_dbBearingPadVerticalYieldStrength;
            YieldStrain = msbDoc.m_dbBearingPadYieldStrain;

            InitialElasticStiffness = msbDoc.m_dbShearKeyElasticStiffness;
            UltimateCapacity = msbDoc.m_dbShearKeyUltimateCapacityRatio;
            YieldForce = msbDoc.m_dbShearKeyYieldForce;
            Gap = msbDoc.m_dbShearKeyGap;
            UseElasticPPGap = msbDoc.m_blShearKeyUseElasticPPGap;

            // Packs each embankment type's pair into slot type − 2.
            m_dbModelInitialStiffness[0] = msbDoc.m_dbSDC2004ModelInitialStiffness;
            m_dbModelUltimateStrength[0] = msbDoc.m_dbSDC2004ModelUltimateStrength;
            m_dbModelInitialStiffness[1] = msbDoc.m_dbSDC2010SandModelInitialStiffness;
            m_dbModelUltimateStrength[1] = msbDoc.m_dbSDC2010SandModelUltimateStrength;
            m_dbModelInitialStiffness[2] = msbDoc.m_dbSDC2010ClayModelInitialStiffness;
            m_dbModelUltimateStrength[2] = msbDoc.m_dbSDC2010ClayModelUltimateStrength;
            m_dbModelInitialStiffness[3] = msbDoc.m_dbElasticPPGapModelInitialStiffness;
            m_dbModelUltimateStrength[3] = msbDoc.m_dbElasticPPGapModelUltimateStrength;
            WingwallWidth = msbDoc.m_dbWingwallWidth;
            TransverseBackfillPressureFactor = msbDoc.m_dbTransverseFillPressureFactor;
            PostYieldStiffnessRatio = msbDoc.m_dbEmbankmentPostYieldStiffnessRatio;
            m_blSimpleElasticPPGapAbutment = msbDoc.m_blSimpleElasticPPGapAbutment;

            m_dbDeckDepth = msbDoc.m_dbDeckDepth;
            m_dbDeckWidth = msbDoc.m_dbDeckWidth;
            m_intHyperbolicGapAbutModelSoilType = msbDoc.m_intHyperbolicGapAbutModelSoilType;
            m_dbHyperbolicGapAbutModelSandymax = msbDoc.m_dbHyperbolicGapAbutModelSandymax;
            m_dbHyperbolicGapAbutModelSandK50 = msbDoc.m_dbHyperbolicGapAbutModelSandK50;
            m_dbHyperbolicGapAbutModelSandFult = msbDoc.m_dbHyperbolicGapAbutModelSandFult;
            m_dbHyperbolicGapAbutModelClayymax = msbDoc.m_dbHyperbolicGapAbutModelClayymax;
            m_dbHyperbolicGapAbutModelClayK50 = msbDoc.m_dbHyperbolicGapAbutModelClayK50;
            m_dbHyperbolicGapAbutModelClayFult = msbDoc.m_dbHyperbolicGapAbutModelClayFult;
            m_dbHyperbolicGapAbutModelUSoilmax = msbDoc.m_dbHyperbolicGapAbutModelUSoilmax;
            m_dbHyperbolicGapAbutModelUSoilK50 = msbDoc.m_dbHyperbolicGapAbutModelUSoilK50;
            m_dbHyperbolicGapAbutModelUSoilFult = msbDoc.m_dbHyperbolicGapAbutModelUSoilFult;

            m_intSHFDModelType = msbDoc.m_intSHFDModelType;
            m_dbSHFD_HSR_beta = msbDoc.m_dbSHFD_HSR_beta;
            m_dbSHFD_HSR_xee = msbDoc.m_dbSHFD_HSR_xee;
            m_dbSHFD_HSR_psi = msbDoc.m_dbSHFD_HSR_psi;
            m_dbSHFD_HSR_mu = msbDoc.m_dbSHFD_HSR_mu;
            m_dbSHFD_HSR_kappa = msbDoc.m_dbSHFD_HSR_kappa;
            m_dbSHFD_HWY_beta = msbDoc.m_dbSHFD_HWY_beta;
            m_dbSHFD_HWY_xee = msbDoc.m_dbSHFD_HWY_xee;
            m_dbSHFD_HWY_psi = msbDoc.m_dbSHFD_HWY_psi;
            m_dbSHFD_HWY_mu = msbDoc.m_dbSHFD_HWY_mu;
            m_dbSHFD_HWY_kappa = msbDoc.m_dbSHFD_HWY_kappa;
            m_dbSHFD_User_beta = msbDoc.m_dbSHFD_User_beta;
            m_dbSHFD_User_xee = msbDoc.m_dbSHFD_User_xee;
            m_dbSHFD_User_psi = msbDoc.m_dbSHFD_User_psi;
            m_dbSHFD_User_mu = msbDoc.m_dbSHFD_User_mu;
            m_dbSHFD_User_kappa = msbDoc.m_dbSHFD_User_kappa;
            m_dbHSRFult = msbDoc.m_dbHSRFult;
            m_dbHSRK50 = msbDoc.m_dbHSRK50;
            m_dbHSRymax = msbDoc.m_dbHSRymax;
            m_dbHWYFult = msbDoc.m_dbHWYFult;
            m_dbHWYK50 = msbDoc.m_dbHWYK50;
            m_dbHWYymax = msbDoc.m_dbHWYymax;
            m_dbUserFult = msbDoc.m_dbUserFult;
            m_dbUserK50 = msbDoc.m_dbUserK50;
            m_dbUserymax = msbDoc.m_dbUserymax;

            // GHFD (999) has no entry in the list; it is kept unless another model is chosen
            m_intAbutmentModelType = msbDoc.m_intAbutmentModelType;
            // Setting SelectedIndex can fire the change handler, which stores the same index
            // again; the handler returns early for -1 and so skips ShowControls, which is why it
            // is called explicitly next.
            cboAbutmentModelType.SelectedIndex = (m_intAbutmentModelType < cboAbutmentModelType.Items.Count) ? m_intAbutmentModelType : -1;
            ShowControls();
        }

        /// <summary>
        /// Example by type: 0 enables grpElastic only; 1 enables nothing; 2 to 5 enable
        /// grpNonlinear and btnEmbankment; 6 enables grpNonlinear and btnHFD; 7 enables
        /// grpNonlinear and btnSHFD.
        /// </summary>
        private void ShowControls()
        {
            grpElastic.IsEnabled = (m_intAbutmentModelType == 0);
            grpNonlinear.IsEnabled = (m_intAbutmentModelType >= 2);
            btnEmbankment.IsEnabled = (m_intAbutmentModelType >= 2 && m_intAbutmentModelType <= 5);
            btnHFD.IsEnabled = (m_intAbutmentModelType == 6);
            btnSHFD.IsEnabled = (m_intAbutmentModelType == 7);
        }

        /// <summary>
        /// Deselection (-1) leaves the type as it is; otherwise the index becomes the type
        /// directly.
        /// </summary>
        private void cboAbutmentModelType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cboAbutmentModelType.SelectedIndex < 0)
                return;

            m_intAbutmentModelType = cboAbutmentModelType.SelectedIndex;
            ShowControls();
        }

        /// <summary>
        /// Parses each main text box with the same current-culture rules the Convert calls in
        /// UItoData and SetWall use, so once this passes those calls cannot throw a
        /// FormatException. Signs and ranges are not checked: -3 bearings passes, while empty text
        /// fails.
        /// </summary>
        private bool CheckValid()
        {
            double db;
            int n;
            // Eleven text boxes must hold doubles, including the two backwall boxes.
            foreach (TextBox txt in new TextBox[] { txtLongitudinalTangent, txtTransverseTangent, txtVerticalTangent, txtAbutmentDOF4Stiffness,
                txtAbutmentDOF5Stiffness, txtAbutmentDOF6Stiffness, txtLongitudinalGap, txtBackwallWidth, txtBackwallHeight,
                txtEmbankmentVerticalStiffness, txtAbutmentBearingHeight })
            {
                if (!double.TryParse(txt.Text, out db))
                    return false;
            }
            // Three counts must be whole numbers; 12.5, or a value beyond int range, fails here
            // even though 12.5 would pass the double check above.
            foreach (TextBox txt in new TextBox[] { txtNumMultiSpanSprings, txtAbutmentNumberOfBearings, txtAbutmentNumberOfShearKeys })
            {
                if (!int.TryParse(txt.Text, out n))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Opens modally with this window as owner and as bridgeAbutments, so BearingPad can reach
        /// the pad fields; its dialog result is ignored because saving happens only at OK here.
        /// </summary>
        private void btnBearingPad_Click(object sender, RoutedEventArgs e)
        {
            new BearingPad { msbDoc = msbDoc, bridgeAbutments = this, Owner = this }.ShowDialog();
        }

        private void btnShearKey_Click(object sender, RoutedEventArgs e)
        {
            // Same pattern for the shear key fields.
            new ShearKey { msbDoc = msbDoc, bridgeAbutments = this, Owner = this }.ShowDialog();
        }

        /// <summary>
        /// Refuses to open while any main input fails to parse. Only types 2 to 5 enable this
        /// button, so i stays within 0 to 3; for type 3 (SDC 2010 Sand) i is 1, and that slot's
        /// pair is staged in InitialStiffness and MaximumPassivePressure for the dialog.
        /// </summary>
        private void btnEmbankment_Click(object sender, RoutedEventArgs e)
        {
            if (!CheckValid())
            {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            int i = m_intAbutmentModelType - 2;
            InitialStiffness = m_dbModelInitialStiffness[i];
            MaximumPassivePressure = m_dbModelUltimateStrength[i];

            new EmbankmentLateralStiffness { msbDoc = msbDoc, bridgeAbutments = this, bridgeAbutmentData = bridgeAbutmentData, Owner = this }.ShowDialog();

            // Copied back whatever the dialog returned, so a dialog that leaves the fields alone
            // restores the slot's previous values.
            m_dbModelInitialStiffness[i] = InitialStiffness;
            m_dbModelUltimateStrength[i] = MaximumPassivePressure;
        }

        /// <summary>
        /// Shared by the HFD and SHFD buttons: warns and returns false when any main input fails to
        /// parse, otherwise copies the backwall text into the wall fields, e.g. width text 8.5
        /// gives m_dbHyperbolicGapAbutModelWallWidth 8.5.
        /// </summary>
        private bool SetWall()
        {
            if (!CheckValid())
            {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return false;
            }

            m_dbHyperbolicGapAbutModelWallWidth = Convert.ToDouble(txtBackwallWidth.Text);
            m_dbHyperbolicGapAbutModelWallHeight = Convert.ToDouble(txtBackwallHeight.Text);
            return true;
        }

        private void btnHFD_Click(object sender, RoutedEventArgs e)
        {
            // The dialog opens only after SetWall succeeds, so it always sees the current backwall
            // text.
            if (SetWall())
                new HFDAbutmentModel { msbDoc = msbDoc, bridgeAbutments = this, Owner = this }.ShowDialog();
        }

        private void btnSHFD_Click(object sender, RoutedEventArgs e)
        {
            if (SetWall())
                new SHFDAbutmentModel { msbDoc = msbDoc, bridgeAbutments = this, Owner = this }.ShowDialog();
        }

        /// <summary>
        /// Validation runs before UItoData so no Convert call can fail half way and leave msbDoc
        /// partly updated; the modified flag is set only after the full write.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            if (!CheckValid())
            {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            UItoData();
            msbDoc.m_blIsModified = true;

            DialogResult = true;
            Close();
        }

        /// <summary>
        /// Writes every value back: text boxes are converted, fields are copied and the slot arrays
        /// are unpacked. It relies on CheckValid having passed first.
        /// </summary>
        private void UItoData()
        {
            msbDoc.m_intAbutmentModelType = m_intAbutmentModelType;
            msbDoc.m_intNumMultiSpanSprings = Convert.ToInt32(txtNumMultiSpanSprings.Text);
            msbDoc.m_dbLongitudinalTangent = Convert.ToDouble(txtLongitudinalTangent.Text);
            msbDoc.m_dbTransverseTangent = Convert.ToDouble(txtTransverseTangent.Text);
            msbDoc.m_dbVerticalTangent = Convert.ToDouble(txtVerticalTangent.Text);
            msbDoc.m_dbAbutmentDOF4Stiffness = Convert.ToDouble(txtAbutmentDOF4Stiffness.Text);
            msbDoc.m_dbAbutmentDOF5Stiffness = Convert.ToDouble(txtAbutmentDOF5Stiffness.Text);
            msbDoc.m_dbAbutmentDOF6Stiffness = Convert.ToDouble(txtAbutmentDOF6Stiffness.Text);
            msbDoc.m_dbLongitudinalGap = Convert.ToDouble(txtLongitudinalGap.Text);
            msbDoc.m_dbBackwallWidth = Convert.ToDouble(txtBackwallWidth.Text);
            msbDoc.m_dbBackwallDepth = Convert.ToDouble(txtBackwallHeight.Text);
            msbDoc.m_dbEmbankmentVerticalStiffness = Convert.ToDouble(txtEmbankmentVerticalStiffness.Text);
            msbDoc.m_intAbutmentNumberOfBearings = Convert.ToInt32(txtAbutmentNumberOfBearings.Text);
            msbDoc.m_dbAbutmentBearingHeight = Convert.ToDouble(txtAbutmentBearingHeight.Text);
            msbDoc.m_intAbutmentNumberOfShearKeys = Convert.ToInt32(txtAbutmentNumberOfShearKeys.Text);

            msbDoc.m_dbBearingPadLength = PadLength;
            msbDoc.m_dbBearingPadShearModulus = ShearModulus;
            msbDoc.m_dbBearingPadYoungsModulus = YoungsModulus;
            msbDoc.m_dbBearingPadVerticalYieldStrength = VerticalYieldStrength;
            msbDoc.m_dbBearingPadYieldStrain = YieldStrain;

            msbDoc.m_dbShearKeyElasticStiffness = InitialElasticStiffness;
            msbDoc.m_dbShearKeyUltimateCapacityRatio = UltimateCapacity;
            msbDoc.m_dbShearKeyYieldForce = YieldForce;
            msbDoc.m_dbShearKeyGap = Gap;
            msbDoc.m_blShearKeyUseElasticPPGap = UseElasticPPGap;

            // Slot i goes back to the model of type i + 2.
            msbDoc.m_dbSDC2004ModelInitialStiffness = m_dbModelInitialStiffness[0];
            msbDoc.m_dbSDC2004ModelUltimateStrength = m_dbModelUltimateStrength[0];
            msbDoc.m_dbSDC2010SandModelInitialStiffness = m_dbModelInitialStiffness[1];
            msbDoc.m_dbSDC2010SandModelUltimateStrength = m_dbModelUltimateStrength[1];
            msbDoc.m_dbSDC2010ClayModelInitialStiffness = m_dbModelInitialStiffness[2];
            msbDoc.m_dbSDC2010ClayModelUltimateStrength = m_dbModelUltimateStrength[2];
            msbDoc.m_dbElasticPPGapModelInitialStiffness = m_dbModelInitialStiffness[3];
            msbDoc.m_dbElasticPPGapModelUltimateStrength = m_dbModelUltimateStrength[3];
            msbDoc.m_dbWingwallWidth = WingwallWidth;
            msbDoc.m_dbTransverseFillPressureFactor = TransverseBackfillPressureFactor;
            msbDoc.m_dbEmbankmentPostYieldStiffnessRatio = PostYieldStiffnessRatio;
            msbDoc.m_blSimpleElasticPPGapAbutment = m_blSimpleElasticPPGapAbutment;

            // The soil and SHFD sets are saved in full, not just the one currently selected.
            msbDoc.m_intHyperbolicGapAbutModelSoilType = m_intHyperbolicGapAbutModelSoilType;
            msbDoc.m_dbHyperbolicGapAbutModelSandymax = m_dbHyperbolicGapAbutModelSandymax;
            msbDoc.m_dbHyperbolicGapAbutModelSandK50 = m_dbHyperbolicGapAbutModelSandK50;
            msbDoc.m_dbHyperbolicGapAbutModelSandFult = m_dbHyperbolicGapAbutModelSandFult;
            msbDoc.m_dbHyperbolicGapAbutModelClayymax = m_dbHyperbolicGapAbutModelClayymax;
            msbDoc.m_dbHyperbolicGapAbutModelClayK50 = m_dbHyperbolicGapAbutModelClayK50;
            msbDoc.m_dbHyperbolicGapAbutModelClayFult = m_dbHyperbolicGapAbutModelClayFult;
            msbDoc.m_dbHyperbolicGapAbutModelUSoilmax = m_dbHyperbolicGapAbutModelUSoilmax;
            msbDoc.m_dbHyperbolicGapAbutModelUSoilK50 = m_dbHyperbolicGapAbutModelUSoilK50;
            msbDoc.m_dbHyperbolicGapAbutModelUSoilFult = m_dbHyperbolicGapAbutModelUSoilFult;

            msbDoc.m_intSHFDModelType = m_intSHFDModelType;
            msbDoc.m_dbSHFD_HSR_beta = m_dbSHFD_HSR_beta;
            msbDoc.m_dbSHFD_HSR_xee = m_dbSHFD_HSR_xee;
            msbDoc.m_dbSHFD_HSR_psi = m_dbSHFD_HSR_psi;
            msbDoc.m_dbSHFD_HSR_mu = m_dbSHFD_HSR_mu;
            msbDoc.m_dbSHFD_HSR_kappa = m_dbSHFD_HSR_kappa;
            msbDoc.m_dbSHFD_HWY_beta = m_dbSHFD_HWY_beta;
            msbDoc.m_dbSHFD_HWY_xee = m_dbSHFD_HWY_xee;
            msbDoc.m_dbSHFD_HWY_psi = m_dbSHFD_HWY_psi;
            msbDoc.m_dbSHFD_HWY_mu = m_dbSHFD_HWY_mu;
            msbDoc.m_dbSHFD_HWY_kappa = m_dbSHFD_HWY_kappa;
            msbDoc.m_dbSHFD_User_beta = m_dbSHFD_User_beta;
            msbDoc.m_dbSHFD_User_xee = m_dbSHFD_User_xee;
            msbDoc.m_dbSHFD_User_psi = m_dbSHFD_User_psi;
            msbDoc.m_dbSHFD_User_mu = m_dbSHFD_User_mu;
            msbDoc.m_dbSHFD_User_kappa = m_dbSHFD_User_kappa;
            msbDoc.m_dbHSRFult = m_dbHSRFult;
            msbDoc.m_dbHSRK50 = m_dbHSRK50;
            msbDoc.m_dbHSRymax = m_dbHSRymax;
            msbDoc.m_dbHWYFult = m_dbHWYFult;
            msbDoc.m_dbHWYK50 = m_dbHWYK50;
            msbDoc.m_dbHWYymax = m_dbHWYymax;
            msbDoc.m_dbUserFult = m_dbUserFult;
            msbDoc.m_dbUserK50 = m_dbUserK50;
            msbDoc.m_dbUserymax = m_dbUserymax;
        }
    }
}
