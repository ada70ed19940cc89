/*
 * Runs a dialog for editing a bridge foundation's list of stiffness matrices, each described by
 * six diagonal terms K1–K6, two coupling terms K7 and K8 and optional MultiLinear materials for
 * the first two directions. On load it copies the foundation's matrices into a working list, and
 * the form edits one entry at a time through the bound FoundationMatrixData. ListToData and
 * DataToList move values between the form and the entry at m_intPreviousMatrixIndex. OK validates
 * every entry, including a positive-definite check by leading principal minors, and only then
 * hands the working list and rename records back to the foundation. Cancel leaves the foundation
 * untouched.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace DormeRex
{
    /// <summary>
    /// Interaction logic for FoundationMatrix.xaml
    /// </summary>
    public partial class FoundationMatrix : Window
    {
        public BridgeFoundation bridgeFoundation;

        /// <summary>
        /// Bound as the window's DataContext; it holds the strings for whichever matrix is
        /// currently shown, not for the whole list.
        /// </summary>
        private readonly FoundationMatrixData foundationMatrixData;
        /// <summary>
        /// Set to true only when OK succeeds and the edited list has been written back to
        /// bridgeFoundation.
        /// </summary>
        public bool m_blIsModified;
        /// <summary>
        /// Stays false until Window_Loaded finishes, so selection and button handlers ignore events
        /// fired while the form is still being filled.
        /// </summary>
        private bool m_blLoaded;
        private double[,] m_dbFoundationMatrix;
        private int m_intGlobalFoundationMatrixBentNo;
        private int m_intPreviousBentIndex;
        public DormeRexDoc msbDoc;
        /// <summary>
        /// Old-name/new-name pairs, one per accepted rename, in the order the renames happened;
        /// handed to bridgeFoundation only on OK.
        /// </summary>
        private List<NAME> lstNames;
        /// <summary>
        /// Working copy of the foundation's matrices; edits go here and replace the foundation's
        /// list only when OK passes every check.
        /// </summary>
        public List<FOUNDATIONMATRIX> m_lstFoundationMatrices;
        /// <summary>
        /// Index of the list entry whose values the form currently shows; DataToList writes the
        /// form back to this entry before another entry is loaded.
        /// </summary>
        public int m_intPreviousMatrixIndex;
        
        public FoundationMatrix()
        {
            InitializeComponent();

            m_intGlobalFoundationMatrixBentNo = 0;
            m_intPreviousBentIndex = 0;

            // These defaults are visible only until Window_Loaded calls ListToData, which
            // overwrites them with the first stored matrix.
            foundationMatrixData = new FoundationMatrixData();
            foundationMatrixData.K1 = "800";
            foundationMatrixData.K2 = "800";
            foundationMatrixData.K3 = "30000";
            foundationMatrixData.K4 = "20000000";
            foundationMatrixData.K5 = "20000000";
            foundationMatrixData.K6 = "50";
            foundationMatrixData.K7 = "-10000";
            foundationMatrixData.K8 = "10000";

            foundationMatrixData.matrixNames = new ObservableCollection<string>();

            // Set after the defaults are assigned, so the bindings read the filled-in values on
            // their first evaluation.
            this.DataContext = foundationMatrixData;

            lstNames = new List<NAME>();

            m_lstFoundationMatrices = new List<FOUNDATIONMATRIX>();
        }

        /// <summary>
        /// Fills the working list and both name lists from bridgeFoundation and msbDoc, which must
        /// be assigned before the window is shown. Then it loads the first matrix into the form,
        /// sets the unit labels and marks the window as loaded.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // A locked model can still be viewed, but OK is disabled so nothing can be written
            // back.
            btnOK.IsEnabled = !msbDoc.m_blModelLocked;
            
            // Each matrix is rebuilt field by field into a new FOUNDATIONMATRIX. Edits then change
            // only these working objects, and closing with Cancel leaves the foundation's own
            // entries as they were.
            m_lstFoundationMatrices.Clear();
            for (int i = 0; i < bridgeFoundation.m_lstFoundationMatrices.Count; i++)
            {
                m_lstFoundationMatrices.Add(new FOUNDATIONMATRIX
                {
                    m_blBeingUsed = bridgeFoundation.m_lstFoundationMatrices[i].m_blBeingUsed,
                    m_strName = bridgeFoundation.m_lstFoundationMatrices[i].m_strName,
                    m_dbK1 = bridgeFoundation.m_lstFoundationMatrices[i].m_dbK1,
                    m_dbK2 = bridgeFoundation.m_lstFoundationMatrices[i].m_dbK2,
                    m_dbK3 = bridgeFoundation.m_lstFoundationMatrices[i].m_dbK3,
                    m_dbK4 = bridgeFoundation.m_lstFoundationMatrices[i].m_dbK4,
                    m_dbK5 = bridgeFoundation.m_lstFoundationMatrices[i].m_dbK5,
                    m_dbK6 = bridgeFoundation.m_lstFoundationMatrices[i].m_dbK6,
                    m_dbK7 = bridgeFoundation.m_lstFoundationMatrices[i].m_dbK7,
                    m_dbK8 = bridgeFoundation.m_lstFoundationMatrices[i].m_dbK8,
                    m_blMultiLinearDir1 = bridgeFoundation.m_lstFoundationMatrices[i].m_blMultiLinearDir1,
                    m_blMultiLinearDir2 = bridgeFoundation.m_lstFoundationMatrices[i].m_blMultiLinearDir2,
                    m_blMultiLinearDir3 = bridgeFoundation.m_lstFoundationMatrices[i].m_blMultiLinearDir3,
                    m_strMultiLinearDir1 = bridgeFoundation.m_lstFoundationMatrices[i].m_strMultiLinearDir1,
                    m_strMultiLinearDir2 = bridgeFoundation.m_lstFoundationMatrices[i].m_strMultiLinearDir2,
                    m_strMultiLinearDir3 = bridgeFoundation.m_lstFoundationMatrices[i].m_strMultiLinearDir3,
                });
            }
            m_intPreviousMatrixIndex = 0;
            lbxMatrixNames.Focus();

            
            for (int i = 0; i < m_lstFoundationMatrices.Count; i++)
            {
                foundationMatrixData.matrixNames.Add(m_lstFoundationMatrices[i].m_strName);
            }

            // Indexes entry 0 directly, so the foundation must hold at least one matrix; an empty
            // list throws here.
            txtGrpMatrixHeader.Text = "Properties for Foundation Matrix: " + 
                foundationMatrixData.matrixNames[0];
            // This fires SelectionChanged, but m_blLoaded is still false, so the handler returns;
            // ListToData(0) below does the actual loading.
            lbxMatrixNames.SelectedIndex = 0;


            // Offers every MultiLinear material by name; ValidMatrix later looks the chosen name
            // up in the same order in bridgeFoundation.m_lstMultiLinearMats.
            foundationMatrixData.MultiLinearMatList.Clear();
            for (int i = 0; i < bridgeFoundation.m_lstMultiLinearMats.Count; i++)
            {
                foundationMatrixData.MultiLinearMatList.Add(
                    bridgeFoundation.m_lstMultiLinearMats[i].m_strName);
            }

            

            int index = 0;
            ListToData(index);

            string strFOpt = "";
            string strDOpt = "";
            string strMOpt = "";

            // Unit 0 selects kN-based labels and 1 selects kip-based labels; any other value
            // leaves the labels as empty strings.
            if (msbDoc.m_intUnit == 0)
            {
                strFOpt = "[kN]";
                strDOpt = "[kN/m]";
                strMOpt = "[kN-m/rad]";
            }
            else if (msbDoc.m_intUnit == 1)
            {
                strFOpt = "[kip]";
                strDOpt = "[kip/in]";
                strMOpt = "[kip-in/rad]";
            }

            // K1–K3 get the force-per-length unit, K4–K6 the moment-per-radian unit, and the
            // coupling terms K7 and K8 the force unit.
            lblFoundationMatrixUnit1.Content = strDOpt;
            lblFoundationMatrixUnit2.Content = strDOpt;
            lblFoundationMatrixUnit3.Content = strDOpt;
            lblFoundationMatrixUnit4.Content = strMOpt;
            lblFoundationMatrixUnit5.Content = strMOpt;
            lblFoundationMatrixUnit6.Content = strMOpt;
            lblFoundationMatrixUnit7.Content = strFOpt;
            lblFoundationMatrixUnit8.Content = strFOpt;
            
            // A direction that uses a MultiLinear material takes its stiffness from that material,
            // so its K box is disabled to match the checkbox's initial state.
            txtFoundationMatrixK1.IsEnabled = chkMultiLinearFx.IsChecked == false;
            txtFoundationMatrixK2.IsEnabled = chkMultiLinearFy.IsChecked == false;
            m_blLoaded = true;
        }

        /// <summary>
        /// Copies entry i into the bound form data as strings, which refreshes the view through
        /// property-change notifications. Only the direction 1 and 2 MultiLinear settings are
        /// shown; the direction 3 fields stay in the entry unchanged. An out-of-range index is
        /// ignored.
        /// </summary>
        private void ListToData(int i)
        {
            if (i >= m_lstFoundationMatrices.Count)
            {
                return;
            }

            foundationMatrixData.K1 = m_lstFoundationMatrices[i].m_dbK1.ToString();
            foundationMatrixData.K2 = m_lstFoundationMatrices[i].m_dbK2.ToString();
            foundationMatrixData.K3 = m_lstFoundationMatrices[i].m_dbK3.ToString();
            foundationMatrixData.K4 = m_lstFoundationMatrices[i].m_dbK4.ToString();
            foundationMatrixData.K5 = m_lstFoundationMatrices[i].m_dbK5.ToString();
            foundationMatrixData.K6 = m_lstFoundationMatrices[i].m_dbK6.ToString();
            foundationMatrixData.K7 = m_lstFoundationMatrices[i].m_dbK7.ToString();
            foundationMatrixData.K8 = m_lstFoundationMatrices[i].m_dbK8.ToString();

            foundationMatrixData.MultiLinearFx = m_lstFoundationMatrices[i].m_blMultiLinearDir1;
            foundationMatrixData.MultiLinearFy = m_lstFoundationMatrices[i].m_blMultiLinearDir2;

            foundationMatrixData.MultiLinearFxMat = m_lstFoundationMatrices[i].m_strMultiLinearDir1;
            foundationMatrixData.MultiLinearFyMat = m_lstFoundationMatrices[i].m_strMultiLinearDir2;
        }

        private void DataToList(int i)
        {
            if (i >= m_lstFoundationMatrices.Count)
            {
                return;
            }

            m_lstFoundationMatrices[i].m_dbK1 = Convert.ToDouble(foundationMatrixData.K1);
            m_lstFoundationMatrices[i].m_dbK2 = Convert.ToDouble(foundationMatrixData.K2);
            m_lstFoundationMatrices[i].m_dbK3 = Convert.ToDouble(foundationMatrixData.K3);
            m_lstFoundationMatrices[i].m_dbK4 = Convert.ToDouble(foundationMatrixData.K4);
            m_lstFoundationMatrices[i].m_dbK5 = Convert.ToDouble(foundationMatrixData.K5);
            m_lstFoundationMatrices[i].m_dbK6 = Convert.ToDouble(foundationMatrixData.K6);
            m_lstFoundationMatrices[i].m_dbK7 = Convert.ToDouble(foundationMatrixData.K7);
            m_lstFoundationMatrices[i].m_dbK8 = Convert.ToDouble(foundationMatrixData.K8);

            m_lstFoundationMatrices[i].m_blMultiLinearDir1 = foundationMatrixData.MultiLinearFx;
            m_lstFoundationMatrices[i].m_blMultiLinearDir2 = foundationMatrixData.MultiLinearFy;

            m_lstFoundationMatrices[i].m_strMultiLinearDir1 = foundationMatrixData.MultiLinearFxMat;
            m_lstFoundationMatrices[i].m_strMultiLinearDir2 = foundationMatrixData.MultiLinearFyMat;
        }

        /// <summary>
        /// Checks run cheapest first: null and parse checks, then name uniqueness, then the
        /// currently shown matrix through ValidMatrix. Then the form is saved into its entry and
        /// every entry is checked. The first failure shows a message and returns, leaving the
        /// dialog open with nothing written back.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {   
            // Valid only rejects null strings; CheckValid catches text that does not parse as a
            // number.
            if (!foundationMatrixData.Valid || !CheckValid())
            {
                MessageBox.Show(
                    "Invalid input! Please correct your input and try again.",
                    "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            

            //check name uniqueness
            string[] strNames = new string[foundationMatrixData.matrixNames.Count];
            for (int i = 0; i < foundationMatrixData.matrixNames.Count; i++)
            {
                // Names are trimmed and upper-cased before comparison, so "Pile A" and "pile a "
                // count as duplicates.
                strNames[i] = foundationMatrixData.matrixNames[i].Trim().ToUpper();
            }
            if (!msbDoc.CheckUniqueness(strNames))
            {
                MessageBox.Show(
                    "Duplicated foundation matrix names entered! " +
                    "Please make sure you use unique foundation matrix names " +
                    "(case insensitive).",
                    "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }


            // Only the matrix shown in the form goes through ValidMatrix, the one check that
            // resolves MultiLinear materials; the other entries get the per-entry checks below.
            if (!ValidMatrix()) 
            {
                return;
            }


            double[] dbKsFoundation = new double[8];

            //update data
            UItoData();
            // Without this save, edits made to the shown matrix since it was selected would be
            // lost, because the loop below reads stored list values only.
            DataToList(m_intPreviousMatrixIndex);

            //save
            for (int iMatrix = 0; iMatrix < m_lstFoundationMatrices.Count; iMatrix++)
            {
                dbKsFoundation[0] = m_lstFoundationMatrices[iMatrix].m_dbK1;
                dbKsFoundation[1] = m_lstFoundationMatrices[iMatrix].m_dbK2;
                dbKsFoundation[2] = m_lstFoundationMatrices[iMatrix].m_dbK3;
                dbKsFoundation[3] = m_lstFoundationMatrices[iMatrix].m_dbK4;
                dbKsFoundation[4] = m_lstFoundationMatrices[iMatrix].m_dbK5;
                dbKsFoundation[5] = m_lstFoundationMatrices[iMatrix].m_dbK6;
                dbKsFoundation[6] = m_lstFoundationMatrices[iMatrix].m_dbK7;
                dbKsFoundation[7] = m_lstFoundationMatrices[iMatrix].m_dbK8;

                // K1–K6 form the diagonal, and every one must be strictly positive; zero is
                // rejected too.
                for (int i = 0; i < 6; i++)
                {
                    if (dbKsFoundation[i] <= 0)
                    {
                        MessageBox.Show(
                            String.Format("Matrix '{0}' contains non-positive diagonal entry. " +
                                "All diagonal entries must be greater than zero. " +
                                "\nPlease modify the values and try again.",
                                m_lstFoundationMatrices[iMatrix].m_strName),
                            "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                        return;
                    }
                }

                // K7 must be zero or negative and K8 zero or positive. PositiveDefinite squares
                // the couplings, so it cannot enforce a sign; these checks do.
                if (dbKsFoundation[6] > 0)
                {
                    MessageBox.Show(
                        String.Format("The coupled term in the first row of Matrix '{0}' must " +
                            "be non-positive. Please modify the values and try again.",
                            m_lstFoundationMatrices[iMatrix].m_strName),
                            "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }

                if (dbKsFoundation[7] < 0)
                {
                    MessageBox.Show(
                        String.Format("The coupled term in the second row of Matrix '{0}' cannot " +
                            "be less than zero. Please modify the values and try again.",
                            m_lstFoundationMatrices[iMatrix].m_strName),
                            "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }

                // For example, the defaults give K1*K5 = 800*2e7 = 1.6e10, which is above K7
                // squared (1e8), and K2*K4 = 1.6e10, which is above K8 squared (1e8), so the
                // defaults pass.
                if (!PositiveDefinite(dbKsFoundation, 8))
                {
                    MessageBox.Show(
                        String.Format("Matrix '{0}' is not positive definite. " +
                            "Please modify the values and try again.",
                            m_lstFoundationMatrices[iMatrix].m_strName),
                            "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
            }

            // The working list object itself is handed over, so later changes to
            // m_lstFoundationMatrices would also change the foundation's list.
            bridgeFoundation.m_lstFoundationMatrices = m_lstFoundationMatrices;
            bridgeFoundation.lstNames = lstNames;
            m_blIsModified = true;
            DialogResult = true;
            Close();
        }

        /// <summary>
        /// Checks only the values now in the form and explains any failure in a message box. If a
        /// direction uses a MultiLinear material, its stiffness is the material's second number
        /// divided by its first, instead of the K box. The resulting eight values must pass
        /// PositiveDefinite.
        /// </summary>
        public bool ValidMatrix()
        {
            double[] dbKsFoundation = new double[8];

            int numEntries = 0;
            double[] dbMLMatEntries = null;

            string[] strMLMatNames = null;
            // Names are copied into an array so Array.IndexOf can find the selected material; the
            // comparison is exact and case-sensitive.
            strMLMatNames = new string[bridgeFoundation.m_lstMultiLinearMats.Count];
            for (int i = 0; i < bridgeFoundation.m_lstMultiLinearMats.Count; i++)
            {
                strMLMatNames[i] = bridgeFoundation.m_lstMultiLinearMats[i].m_strName;
            }
            int iMLMatIndex = 0;

            if (Convert.ToBoolean(foundationMatrixData.MultiLinearFx))
            {
                // A null or unmatched selection gives -1, which is reported as no material
                // selected.
                iMLMatIndex = Array.IndexOf(strMLMatNames, foundationMatrixData.MultiLinearFxMat);
                if (iMLMatIndex < 0)
                {
                    MessageBox.Show(
                        "Please select a MultiLinear material and try again.",
                        "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
                // numEntries and dbMLMatEntries are passed by ref and filled by the call; the same
                // variables are reused for the Fy material below.
                if (msbDoc.ConvertStringToNumbers(bridgeFoundation.m_lstMultiLinearMats[iMLMatIndex]
                    .m_strMultiLinearData, 2, ref numEntries, ref dbMLMatEntries))
                {
                    if (numEntries <= 0)
                    {
                        MessageBox.Show(
                            "Empty in MultiLinear material definition! " +
                            "Please modify the values and try again.",
                            "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                        return false;
                    }

                    // The 1e-50 threshold keeps the division below from running with a zero or
                    // near-zero first value.
                    if (Math.Abs(dbMLMatEntries[0]) < 1e-50)
                    {
                        MessageBox.Show(
                            "Error in MultiLinear material definition! First value cannot be zero. " +
                            "Please modify the values and try again.",
                            "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                        return false;
                    }

                    // The ratio of the first two numbers stands in for K1. For example, entries
                    // 0.5 and 400 give 400/0.5 = 800.
                    dbKsFoundation[0] = dbMLMatEntries[1] / dbMLMatEntries[0];
                }
                else
                {
                    MessageBox.Show(
                        "Error in MultiLinear material definition! " +
                        "Please modify the values and try again.",
                        "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
            }
            else
            {
                dbKsFoundation[0] = Convert.ToDouble(foundationMatrixData.K1);
            }

            // Same lookup and ratio as the Fx branch, writing the Fy result into slot 1 in place
            // of K2.
            if (Convert.ToBoolean(foundationMatrixData.MultiLinearFy))
            {
                iMLMatIndex = Array.IndexOf(strMLMatNames, foundationMatrixData.MultiLinearFyMat);
                if (iMLMatIndex < 0)
                {
                    MessageBox.Show(
                        "Please select a MultiLinear material and try again.",
                        "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
                if (msbDoc.ConvertStringToNumbers(bridgeFoundation.m_lstMultiLinearMats[iMLMatIndex]
                    .m_strMultiLinearData, 2, ref numEntries, ref dbMLMatEntries))
                {
                    if (numEntries <= 0)
                    {
                        MessageBox.Show(
                            "Empty in MultiLinear material definition! " +
                            "Please modify the values and try again.",
                            "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                        return false;
                    }

                    if (Math.Abs(dbMLMatEntries[0]) < 1e-50)
                    {
                        MessageBox.Show(
                            "Error in MultiLinear material definition! First value cannot be zero. " +
                            "Please modify the values and try again.",
                            "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                        return false;
                    }

                    dbKsFoundation[1] = dbMLMatEntries[1] / dbMLMatEntries[0];
                }
                else
                {
                    MessageBox.Show(
                        "Error in MultiLinear material definition! " +
                        "Please modify the values and try again.",
                        "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
            }
            else
            {
                dbKsFoundation[1] = Convert.ToDouble(foundationMatrixData.K2);
            }

            // K3–K8 always come from the form, because MultiLinear options exist here only for the
            // first two directions.
            dbKsFoundation[2] = Convert.ToDouble(foundationMatrixData.K3);
            dbKsFoundation[3] = Convert.ToDouble(foundationMatrixData.K4);
            dbKsFoundation[4] = Convert.ToDouble(foundationMatrixData.K5);
            dbKsFoundation[5] = Convert.ToDouble(foundationMatrixData.K6);
            dbKsFoundation[6] = Convert.ToDouble(foundationMatrixData.K7);
            dbKsFoundation[7] = Convert.ToDouble(foundationMatrixData.K8);

            if (!PositiveDefinite(dbKsFoundation, 8))
            {
                MessageBox.Show(
                    "The matrix specified is not positive definite. " +
                    "Please modify the values and try again.",
                    "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }

            return true;
        }
  
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Parses each K text box directly instead of the bound strings, so it also catches text
        /// that never reached the data object. A failed conversion returns false at once. Disabled
        /// boxes are checked too, so K1 and K2 must still hold numbers when their direction uses a
        /// MultiLinear material.
        /// </summary>
        private bool CheckValid()
        {
            try
            {
                Convert.ToDouble(txtFoundationMatrixK1.Text);
            }
            catch (Exception)
            {
                return false;
            }

            try
            {
                Convert.ToDouble(txtFoundationMatrixK2.Text);
            }
            catch (Exception)
            {
                return false;

            }

            try
            {
                Convert.ToDouble(txtFoundationMatrixK3.Text);
            }
            catch (Exception)
            {
                return false;

            }

            try
            {
                Convert.ToDouble(txtFoundationMatrixK4.Text);
            }
            catch (Exception)
            {
                return false;

            }

            try
            {
                Convert.ToDouble(txtFoundationMatrixK5.Text);
            }
            catch (Exception)
            {
                return false;

            }

            try
            {
                Convert.ToDouble(txtFoundationMatrixK6.Text);
            }
            catch (Exception)
            {
                return false;

            }

            try
            {
                Convert.ToDouble(txtFoundationMatrixK1.Text);
            }
            catch (Exception)
            {
                return false;

            }

            try
            {
                Convert.ToDouble(txtFoundationMatrixK7.Text);
            }
            catch (Exception)
            {
                return false;

            }

            try
            {
                Convert.ToDouble(txtFoundationMatrixK8.Text);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Called by OK before DataToList; since the bindings already keep foundationMatrixData
        /// current, it has no work to do.
        /// </summary>
        private void UItoData()
        {
            // Nothing to do here, everything is updated automatically
        }

        /// <summary>
        /// Switching matrices saves the form into the previously shown entry and then loads the
        /// newly selected one. The order matters: loading first would overwrite the unsaved edits.
        /// </summary>
        private void lbxMatrixNames_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!m_blLoaded) { return; }
            if (lbxMatrixNames.SelectedIndex < 0 ||
                lbxMatrixNames.SelectedIndex >= m_lstFoundationMatrices.Count) { return; }
            // On invalid input the selection is put back. Setting it back fires this handler
            // again, but then the selected index equals m_intPreviousMatrixIndex, so it returns
            // without a second message.
            if (!CheckValid())
            {
                if (lbxMatrixNames.SelectedIndex != m_intPreviousMatrixIndex)
                {
                    MessageBox.Show(
                        "Invalid input! Please correct your input before selecting another matrix.",
                        "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                    lbxMatrixNames.SelectedIndex = m_intPreviousMatrixIndex;
                }
                return;
            }

            txtGrpMatrixHeader.Text = "Properties for Foundation Matrix: " +
                foundationMatrixData.matrixNames[lbxMatrixNames.SelectedIndex];
            DataToList(m_intPreviousMatrixIndex);
            ListToData(lbxMatrixNames.SelectedIndex);
            m_intPreviousMatrixIndex = lbxMatrixNames.SelectedIndex;
        }

        /// <summary>
        /// Inserts a copy of the selected entry's stored values just below it; with nothing
        /// selected, the last entry is copied. The copy starts as not in use, so it can be deleted.
        /// </summary>
        private void btnAddMatrix_Click(object sender, RoutedEventArgs e)
        {
            if (!m_blLoaded) { return; }
            if (!CheckValid())
            {
                MessageBox.Show(
                    "Invalid input! Please correct your input before adding a new matrix.",
                    "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            int matrixNumber = foundationMatrixData.matrixNames.Count; //total #
            int matrixIndex = lbxMatrixNames.SelectedIndex;
            if (matrixIndex < 0 || matrixIndex >= matrixNumber) { matrixIndex = matrixNumber - 1; }

            
            // The copy is named "<name> (2)". Adding twice from the same entry gives two identical
            // names, which OK rejects until one is renamed.
            m_lstFoundationMatrices.Insert(matrixIndex + 1, new FOUNDATIONMATRIX
            {
                m_blBeingUsed = false,
                m_strName = String.Format("{0} (2)", m_lstFoundationMatrices[matrixIndex].m_strName),
                m_dbK1 = m_lstFoundationMatrices[matrixIndex].m_dbK1,
                m_dbK2 = m_lstFoundationMatrices[matrixIndex].m_dbK2,
                m_dbK3 = m_lstFoundationMatrices[matrixIndex].m_dbK3,
                m_dbK4 = m_lstFoundationMatrices[matrixIndex].m_dbK4,
                m_dbK5 = m_lstFoundationMatrices[matrixIndex].m_dbK5,
                m_dbK6 = m_lstFoundationMatrices[matrixIndex].m_dbK6,
                m_dbK7 = m_lstFoundationMatrices[matrixIndex].m_dbK7,
                m_dbK8 = m_lstFoundationMatrices[matrixIndex].m_dbK8,
                m_blMultiLinearDir1 = m_lstFoundationMatrices[matrixIndex].m_blMultiLinearDir1,
                m_blMultiLinearDir2 = m_lstFoundationMatrices[matrixIndex].m_blMultiLinearDir2,
                m_blMultiLinearDir3 = m_lstFoundationMatrices[matrixIndex].m_blMultiLinearDir3,
                m_strMultiLinearDir1 = m_lstFoundationMatrices[matrixIndex].m_strMultiLinearDir1,
                m_strMultiLinearDir2 = m_lstFoundationMatrices[matrixIndex].m_strMultiLinearDir2,
                m_strMultiLinearDir3 = m_lstFoundationMatrices[matrixIndex].m_strMultiLinearDir3
            });

            // Both lists get the insertion at the same position, which keeps list indexes and
            // list-box indexes aligned.
            foundationMatrixData.matrixNames.Insert(matrixIndex + 1,
                m_lstFoundationMatrices[matrixIndex + 1].m_strName);
        }

        /// <summary>
        /// Removes the selected matrix after confirmation. The first entry and any entry marked in
        /// use cannot be removed. Both name and data lists shrink at the same index, and a
        /// neighbour is then shown.
        /// </summary>
        private void btnDeleteMatrix_Click(object sender, RoutedEventArgs e)
        {
            if (!m_blLoaded) { return; }
            if (!CheckValid())
            {
                MessageBox.Show(
                    "Invalid input! Please correct your input before removing a matrix.",
                    "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            int matrixNumber = foundationMatrixData.matrixNames.Count; //total #
            int matrixIndex = lbxMatrixNames.SelectedIndex;
            if (matrixIndex < 0 || matrixIndex >= matrixNumber)
            {
                MessageBox.Show(
                    "Please choose a matrix.",
                    "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            if (matrixIndex == 0)
            {
                MessageBox.Show(
                    "Cannot remove the first item!",
                    "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            if (m_lstFoundationMatrices[matrixIndex].m_blBeingUsed)
            {
                MessageBox.Show(
                    "Cannot remove! This matrix is being used.",
                    "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            else
            {
                if (MessageBox.Show(
                        String.Format("Are you sure you want to delete Matrix '{0}'?",
                            foundationMatrixData.matrixNames[matrixIndex]),
                        "DormeRex",
                        MessageBoxButton.YesNo,
                        MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    // Removing the selected item clears the selection, which fires
                    // SelectionChanged with index -1; the handler ignores that.
                    foundationMatrixData.matrixNames.RemoveAt(matrixIndex);
                    m_lstFoundationMatrices.RemoveAt(matrixIndex);

                    matrixNumber = foundationMatrixData.matrixNames.Count; //total #
                    int newIndex = 0;
                    // The same position is kept if an entry now occupies it, otherwise the one
                    // before. For example, with 4 matrices, deleting index 3 leaves a count of 3,
                    // so newIndex is 2.
                    if (matrixIndex <= matrixNumber - 1) { newIndex = matrixIndex; }
                    else if (matrixIndex > matrixNumber - 1) { newIndex = matrixIndex - 1; }
                    if (newIndex < 0) { newIndex = 0; }
                    // The form is loaded and the previous index updated before the selection
                    // changes. SelectionChanged then writes the new entry's own values back to it,
                    // instead of writing the deleted entry's form values over a neighbour.
                    m_intPreviousMatrixIndex = newIndex;
                    ListToData(newIndex);
                    lbxMatrixNames.SelectedIndex = newIndex;
                }
            }
        }

        /// <summary>
        /// Computes the determinant of the n-by-n matrix a by cofactor expansion along the first
        /// row. Each minor is built by dropping row 0 and column j1, then solved recursively.
        /// Math.Pow(-1, j1 + 2) gives the alternating signs +, -, +, ... For n below 1 it returns
        /// 0. The cost grows factorially, which stays small for the sizes up to 6 used here.
        /// </summary>
        private double Determinant(double[][] a, int n)
        {
            int i, j, j1, j2;
            double d = 0;
            double[][] m = null;

            if (n < 1) { /* Error */ }
            else if (n == 1)
            {
                d = a[0][0];
            }
            else if (n == 2)
            {
                d = a[0][0] * a[1][1] - (a[1][0] * a[0][1]);
            }
            else
            {
                d = 0;
                for (j1 = 0; j1 < n; j1++)
                {
                    m = new double[n - 1][];
                    for (i = 0; i < n - 1; i++)
                    {
                        m[i] = new double[n - 1];
                    }
                    for (i = 1; i < n; i++)
                    {
                        j2 = 0;
                        for (j = 0; j < n; j++)
                        {
                            if (j == j1)
                                continue;
                            m[i - 1][j2] = a[i][j];
                            j2++;
                        }
                    }
                    d += Math.Pow(-1.0, 1.0 + j1 + 1.0) * a[0][j1] * Determinant(m, n - 1);
                }
            }
            return d;
        }

        /// <summary>
        /// Tests whether the symmetric 6-by-6 matrix built from a is positive definite. It requires
        /// every leading principal minor, from 1-by-1 up to 6-by-6, to be strictly positive. num is
        /// used only to reject counts above 8, and a must hold at least eight values.
        /// </summary>
        private bool PositiveDefinite(double[] a, int num)
        {
            int i, j, k;
            int numd = 6;
            double[][] m = new double[numd][];
            for (i = 0; i < numd; i++)
            {
                m[i] = new double[numd];
            }

            if (num > 8)
            {
                return false;
            }

            for (i = 0; i < numd; i++)
            {
                for (j = 0; j < numd; j++)
                {
                    m[i][j] = 0;
                }
                // a[0]..a[5] go on the diagonal; every off-diagonal cell is zero except the two
                // coupling pairs set below.
                m[i][i] = a[i];
            }
            // K8 couples rows 1 and 3, and K7 couples rows 0 and 4. The 5-by-5 minor is therefore
            // K3*(K1*K5 - K7²)*(K2*K4 - K8²), so each pair must satisfy K1*K5 > K7² and K2*K4 >
            // K8².
            m[1][3] = a[7];
            m[3][1] = a[7];
            m[0][4] = a[6];
            m[4][0] = a[6];

            for (i = 0; i < numd; i++)
            {
                double[][] temp = new double[i + 1][];
                for (j = 0; j < i + 1; j++)
                {
                    temp[j] = new double[i + 1];
                    for (k = 0; k < i + 1; k++)
                    {
                        temp[j][k] = m[j][k];
                    }
                }
                // Zero counts as failure as well, so a singular matrix is rejected.
                if (Determinant(temp, i + 1) <= 0)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Opens the ChangeName dialog for the selected matrix. If it is accepted, the name is
        /// updated in both lists and the old/new pair is recorded. Each rename adds its own record,
        /// so renaming A to B and then B to C stores two pairs in that order.
        /// </summary>
        private void btnChangeMatrixName_Click(object sender, RoutedEventArgs e)
        {
            if (!m_blLoaded) { return; }
            if (!CheckValid())
            {
                MessageBox.Show(
                    "Invalid input! Please correct your input before changing a matrix name.",
                    "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            int matrixIndex = lbxMatrixNames.SelectedIndex;
            if (matrixIndex < 0 || matrixIndex >= m_lstFoundationMatrices.Count)
            {
                MessageBox.Show(
                    "Please choose a matrix.",
                    "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            var changeName = new ChangeName
            {
                m_strName = m_lstFoundationMatrices[matrixIndex].m_strName,
                Owner = this
            };

            if (changeName.ShowDialog() == true)
            {
                lstNames.Add(new NAME
                {
                    OldName = m_lstFoundationMatrices[matrixIndex].m_strName,
                    NewName = changeName.m_strName
                });
                m_lstFoundationMatrices[matrixIndex].m_strName = changeName.m_strName;
                foundationMatrixData.matrixNames[matrixIndex] = changeName.m_strName;
                lbxMatrixNames.SelectedIndex = matrixIndex;
            }
        }

        /// <summary>
        /// The checkbox's checked state decides whether the stiffness comes from a material, so the
        /// matching K box is enabled only when the box is explicitly unchecked.
        /// </summary>
        private void chkMultiLinearFx_Click(object sender, RoutedEventArgs e)
        {
            txtFoundationMatrixK1.IsEnabled = chkMultiLinearFx.IsChecked == false;
        }

        private void chkMultiLinearFy_Click(object sender, RoutedEventArgs e)
        {
            txtFoundationMatrixK2.IsEnabled = chkMultiLinearFy.IsChecked == false;
        }

        /// <summary>
        /// Runs ValidMatrix on the matrix in the form only; failures already show their own
        /// messages, so only success needs one here.
        /// </summary>
        private void btnCheckMatrix_Click(object sender, RoutedEventArgs e)
        {
            if (ValidMatrix())
            {
                MessageBox.Show(
                        String.Format("Matrix is valid."),
                        "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
            }

        }
    }

    /// <summary>
    /// Holds the form values for one matrix and raises PropertyChanged on each set, so bound
    /// controls refresh when ListToData assigns new values. The K values are kept as strings and
    /// parsed only when saved or checked.
    /// </summary>
    public class FoundationMatrixData : System.ComponentModel.INotifyPropertyChanged
    {
        private string m_strK1;
        private string m_strK2;
        private string m_strK3;
        private string m_strK4;
        private string m_strK5;
        private string m_strK6;
        private string m_strK7;
        private string m_strK8;
        private bool m_blMultiLinearFx;
        private bool m_blMultiLinearFy;
        private string m_strMultiLinearFxMat;
        private string m_strMultiLinearFyMat;
        /// <summary>
        /// Created with the object, so Window_Loaded can Clear and fill it without a null check.
        /// matrixNames, in contrast, is null until the window's constructor assigns it.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<string> m_lstMultiLinearMatList = new System.Collections.ObjectModel.ObservableCollection<string>();
        private System.Collections.ObjectModel.ObservableCollection<string> m_lstMatrixNames;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public string K1
        {
            get { return m_strK1; }
            set { m_strK1 = value; OnPropertyChanged("K1"); }
        }

        public string K2
        {
            get { return m_strK2; }
            set { m_strK2 = value; OnPropertyChanged("K2"); }
        }

        public string K3
        {
            get { return m_strK3; }
            set { m_strK3 = value; OnPropertyChanged("K3"); }
        }

        public string K4
        {
            get { return m_strK4; }
            set { m_strK4 = value; OnPropertyChanged("K4"); }
        }

        public string K5
        {
            get { return m_strK5; }
            set { m_strK5 = value; OnPropertyChanged("K5"); }
        }

        public string K6
        {
            get { return m_strK6; }
            set { m_strK6 = value; OnPropertyChanged("K6"); }
        }

        public string K7
        {
            get { return m_strK7; }
            set { m_strK7 = value; OnPropertyChanged("K7"); }
        }

        public string K8
        {
            get { return m_strK8; }
            set { m_strK8 = value; OnPropertyChanged("K8"); }
        }

        public bool MultiLinearFx
        {
            get { return m_blMultiLinearFx; }
            set { m_blMultiLinearFx = value; OnPropertyChanged("MultiLinearFx"); }
        }

        public bool MultiLinearFy
        {
            get { return m_blMultiLinearFy; }
            set { m_blMultiLinearFy = value; OnPropertyChanged("MultiLinearFy"); }
        }

        public string MultiLinearFxMat
        {
            get { return m_strMultiLinearFxMat; }
            set { m_strMultiLinearFxMat = value; OnPropertyChanged("MultiLinearFxMat"); }
        }

        public string MultiLinearFyMat
        {
            get { return m_strMultiLinearFyMat; }
            set { m_strMultiLinearFyMat = value; OnPropertyChanged("MultiLinearFyMat"); }
        }

        public System.Collections.ObjectModel.ObservableCollection<string> MultiLinearMatList
        {
            get { return m_lstMultiLinearMatList; }
            set { m_lstMultiLinearMatList = value; OnPropertyChanged("MultiLinearMatList"); }
        }

        public System.Collections.ObjectModel.ObservableCollection<string> matrixNames
        {
            get { return m_lstMatrixNames; }
            set { m_lstMatrixNames = value; OnPropertyChanged("matrixNames"); }
        }

        /// <summary>
        /// True when all eight K strings are non-null; it does not test whether they parse as
        /// numbers.
        /// </summary>
        public bool Valid
        {
            get
            {
                return (m_strK1 != null)
                    && (m_strK2 != null)
                    && (m_strK3 != null)
                    && (m_strK4 != null)
                    && (m_strK5 != null)
                    && (m_strK6 != null)
                    && (m_strK7 != null)
                    && (m_strK8 != null);
            }
        }

        private void OnPropertyChanged(string propertyName)
        {
            // The handler is copied to a local first, so a subscriber removed between the null
            // check and the call cannot cause a null invocation.
            System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
