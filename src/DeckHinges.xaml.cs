/*
 * Edits the deck hinge of each span on working copies of msbDoc's per-hinge arrays, showing one
 * hinge at a time as chosen in cboDeckHinge. Window_Loaded clones the arrays, and each selection
 * change first stores the hinge that was shown into the copies through UItoData, then loads the
 * new one through DataToUI. btnOK_Click stores the hinge still on screen and then hands the copies
 * to msbDoc, so closing without OK discards every edit. The shear-key dialog is given this window
 * and the index of the hinge shown.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace DormeRex
{
    /// <summary>
    /// Interaction logic for DeckHinges.xaml: the deck hinge of each span (msbDoc.m_*MultiSpanDeckHinge*);
    /// DeckHingeShearkeyProperties edits the shear keys of hinge m_id in m_dbMultiSpanDeckHingeShearkeyProperties.
    /// </summary>
    public partial class DeckHinges : Window
    {
        public DormeRexDoc msbDoc;
        /// <summary>
        /// Public working copy, so the shear-key dialog that is handed this window can reach it; it
        /// replaces msbDoc's array only on OK.
        /// </summary>
        public double[,,] m_dbMultiSpanDeckHingeShearkeyProperties;

        private int[] m_intMultiSpanActivateDeckHinge;
        private int[] m_intMultiSpanDeckHingeActivateShearkeys;
        private int[] m_intMultiSpanDeckHingeNumberOfCables;
        private TextBox[] m_txtValues;
        private double[][] m_dbValues; // per text box of m_txtValues, the value of each hinge
        /// <summary>
        /// Index of the hinge whose values are in the controls, or -1 before any is shown; UItoData
        /// ignores -1, so the first selection stores nothing.
        /// </summary>
        private int m_intPreviousHinge;

        public DeckHinges()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            btnOK.IsEnabled = !msbDoc.m_blModelLocked;

            // copy from msbDoc
            m_dbMultiSpanDeckHingeShearkeyProperties = (double[,,])msbDoc.m_dbMultiSpanDeckHingeShearkeyProperties.Clone();
            // The arrays hold value types, so these clones are independent of msbDoc until
            // btnOK_Click assigns them back.
            m_intMultiSpanActivateDeckHinge = (int[])msbDoc.m_intMultiSpanActivateDeckHinge.Clone();
            m_intMultiSpanDeckHingeActivateShearkeys = (int[])msbDoc.m_intMultiSpanDeckHingeActivateShearkeys.Clone();
            m_intMultiSpanDeckHingeNumberOfCables = (int[])msbDoc.m_intMultiSpanDeckHingeNumberOfCables.Clone();
            m_txtValues = new TextBox[] { txtBeginLength, txtWidth, txtSkewAngle, txtCompressionStiffness, txtYieldForce, txtGap,
                txtCableSpacing, txtCableStiffness, txtCableYieldForce, txtCableGap, txtBearingStiffness, txtBearingYieldForce };
            m_dbValues = new double[][] { msbDoc.m_dbMultiSpanDeckHingeBeginLength, msbDoc.m_dbMultiSpanDeckHingeWidth, msbDoc.m_dbMultiSpanDeckHingeSkewAngle,
                msbDoc.m_dbMultiSpanDeckHingeCompressionStiffness, msbDoc.m_dbMultiSpanDeckHingeYieldForce, msbDoc.m_dbMultiSpanDeckHingeGap,
                msbDoc.m_dbMultiSpanDeckHingeCableSpacing, msbDoc.m_dbMultiSpanDeckHingeCableStiffness, msbDoc.m_dbMultiSpanDeckHingeCableYieldForce,
                msbDoc.m_dbMultiSpanDeckHingeCableGap, msbDoc.m_dbMultiSpanDeckHingeBearingStiffness, msbDoc.m_dbMultiSpanDeckHingeBearingYieldForce };
            // m_dbValues first holds msbDoc's own arrays; replacing each with a clone makes
            // UItoData write only into copies.
            for (int k = 0; k < m_dbValues.Length; k++)
                m_dbValues[k] = (double[])m_dbValues[k].Clone();

            chkBearingCouple2Directions.IsChecked = msbDoc.m_blMultiSpanDeckHingeBearingCouple2Directions;
            chkDeckRotationUnrestrict.IsChecked = msbDoc.m_blDeckHingeDeckRotationUnrestrict;

            // One entry per hinge, limited to the smaller of the hinge count and the span count.
            for (int i = 0; i < Math.Min(msbDoc.m_intMultiSpanNumberOfDeckHinges, msbDoc.m_intNumberOfSpans); i++)
                cboDeckHinge.Items.Add(string.Format("Deck Hinge in Span {0:d}", i + 1));
            // This must be set before the next line: changing SelectedIndex raises
            // cboDeckHinge_SelectionChanged, which with -1 skips validation and storing and just
            // loads hinge 0 into the controls.
            m_intPreviousHinge = -1;
            cboDeckHinge.SelectedIndex = 0;
        }

        /// <summary>
        /// Checks only that all twelve value boxes parse as double and the cable count as int;
        /// signs and ranges are not checked.
        /// </summary>
        private bool CheckValid()
        {
            double db;
            int n;
            foreach (TextBox txt in m_txtValues)
            {
                if (!double.TryParse(txt.Text, out db))
                    return false;
            }
            return int.TryParse(txtNumberOfCables.Text, out n);
        }

        // store the shown hinge's values
        private void UItoData(int i)
        {
            if (i < 0)
                return;

            // These conversions do not throw, because both callers pass a hinge index only after
            // CheckValid has succeeded.
            for (int k = 0; k < m_txtValues.Length; k++)
                m_dbValues[k][i] = Convert.ToDouble(m_txtValues[k].Text);
            m_intMultiSpanDeckHingeNumberOfCables[i] = Convert.ToInt32(txtNumberOfCables.Text);
            m_intMultiSpanActivateDeckHinge[i] = (chkActivateDeckHinge.IsChecked == true) ? 1 : 0;
            m_intMultiSpanDeckHingeActivateShearkeys[i] = (chkActivateShearkeys.IsChecked == true) ? 1 : 0;
        }

        /// <summary>
        /// Fills the controls from the copies at index i, then enables the hinge group and the
        /// shear-key button to match the check boxes just loaded.
        /// </summary>
        private void DataToUI(int i)
        {
            for (int k = 0; k < m_txtValues.Length; k++)
                m_txtValues[k].Text = m_dbValues[k][i].ToString();
            txtNumberOfCables.Text = m_intMultiSpanDeckHingeNumberOfCables[i].ToString();
            chkActivateDeckHinge.IsChecked = (m_intMultiSpanActivateDeckHinge[i] == 1);
            chkActivateShearkeys.IsChecked = (m_intMultiSpanDeckHingeActivateShearkeys[i] == 1);
            ShowControls();
        }

        /// <summary>
        /// The hinge's values can be edited only while the hinge is active, and the shear-key
        /// button works only while its shear keys are active.
        /// </summary>
        private void ShowControls()
        {
            grpDeckHinge.IsEnabled = (chkActivateDeckHinge.IsChecked == true);
            btnShearkeyProperties.IsEnabled = (chkActivateShearkeys.IsChecked == true);
        }

        private void chkActivate_Click(object sender, RoutedEventArgs e)
        {
            ShowControls();
        }

        private void cboDeckHinge_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Reselecting the old index at the revert below raises this handler again; the
            // equality test makes that second call return without storing or reloading anything.
            if (cboDeckHinge.SelectedIndex < 0 || cboDeckHinge.SelectedIndex == m_intPreviousHinge)
                return;

            // With invalid input the previous hinge stays selected and its text stays as typed, so
            // the user can correct it before moving on.
            if (m_intPreviousHinge >= 0 && !CheckValid())
            {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                cboDeckHinge.SelectedIndex = m_intPreviousHinge;
                return;
            }

            // Order matters: the old hinge is stored before the controls are overwritten with the
            // new one, and m_intPreviousHinge is updated last.
            UItoData(m_intPreviousHinge);
            DataToUI(cboDeckHinge.SelectedIndex);
            m_intPreviousHinge = cboDeckHinge.SelectedIndex;
        }

        private void btnShearkeyProperties_Click(object sender, RoutedEventArgs e)
        {
            // Opened modally, with this window as its owner and the index of the hinge currently
            // shown.
            new DeckHingeShearkeyProperties { msbDoc = msbDoc, deckHinges = this, m_id = cboDeckHinge.SelectedIndex, Owner = this }.ShowDialog();
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            if (!CheckValid())
            {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            // The hinge on screen has not been stored by a selection change yet, so its controls
            // are saved here before the copies are handed over.
            UItoData(cboDeckHinge.SelectedIndex);

            // msbDoc now refers to the working arrays themselves, and m_blIsModified marks the
            // document as changed.
            msbDoc.m_dbMultiSpanDeckHingeShearkeyProperties = m_dbMultiSpanDeckHingeShearkeyProperties;
            msbDoc.m_intMultiSpanActivateDeckHinge = m_intMultiSpanActivateDeckHinge;
            msbDoc.m_intMultiSpanDeckHingeActivateShearkeys = m_intMultiSpanDeckHingeActivateShearkeys;
            msbDoc.m_intMultiSpanDeckHingeNumberOfCables = m_intMultiSpanDeckHingeNumberOfCables;
            msbDoc.m_dbMultiSpanDeckHingeBeginLength = m_dbValues[0];
            msbDoc.m_dbMultiSpanDeckHingeWidth = m_dbValues[1];
            msbDoc.m_dbMultiSpanDeckHingeSkewAngle = m_dbValues[2];
            msbDoc.m_dbMultiSpanDeckHingeCompressionStiffness = m_dbValues[3];
            msbDoc.m_dbMultiSpanDeckHingeYieldForce = m_dbValues[4];
            msbDoc.m_dbMultiSpanDeckHingeGap = m_dbValues[5];
            msbDoc.m_dbMultiSpanDeckHingeCableSpacing = m_dbValues[6];
            msbDoc.m_dbMultiSpanDeckHingeCableStiffness = m_dbValues[7];
            msbDoc.m_dbMultiSpanDeckHingeCableYieldForce = m_dbValues[8];
            msbDoc.m_dbMultiSpanDeckHingeCableGap = m_dbValues[9];
            msbDoc.m_dbMultiSpanDeckHingeBearingStiffness = m_dbValues[10];
            msbDoc.m_dbMultiSpanDeckHingeBearingYieldForce = m_dbValues[11];
            msbDoc.m_blMultiSpanDeckHingeBearingCouple2Directions = (chkBearingCouple2Directions.IsChecked == true);
            msbDoc.m_blDeckHingeDeckRotationUnrestrict = (chkDeckRotationUnrestrict.IsChecked == true);
            msbDoc.m_blIsModified = true;

            DialogResult = true;
            Close();
        }
    }
}
