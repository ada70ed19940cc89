/*
 * Dialog that edits pile-foundation properties for each abutment and bent of a bridge, one support
 * at a time. On load it copies the bridge foundation's PILEFOUNDATION entries into a local list.
 * It then fills a list box with one entry per support and shows the first entry through a string
 * view model set as the DataContext. Switching supports validates the visible text, writes it back
 * into the previously shown entry with storeBent, then loads the newly selected one with showBent.
 * OK validates, stores the current entry and hands the whole local list to the bridge foundation;
 * Cancel closes without touching it.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media.Media3D;
using Microsoft.Win32;
using DormeRex;

namespace DormeRex
{
    public partial class PileFoundations : Window
    {
        /// <summary>
        /// Holds every value as text, so user input that does not parse can sit here until
        /// validation checks it.
        /// </summary>
        private readonly PileFoundationsData pileFoundationsData;

        /// <summary>
        /// Working copy of the foundations, one per support in list-box order; it is filled on load
        /// and, on OK, becomes the bridge foundation's list by reference.
        /// </summary>
        public List<PILEFOUNDATION> m_lstPileFoundation { get; set; }

        /// <summary>
        /// Source and destination of the data; it must be set before the window loads, because its
        /// list is read on load and replaced on OK.
        /// </summary>
        public BridgeFoundation bridgeFoundation;
        /// <summary>
        /// Set to true only when OK succeeds; nothing in this class resets it.
        /// </summary>
        public bool m_blIsModified;
        /// <summary>
        /// False until the first support is shown, and briefly false while a rejected selection is
        /// rolled back, so the selection handler ignores selection changes made by the code itself.
        /// </summary>
        private bool m_blLoaded;

        public double[] m_dbMultiSpanAbutmentWallHeight;
        public double[] m_dbMultiSpanPileDiameter;
        public double[] m_dbMultiSpanPileYoungsModulus;
        public double[] m_dbMultiSpanSpacingX;
        public double[] m_dbMultiSpanSpacingY;
        public int m_intMultiSpanGlobalPileFoundationBentNo;
        public int[] m_intMultiSpanNoPileFoundations;
        public int[] m_intMultiSpanNumOfPilesX;
        public int[] m_intMultiSpanNumOfPilesY;
        /// <summary>
        /// Index of the support whose values are currently on screen; the selection handler needs
        /// it because by the time it runs the list box already reports the new index.
        /// </summary>
        private int m_intPreviousBentIndex;

        /// <summary>
        /// Supplies the span count and the model-locked flag; it must be set before the window
        /// loads.
        /// </summary>
        public DormeRexDoc msbDoc;

        /// <summary>
        /// Seeds every text field with "1" (the general and decimal formats of 1 both give "1"),
        /// turns pipe pile on and sets Valid true, so the view model holds no null strings before
        /// the first support is loaded. The DataContext assignment makes the window's bindings
        /// resolve against this object.
        /// </summary>
        public PileFoundations()
        {
            InitializeComponent();

            m_intPreviousBentIndex = 0;

            pileFoundationsData = new PileFoundationsData();
            pileFoundationsData.PilecapDimension1 = String.Format("{0:g}", 1);
            pileFoundationsData.PilecapDimension2 = String.Format("{0:g}", 1);
            pileFoundationsData.PilecapDepth = String.Format("{0:g}", 1);
            pileFoundationsData.PilecapSteelReinforcement = String.Format("{0:g}", 1);
            pileFoundationsData.PilecapVolume = String.Format("{0:g}", 1);
            pileFoundationsData.PileDiameter = String.Format("{0:g}", 1);
            pileFoundationsData.PileThickness = String.Format("{0:g}", 1);
            pileFoundationsData.Pilefye = String.Format("{0:g}", 1);
            pileFoundationsData.PileSpacing = String.Format("{0:g}", 1);
            pileFoundationsData.PileLength = String.Format("{0:g}", 1);
            pileFoundationsData.NumberOfPiles = String.Format("{0:d}", 1);
            pileFoundationsData.EnlargedPilecapDimension1 = String.Format("{0:g}", 1);
            pileFoundationsData.EnlargedPilecapDimension2 = String.Format("{0:g}", 1);
            pileFoundationsData.PilecapEmbedmentDepth = String.Format("{0:g}", 1);
            pileFoundationsData.SteelWeightEstimateFooting = String.Format("{0:g}", 1);
            pileFoundationsData.IsPipePile = true;
            pileFoundationsData.AxialForce = String.Format("{0:g}", 1);
            pileFoundationsData.YoungsModulus = String.Format("{0:g}", 1);
            pileFoundationsData.MomentOfInertia = String.Format("{0:g}", 1);
            pileFoundationsData.CriticalLiquefactionLayerThickness = String.Format("{0:g}", 1);
            pileFoundationsData.AreaOfLongitudinalReinforcingSteel = String.Format("{0:g}", 1);
            pileFoundationsData.Valid = true;

            m_lstPileFoundation = new List<PILEFOUNDATION>();

            this.DataContext = pileFoundationsData;
        }

        /// <summary>
        /// Validates before anything is written, because storeBent's conversions would throw on
        /// text that does not parse. Setting DialogResult ends a modal ShowDialog call with true,
        /// which requires the window to have been opened with ShowDialog.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Valid rejects null fields and CheckValid rejects text that does not parse; both must
            // pass.
            if (!pileFoundationsData.Valid || !CheckValid())
            {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "DormeRex",
                    MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            UItoData();

            m_blIsModified = true;

            DialogResult = true;
            Close();
        }

        /// <summary>
        /// Closes without setting DialogResult or calling UItoData, so edits made in the local list
        /// never reach bridgeFoundation.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Parses each text box with the current culture and returns false at the first one that
        /// fails. Empty text fails, while negative or zero values pass because no ranges are
        /// checked. For example "2.5" passes and "abc" fails.
        /// </summary>
        bool CheckValid()
        {
            try
            {
                Convert.ToDouble(txtPilecapDimension1.Text);
            }
            catch (Exception ex)
            {
                return false;
            }

            try
            {
                Convert.ToDouble(txtPilecapDimension2.Text);
            }
            catch (Exception ex)
            {
                return false;
            }

            try
            {
                Convert.ToDouble(txtPilecapDepth.Text);
            }
            catch (Exception ex)
            {
                return false;
            }

            try
            {
                Convert.ToDouble(txtPilecapSteelReinforcement.Text);
            }
            catch (Exception ex)
            {
                return false;
            }

            try
            {
                Convert.ToDouble(txtPilecapVolume.Text);
            }
            catch (Exception ex)
            {
                return false;
            }

            try
            {
                Convert.ToDouble(txtPileDiameter.Text);
            }
            catch (Exception ex)
            {
                return false;
            }

            try
            {
                Convert.ToDouble(txtPileThickness.Text);
            }
            catch (Exception ex)
            {
                return false;
            }

            try
            {
                Convert.ToDouble(txtPilefye.Text);
            }
            catch (Exception ex)
            {
                return false;
            }

            try
            {
                Convert.ToDouble(txtPileSpacing.Text);
            }
            catch (Exception ex)
            {
                return false;
            }

            try
            {
                Convert.ToDouble(txtPileLength.Text);
            }
            catch (Exception ex)
            {
                return false;
            }

            try
            {
                // Only the pile count must be an integer: "4" passes, but "4.0" or "4.5" make
                // Convert.ToInt32 throw, and the method returns false.
                Convert.ToInt32(txtNumberOfPiles.Text);
            }
            catch (Exception ex)
            {
                return false;
            }

            try
            {
                Convert.ToDouble(txtEnlargedPilecapDimension1.Text);
            }
            catch (Exception ex)
            {
                return false;
            }

            try
            {
                Convert.ToDouble(txtEnlargedPilecapDimension2.Text);
            }
            catch (Exception ex)
            {
                return false;
            }

            try
            {
                Convert.ToDouble(txtPilecapEmbedmentDepth.Text);
            }
            catch (Exception ex)
            {
                return false;
            }

            try
            {
                Convert.ToDouble(txtSteelWeightEstimateFooting.Text);
            }
            catch (Exception ex)
            {
                return false;
            }

            try
            {
                Convert.ToDouble(txtAxialForce.Text);
            }
            catch (Exception ex)
            {
                return false;
            }

            try
            {
                Convert.ToDouble(txtYoungsModulus.Text);
            }
            catch (Exception ex)
            {
                return false;
            }

            try
            {
                Convert.ToDouble(txtMomentOfInertia.Text);
            }
            catch (Exception ex)
            {
                return false;
            }

            try
            {
                Convert.ToDouble(txtCriticalLiquefactionLayerThickness.Text);
            }
            catch (Exception ex)
            {
                return false;
            }

            try
            {
                Convert.ToDouble(txtAreaOfLongitudinalReinforcingSteel.Text);
            }
            catch (Exception ex)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Stores the on-screen values into the selected support before publishing the list;
        /// otherwise the last edits would be lost. The assignment shares this window's list with
        /// the bridge foundation rather than copying it.
        /// </summary>
        void UItoData()
        {
            storeBent(lbxBentNumber.SelectedIndex);

            bridgeFoundation.m_lstPileFoundation = m_lstPileFoundation;
        }

        /// <summary>
        /// Requires msbDoc and bridgeFoundation to be set. OK is disabled when the model is locked,
        /// so the dialog can show data but not save it; Cancel still closes.
        /// </summary>
        void Window_Loaded(object sender, RoutedEventArgs e)
        {
            btnOK.IsEnabled = !(msbDoc.m_blModelLocked);

            // The checkbox ends up Collapsed, which removes it from the layout, and it cannot be
            // clicked while collapsed.
            chkUseThisPileFoundationsForAllBents.Visibility = Visibility.Hidden;
            chkUseThisPileFoundationsForAllBents.Visibility = Visibility.Collapsed;

            // Copies each entry field by field into a new object, so edits affect only this
            // window's list until OK hands it over; Cancel therefore leaves the bridge data as it
            // was.
            m_lstPileFoundation.Clear();
            for (int i = 0; i < bridgeFoundation.m_lstPileFoundation.Count; i++)
            {
                m_lstPileFoundation.Add(new PILEFOUNDATION
                {
                    PilecapDimension1 = bridgeFoundation.m_lstPileFoundation[i].PilecapDimension1,
                    PilecapDimension2 = bridgeFoundation.m_lstPileFoundation[i].PilecapDimension2,
                    PilecapDepth = bridgeFoundation.m_lstPileFoundation[i].PilecapDepth,
                    PilecapSteelReinforcement = bridgeFoundation.m_lstPileFoundation[i].PilecapSteelReinforcement,
                    PilecapVolume = bridgeFoundation.m_lstPileFoundation[i].PilecapVolume,
                    PileDiameter = bridgeFoundation.m_lstPileFoundation[i].PileDiameter,
                    PileThickness = bridgeFoundation.m_lstPileFoundation[i].PileThickness,
                    Pilefye = bridgeFoundation.m_lstPileFoundation[i].Pilefye,
                    PileSpacing = bridgeFoundation.m_lstPileFoundation[i].PileSpacing,
                    PileLength = bridgeFoundation.m_lstPileFoundation[i].PileLength,
                    NumberOfPiles = bridgeFoundation.m_lstPileFoundation[i].NumberOfPiles,
                    EnlargedPilecapDimension1 = bridgeFoundation.m_lstPileFoundation[i].EnlargedPilecapDimension1,
                    EnlargedPilecapDimension2 = bridgeFoundation.m_lstPileFoundation[i].EnlargedPilecapDimension2,
                    PilecapEmbedmentDepth = bridgeFoundation.m_lstPileFoundation[i].PilecapEmbedmentDepth,
                    SteelWeightEstimateFooting = bridgeFoundation.m_lstPileFoundation[i].SteelWeightEstimateFooting,
                    IsPipePile = bridgeFoundation.m_lstPileFoundation[i].IsPipePile,
                    AxialForce = bridgeFoundation.m_lstPileFoundation[i].AxialForce,
                    YoungsModulus = bridgeFoundation.m_lstPileFoundation[i].YoungsModulus,
                    MomentOfInertia = bridgeFoundation.m_lstPileFoundation[i].MomentOfInertia,
                    CriticalLiquefactionLayerThickness = bridgeFoundation.m_lstPileFoundation[i].CriticalLiquefactionLayerThickness,
                    AreaOfLongitudinalReinforcingSteel = bridgeFoundation.m_lstPileFoundation[i].AreaOfLongitudinalReinforcingSteel,
                });
            }

            // Adds one entry per support, spans plus one in all, with the first and last labelled
            // as abutments and the rest as bents. With 3 spans the list reads Abutment 1, Bent 2,
            // Bent 3, Abutment 4. Each list-box index is used directly as an index into
            // m_lstPileFoundation, so that list needs at least that many entries.
            lbxBentNumber.Items.Clear();
            for (int i = 0; i <= msbDoc.m_intNumberOfSpans; i++)
                if (i == 0 || i == msbDoc.m_intNumberOfSpans)
                    lbxBentNumber.Items.Add(string.Format("Abutment {0}", i + 1));
                else
                    lbxBentNumber.Items.Add(string.Format("Bent {0}", i + 1));
            // On first load, selecting index 0 here does not store or show anything through the
            // selection handler, because m_blLoaded is still false; the first support is then
            // shown explicitly below.
            lbxBentNumber.SelectedIndex = 0;

            m_intPreviousBentIndex = 0;

            int intIndex = lbxBentNumber.SelectedIndex;
            showBent(intIndex);
            m_blLoaded = true;
        }

        /// <summary>
        /// Copies support i from the working list into the view model as text. Numbers use the
        /// general format and the current culture, so 2.5 becomes "2.5" and a pile count of 4
        /// becomes "4". Each setter raises PropertyChanged, which is how the bound controls update.
        /// </summary>
        private void showBent(int i)
        {
            pileFoundationsData.PilecapDimension1 = string.Format("{0:g}", m_lstPileFoundation[i].PilecapDimension1);
            pileFoundationsData.PilecapDimension2 = string.Format("{0:g}", m_lstPileFoundation[i].PilecapDimension2);
            pileFoundationsData.PilecapDepth = string.Format("{0:g}", m_lstPileFoundation[i].PilecapDepth);
            pileFoundationsData.PilecapSteelReinforcement = string.Format("{0:g}", m_lstPileFoundation[i].PilecapSteelReinforcement);
            pileFoundationsData.PilecapVolume = string.Format("{0:g}", m_lstPileFoundation[i].PilecapVolume);
            pileFoundationsData.PileDiameter = string.Format("{0:g}", m_lstPileFoundation[i].PileDiameter);
            pileFoundationsData.PileThickness = string.Format("{0:g}", m_lstPileFoundation[i].PileThickness);
            pileFoundationsData.Pilefye = string.Format("{0:g}", m_lstPileFoundation[i].Pilefye);
            pileFoundationsData.PileSpacing = string.Format("{0:g}", m_lstPileFoundation[i].PileSpacing);
            pileFoundationsData.PileLength = string.Format("{0:g}", m_lstPileFoundation[i].PileLength);
            pileFoundationsData.NumberOfPiles = string.Format("{0:g}", m_lstPileFoundation[i].NumberOfPiles);
            pileFoundationsData.EnlargedPilecapDimension1 = string.Format("{0:g}", m_lstPileFoundation[i].EnlargedPilecapDimension1);
            pileFoundationsData.EnlargedPilecapDimension2 = string.Format("{0:g}", m_lstPileFoundation[i].EnlargedPilecapDimension2);
            pileFoundationsData.PilecapEmbedmentDepth = string.Format("{0:g}", m_lstPileFoundation[i].PilecapEmbedmentDepth);
            pileFoundationsData.SteelWeightEstimateFooting = string.Format("{0:g}", m_lstPileFoundation[i].SteelWeightEstimateFooting);
            pileFoundationsData.IsPipePile = m_lstPileFoundation[i].IsPipePile;
            pileFoundationsData.AxialForce = string.Format("{0:g}", m_lstPileFoundation[i].AxialForce);
            pileFoundationsData.YoungsModulus = string.Format("{0:g}", m_lstPileFoundation[i].YoungsModulus);
            pileFoundationsData.MomentOfInertia = string.Format("{0:g}", m_lstPileFoundation[i].MomentOfInertia);
            pileFoundationsData.CriticalLiquefactionLayerThickness = string.Format("{0:g}", m_lstPileFoundation[i].CriticalLiquefactionLayerThickness);
            pileFoundationsData.AreaOfLongitudinalReinforcingSteel = string.Format("{0:g}", m_lstPileFoundation[i].AreaOfLongitudinalReinforcingSteel);
        }

        /// <summary>
        /// Reverse of showBent: parses the view model's strings back into support i. Convert throws
        /// on text that does not parse, so callers run CheckValid first. CheckValid reads the text
        /// boxes while this reads the bound strings, so the check covers these values only when the
        /// two hold the same text.
        /// </summary>
        private void storeBent(int i)
        {
            m_lstPileFoundation[i].PilecapDimension1 = Convert.ToDouble(pileFoundationsData.PilecapDimension1);
            m_lstPileFoundation[i].PilecapDimension2 = Convert.ToDouble(pileFoundationsData.PilecapDimension2);
            m_lstPileFoundation[i].PilecapDepth = Convert.ToDouble(pileFoundationsData.PilecapDepth);
            m_lstPileFoundation[i].PilecapSteelReinforcement = Convert.ToDouble(pileFoundationsData.PilecapSteelReinforcement);
            m_lstPileFoundation[i].PilecapVolume = Convert.ToDouble(pileFoundationsData.PilecapVolume);
            m_lstPileFoundation[i].PileDiameter = Convert.ToDouble(pileFoundationsData.PileDiameter);
            m_lstPileFoundation[i].PileThickness = Convert.ToDouble(pileFoundationsData.PileThickness);
            m_lstPileFoundation[i].Pilefye = Convert.ToDouble(pileFoundationsData.Pilefye);
            m_lstPileFoundation[i].PileSpacing = Convert.ToDouble(pileFoundationsData.PileSpacing);
            m_lstPileFoundation[i].PileLength = Convert.ToDouble(pileFoundationsData.PileLength);
            m_lstPileFoundation[i].NumberOfPiles = Convert.ToInt32(pileFoundationsData.NumberOfPiles);
            m_lstPileFoundation[i].EnlargedPilecapDimension1 = Convert.ToDouble(pileFoundationsData.EnlargedPilecapDimension1);
            m_lstPileFoundation[i].EnlargedPilecapDimension2 = Convert.ToDouble(pileFoundationsData.EnlargedPilecapDimension2);
            m_lstPileFoundation[i].PilecapEmbedmentDepth = Convert.ToDouble(pileFoundationsData.PilecapEmbedmentDepth);
            m_lstPileFoundation[i].SteelWeightEstimateFooting = Convert.ToDouble(pileFoundationsData.SteelWeightEstimateFooting);
            m_lstPileFoundation[i].IsPipePile = pileFoundationsData.IsPipePile;
            m_lstPileFoundation[i].AxialForce = Convert.ToDouble(pileFoundationsData.AxialForce);
            m_lstPileFoundation[i].YoungsModulus = Convert.ToDouble(pileFoundationsData.YoungsModulus);
            m_lstPileFoundation[i].MomentOfInertia = Convert.ToDouble(pileFoundationsData.MomentOfInertia);
            m_lstPileFoundation[i].CriticalLiquefactionLayerThickness = Convert.ToDouble(pileFoundationsData.CriticalLiquefactionLayerThickness);
            m_lstPileFoundation[i].AreaOfLongitudinalReinforcingSteel = Convert.ToDouble(pileFoundationsData.AreaOfLongitudinalReinforcingSteel);
        }

        /// <summary>
        /// Runs after the list box has already moved to the new index, so the values on screen
        /// still belong to the support recorded in m_intPreviousBentIndex.
        /// </summary>
        private void lstBentNumber_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!m_blLoaded)
                return;

            if (!pileFoundationsData.Valid || !CheckValid())
            {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "DormeRex",
                    MessageBoxButton.OK, MessageBoxImage.Exclamation);
                // m_blLoaded is cleared around the reset because setting SelectedIndex raises this
                // handler again, which would otherwise validate and show the message a second
                // time.
                m_blLoaded = false;
                lbxBentNumber.SelectedIndex = m_intPreviousBentIndex;
                m_blLoaded = true;
                return;
            }

            // The on-screen values are stored into the previous support before the new support's
            // values replace them; reversing the order would lose the edits. Example: editing Bent
            // 2 (index 1) and clicking Abutment 4 (index 3) stores into entry 1, shows entry 3 and
            // records 3 as previous.
            storeBent(m_intPreviousBentIndex);

            int intIndex = lbxBentNumber.SelectedIndex;
            showBent(intIndex);

            m_intPreviousBentIndex = lbxBentNumber.SelectedIndex;
        }

        /// <summary>
        /// Records the chosen support as selected index plus two, so Abutment 1 (index 0) gives 2
        /// and Bent 2 (index 1) gives 3. Unchecking sets zero, so any nonzero value means the box
        /// was checked.
        /// </summary>
        private void chkUseThisPileFoundationsForAllBents_Click(object sender, RoutedEventArgs e)
        {
            if (chkUseThisPileFoundationsForAllBents.IsChecked == true)
            {
                m_intMultiSpanGlobalPileFoundationBentNo = lbxBentNumber.SelectedIndex + 2;
            }
            else
            {
                m_intMultiSpanGlobalPileFoundationBentNo = 0;
            }
        }
    }

    /// <summary>
    /// Text-based view model for one support's fields. Every setter stores the value and raises
    /// PropertyChanged with the property's name, even when the value is unchanged, so controls
    /// bound to it refresh whenever showBent assigns a new support.
    /// </summary>
    public class PileFoundationsData : System.ComponentModel.INotifyPropertyChanged
    {
        private string m_strPilecapDimension1;
        private string m_strPilecapDimension2;
        private string m_strPilecapDepth;
        private string m_strPilecapSteelReinforcement;
        private string m_strPilecapVolume;
        private string m_strPileDiameter;
        private string m_strPileThickness;
        private string m_strPilefye;
        private string m_strPileSpacing;
        private string m_strPileLength;
        private string m_strNumberOfPiles;
        private string m_strEnlargedPilecapDimension1;
        private string m_strEnlargedPilecapDimension2;
        private string m_strPilecapEmbedmentDepth;
        private string m_strSteelWeightEstimateFooting;
        private string m_strAxialForce;
        private string m_strYoungsModulus;
        private string m_strMomentOfInertia;
        private string m_strCriticalLiquefactionLayerThickness;
        private string m_strAreaOfLongitudinalReinforcingSteel;
        private bool m_blIsPipePile;
        /// <summary>
        /// Starts true; only the Valid setter changes it.
        /// </summary>
        private bool m_blValid = true;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public string PilecapDimension1
        {
            get { return m_strPilecapDimension1; }
            set { m_strPilecapDimension1 = value; OnPropertyChanged("PilecapDimension1"); }
        }

        public string PilecapDimension2
        {
            get { return m_strPilecapDimension2; }
            set { m_strPilecapDimension2 = value; OnPropertyChanged("PilecapDimension2"); }
        }

        public string PilecapDepth
        {
            get { return m_strPilecapDepth; }
            set { m_strPilecapDepth = value; OnPropertyChanged("PilecapDepth"); }
        }

        public string PilecapSteelReinforcement
        {
            get { return m_strPilecapSteelReinforcement; }
            set { m_strPilecapSteelReinforcement = value; OnPropertyChanged("PilecapSteelReinforcement"); }
        }

        public string PilecapVolume
        {
            get { return m_strPilecapVolume; }
            set { m_strPilecapVolume = value; OnPropertyChanged("PilecapVolume"); }
        }

        public string PileDiameter
        {
            get { return m_strPileDiameter; }
            set { m_strPileDiameter = value; OnPropertyChanged("PileDiameter"); }
        }

        public string PileThickness
        {
            get { return m_strPileThickness; }
            set { m_strPileThickness = value; OnPropertyChanged("PileThickness"); }
        }

        public string Pilefye
        {
            get { return m_strPilefye; }
            set { m_strPilefye = value; OnPropertyChanged("Pilefye"); }
        }

        public string PileSpacing
        {
            get { return m_strPileSpacing; }
            set { m_strPileSpacing = value; OnPropertyChanged("PileSpacing"); }
        }

        public string PileLength
        {
            get { return m_strPileLength; }
            set { m_strPileLength = value; OnPropertyChanged("PileLength"); }
        }

        public string NumberOfPiles
        {
            get { return m_strNumberOfPiles; }
            set { m_strNumberOfPiles = value; OnPropertyChanged("NumberOfPiles"); }
        }

        public string EnlargedPilecapDimension1
        {
            get { return m_strEnlargedPilecapDimension1; }
            set { m_strEnlargedPilecapDimension1 = value; OnPropertyChanged("EnlargedPilecapDimension1"); }
        }

        public string EnlargedPilecapDimension2
        {
            get { return m_strEnlargedPilecapDimension2; }
            set { m_strEnlargedPilecapDimension2 = value; OnPropertyChanged("EnlargedPilecapDimension2"); }
        }

        public string PilecapEmbedmentDepth
        {
            get { return m_strPilecapEmbedmentDepth; }
            set { m_strPilecapEmbedmentDepth = value; OnPropertyChanged("PilecapEmbedmentDepth"); }
        }

        public string SteelWeightEstimateFooting
        {
            get { return m_strSteelWeightEstimateFooting; }
            set { m_strSteelWeightEstimateFooting = value; OnPropertyChanged("SteelWeightEstimateFooting"); }
        }

        public string AxialForce
        {
            get { return m_strAxialForce; }
            set { m_strAxialForce = value; OnPropertyChanged("AxialForce"); }
        }

        public string YoungsModulus
        {
            get { return m_strYoungsModulus; }
            set { m_strYoungsModulus = value; OnPropertyChanged("YoungsModulus"); }
        }

        public string MomentOfInertia
        {
            get { return m_strMomentOfInertia; }
            set { m_strMomentOfInertia = value; OnPropertyChanged("MomentOfInertia"); }
        }

        public string CriticalLiquefactionLayerThickness
        {
            get { return m_strCriticalLiquefactionLayerThickness; }
            set { m_strCriticalLiquefactionLayerThickness = value; OnPropertyChanged("CriticalLiquefactionLayerThickness"); }
        }

        public string AreaOfLongitudinalReinforcingSteel
        {
            get { return m_strAreaOfLongitudinalReinforcingSteel; }
            set { m_strAreaOfLongitudinalReinforcingSteel = value; OnPropertyChanged("AreaOfLongitudinalReinforcingSteel"); }
        }

        public bool IsPipePile
        {
            get { return m_blIsPipePile; }
            set { m_blIsPipePile = value; OnPropertyChanged("IsPipePile"); }
        }

        /// <summary>
        /// Reports false if any of the twenty text fields is still null, otherwise the stored flag.
        /// Empty or unparsable strings pass this check, which is why callers also run CheckValid.
        /// The setter changes only the flag and raises no PropertyChanged.
        /// </summary>
        public bool Valid
        {
            get
            {
                foreach (string s in new string[] { m_strPilecapDimension1, m_strPilecapDimension2, m_strPilecapDepth, m_strPilecapSteelReinforcement, m_strPilecapVolume, m_strPileDiameter, m_strPileThickness, m_strPilefye, m_strPileSpacing, m_strPileLength, m_strEnlargedPilecapDimension1, m_strEnlargedPilecapDimension2, m_strPilecapEmbedmentDepth, m_strSteelWeightEstimateFooting, m_strAxialForce, m_strYoungsModulus, m_strMomentOfInertia, m_strCriticalLiquefactionLayerThickness, m_strAreaOfLongitudinalReinforcingSteel, m_strNumberOfPiles })
                {
                    if (s == null) return false;
                }
                return m_blValid;
            }
            set { m_blValid = value; }
        }

        private void OnPropertyChanged(string propertyName)
        {
            // Copies the delegate to a local first, so a handler removed by another thread between
            // the null check and the call cannot cause a null reference.
            System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
