/*
 * Edits copies of the foundation's multi-linear materials and writes them back only on OK, so
 * Cancel leaves the model untouched. The text box shows the material at m_intCurrent. StoreCurrent
 * validates that text through the document and keeps it in the copy before the selection moves,
 * and on Add and OK. Renames are logged in lstNames, so IsUsed can trace current names back to the
 * names the foundation matrices still hold. btnOK_Click replays that log on the matrices before
 * swapping in the edited list.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace DormeRex
{
    /// <summary>
    /// The named multi-linear force-displacement materials of BridgeFoundation (m_lstMultiLinearMats) that foundation matrices refer to by name.
    /// </summary>
    public partial class MultiLinearForceDisp : Window
    {
        public BridgeFoundation bridgeFoundation;
        public DormeRexDoc msbDoc;

        /// <summary>
        /// Working copies, rebuilt field by field on load, so no edit reaches the foundation's list
        /// before OK.
        /// </summary>
        private List<MULTILINEARMAT> m_lstMats = new List<MULTILINEARMAT>();
        /// <summary>
        /// Rename log in the order applied; a material renamed twice appears as A-&gt;B, then
        /// B-&gt;C.
        /// </summary>
        private List<NAME> lstNames = new List<NAME>();
        /// <summary>
        /// Index of the material whose data is in the text box; -1 when none is shown, which makes
        /// StoreCurrent return true without storing.
        /// </summary>
        private int m_intCurrent = -1;

        public MultiLinearForceDisp()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // With the model locked the dialog can still be browsed, but nothing is written back.
            btnOK.IsEnabled = (!msbDoc.m_blModelLocked);
            foreach (MULTILINEARMAT mat in bridgeFoundation.m_lstMultiLinearMats)
                m_lstMats.Add(new MULTILINEARMAT { m_blBeingUsed = mat.m_blBeingUsed, m_strName = mat.m_strName, m_strMultiLinearData = mat.m_strMultiLinearData });
            foreach (MULTILINEARMAT mat in m_lstMats)
                lbxNames.Items.Add(mat.m_strName);
            // Selecting the first entry fires lbxNames_SelectionChanged while m_intCurrent is
            // still -1, and that handler loads its data into the text box.
            if (m_lstMats.Count > 0) lbxNames.SelectedIndex = 0;
        }

        // keeps the text of the material shown; false if it is not valid multi-linear data
        private bool StoreCurrent()
        {
            if (m_intCurrent < 0 || m_intCurrent >= m_lstMats.Count) return true;
            if (!msbDoc.CheckMultiLinear(m_lstMats[m_intCurrent].m_strName, txtData.Text)) return false;
            m_lstMats[m_intCurrent].m_strMultiLinearData = txtData.Text;
            return true;
        }

        private void lbxNames_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Restoring the old index below fires this handler again; this check makes that second
            // call return at once.
            if (lbxNames.SelectedIndex == m_intCurrent) return;
            if (!StoreCurrent())
            {
                // Invalid text keeps the user on the same material, with the text left as typed.
                lbxNames.SelectedIndex = m_intCurrent;
                return;
            }
            m_intCurrent = lbxNames.SelectedIndex;
            txtData.Text = (m_intCurrent >= 0) ? m_lstMats[m_intCurrent].m_strMultiLinearData : "";
        }

        /// <summary>
        /// Walking the log backwards maps a current name to its name on load: with A-&gt;B then
        /// B-&gt;C, C becomes B, then A, which is what the matrices hold. Only directions flagged
        /// as multi-linear count as uses.
        /// </summary>
        private bool IsUsed(string strName)
        {
            // matrices still hold the names from before this dialog's renames
            for (int i = lstNames.Count - 1; i >= 0; i--)
                if (lstNames[i].NewName == strName) strName = lstNames[i].OldName;
            foreach (FOUNDATIONMATRIX m in bridgeFoundation.m_lstFoundationMatrices)
                if ((m.m_blMultiLinearDir1 && m.m_strMultiLinearDir1 == strName) || (m.m_blMultiLinearDir2 && m.m_strMultiLinearDir2 == strName)
                    || (m.m_blMultiLinearDir3 && m.m_strMultiLinearDir3 == strName))
                    return true;
            return false;
        }

        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            if (!StoreCurrent()) return;
            // Starts at count + 1 and steps past taken names: with three materials where
            // "MultiLinear 4" already exists, the new one is "MultiLinear 5".
            int n = m_lstMats.Count + 1;
            while (m_lstMats.Exists(m => m.m_strName == string.Format("MultiLinear {0:d}", n))) n++;
            m_lstMats.Add(new MULTILINEARMAT { m_strName = string.Format("MultiLinear {0:d}", n), m_strMultiLinearData = msbDoc.m_strDefaultMultiLinearData });
            lbxNames.Items.Add(m_lstMats[m_lstMats.Count - 1].m_strName);
            lbxNames.SelectedIndex = m_lstMats.Count - 1;
        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            int index = lbxNames.SelectedIndex;
            if (index < 0) return;
            // At least one material must remain, and a material referenced by any matrix can't be
            // removed.
            if (m_lstMats.Count == 1 || IsUsed(m_lstMats[index].m_strName))
            {
                MessageBox.Show("This material is in use by a foundation matrix or is the last one and cannot be deleted.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            // Clearing m_intCurrent first stops StoreCurrent from writing the deleted entry's text
            // into whichever material shifts into its index.
            m_intCurrent = -1;
            m_lstMats.RemoveAt(index);
            lbxNames.Items.RemoveAt(index);
            // Setting 0 fires the selection handler, which loads the first material's data.
            lbxNames.SelectedIndex = 0;
        }

        private void btnRename_Click(object sender, RoutedEventArgs e)
        {
            int index = lbxNames.SelectedIndex;
            if (index < 0) return;
            ChangeName changeName = new ChangeName { m_strName = m_lstMats[index].m_strName, Owner = this };
            // Cancel or an unchanged name does nothing.
            if (changeName.ShowDialog() == true && changeName.m_strName != m_lstMats[index].m_strName)
            {
                if (m_lstMats.Exists(m => m.m_strName == changeName.m_strName))
                {
                    MessageBox.Show("This name is already used.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
                // Logged before the name changes, so the old name recorded is the one being
                // replaced.
                lstNames.Add(new NAME { OldName = m_lstMats[index].m_strName, NewName = changeName.m_strName });
                m_lstMats[index].m_strName = changeName.m_strName;
                lbxNames.Items[index] = changeName.m_strName;
            }
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Invalid text in the shown material cancels OK and keeps the dialog open.
            if (!StoreCurrent()) return;
            // foundation matrices refer to the materials by name
            foreach (NAME name in lstNames)
                foreach (FOUNDATIONMATRIX m in bridgeFoundation.m_lstFoundationMatrices)
                {
                    // Log entries are replayed in order, so a chain A->B->C ends as C; the
                    // direction flags are not checked here.
                    if (m.m_strMultiLinearDir1 == name.OldName) m.m_strMultiLinearDir1 = name.NewName;
                    if (m.m_strMultiLinearDir2 == name.OldName) m.m_strMultiLinearDir2 = name.NewName;
                    if (m.m_strMultiLinearDir3 == name.OldName) m.m_strMultiLinearDir3 = name.NewName;
                }
            // The edited copies, including added and deleted materials, replace the foundation's
            // list.
            bridgeFoundation.m_lstMultiLinearMats.Clear();
            bridgeFoundation.m_lstMultiLinearMats.AddRange(m_lstMats);
            DialogResult = true;
        }
    }
}
