/*
 * Stages advanced analysis settings of msbDoc in public fields: Window_Loaded copies them in,
 * cloning each per-bent array so edits to these fields do not reach the document's arrays, and
 * UItoData copies them back with fresh clones and marks the document modified. OK writes and
 * closes; Apply writes, calls dormerex.RedrawFEMesh and clears EnableApply while the dialog stays
 * open. The bearing, jacket, patch and OpenSees dialogs receive this window, and only
 * IsolationBearings also gets bridgeAdvancedOptionsData. msbDoc must be set before loading, and
 * dormerex before Apply is pressed.
 */
using System.Windows;

namespace DormeRex
{
    /// <summary>
    /// Interaction logic for BridgeAdvancedOptions.xaml: isolation bearings, steel jackets and OpenSees parameters of msbDoc,
    /// edited through IsolationBearings, SteelJackets and OpenSeesParameters (which read and write the fields below);
    /// DeckHinges and CircularPatchParameters edit msbDoc themselves.
    /// </summary>
    public partial class BridgeAdvancedOptions : Window
    {
        /// <summary>
        /// Read at load and written by UItoData; also passed to every sub-dialog.
        /// </summary>
        public DormeRexDoc msbDoc;
        /// <summary>
        /// Apply calls RedrawFEMesh on it, and most sub-dialogs receive it.
        /// </summary>
        public DormeRexMainWindow dormerex;
        /// <summary>
        /// Created with EnableApply false and set as DataContext; Apply resets the flag to false
        /// after writing.
        /// </summary>
        public BridgeAdvancedOptionsData bridgeAdvancedOptionsData;

        // IsolationBearings (one value per bent)
        public int[] m_intMultiSpanActivateBearing;
        /// <summary>
        /// These arrays are clones, so element edits stay local until UItoData clones them back.
        /// </summary>
        public int[] m_intMultiSpanNumberOfBearings;
        public double[] m_dbMultiSpanBearingSpacing;
        public double[] m_dbMultiSpanBearingFy;
        public double[] m_dbMultiSpanBearingKinit;
        public double[] m_dbMultiSpanBearingAlpha;
        public bool m_blMultiSpanBearingCouple2Directions;

        // SteelJackets (one value per bent; the column heights are shown only)
        public double[] m_dbMultiSpanJacketLength;
        public double[] m_dbMultiSpanJacketBottomLocation;
        public double[] m_dbMultiSpanJacketThickness;
        public double[] m_dbMultiSpanColumnHeights;

        // OpenSeesParameters
        public string m_strOpenSees_System;
        public int m_intOpenSees_algorithm;
        public double m_dbOpenSees_gamma;
        public double m_dbOpenSees_tol;
        public bool m_blAutomaticSwitchTimeIntegration;
        public int m_intNumLoadingStepsForGravity;
        public int m_intNumLoadingStepsForLongESA;
        public int m_intNumLoadingStepsForTranESA;

        /// <summary>
        /// EnableApply starts false and stays so until something sets it true.
        /// </summary>
        public BridgeAdvancedOptions()
        {
            InitializeComponent();

            bridgeAdvancedOptionsData = new BridgeAdvancedOptionsData();
            bridgeAdvancedOptionsData.EnableApply = false;
            DataContext = bridgeAdvancedOptionsData;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // A locked model disables OK.
            btnOK.IsEnabled = !msbDoc.m_blModelLocked;

            // copy from msbDoc
            m_intMultiSpanActivateBearing = (int[])msbDoc.m_intMultiSpanActivateBearing.Clone();
            m_intMultiSpanNumberOfBearings = (int[])msbDoc.m_intMultiSpanNumberOfBearings.Clone();
            m_dbMultiSpanBearingSpacing = (double[])msbDoc.m_dbMultiSpanBearingSpacing.Clone();
            m_dbMultiSpanBearingFy = (double[])msbDoc.m_dbMultiSpanBearingFy.Clone();
            m_dbMultiSpanBearingKinit = (double[])msbDoc.m_dbMultiSpanBearingKinit.Clone();
            m_dbMultiSpanBearingAlpha = (double[])msbDoc.m_dbMultiSpanBearingAlpha.Clone();
            m_blMultiSpanBearingCouple2Directions = msbDoc.m_blMultiSpanBearingCouple2Directions;

            m_dbMultiSpanJacketLength = (double[])msbDoc.m_dbMultiSpanJacketLength.Clone();
            m_dbMultiSpanJacketBottomLocation = (double[])msbDoc.m_dbMultiSpanJacketBottomLocation.Clone();
            m_dbMultiSpanJacketThickness = (double[])msbDoc.m_dbMultiSpanJacketThickness.Clone();
            // Taken without Clone, and UItoData does not write this array back.
            m_dbMultiSpanColumnHeights = msbDoc.m_dbMultiSpanColumnHeights;

            m_strOpenSees_System = msbDoc.m_strOpenSees_System;
            m_intOpenSees_algorithm = msbDoc.m_intOpenSees_algorithm;
            m_dbOpenSees_gamma = msbDoc.m_dbOpenSees_gamma;
            m_dbOpenSees_tol = msbDoc.m_dbOpenSees_tol;
            m_blAutomaticSwitchTimeIntegration = msbDoc.m_blAutomaticSwitchTimeIntegration;
            m_intNumLoadingStepsForGravity = msbDoc.m_intNumLoadingStepsForGravity;
            m_intNumLoadingStepsForLongESA = msbDoc.m_intNumLoadingStepsForLongESA;
            m_intNumLoadingStepsForTranESA = msbDoc.m_intNumLoadingStepsForTranESA;
        }

        /// <summary>
        /// Clones again on the way back so that, after Apply, further edits in the still-open
        /// dialog cannot reach the document's arrays. Sets m_blIsModified on every call, even when
        /// nothing changed; nothing is validated here.
        /// </summary>
        private void UItoData()
        {
            msbDoc.m_intMultiSpanActivateBearing = (int[])m_intMultiSpanActivateBearing.Clone();
            msbDoc.m_intMultiSpanNumberOfBearings = (int[])m_intMultiSpanNumberOfBearings.Clone();
            msbDoc.m_dbMultiSpanBearingSpacing = (double[])m_dbMultiSpanBearingSpacing.Clone();
            msbDoc.m_dbMultiSpanBearingFy = (double[])m_dbMultiSpanBearingFy.Clone();
            msbDoc.m_dbMultiSpanBearingKinit = (double[])m_dbMultiSpanBearingKinit.Clone();
            msbDoc.m_dbMultiSpanBearingAlpha = (double[])m_dbMultiSpanBearingAlpha.Clone();
            msbDoc.m_blMultiSpanBearingCouple2Directions = m_blMultiSpanBearingCouple2Directions;

            msbDoc.m_dbMultiSpanJacketLength = (double[])m_dbMultiSpanJacketLength.Clone();
            msbDoc.m_dbMultiSpanJacketBottomLocation = (double[])m_dbMultiSpanJacketBottomLocation.Clone();
            msbDoc.m_dbMultiSpanJacketThickness = (double[])m_dbMultiSpanJacketThickness.Clone();

            msbDoc.m_strOpenSees_System = m_strOpenSees_System;
            msbDoc.m_intOpenSees_algorithm = m_intOpenSees_algorithm;
            msbDoc.m_dbOpenSees_gamma = m_dbOpenSees_gamma;
            msbDoc.m_dbOpenSees_tol = m_dbOpenSees_tol;
            msbDoc.m_blAutomaticSwitchTimeIntegration = m_blAutomaticSwitchTimeIntegration;
            msbDoc.m_intNumLoadingStepsForGravity = m_intNumLoadingStepsForGravity;
            msbDoc.m_intNumLoadingStepsForLongESA = m_intNumLoadingStepsForLongESA;
            msbDoc.m_intNumLoadingStepsForTranESA = m_intNumLoadingStepsForTranESA;

            msbDoc.m_blIsModified = true;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Writes without a validation step, then closes with a true result.
            UItoData();

            DialogResult = true;
            Close();
        }

        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            // apply the values entered so far, but keep the dialog open
            UItoData();
            // RedrawFEMesh is called only after the write; EnableApply then stays false until
            // something sets it again.
            dormerex.RedrawFEMesh();
            bridgeAdvancedOptionsData.EnableApply = false;
        }

        private void btnIsolationBearings_Click(object sender, RoutedEventArgs e)
        {
            // The only sub-dialog also given bridgeAdvancedOptionsData.
            new IsolationBearings { msbDoc = msbDoc, dormerex = dormerex, bridgeAdvancedOptions = this, bridgeAdvancedOptionsData = bridgeAdvancedOptionsData, Owner = this }.ShowDialog();
        }

        private void btnSteelJackets_Click(object sender, RoutedEventArgs e)
        {
            new SteelJackets { msbDoc = msbDoc, dormerex = dormerex, bridgeAdvancedOptions = this, Owner = this }.ShowDialog();
        }

        private void btnDeckHinges_Click(object sender, RoutedEventArgs e)
        {
            // DeckHinges receives only msbDoc and no link to this window's fields.
            new DeckHinges { msbDoc = msbDoc, Owner = this }.ShowDialog();
        }

        private void btnCircularPatchParameters_Click(object sender, RoutedEventArgs e)
        {
            new CircularPatchParameters { msbDoc = msbDoc, dormerex = dormerex, bridgeAdvancedOptions = this, Owner = this }.ShowDialog();
        }

        private void btnOpenSeesParameters_Click(object sender, RoutedEventArgs e)
        {
            new OpenSeesParameters { msbDoc = msbDoc, dormerex = dormerex, bridgeAdvancedOptions = this, Owner = this }.ShowDialog();
        }
    }
}
