/*
 * Edits the bentcap sections of a multi-span bridge model in a dialog, working on a copy of the
 * document's bentcap list until OK is pressed. Window_Loaded copies each bentcap from msbDoc into
 * m_lstBentcaps and fills the bound bridgeBentcapData, whose name collection is kept index-aligned
 * with the list box. The property fields show one entry at a time: ListToData loads an entry into
 * them, DataToList writes them back, and m_intPreviousBentcapIndex records which entry they belong
 * to. Add, delete and rename change the working list and the name collection together, and renames
 * are logged in lstNames. btnOK_Click validates, then writes the fields, the working list and the
 * rename log into msbDoc.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace DormeRex
{
    public partial class BridgeBentCaps : Window
    {
        /// <summary>
        /// Set as the window's DataContext. It holds the displayed property strings and
        /// bentcapNames, whose order matches lbxBentcapNames indices and m_lstBentcaps throughout
        /// this class.
        /// </summary>
        public BridgeBentcapData bridgeBentcapData;
        #region member variables

        /// <summary>
        /// Width and height of the entry currently shown. They have no text field here, so
        /// ListToData and DataToList carry them alongside the bound strings. They are public, so
        /// they are reachable through the window reference handed to RectangularBentcap.
        /// </summary>
        public double m_dbBentcapHorizontalWidth;
        public double m_dbBentcapVerticalHeight;

        private double m_dbCrossSectionArea;
        private double m_dbIhori;
        private double m_dbIvert;
        private double m_dbShearModulus;
        private double m_dbTorsionConstant;
        private double m_dbUnitWeight;
        private double m_dbWeightPerUnitLength;
        private double m_dbYoungsModulus;

        /// <summary>
        /// Working values of the six deck-to-bentcap spring DOFs. They are copied from msbDoc on
        /// load and written back only in UItoData, and are public so
        /// DeckBentcapConnectionLinearSprings, which gets this window, can reach them.
        /// </summary>
        public double m_dbMultiSpanDeckCapSpringDOF1;
        public double m_dbMultiSpanDeckCapSpringDOF2;
        public double m_dbMultiSpanDeckCapSpringDOF3;
        public double m_dbMultiSpanDeckCapSpringDOF4;
        public double m_dbMultiSpanDeckCapSpringDOF5;
        public double m_dbMultiSpanDeckCapSpringDOF6;

        /// <summary>
        /// False until Window_Loaded finishes, and briefly false while SelectionChanged restores a
        /// selection. The list-box and add/delete/rename handlers return early while it is false.
        /// </summary>
        private bool m_blLoaded;

        /// <summary>
        /// Rename log of old/new name pairs, one per accepted rename, in order. It is passed to
        /// msbDoc.UpdateBentcapNames only on OK, so Cancel discards it.
        /// </summary>
        List<NAME> lstNames;

        /// <summary>
        /// Working copy of the document's bentcaps, made of new BENTCAP objects. Edits stay out of
        /// msbDoc until OK assigns this list to it, and entry i always pairs with bentcapNames[i].
        /// </summary>
        public List<BENTCAP> m_lstBentcaps;

        /// <summary>
        /// Index of the entry whose values the property fields currently hold. It is set to -1
        /// after a delete so the next SelectionChanged saves nothing into a shifted entry.
        /// </summary>
        public int m_intPreviousBentcapIndex;

        #endregion

        #region construction / destruction

        public DormeRexDoc msbDoc;
        public DormeRexMainWindow dormerex;

        public BridgeBentCaps()
        {
            InitializeComponent();

            // Initial values, replaced in Window_Loaded: the offsets come from msbDoc and the
            // section properties from entry 0 via ListToData.
            bridgeBentcapData = new BridgeBentcapData();
            bridgeBentcapData.BentcapOverhangLength = "0";
            bridgeBentcapData.DeckOffset = "3";
            bridgeBentcapData.DeckToBentcapSpringOffset = "2";
            bridgeBentcapData.YoungsModulus = "4061";
            bridgeBentcapData.ShearModulus = "1668";
            bridgeBentcapData.UnitWeight = "150";
            bridgeBentcapData.CrossSectionArea = "24";
            bridgeBentcapData.HoriMomentOfInertia = "32";
            bridgeBentcapData.VertMomentOfInertia = "72";
            bridgeBentcapData.TorsionConstant = "75";
            bridgeBentcapData.WeightPerUnitLength = "3.6";

            bridgeBentcapData.bentcapNames = new System.Collections.ObjectModel.ObservableCollection<string>();

            this.DataContext = bridgeBentcapData;

            lstNames = new List<NAME>();

            m_lstBentcaps = new List<BENTCAP>();
            m_blLoaded = false;
        }

        #endregion

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // A locked model leaves the dialog viewable but with OK disabled, so nothing can be
            // written back.
            btnOK.IsEnabled = !msbDoc.m_blModelLocked;

            bridgeBentcapData.BentcapOverhangLength = msbDoc.m_dbMultiSpanBentcapOverhangLength.ToString();
            bridgeBentcapData.DeckOffset = msbDoc.m_dbMultiSpanDeckOffset.ToString();
            bridgeBentcapData.DeckToBentcapSpringOffset = msbDoc.m_dbMultiSpanDeckCapConnectionSpringOffset.ToString();

            // Copies each bentcap field by field into new objects, so edits, adds and deletes made
            // here leave msbDoc's entries alone until OK.
            m_lstBentcaps.Clear();
            for (int i = 0; i < msbDoc.m_lstBentcaps.Count; i++)
            {
                m_lstBentcaps.Add(new BENTCAP
                {
                    m_blBeingUsed = msbDoc.m_lstBentcaps[i].m_blBeingUsed,
                    m_strName = msbDoc.m_lstBentcaps[i].m_strName,
                    m_dbBentcapE = msbDoc.m_lstBentcaps[i].m_dbBentcapE,
                    m_dbBentcapG = msbDoc.m_lstBentcaps[i].m_dbBentcapG, 
                    m_dbBentcapRho = msbDoc.m_lstBentcaps[i].m_dbBentcapRho,
                    m_dbBentcapA = msbDoc.m_lstBentcaps[i].m_dbBentcapA,
                    m_dbBentcapIy = msbDoc.m_lstBentcaps[i].m_dbBentcapIy,
                    m_dbBentcapIz = msbDoc.m_lstBentcaps[i].m_dbBentcapIz,
                    m_dbBentcapJx = msbDoc.m_lstBentcaps[i].m_dbBentcapJx, 
                    m_dbBentcapWeightPerUnitLength = msbDoc.m_lstBentcaps[i].m_dbBentcapWeightPerUnitLength,
                    m_dbBentcapHorizontalWidth = msbDoc.m_lstBentcaps[i].m_dbBentcapHorizontalWidth,
                    m_dbBentcapVerticalHeight = msbDoc.m_lstBentcaps[i].m_dbBentcapVerticalHeight
                });
            }
            // Entry 0 is selected below, so the fields will belong to entry 0.
            m_intPreviousBentcapIndex = 0;

            lbxBentcapNames.Focus();

            // A stored 1 means springs are included; any other value leaves the box unchecked.
            chkDeckToBentcapConnectionSprings.IsChecked = msbDoc.m_intMultiSpanDeckCapConnection == 1 ? true : false;
            m_dbMultiSpanDeckCapSpringDOF1 = msbDoc.m_dbMultiSpanDeckCapSpringDOF1;
            m_dbMultiSpanDeckCapSpringDOF2 = msbDoc.m_dbMultiSpanDeckCapSpringDOF2;
            m_dbMultiSpanDeckCapSpringDOF3 = msbDoc.m_dbMultiSpanDeckCapSpringDOF3;
            m_dbMultiSpanDeckCapSpringDOF4 = msbDoc.m_dbMultiSpanDeckCapSpringDOF4;
            m_dbMultiSpanDeckCapSpringDOF5 = msbDoc.m_dbMultiSpanDeckCapSpringDOF5;
            m_dbMultiSpanDeckCapSpringDOF6 = msbDoc.m_dbMultiSpanDeckCapSpringDOF6;

            // The spring button and offset panel follow the check box, matching
            // chkDeckToBentcapConnectionSprings_Click.
            if (chkDeckToBentcapConnectionSprings.IsChecked == true)
            {
                btnModifySprings.IsEnabled = true;
                pnlDeckToBentcapSpringOffset.IsEnabled = true;
            }
            else
            {
                btnModifySprings.IsEnabled = false;
                pnlDeckToBentcapSpringOffset.IsEnabled = false;
            }

            // The counts match because m_lstBentcaps was just rebuilt from msbDoc.m_lstBentcaps.
            for (int i = 0; i < msbDoc.m_lstBentcaps.Count; i++)
            {
                bridgeBentcapData.bentcapNames.Add(m_lstBentcaps[i].m_strName);
            }

            // m_blLoaded is still false, so this selection makes SelectionChanged return early,
            // which is why ListToData is called directly below. Entry 0 must exist, or
            // bentcapNames[0] throws.
            lbxBentcapNames.SelectedIndex = 0;
            grpBentcapProp.Header = "Bentcap Properties for: " + bridgeBentcapData.bentcapNames[0];
            int index = 0;
            ListToData(index);

            string strLine = "";
            string strLine1 = "";
            string strLine2 = "";
            string strLine3 = "";
            string strLine4 = "";
            string strLine5 = "";

            // Unit system 0 uses the SI labels and 1 the ft/kip/ksi labels; any other value leaves
            // every unit label empty.
            if (msbDoc.m_intUnit == 0)
            {
                strLine = "[m]";
                strLine1 = "[kN/m3]";
                strLine2 = "[kPa]";
                strLine3 = "[m2]";
                strLine4 = "[m4]";
                strLine5 = "[kN/m]";
            }
            else if (msbDoc.m_intUnit == 1)
            {
                strLine = "[ft]";
                strLine1 = "[pcf]";
                strLine2 = "[ksi]";
                strLine3 = "[ft2]";
                strLine4 = "[ft4]";
                strLine5 = "[kip/ft]";
            }
            lblBentcapOverhangLengthUnit.Content = strLine;
            lblDeckOffsetUnit.Content = strLine;
            lblDeckToBentcapSpringOffsetUnit.Content = strLine;
            lblUnitWeightUnit.Content = strLine1;
            lblYoungModulusUnit.Content = strLine2;
            lblShearModulusUnit.Content = strLine2;
            lblCrossSectionAreaUnit.Content = strLine3;
            lblIhoriUnit.Content = strLine4;
            lblIvertUnit.Content = strLine4;
            lblTorsionConstantUnit.Content = strLine4;
            lblUnitLengthWeightUnit.Content = strLine5;

            // Set last, so handlers fired while the controls were filled above were ignored.
            m_blLoaded = true;
        }

        /// <summary>
        /// Checks run in order: bound-data and parse checks, duplicate names, then spring geometry.
        /// Any failure returns with nothing written to msbDoc.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            if (!bridgeBentcapData.Valid || !CheckValid())
            {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            //check duplicated names
            var names = new string[bridgeBentcapData.bentcapNames.Count];
            for (int i = 0; i < bridgeBentcapData.bentcapNames.Count; i++)
            {
                // Trimming and upper-casing make " Cap1" and "CAP1" count as the same name.
                names[i] = bridgeBentcapData.bentcapNames[i].Trim().ToUpper();
            }
            if (msbDoc.CheckUniqueness(names) == false)
            {
                MessageBox.Show("Duplicated bentcap names entered! Please make sure you use unique bentcap names (case insensitive).", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            // These parses cannot throw, since CheckValid already parsed both fields.
            double dbOffset = Convert.ToDouble(txtDeckOffset.Text);
            double dbOne = Convert.ToDouble(txtDeckToBentcapSpringOffset.Text);

            // Spring geometry is checked only when springs are included. With deck offset 3 and
            // spring offset 2 the checks pass; a spring offset of 3 or 0 fails, because the spring
            // must lie strictly between deck and bentcap.
            if (chkDeckToBentcapConnectionSprings.IsChecked.GetValueOrDefault() == true)
            {
                if (dbOffset <= 0)
                {
                    MessageBox.Show("Vertical Distance between Deck and Bentcap must be greater than zero if the linear springs are included! Please correct your input and try again.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
                if (dbOne >= dbOffset || dbOne <= 0)
                {
                    MessageBox.Show("The spring location must be between the deck and the bentcap! Please correct your input and try again.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
            }
            // UItoData writes the displayed fields to msbDoc's single-section values. DataToList
            // then stores them into the selected working entry; without it, edits made since the
            // last selection change would be missing from the list handed over next.
            UItoData();
            DataToList(lbxBentcapNames.SelectedIndex);
            // The document takes this list object itself, so it now holds the entries edited here.
            msbDoc.m_lstBentcaps = m_lstBentcaps;
            msbDoc.m_blIsModified = true;
            // Hands the rename log to the document only after validation has passed.
            msbDoc.UpdateBentcapNames(lstNames);

            DialogResult = true;
            this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Closing without setting DialogResult leaves msbDoc as it was, since all edits live
            // in the working copies.
            this.Close();
        }
        private bool CheckValid()
        {
            try
            {
                Convert.ToDouble(txtBentcapOverhangLength.Text);
            }
            catch (System.Exception)
            {
                return false;
            }

            try
            {
                Convert.ToDouble(txtDeckOffset.Text);
            }
            catch (System.Exception)
            {
                return false;
            }

            try
            {
                Convert.ToDouble(txtDeckToBentcapSpringOffset.Text);
            }
            catch (System.Exception)
            {
                return false;
            }

            try
            {
                Convert.ToDouble(txtYoungsModulus.Text);
            }
            catch (System.Exception)
            {
                return false;
            }

            try
            {
                Convert.ToDouble(txtShearModulus.Text);
            }
            catch (System.Exception)
            {
                return false;
            }

            try
            {
                Convert.ToDouble(txtUnitWeight.Text);
            }
            catch (System.Exception)
            {
                return false;
            }

            try
            {
                Convert.ToDouble(txtCrossSectionArea.Text);
            }
            catch (System.Exception)
            {
                return false;
            }

            try
            {
                Convert.ToDouble(txtIhori.Text);
            }
            catch (System.Exception)
            {
                return false;
            }

            try
            {
                Convert.ToDouble(txtIvert.Text);
            }
            catch (System.Exception)
            {
                return false;
            }

            try
            {
                Convert.ToDouble(txtTorsionConstant.Text);
            }
            catch (System.Exception)
            {
                return false;
            }

            try
            {
                Convert.ToDouble(txtUnitLengthWeight.Text);
            }
            catch (System.Exception)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Copies the displayed entry's fields into msbDoc's single-section bentcap values, along
        /// with the offsets, the connection flag and the six spring values. Callers validate first,
        /// since every parse here can throw.
        /// </summary>
        private void UItoData()
        {
            msbDoc.m_dbMultiSpanBentcapOverhangLength = Convert.ToDouble(txtBentcapOverhangLength.Text);
            msbDoc.m_dbMultiSpanDeckOffset = Convert.ToDouble(txtDeckOffset.Text);
            msbDoc.m_dbMultiSpanDeckCapConnectionSpringOffset = Convert.ToDouble(txtDeckToBentcapSpringOffset.Text);
            msbDoc.m_dbBentcapE = Convert.ToDouble(txtYoungsModulus.Text);
            msbDoc.m_dbBentcapG = Convert.ToDouble(txtShearModulus.Text);
            msbDoc.m_dbBentcapRho = Convert.ToDouble(txtUnitWeight.Text);
            msbDoc.m_dbBentcapA = Convert.ToDouble(txtCrossSectionArea.Text);
            msbDoc.m_dbBentcapIy = Convert.ToDouble(txtIhori.Text);
            msbDoc.m_dbBentcapIz = Convert.ToDouble(txtIvert.Text);
            msbDoc.m_dbBentcapJx = Convert.ToDouble(txtTorsionConstant.Text);
            msbDoc.m_dbBentcapWeightPerUnitLength = Convert.ToDouble(txtUnitLengthWeight.Text);
            msbDoc.m_dbBentcapHorizontalWidth = m_dbBentcapHorizontalWidth;
            msbDoc.m_dbBentcapVerticalHeight = m_dbBentcapVerticalHeight;
            // Stores the check box as 1 or 0, the same mapping Window_Loaded reads back.
            msbDoc.m_intMultiSpanDeckCapConnection = chkDeckToBentcapConnectionSprings.IsChecked == true ? 1 : 0;
            msbDoc.m_dbMultiSpanDeckCapSpringDOF1 = m_dbMultiSpanDeckCapSpringDOF1;
            msbDoc.m_dbMultiSpanDeckCapSpringDOF2 = m_dbMultiSpanDeckCapSpringDOF2;
            msbDoc.m_dbMultiSpanDeckCapSpringDOF3 = m_dbMultiSpanDeckCapSpringDOF3;
            msbDoc.m_dbMultiSpanDeckCapSpringDOF4 = m_dbMultiSpanDeckCapSpringDOF4;
            msbDoc.m_dbMultiSpanDeckCapSpringDOF5 = m_dbMultiSpanDeckCapSpringDOF5;
            msbDoc.m_dbMultiSpanDeckCapSpringDOF6 = m_dbMultiSpanDeckCapSpringDOF6;
        }

        private void btnRecalculate_Click(object sender, RoutedEventArgs e)
        {
            // Refuses to open RectangularBentcap while any field fails validation.
            if (!bridgeBentcapData.Valid || !CheckValid())
            {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            RectangularBentcap dialog = new RectangularBentcap();
            dialog.Owner = this;

            // That dialog gets the document, this window and the same bound data object, so it can
            // reach this window's public fields and the values bound to the text fields.
            dialog.msbDoc = msbDoc;
            dialog.bridgeBentCaps = this;
            dialog.bridgeBentcapData = bridgeBentcapData;
            dialog.Owner = this;

            bool? result = dialog.ShowDialog();
            if (result.HasValue)
            {
                bool realResult = result.GetValueOrDefault();
            }
        }

        private void btnModifySprings_Click(object sender, RoutedEventArgs e)
        {
            // The dialog receives this window and the document; this window's own spring fields
            // are copied to msbDoc in UItoData when OK is pressed.
            DeckBentcapConnectionLinearSprings dialog = new DeckBentcapConnectionLinearSprings();
            dialog.bridgeBentcaps = this;
            dialog.msbDoc = msbDoc;
            dialog.Owner = this;
            dialog.ShowDialog();
        }

        /// <summary>
        /// Keeps the spring button and offset panel enabled only while the box is checked. Clearing
        /// it leaves the stored spring values unchanged.
        /// </summary>
        private void chkDeckToBentcapConnectionSprings_Click(object sender, RoutedEventArgs e)
        {
            if (chkDeckToBentcapConnectionSprings.IsChecked.GetValueOrDefault() == true)
            {
                btnModifySprings.IsEnabled = true;
                pnlDeckToBentcapSpringOffset.IsEnabled = true;
            }
            else
            {
                btnModifySprings.IsEnabled = false;
                pnlDeckToBentcapSpringOffset.IsEnabled = false;
            }
        }

        /// <summary>
        /// Entry 0 can never be removed, so the list never becomes empty through this window;
        /// entries flagged m_blBeingUsed are kept too.
        /// </summary>
        private void btnDeleteBentcap_Click(object sender, RoutedEventArgs e)
        {
            if (!m_blLoaded) return;
            if (!CheckValid())
            {
                MessageBox.Show("Invalid input! Please correct your input before removing a bentcap section.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            int count = bridgeBentcapData.bentcapNames.Count;
            int index = lbxBentcapNames.SelectedIndex;
            if (index < 0 || index >= count)
            {
                MessageBox.Show("Please choose a bentcap section.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            if (index == 0)
            {
                MessageBox.Show("Cannot remove the first item!", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            if (m_lstBentcaps[index].m_blBeingUsed)
            {
                MessageBox.Show("Cannot remove! This bentcap section is being used.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            if (MessageBox.Show(string.Format("Are you sure you want to delete Bentcap '{0}'?", bridgeBentcapData.bentcapNames[index]), "DormeRex", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                bridgeBentcapData.bentcapNames.RemoveAt(index);
                m_lstBentcaps.RemoveAt(index);
                // The removed entry's values still sit in the fields; -1 makes the DataToList call
                // in the next SelectionChanged skip saving them.
                m_intPreviousBentcapIndex = -1;
                count = bridgeBentcapData.bentcapNames.Count;
                // Keeps the same position where possible. Deleting index 2 of 4 leaves 3 items and
                // selects index 2, the former index 3; deleting index 3 of 4 selects index 2, the
                // new last item.
                int index1 = 0;
                if (index <= count - 1)
                {
                    index1 = index;
                }
                else if (index > count - 1)
                {
                    index1 = index - 1;
                }
                if (index1 < 0) index1 = 0;
                lbxBentcapNames.SelectedIndex = index1;
            }
        }

        /// <summary>
        /// Inserts a copy of the selected entry, or of the last one when nothing is selected, right
        /// after it, with a " (2)" suffix; with A and B and A selected, "A (2)" goes to index 1.
        /// The copy takes the values last stored in m_lstBentcaps, not unsaved edits in the fields.
        /// Adding twice from A yields a duplicate name, which OK then rejects.
        /// </summary>
        private void btnAddBentcap_Click(object sender, RoutedEventArgs e)
        {
            if (!m_blLoaded) return;
            if (!CheckValid())
            {
                MessageBox.Show("Invalid input! Please correct your input before adding a bentcap section.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            if (MessageBox.Show(string.Format("Do you want to add a bentcap section?"), "DormeRex", MessageBoxButton.YesNoCancel, MessageBoxImage.Question) != MessageBoxResult.Yes)
            {
                return;
            }
            int count = bridgeBentcapData.bentcapNames.Count;
            int index = lbxBentcapNames.SelectedIndex;
            if (index < 0 || index >= count)
            {
                index = count - 1;
            }

            m_lstBentcaps.Insert(index + 1, new BENTCAP
            {
                m_blBeingUsed = false,
                m_strName = string.Format("{0} (2)", m_lstBentcaps[index].m_strName),
                m_dbBentcapE = m_lstBentcaps[index].m_dbBentcapE,
                m_dbBentcapG = m_lstBentcaps[index].m_dbBentcapG,
                m_dbBentcapRho = m_lstBentcaps[index].m_dbBentcapRho,
                m_dbBentcapA = m_lstBentcaps[index].m_dbBentcapA,
                m_dbBentcapIy = m_lstBentcaps[index].m_dbBentcapIy,
                m_dbBentcapIz = m_lstBentcaps[index].m_dbBentcapIz,
                m_dbBentcapJx = m_lstBentcaps[index].m_dbBentcapJx,
                m_dbBentcapWeightPerUnitLength = m_lstBentcaps[index].m_dbBentcapWeightPerUnitLength,
                m_dbBentcapHorizontalWidth = m_lstBentcaps[index].m_dbBentcapHorizontalWidth,
                m_dbBentcapVerticalHeight = m_lstBentcaps[index].m_dbBentcapVerticalHeight
            });

            // The name goes in at the same index, so bentcapNames stays aligned with
            // m_lstBentcaps. The selection does not move to the new entry.
            bridgeBentcapData.bentcapNames.Insert(index + 1, m_lstBentcaps[index + 1].m_strName);
        }

        private void btnChangeBentcapName_Click(object sender, RoutedEventArgs e)
        {
            if (!m_blLoaded) return;
            if (!CheckValid())
            {
                MessageBox.Show("Invalid input! Please correct your input before changing a bentcap section name.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            int index = lbxBentcapNames.SelectedIndex;
            // Checked against m_lstBentcaps, the list indexed below.
            if (index < 0 || index >= m_lstBentcaps.Count)
            {
                MessageBox.Show("Please choose a bentcap section.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            ChangeName dialog = new ChangeName();
            dialog.m_strName = m_lstBentcaps[index].m_strName;
            dialog.Owner = this;
            bool? result = dialog.ShowDialog();
            if (result.HasValue)
            {
                if (result.GetValueOrDefault() == true)
                {
                    // Logs the old and new name before overwriting, so the document can follow the
                    // rename on OK; renaming A to B and then B to C logs two pairs.
                    lstNames.Add(new NAME { OldName = m_lstBentcaps[index].m_strName, NewName = dialog.m_strName });
                    m_lstBentcaps[index].m_strName = dialog.m_strName;
                    bridgeBentcapData.bentcapNames[index] = dialog.m_strName;
                    // Reselects the entry after its item in the name collection has been replaced.
                    lbxBentcapNames.SelectedIndex = index;
                }
            }
        }

        private void lbxBentcapNames_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Ignored before loading finishes and for indices with no entry, such as -1 when the
            // selection is cleared.
            if (!m_blLoaded || lbxBentcapNames.SelectedIndex < 0 || lbxBentcapNames.SelectedIndex >= m_lstBentcaps.Count)
            {
                return;
            }
            if (!CheckValid())
            {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                // Turning m_blLoaded off while restoring the previous selection keeps this handler
                // from running again on that programmatic change.
                m_blLoaded = false;
                lbxBentcapNames.SelectedIndex = m_intPreviousBentcapIndex;
                m_blLoaded = true;
                return;
            }
            grpBentcapProp.Header = "Bentcap Properties for: " + bridgeBentcapData.bentcapNames[lbxBentcapNames.SelectedIndex];

            // The order matters. The fields still hold the previous entry, so they are saved there
            // first and only then replaced with the new entry; reversed, the previous entry's
            // edits would be lost and the new entry overwritten.
            DataToList(m_intPreviousBentcapIndex);
            ListToData(lbxBentcapNames.SelectedIndex);
            m_intPreviousBentcapIndex = lbxBentcapNames.SelectedIndex;
        }

        /// <summary>
        /// Loads entry i into the bound strings and the width/height fields; an index past the end
        /// does nothing. Numbers are formatted with the current culture, the same one DataToList
        /// parses with.
        /// </summary>
        private void ListToData(int i)
        {
            if (i >= m_lstBentcaps.Count)
            {
                return;
            }
            bridgeBentcapData.YoungsModulus = m_lstBentcaps[i].m_dbBentcapE.ToString();
            bridgeBentcapData.ShearModulus = m_lstBentcaps[i].m_dbBentcapG.ToString();
            bridgeBentcapData.UnitWeight = m_lstBentcaps[i].m_dbBentcapRho.ToString();
            bridgeBentcapData.CrossSectionArea = m_lstBentcaps[i].m_dbBentcapA.ToString();
            bridgeBentcapData.HoriMomentOfInertia = m_lstBentcaps[i].m_dbBentcapIy.ToString();
            bridgeBentcapData.VertMomentOfInertia = m_lstBentcaps[i].m_dbBentcapIz.ToString();
            bridgeBentcapData.TorsionConstant = m_lstBentcaps[i].m_dbBentcapJx.ToString();
            bridgeBentcapData.WeightPerUnitLength = m_lstBentcaps[i].m_dbBentcapWeightPerUnitLength.ToString();
            m_dbBentcapHorizontalWidth = m_lstBentcaps[i].m_dbBentcapHorizontalWidth;
            m_dbBentcapVerticalHeight = m_lstBentcaps[i].m_dbBentcapVerticalHeight;
        }

        /// <summary>
        /// Stores the bound strings and width/height into entry i. An index of -1, as set after a
        /// delete, or one past the end does nothing. Parsing throws on a non-numeric string, so
        /// callers check the text fields with CheckValid first.
        /// </summary>
        private void DataToList(int i)
        {
            if (i < 0 || i >= m_lstBentcaps.Count)
            {
                return;
            }
            m_lstBentcaps[i].m_dbBentcapE = Convert.ToDouble(bridgeBentcapData.YoungsModulus);
            m_lstBentcaps[i].m_dbBentcapG = Convert.ToDouble(bridgeBentcapData.ShearModulus);
            m_lstBentcaps[i].m_dbBentcapRho = Convert.ToDouble(bridgeBentcapData.UnitWeight);
            m_lstBentcaps[i].m_dbBentcapA = Convert.ToDouble(bridgeBentcapData.CrossSectionArea);
            m_lstBentcaps[i].m_dbBentcapIy = Convert.ToDouble(bridgeBentcapData.HoriMomentOfInertia);
            m_lstBentcaps[i].m_dbBentcapIz = Convert.ToDouble(bridgeBentcapData.VertMomentOfInertia);
            m_lstBentcaps[i].m_dbBentcapJx = Convert.ToDouble(bridgeBentcapData.TorsionConstant);
            m_lstBentcaps[i].m_dbBentcapWeightPerUnitLength = Convert.ToDouble(bridgeBentcapData.WeightPerUnitLength);

            m_lstBentcaps[i].m_dbBentcapHorizontalWidth = m_dbBentcapHorizontalWidth;
            m_lstBentcaps[i].m_dbBentcapVerticalHeight = m_dbBentcapVerticalHeight;

        }
    }
}
