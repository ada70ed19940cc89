/*
 * A WPF dialog for editing a list of bridge deck sections, where the user picks one section at a
 * time and edits its properties. Window_Loaded copies the decks from msbDoc into m_lstDecks, a
 * working list that holds the changes until OK. The form always shows one deck. On each switch,
 * DataToList writes the shown values back into the deck at m_intPreviousDeckIndex, and ListToData
 * then loads the newly selected deck. OK validates the input, writes the shown deck back, replaces
 * msbDoc's deck list with the working list, and passes on the log of renames. Cancel closes
 * without touching msbDoc.
 */
using System.Windows;
using System.Windows.Controls;
using System;
using System.Collections.Generic;

namespace DormeRex
{
    /// <summary>
    /// Interaction logic for BridgeDeck.xaml
    /// </summary>
    public partial class BridgeDeck : Window
    {
         /// <summary>
         /// Holds the string form of the eight section properties for the shown deck. It is the
         /// window's DataContext and is handed to the BoxGirder dialog as the same instance.
         /// </summary>
         public BridgeDeckData bridgeDeckData;
        /// <summary>
        /// Must be set by the caller before the window loads, because Window_Loaded reads its deck
        /// list, lock flag and unit setting without a null check.
        /// </summary>
        public DormeRexDoc msbDoc;
        public DormeRexMainWindow dormerex;

        /// <summary>
        /// The working copy of the decks, built from new DECK objects in Window_Loaded. Edits,
        /// additions and removals change only this list until OK assigns it to msbDoc.
        /// </summary>
        public System.Collections.Generic.List<DECK> m_lstDecks;

        public double m_dbBottomFilletDepth;
        public double m_dbBottomFilletWidth;
        public double m_dbBottomSlabThickness;
        public double m_dbBoxDepth;
        public double m_dbBoxWidth;
        private double m_dbCrossSectionArea;
        private double m_dbDeckDepth;
        private double m_dbDeckWidth;
        public double m_dbExteriorWebOffset;
        public double m_dbExteriorWebThickness;
        private double m_dbIhori;
        public double m_dbInsideThickness;
        public double m_dbInteriorWebThickness;
        private double m_dbIvert;
        public double m_dbOutsideThickness;
        public double m_dbOverhangWidth;
        public double m_dbRightExteriorWebOffset;
        public double m_dbRightExteriorWebThickness;
        public double m_dbRightInsideThickness;
        public double m_dbRightOutsideThickness;
        public double m_dbRightOverhangWidth;
        private double m_dbShearModulus;
        public double m_dbTopFilletDepth;
        public double m_dbTopFilletWidth;
        public double m_dbTopSlabThickness;
        private double m_dbTorsionConstant;
        private double m_dbUnitWeight;
        private double m_dbWeightPerUnitLength;
        private double m_dbYoungsModulus;
        public int m_intNumberOfInteriorWebs;

        /// <summary>
        /// Index of the deck whose values the form currently shows. DataToList writes to this slot
        /// before another deck is loaded, so it must move whenever the shown deck changes.
        /// </summary>
        public int m_intPreviousDeckIndex;

        /// <summary>
        /// False until Window_Loaded finishes. The selection handler sets it false briefly while it
        /// reverts a selection, so that the SelectionChanged event this raises does nothing.
        /// </summary>
        private bool m_blLoaded;

        /// <summary>
        /// Records each rename as an old name and new name pair, in the order the renames happen.
        /// For example, renaming A to B and then B to C gives two entries, and OK passes the whole
        /// log to msbDoc.UpdateDeckNames.
        /// </summary>
        private List<NAME> lstNames;

        public BridgeDeck()
        {
            InitializeComponent();

            // These property values are shown only until Window_Loaded replaces them with the
            // values of the first deck; if there are no decks, ListToData returns without changing
            // them.
            bridgeDeckData = new BridgeDeckData();
            bridgeDeckData.YoungsModulus = "4061";
            bridgeDeckData.ShearModulus = "1668";
            bridgeDeckData.UnitWeight = "150";
            bridgeDeckData.CrossSectionArea = "68";
            bridgeDeckData.HoriMomentOfInertia = "356";
            bridgeDeckData.VertMomentOfInertia = "8379";
            bridgeDeckData.TorsionConstant = "978";
            bridgeDeckData.WeightPerUnitLength = "10";
            bridgeDeckData.deckNames = new System.Collections.ObjectModel.ObservableCollection<string>();

            // Set after bridgeDeckData is filled, so the window's DataContext starts with the
            // default values already in place.
            this.DataContext = bridgeDeckData;

            lstNames = new List<NAME>();

            m_lstDecks = new List<DECK>();
            m_blLoaded = false;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // A locked model still opens the dialog for viewing, but OK is disabled, so none of
            // its changes can reach msbDoc.
            btnOK.IsEnabled = !msbDoc.m_blModelLocked;

            // copy from msbDoc
            m_lstDecks.Clear();
            // Copies each field into a new DECK object, so edits made in the dialog do not change
            // msbDoc's decks until OK, and are lost on Cancel.
            for (int i = 0; i < msbDoc.m_lstDecks.Count; i++)
            {
                m_lstDecks.Add(new DECK()
                {
                    m_blBeingUsed = msbDoc.m_lstDecks[i].m_blBeingUsed,
                    m_strName = msbDoc.m_lstDecks[i].m_strName,
                    m_dbBeamDeckE = msbDoc.m_lstDecks[i].m_dbBeamDeckE,
                    m_dbBeamDeckG = msbDoc.m_lstDecks[i].m_dbBeamDeckG,
                    m_dbBoxGirderRho = msbDoc.m_lstDecks[i].m_dbBoxGirderRho,
                    m_dbBeamDeckA = msbDoc.m_lstDecks[i].m_dbBeamDeckA,
                    m_dbBeamDeckIy = msbDoc.m_lstDecks[i].m_dbBeamDeckIy,
                    m_dbBeamDeckIz = msbDoc.m_lstDecks[i].m_dbBeamDeckIz,
                    m_dbBeamDeckJx = msbDoc.m_lstDecks[i].m_dbBeamDeckJx,
                    m_dbBeamDeckWeightPerUnitLength = msbDoc.m_lstDecks[i].m_dbBeamDeckWeightPerUnitLength,

                    m_dbBoxWidth = msbDoc.m_lstDecks[i].m_dbBoxWidth,
                    m_dbBoxDepth = msbDoc.m_lstDecks[i].m_dbBoxDepth,
                    m_dbTopSlabThickness = msbDoc.m_lstDecks[i].m_dbTopSlabThickness,
                    m_dbBottomSlabThickness = msbDoc.m_lstDecks[i].m_dbBottomSlabThickness,
                    m_intNumberOfInteriorWebs = msbDoc.m_lstDecks[i].m_intNumberOfInteriorWebs,
                    m_dbInteriorWebThickness = msbDoc.m_lstDecks[i].m_dbInteriorWebThickness,
                    m_dbExteriorWebThickness = msbDoc.m_lstDecks[i].m_dbExteriorWebThickness,
                    m_dbExteriorWebOffset = msbDoc.m_lstDecks[i].m_dbExteriorWebOffset,
                    m_dbOverhangWidth = msbDoc.m_lstDecks[i].m_dbOverhangWidth,
                    m_dbOutsideThickness = msbDoc.m_lstDecks[i].m_dbOutsideThickness,
                    m_dbInsideThickness = msbDoc.m_lstDecks[i].m_dbInsideThickness,
                    m_dbTopFilletWidth = msbDoc.m_lstDecks[i].m_dbTopFilletWidth,
                    m_dbTopFilletDepth = msbDoc.m_lstDecks[i].m_dbTopFilletDepth,
                    m_dbRightExteriorWebThickness = msbDoc.m_lstDecks[i].m_dbRightExteriorWebThickness,
                    m_dbRightExteriorWebOffset = msbDoc.m_lstDecks[i].m_dbRightExteriorWebOffset,
                    m_dbRightOverhangWidth = msbDoc.m_lstDecks[i].m_dbRightOverhangWidth,
                    m_dbRightOutsideThickness = msbDoc.m_lstDecks[i].m_dbRightOutsideThickness,
                    m_dbRightInsideThickness = msbDoc.m_lstDecks[i].m_dbRightInsideThickness,
                    m_dbBottomFilletWidth = msbDoc.m_lstDecks[i].m_dbBottomFilletWidth,
                    m_dbBottomFilletDepth = msbDoc.m_lstDecks[i].m_dbBottomFilletDepth
                });
            }

            // The first deck is the one shown at start, so it is the slot DataToList will write
            // back to first.
            m_intPreviousDeckIndex = 0;

            lbxDeckNames.Focus();

            for (int i = 0; i < msbDoc.m_lstDecks.Count; i++)
            {
                bridgeDeckData.deckNames.Add(m_lstDecks[i].m_strName);
            }
            // m_blLoaded is still false here, so the SelectionChanged event this raises returns
            // early. The first deck is then loaded directly by ListToData just below.
            lbxDeckNames.SelectedIndex = 0;
            grpDeckProp.Header = "Deck Properties for: " + bridgeDeckData.deckNames[0];

            int index = 0;
            // Fills bridgeDeckData and the geometry fields from deck 0, which matches the
            // selection set above.
            ListToData(index);

            string unit_label1 = "";
            string unit_label2 = "";

            string unit_label3 = "";
            string unit_label4 = "";
            string unit_label5 = "";
            // A unit setting of 0 gives metric labels and 1 gives imperial labels. Any other value
            // leaves every unit label empty. The stored numbers are never converted, only
            // labelled.
            if (msbDoc.m_intUnit == 0)
            {
                unit_label1 = "[kN/m3]";
                unit_label2 = "[kPa]";
                unit_label3 = "[m2]";
                unit_label4 = "[m4]";
                unit_label5 = "[kN/m]";
            }
            else if (msbDoc.m_intUnit == 1)
            {
                unit_label1 = "[pcf]";
                unit_label2 = "[ksi]";
                unit_label3 = "[ft2]";
                unit_label4 = "[ft4]";
                unit_label5 = "[kip/ft]";
            }
            lblUnitWeightUnit.Content = unit_label1;
            lblYoungModulusUnit.Content = unit_label2;
            lblShearModulusUnit.Content = unit_label2;
            lblCrossSectionAreaUnit.Content = unit_label3;
            lblIhoriUnit.Content = unit_label4;
            lblIvertUnit.Content = unit_label4;
            lblTorsionConstantUnit.Content = unit_label4;
            lblUnitLengthWeightUnit.Content = unit_label5;

            // Enables the selection, add, delete and rename handlers. Setting it last keeps the
            // setup steps above from triggering those handlers.
            m_blLoaded = true;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Checks two things: bridgeDeckData's own Valid flag, and whether CheckValid can parse
            // every text box. If either fails, nothing is written to msbDoc.
            if (!bridgeDeckData.Valid || !CheckValid())
            {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            // Names are trimmed and upper-cased before the uniqueness check, so "Deck A" and "
            // deck a" count as the same name, as the message below says.
            string[] strNames = new string[bridgeDeckData.deckNames.Count];
            for (int i = 0; i < bridgeDeckData.deckNames.Count; i++)
            {
                strNames[i] = bridgeDeckData.deckNames[i].Trim().ToUpper();
            }

            if (!msbDoc.CheckUniqueness(strNames))
            {
                MessageBox.Show("Duplicated deck names entered! Please make sure you use unique deck names (case insensitive).", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            // Copies the shown deck's values into msbDoc's single-deck fields as well, before the
            // working list is handed over.
            UItoData();

            // 当前已显示的 已经从主体程序中复制保存到lstDeck （否则有问题）在它更改之前进行保存
            DataToList(m_intPreviousDeckIndex);
            // Assigns the reference to the working list rather than copying it, so msbDoc keeps
            // the same DECK objects that this dialog edited.
            msbDoc.m_lstDecks = m_lstDecks;

            msbDoc.m_blIsModified = true;              

            // Passes the rename log so msbDoc can apply the old-to-new name pairs. If no deck was
            // renamed, the list is empty.
            msbDoc.UpdateDeckNames(lstNames);

            DialogResult = true;
            Close();

        }

        /// <summary>
        /// Closes without writing to msbDoc, so the working list, any new or deleted decks, and the
        /// rename log are all discarded.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private bool CheckValid()
        {
            // try convert to double
            // Young's Modulus
            try
            {
                Convert.ToDouble(txtYoungsModulus.Text);
            }
            catch (Exception)
            {
                return false;
            }

            // Shear Modulus
            try
            {
                Convert.ToDouble(txtShearModulus.Text);
            }
            catch (Exception)
            {
                return false;
            }

            // Unit Weight
            try
            {
                Convert.ToDouble(txtUnitWeight.Text);
            }
            catch (Exception)
            {
                return false;
            }

            // Cross-Section Area
            try
            {
                Convert.ToDouble(txtCrossSectionArea.Text);
            }
            catch (Exception)
            {
                return false;
            }

            // Ihori
            try
            {
                Convert.ToDouble(txtIhori.Text);
            }
            catch (Exception)
            {
                return false;
            }

            // Ivert
            try
            {
                Convert.ToDouble(txtIvert.Text);
            }
            catch (Exception)
            {
                return false;
            }

            // Torsion Constant
            try
            {
                Convert.ToDouble(txtTorsionConstant.Text);
            }
            catch (Exception)
            {
                return false;
            }

            // Weight/Length
            try
            {
                Convert.ToDouble(txtUnitLengthWeight.Text);
            }
            catch (Exception)
            {
                return false;
            }


            // Reached only when all eight conversions succeeded; "1e3" or "-5" both pass here.
            return true;
        }

        private void UItoData()
        {
            // -- specific to deck
            // no arrays

            msbDoc.m_dbBeamDeckE = Convert.ToDouble(txtYoungsModulus.Text);
            // The text boxes are read here, while DataToList reads bridgeDeckData, so both sources
            // must hold the same values when OK is pressed.
            msbDoc.m_dbBeamDeckG = Convert.ToDouble(txtShearModulus.Text);
            msbDoc.m_dbBoxGirderRho = Convert.ToDouble(txtUnitWeight.Text);

            msbDoc.m_dbBeamDeckA = Convert.ToDouble(txtCrossSectionArea.Text);
            msbDoc.m_dbBeamDeckIy = Convert.ToDouble(txtIhori.Text);
            msbDoc.m_dbBeamDeckIz = Convert.ToDouble(txtIvert.Text);
            msbDoc.m_dbBeamDeckJx = Convert.ToDouble(txtTorsionConstant.Text);
            msbDoc.m_dbBeamDeckWeightPerUnitLength = Convert.ToDouble(txtUnitLengthWeight.Text);

            // -- independent of Temperature
            msbDoc.m_dbDeckWidth = m_dbBoxWidth;
            // Deck width and depth, the line above, are set from the box width and depth, so
            // msbDoc gets the same value under two names.
            msbDoc.m_dbDeckDepth = m_dbBoxDepth;

            msbDoc.m_dbBoxWidth = m_dbBoxWidth;
            msbDoc.m_dbBoxDepth = m_dbBoxDepth;
            msbDoc.m_dbTopSlabThickness = m_dbTopSlabThickness;
            msbDoc.m_dbBottomSlabThickness = m_dbBottomSlabThickness;
            msbDoc.m_intNumberOfInteriorWebs = m_intNumberOfInteriorWebs;
            msbDoc.m_dbInteriorWebThickness = m_dbInteriorWebThickness;
            msbDoc.m_dbExteriorWebThickness = m_dbExteriorWebThickness;
            msbDoc.m_dbExteriorWebOffset = m_dbExteriorWebOffset;
            msbDoc.m_dbOverhangWidth = m_dbOverhangWidth;
            msbDoc.m_dbOutsideThickness = m_dbOutsideThickness;
            msbDoc.m_dbInsideThickness = m_dbInsideThickness;
            msbDoc.m_dbTopFilletWidth = m_dbTopFilletWidth;
            msbDoc.m_dbTopFilletDepth = m_dbTopFilletDepth;
            msbDoc.m_dbBottomFilletWidth = m_dbBottomFilletWidth;
            msbDoc.m_dbBottomFilletDepth = m_dbBottomFilletDepth;
            msbDoc.m_dbRightExteriorWebThickness = m_dbRightExteriorWebThickness;
            msbDoc.m_dbRightExteriorWebOffset = m_dbRightExteriorWebOffset;
            msbDoc.m_dbRightOverhangWidth = m_dbRightOverhangWidth;
            msbDoc.m_dbRightOutsideThickness = m_dbRightOutsideThickness;
            msbDoc.m_dbRightInsideThickness = m_dbRightInsideThickness;

        }

        /// <summary>
        /// Loads deck i into the form: its eight properties go into bridgeDeckData as strings, and
        /// its geometry into this window's fields. It is the reverse of DataToList.
        /// </summary>
        private void ListToData(int i)
        {
            // An index at or past the end is ignored, so the form keeps showing its previous
            // values.
            if (i >= m_lstDecks.Count)
                return;

            // -- specific to deck
            bridgeDeckData.YoungsModulus = m_lstDecks[i].m_dbBeamDeckE.ToString();
            bridgeDeckData.ShearModulus = m_lstDecks[i].m_dbBeamDeckG.ToString();
            bridgeDeckData.UnitWeight = m_lstDecks[i].m_dbBoxGirderRho.ToString();

            bridgeDeckData.CrossSectionArea = m_lstDecks[i].m_dbBeamDeckA.ToString();
            bridgeDeckData.HoriMomentOfInertia = m_lstDecks[i].m_dbBeamDeckIy.ToString();
            bridgeDeckData.VertMomentOfInertia = m_lstDecks[i].m_dbBeamDeckIz.ToString();
            bridgeDeckData.TorsionConstant = m_lstDecks[i].m_dbBeamDeckJx.ToString();
            bridgeDeckData.WeightPerUnitLength = m_lstDecks[i].m_dbBeamDeckWeightPerUnitLength.ToString();

            // -- independent of Temperature
            m_dbBoxWidth = m_lstDecks[i].m_dbBoxWidth;
            // The geometry is kept in window fields rather than in bridgeDeckData. It is stored
            // back into the list only when DataToList runs for the shown deck.
            m_dbBoxDepth = m_lstDecks[i].m_dbBoxDepth;
            m_dbTopSlabThickness = m_lstDecks[i].m_dbTopSlabThickness;
            m_dbBottomSlabThickness = m_lstDecks[i].m_dbBottomSlabThickness;
            m_intNumberOfInteriorWebs = m_lstDecks[i].m_intNumberOfInteriorWebs;
            m_dbInteriorWebThickness = m_lstDecks[i].m_dbInteriorWebThickness;
            m_dbExteriorWebThickness = m_lstDecks[i].m_dbExteriorWebThickness;
            m_dbExteriorWebOffset = m_lstDecks[i].m_dbExteriorWebOffset;
            m_dbOverhangWidth = m_lstDecks[i].m_dbOverhangWidth;
            m_dbOutsideThickness = m_lstDecks[i].m_dbOutsideThickness;
            m_dbInsideThickness = m_lstDecks[i].m_dbInsideThickness;
            m_dbTopFilletWidth = m_lstDecks[i].m_dbTopFilletWidth;
            m_dbTopFilletDepth = m_lstDecks[i].m_dbTopFilletDepth;
            m_dbBottomFilletWidth = m_lstDecks[i].m_dbBottomFilletWidth;
            m_dbBottomFilletDepth = m_lstDecks[i].m_dbBottomFilletDepth;
            m_dbRightExteriorWebThickness = m_lstDecks[i].m_dbRightExteriorWebThickness;
            m_dbRightExteriorWebOffset = m_lstDecks[i].m_dbRightExteriorWebOffset;
            m_dbRightOverhangWidth = m_lstDecks[i].m_dbRightOverhangWidth;
            m_dbRightOutsideThickness = m_lstDecks[i].m_dbRightOutsideThickness;
            m_dbRightInsideThickness = m_lstDecks[i].m_dbRightInsideThickness;

        }

        /// <summary>
        /// Stores the shown values into deck i: it parses bridgeDeckData's strings and copies the
        /// geometry fields. It is called with m_intPreviousDeckIndex just before another deck is
        /// loaded, and at OK.
        /// </summary>
        private void DataToList(int i)
        {
            // An index at or past the end is ignored, so nothing is written.
            if (i >= m_lstDecks.Count)
                return;

            // -- specific to deck
            // no arrays

            m_lstDecks[i].m_dbBeamDeckE = Convert.ToDouble(bridgeDeckData.YoungsModulus);
            // Any of these conversions throws if bridgeDeckData holds text that does not parse.
            // Callers check CheckValid first, which parses the text boxes.
            m_lstDecks[i].m_dbBeamDeckG = Convert.ToDouble(bridgeDeckData.ShearModulus);
            m_lstDecks[i].m_dbBoxGirderRho = Convert.ToDouble(bridgeDeckData.UnitWeight);

            m_lstDecks[i].m_dbBeamDeckA = Convert.ToDouble(bridgeDeckData.CrossSectionArea);
            m_lstDecks[i].m_dbBeamDeckIy = Convert.ToDouble(bridgeDeckData.HoriMomentOfInertia);
            m_lstDecks[i].m_dbBeamDeckIz = Convert.ToDouble(bridgeDeckData.VertMomentOfInertia);
            m_lstDecks[i].m_dbBeamDeckJx = Convert.ToDouble(bridgeDeckData.TorsionConstant);
            m_lstDecks[i].m_dbBeamDeckWeightPerUnitLength = Convert.ToDouble(bridgeDeckData.WeightPerUnitLength);

            // -- independent of Temperature
            m_lstDecks[i].m_dbBoxWidth = m_dbBoxWidth;
            // The same geometry fields that ListToData filled, after any changes made through the
            // BoxGirder dialog.
            m_lstDecks[i].m_dbBoxDepth = m_dbBoxDepth;
            m_lstDecks[i].m_dbTopSlabThickness = m_dbTopSlabThickness;
            m_lstDecks[i].m_dbBottomSlabThickness = m_dbBottomSlabThickness;
            m_lstDecks[i].m_intNumberOfInteriorWebs = m_intNumberOfInteriorWebs;
            m_lstDecks[i].m_dbInteriorWebThickness = m_dbInteriorWebThickness;
            m_lstDecks[i].m_dbExteriorWebThickness = m_dbExteriorWebThickness;
            m_lstDecks[i].m_dbExteriorWebOffset = m_dbExteriorWebOffset;
            m_lstDecks[i].m_dbOverhangWidth = m_dbOverhangWidth;
            m_lstDecks[i].m_dbOutsideThickness = m_dbOutsideThickness;
            m_lstDecks[i].m_dbInsideThickness = m_dbInsideThickness;
            m_lstDecks[i].m_dbTopFilletWidth = m_dbTopFilletWidth;
            m_lstDecks[i].m_dbTopFilletDepth = m_dbTopFilletDepth;
            m_lstDecks[i].m_dbBottomFilletWidth = m_dbBottomFilletWidth;
            m_lstDecks[i].m_dbBottomFilletDepth = m_dbBottomFilletDepth;
            m_lstDecks[i].m_dbRightExteriorWebThickness = m_dbRightExteriorWebThickness;
            m_lstDecks[i].m_dbRightExteriorWebOffset = m_dbRightExteriorWebOffset;
            m_lstDecks[i].m_dbRightOverhangWidth = m_dbRightOverhangWidth;
            m_lstDecks[i].m_dbRightOutsideThickness = m_dbRightOutsideThickness;
            m_lstDecks[i].m_dbRightInsideThickness = m_dbRightInsideThickness;

        }

        /// <summary>
        /// Opens the BoxGirder dialog for the shown deck, but only when the eight properties are
        /// valid.
        /// </summary>
        private void Recalculate_Click(object sender, RoutedEventArgs e)
        {
            // check if valid input
            if (!bridgeDeckData.Valid || !CheckValid())
            {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            // The dialog gets the same bridgeDeckData instance and this window, not copies, so any
            // change it makes to them is what DataToList later stores into the shown deck.
            BoxGirder boxGirderWindow = new BoxGirder();
            boxGirderWindow.msbDoc = msbDoc;
            boxGirderWindow.bridgeDeckData = this.bridgeDeckData;
            boxGirderWindow.bridgeDeck = this;
            boxGirderWindow.Owner = this;
            boxGirderWindow.ShowDialog();
        }

        /// <summary>
        /// Switches the form to the newly selected deck. It first checks the form, then saves the
        /// old deck's values, then loads the new one.
        /// </summary>
        private void lbxDeckNames_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!m_blLoaded)
                return;

            // A selection of -1, which happens when the list is cleared or the item is removed, is
            // ignored, so no save or load happens.
            if (lbxDeckNames.SelectedIndex < 0 || lbxDeckNames.SelectedIndex >= m_lstDecks.Count)
                return;

            // Unlike OK, this checks only that the text boxes parse, not bridgeDeckData.Valid.
            if (!CheckValid())
            {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                // The flag is lowered so the SelectionChanged event raised by reverting the
                // selection returns at once. That keeps the form on the previous deck without
                // saving or loading anything.
                m_blLoaded = false;
                lbxDeckNames.SelectedIndex = m_intPreviousDeckIndex;
                m_blLoaded = true;
                return;
            }

            grpDeckProp.Header = "Deck Properties for: " + bridgeDeckData.deckNames[lbxDeckNames.SelectedIndex];

            // The save has to come before the load below; otherwise ListToData would overwrite the
            // form and the edits to the previous deck would be lost.
            DataToList(m_intPreviousDeckIndex);

            ListToData(lbxDeckNames.SelectedIndex);

            // Moving the index after the load makes the next DataToList write to the deck now on
            // screen.
            m_intPreviousDeckIndex = lbxDeckNames.SelectedIndex;
        }

        /// <summary>
        /// Inserts a copy of the selected deck directly after it, or after the last deck if nothing
        /// is selected. The copy is named with " (2)" appended.
        /// </summary>
        private void btnAddDeck_Click(object sender, RoutedEventArgs e)
        {
            if (!m_blLoaded)
                return;

            if (!CheckValid())
            {
                MessageBox.Show("Invalid input! Please correct your input before adding a new deck section.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            // Only Yes continues; No and Cancel both leave the list as it is.
            MessageBoxResult result = MessageBox.Show(string.Format("Do you want to add a deck section?"), "DormeRex", MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
            if (result != MessageBoxResult.Yes)
                return;

            int itemCount = bridgeDeckData.deckNames.Count;
            int index = lbxDeckNames.SelectedIndex;
            // A missing selection falls back to the last deck. For example, with 3 decks and no
            // selection, index becomes 2 and the copy goes in at 3.
            if (index < 0 || index >= itemCount)
                index = itemCount - 1;
            // The copy is taken from the list entry, not the form, so edits shown on screen that
            // DataToList has not yet stored are not part of it. m_blBeingUsed is not copied from
            // the source.
            m_lstDecks.Insert(index + 1, new DECK()
            {
                m_strName = string.Format("{0} (2)", m_lstDecks[index].m_strName),
                m_dbBeamDeckE = m_lstDecks[index].m_dbBeamDeckE,
                m_dbBeamDeckG = m_lstDecks[index].m_dbBeamDeckG,
                m_dbBoxGirderRho = m_lstDecks[index].m_dbBoxGirderRho,
                m_dbBeamDeckA = m_lstDecks[index].m_dbBeamDeckA,
                m_dbBeamDeckIy = m_lstDecks[index].m_dbBeamDeckIy,
                m_dbBeamDeckIz = m_lstDecks[index].m_dbBeamDeckIz,
                m_dbBeamDeckJx = m_lstDecks[index].m_dbBeamDeckJx,
                m_dbBeamDeckWeightPerUnitLength = m_lstDecks[index].m_dbBeamDeckWeightPerUnitLength,

                m_dbBoxWidth = m_lstDecks[index].m_dbBoxWidth,
                m_dbBoxDepth = m_lstDecks[index].m_dbBoxDepth,
                m_dbTopSlabThickness = m_lstDecks[index].m_dbTopSlabThickness,
                m_dbBottomSlabThickness = m_lstDecks[index].m_dbBottomSlabThickness,
                m_intNumberOfInteriorWebs = m_lstDecks[index].m_intNumberOfInteriorWebs,
                m_dbInteriorWebThickness = m_lstDecks[index].m_dbInteriorWebThickness,
                m_dbExteriorWebThickness = m_lstDecks[index].m_dbExteriorWebThickness,
                m_dbExteriorWebOffset = m_lstDecks[index].m_dbExteriorWebOffset,
                m_dbOverhangWidth = m_lstDecks[index].m_dbOverhangWidth,
                m_dbOutsideThickness = m_lstDecks[index].m_dbOutsideThickness,
                m_dbInsideThickness = m_lstDecks[index].m_dbInsideThickness,
                m_dbTopFilletWidth = m_lstDecks[index].m_dbTopFilletWidth,
                m_dbTopFilletDepth = m_lstDecks[index].m_dbTopFilletDepth,
                m_dbBottomFilletWidth = m_lstDecks[index].m_dbBottomFilletWidth,
                m_dbBottomFilletDepth = m_lstDecks[index].m_dbBottomFilletDepth,
                m_dbRightExteriorWebThickness = m_lstDecks[index].m_dbRightExteriorWebThickness,
                m_dbRightExteriorWebOffset = m_lstDecks[index].m_dbRightExteriorWebOffset,
                m_dbRightOverhangWidth = m_lstDecks[index].m_dbRightOverhangWidth,
                m_dbRightOutsideThickness = m_lstDecks[index].m_dbRightOutsideThickness,
                m_dbRightInsideThickness = m_lstDecks[index].m_dbRightInsideThickness
            });

            // The name list gets the same position as the deck list, which keeps the list box
            // index and the m_lstDecks index lined up. The selection and m_intPreviousDeckIndex
            // stay unchanged.
            bridgeDeckData.deckNames.Insert(index + 1, m_lstDecks[index + 1].m_strName);

        }

        /// <summary>
        /// Removes the selected deck after several checks: the input must parse, a deck must be
        /// selected, it cannot be the first deck, and it cannot be a deck marked as being used. It
        /// then shows the deck that takes its place.
        /// </summary>
        private void btnDeleteDeck_Click(object sender, RoutedEventArgs e)
        {
            if (!m_blLoaded)
                return;

            if (!CheckValid())
            {
                MessageBox.Show("Invalid input! Please correct your input before removing a deck section.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            int itemCount = bridgeDeckData.deckNames.Count;
            int index = lbxDeckNames.SelectedIndex;
            if (index < 0 || index >= itemCount)
            {
                MessageBox.Show("Please choose a deck section.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            // Deck 0 cannot be removed, so the list never becomes empty through this button and
            // deck 0 is always there for Window_Loaded and the fallbacks.
            if (index == 0)
            {
                MessageBox.Show("Cannot remove the first item!", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            // The flag comes from msbDoc's copy at load time; decks added in this dialog do not
            // copy it from their source.
            if (m_lstDecks[index].m_blBeingUsed)
            {
                MessageBox.Show("Cannot remove! This deck section is being used.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            MessageBoxResult result = MessageBox.Show(string.Format("Are you sure you want to delete Deck section '{0}'?", bridgeDeckData.deckNames[index]), 
                "DormeRex", MessageBoxButton.YesNo, MessageBoxImage.Question);
            if (result != MessageBoxResult.Yes)
                return;

            // Both lists lose the same position, so their indexes stay lined up.
            bridgeDeckData.deckNames.RemoveAt(index);
            m_lstDecks.RemoveAt(index);

            // Picks the deck that moved into the removed slot, or the new last deck when the last
            // one was removed. For example, with 3 decks, removing index 1 shows the old index 2,
            // now at 1, and removing index 2 shows index 1.
            itemCount = bridgeDeckData.deckNames.Count;
            int newIndex = 0;
            if (index <= itemCount - 1)
                newIndex = index;
            else if (index > itemCount - 1)
                newIndex = index - 1;
            if (newIndex < 0)
                newIndex = 0;
            // the removed deck's values must not be stored into the deck that moved into its slot
            ListToData(newIndex);
            // Set before the selection so that the SelectionChanged event raised by the next line
            // saves into newIndex. At that point it holds the values just loaded, so the save
            // changes nothing.
            m_intPreviousDeckIndex = newIndex;
            lbxDeckNames.SelectedIndex = newIndex;

        }

        /// <summary>
        /// Renames the selected deck through the ChangeName dialog. On confirm, the old and new
        /// names are logged for msbDoc, and both the deck and the list box entry are updated.
        /// </summary>
        private void btnChangeDeckName_Click(object sender, RoutedEventArgs e)
        {
            if (!m_blLoaded)
                return;

            if (!CheckValid())
            {
                MessageBox.Show("Invalid input! Please correct your input before changing a deck section name.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            int itemIndex = lbxDeckNames.SelectedIndex;
            if (itemIndex < 0 || itemIndex >= m_lstDecks.Count)
            {
                MessageBox.Show("Please choose a deck section.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }
            // The dialog starts with the current name, and after it closes its m_strName is read
            // as the new name.
            ChangeName changeNameWindow = new ChangeName();
            changeNameWindow.m_strName = m_lstDecks[itemIndex].m_strName;
            changeNameWindow.Owner = this;
            changeNameWindow.ShowDialog();

            // DialogResult is a nullable bool, so only an explicit true counts as a confirm;
            // closing the dialog any other way changes nothing.
            if (changeNameWindow.DialogResult == true)
            {
                // The old name is read before the deck is changed below; swapping the order would
                // log the new name as both old and new.
                lstNames.Add(new NAME()
                {
                    OldName = m_lstDecks[itemIndex].m_strName,
                    NewName = changeNameWindow.m_strName
                });

                // No uniqueness check happens here; duplicate names are caught only when OK is
                // pressed.
                m_lstDecks[itemIndex].m_strName = changeNameWindow.m_strName;

                bridgeDeckData.deckNames[itemIndex] = changeNameWindow.m_strName;
                lbxDeckNames.SelectedIndex = itemIndex;   
            }

        }

    }
}
