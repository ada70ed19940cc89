/*
 * Collects the inputs for a PBEE loss analysis and starts each computation, with the results shown
 * in modal child windows. The constructor binds a PBEEAnalysisData object as DataContext, so every
 * text input stays a string until a compute button parses it. Window_Loaded builds the shared pbee
 * object from msbDoc, which the caller must assign before the window loads. It also fills three
 * combo boxes with the same 11 intensity measures and copies the stored hazard and disaggregation
 * values for PGV. Each compute handler follows the same order: validate the selection and text,
 * reset pbee with AllocateMemory, reload its quantities, store the parsed inputs, run a Compute
 * method, and open the result dialog only when that method returns true. The m_blLoaded flag stays
 * false until loading ends, so the selection handlers ignore the changes made while the combos are
 * being filled.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace DormeRex
{
    /// 
    /// Interaction logic for PBEEAnalysis.xaml
    /// 
    public partial class PBEEAnalysis : Window
    {
        // Declarations
        public PBEEAnalysisData pbeeAnalysisData;
        /// <summary>
        /// Window_Loaded dereferences this without a check for its hazard levels, disaggregation
        /// values and unit flag, and it is also handed to pbee and to every child dialog.
        /// </summary>
        public DormeRexDoc msbDoc;
        public DormeRexMainWindow dormerex;
        /// <summary>
        /// Created once in Window_Loaded and passed to every child dialog, so the dialogs and the
        /// compute buttons all work on this same instance.
        /// </summary>
        public PBEE pbee;
        /// <summary>
        /// Only ComputePBEE reads this flag to skip reloading quantities from files. The hazard,
        /// disaggregation and tornado handlers set it back to false.
        /// </summary>
        public bool testPBEE;

        /// <summary>
        /// Unit labels in the same order as the 11 combo items, so a combo's SelectedIndex picks
        /// the label directly. Index 0 (PGA) is "g".
        /// </summary>
        public string[] IM_Eng_Unit;
        public string[] IM_SI_Unit;

        /// <summary>
        /// Stays false while Window_Loaded fills the combos and sets SelectedIndex, so the
        /// SelectionChanged handlers fired by that work return at once.
        /// </summary>
        public bool m_blLoaded;

        /// 
        /// Constructor
        /// 
        public PBEEAnalysis()
        {
            InitializeComponent();

            // These defaults are in place before binding. Window_Loaded later replaces the three
            // hazard levels and DisaggIM with values from msbDoc, so only the unit price and
            // Interval defaults reach the user unchanged.
            pbeeAnalysisData = new PBEEAnalysisData();
            pbeeAnalysisData.RepairCostUnitPrice = "156";   // [$/sf] , [$/m2]
            pbeeAnalysisData.HazardLevel2Percent = "160";    // [g]
            pbeeAnalysisData.HazardLevel5Percent = "80";     // [g]
            pbeeAnalysisData.HazardLevel10Percent = "10";    // [g]
            pbeeAnalysisData.Interval = "50";
            pbeeAnalysisData.DisaggIM = "10";                // [g]
            pbeeAnalysisData.EnableApply = false;

            // The XAML bindings read and write these string properties. No parsing happens here,
            // so the fields can hold any text until a button validates it.
            this.DataContext = pbeeAnalysisData;

            m_blLoaded = false;
        }   //  end of PBEEAnalysis


        /// 
        /// On Load
        /// 
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The window starts in normal mode each time it loads, and this value is copied to
            // pbee below.
            testPBEE = false;

            // The unlabelled first entry belongs to PGA, which keeps both arrays aligned with the
            // combo indices 0 to 10.
            IM_Eng_Unit = new string[]
            {
                "g", 
                "in/sec",   // PGV
                "in",       // PGD
                "sec",      // D(5-95)
                "in/sec",   // CAV
                "in/sec",   // Arias Intensity
                "g",        // SA
                "in/sec",   // SV
                "in",       // SD
                "g",        // PSA
                "in/sec"    // PSV
            };

            IM_SI_Unit = new string[]
            {
                "g", 
                "cm/sec",   // PGV
                "cm",       // PGD
                "sec",      // D(5-95)
                "cm/sec",   // CAV
                "cm/sec",   // Arias Intensity
                "g",        // SA
                "cm/sec",   // SV
                "cm",       // SD
                "g",        // PSA
                "cm/sec"    // PSV
            };

            // pbee needs msbDoc and the test flag before AllocateMemory, and it needs its memory
            // allocated before labels are created and quantities are read.
            pbee = new PBEE();
            pbee.msbDoc = msbDoc;
            pbee.testPBEE = testPBEE;

            pbee.AllocateMemory();
            pbee.CreatePGLabels();
            pbee.ReadPBEEQuantitiesFromFiles();

            // Intensity Measures
            cboIM.Items.Clear();
            cboIM.Items.Add("PGA");
            cboIM.Items.Add("PGV");
            cboIM.Items.Add("PGD");
            cboIM.Items.Add("D(5-95)");
            cboIM.Items.Add("CAV");
            cboIM.Items.Add("Arias Intensity");
            cboIM.Items.Add("SA (Period = 1 sec)");
            cboIM.Items.Add("SV (Period = 1 sec)");
            cboIM.Items.Add("SD (Period = 1 sec)");
            cboIM.Items.Add("PSA (Period = 1 sec)");
            cboIM.Items.Add("PSV (Period = 1 sec)");

            // m_blLoaded is still false, so this selection change does not reach
            // cboIM_SelectionChanged's caller logic or the other guarded handlers. The values and
            // labels are set directly below instead.
            cboIM.SelectedIndex = 1;    // PGV

            // Hazard IM
            cboHazardIM.Items.Clear();
            cboHazardIM.Items.Add("PGA");
            cboHazardIM.Items.Add("PGV");
            cboHazardIM.Items.Add("PGD");
            cboHazardIM.Items.Add("D(5-95)");
            cboHazardIM.Items.Add("CAV");
            cboHazardIM.Items.Add("Arias Intensity");
            cboHazardIM.Items.Add("SA (Period = 1 sec)");
            cboHazardIM.Items.Add("SV (Period = 1 sec)");
            cboHazardIM.Items.Add("SD (Period = 1 sec)");
            cboHazardIM.Items.Add("PSA (Period = 1 sec)");
            cboHazardIM.Items.Add("PSV (Period = 1 sec)");

            cboHazardIM.SelectedIndex = 1;     // PGV

            // Hazard Level
            int nHaz = 1;   // PGV
            // The rows of m_dbHazardLevels are indexed by intensity measure. Columns 0, 1 and 2
            // hold the 2%, 5% and 10% hazard levels, matching cboHazardIM_SelectionChanged.
            pbeeAnalysisData.HazardLevel2Percent = msbDoc.m_dbHazardLevels[nHaz, 0].ToString();
            pbeeAnalysisData.HazardLevel5Percent = msbDoc.m_dbHazardLevels[nHaz, 1].ToString();
            pbeeAnalysisData.HazardLevel10Percent = msbDoc.m_dbHazardLevels[nHaz, 2].ToString();

            string[] strUnit = IM_Eng_Unit;
            // A unit flag of 0 selects the SI labels and any other value keeps the English ones.
            // For example, PGV shows "[cm/sec]" with SI and "[in/sec]" otherwise.
            if (msbDoc.m_intUnit == 0)
                strUnit = IM_SI_Unit;

            lblHazardLevel2Percent.Content = string.Format("[{0}]", strUnit[nHaz]);
            lblHazardLevel5Percent.Content = string.Format("[{0}]", strUnit[nHaz]);
            lblHazardLevel10Percent.Content = string.Format("[{0}]", strUnit[nHaz]);

            // Disaggregation IM
            cboDisaggIM.Items.Clear();
            cboDisaggIM.Items.Add("PGA");
            cboDisaggIM.Items.Add("PGV");
            cboDisaggIM.Items.Add("PGD");
            cboDisaggIM.Items.Add("D(5-95)");
            cboDisaggIM.Items.Add("CAV");
            cboDisaggIM.Items.Add("Arias Intensity");
            cboDisaggIM.Items.Add("SA (Period = 1 sec)");
            cboDisaggIM.Items.Add("SV (Period = 1 sec)");
            cboDisaggIM.Items.Add("SD (Period = 1 sec)");
            cboDisaggIM.Items.Add("PSA (Period = 1 sec)");
            cboDisaggIM.Items.Add("PSV (Period = 1 sec)");

            cboDisaggIM.SelectedIndex = 1;     // PGV

            nHaz = 1;   // PGV
            // m_dbDisaggIM holds one value per intensity measure, indexed like the combo items.
            pbeeAnalysisData.DisaggIM = msbDoc.m_dbDisaggIM[nHaz].ToString();

            lblDisaggIM.Content = string.Format("[{0}]", strUnit[nHaz]);

            pbeeAnalysisData.EnableApply = false;
            // Set last, so the selection handlers only start responding once every combo and label
            // has been initialised.
            m_blLoaded = true;
        }   // end of Window_Loaded


        /// 
        /// Button Damage States Click
        /// 
        private void btnDamageStates_Click(object sender, RoutedEventArgs e)
        {
            // Each button builds a new modal dialog owned by this window and passes it the shared
            // msbDoc and pbee.
            DamageStates damageStates = new DamageStates();
            damageStates.msbDoc = msbDoc;
            damageStates.pbee = pbee;
            damageStates.Owner = this;
            damageStates.ShowDialog();
        }   // end of btnDamageStates_Click


        /// 
        /// Button Repair Click
        /// 
        private void btnRepair_Click(object sender, RoutedEventArgs e)
        {
            Repair repair = new Repair();
            repair.msbDoc = msbDoc;
            repair.pbee = pbee;
            repair.Owner = this;
            repair.ShowDialog();
        }   // end of btnRepair_Click


        /// 
        /// Button Unit Costs Click
        /// 
        private void btnUnitCosts_Click(object sender, RoutedEventArgs e)
        {
            UnitCosts unitCosts = new UnitCosts();
            unitCosts.msbDoc = msbDoc;
            unitCosts.pbee = pbee;
            unitCosts.Owner = this;
            unitCosts.ShowDialog();
        }   // end of btnUnitCosts_Click


        /// 
        /// Button Production Rates Click
        /// 
        private void btProductionRates_Click(object sender, RoutedEventArgs e)
        {
            ProductionRates productionRates = new ProductionRates();
            productionRates.msbDoc = msbDoc;
            productionRates.pbee = pbee;
            productionRates.Owner = this;
            productionRates.ShowDialog();
        }   // end of btProductionRates_Click


        /// 
        /// Intensity Measure Selection Changed
        /// 
        private void cboIM_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }   // end of cboIM_SelectionChanged


        /// 
        /// Button Compute Repair Cost and Time Click
        /// 
        private void btnComputeRepairCostAndTime_Click(object sender, RoutedEventArgs e)
        {
            // Normal mode: ComputePBEE will reload quantities from files before computing.
            testPBEE = false;
            ComputePBEE();
        }   // end of btnComputeRepairCostAndTime_Click


        /// 
        /// Button Test Compute Repair Cost and Time Click
        /// 
        private void btnTestComputeRepairCostAndTime_Click(object sender, RoutedEventArgs e)
        {
            // Test mode: ComputePBEE skips the file read and computes with whatever AllocateMemory
            // leaves in pbee.
            testPBEE = true;
            ComputePBEE();
        }   // end of btnTestComputeRepairCostAndTime_Click


        /// 
        /// Compute Repair Cost and Time
        /// 
        public void ComputePBEE()
        {
            // The bounds 0 to 10 match the 11 items. SelectedIndex is -1 when nothing is chosen.
            if (cboIM.SelectedIndex < 0 || cboIM.SelectedIndex > 10)
            {
                MessageBox.Show("Please choose an Intensity Measure!", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            // The flag has to be copied before AllocateMemory so pbee runs in the chosen mode.
            pbee.testPBEE = testPBEE;
            pbee.AllocateMemory();
            if (!testPBEE)
                pbee.ReadPBEEQuantitiesFromFiles();

            try
            {
                pbee.m_dbRepairCostUnitPrice = Convert.ToDouble(pbeeAnalysisData.RepairCostUnitPrice);
            }
            catch (Exception)
            {
                MessageBox.Show("Please enter a number for Unit Price of Repair Cost!", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            if (pbee.m_dbRepairCostUnitPrice <= 0d)
            {
                MessageBox.Show("Unit Price of Repair Cost must be greater than zero!", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            // A false return stops here without opening the result window. The selected index
            // tells pbee which intensity measure to use.
            if (!pbee.ComputeRepair(cboIM.SelectedIndex))
                return;

            RepairCostAndTime repairCostAndTime = new RepairCostAndTime();
            repairCostAndTime.msbDoc = msbDoc;
            repairCostAndTime.Owner = this;
            repairCostAndTime.pbee = pbee;

            repairCostAndTime.ShowDialog();
        }   // end of ComputePBEE


        /// 
        /// Hazard IM Selection Changed
        /// 
        private void cboHazardIM_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Ignores the selection changes made during Window_Loaded, before msbDoc's values and
            // the unit arrays are ready.
            if (m_blLoaded == false)
                return;

            int nHaz = cboHazardIM.SelectedIndex;
            // Stored values are copied into the bound fields only for a valid index, which
            // replaces anything the user typed.
            if (nHaz >= 0 && nHaz < 11)
            {
                pbeeAnalysisData.HazardLevel2Percent = msbDoc.m_dbHazardLevels[nHaz, 0].ToString();
                pbeeAnalysisData.HazardLevel5Percent = msbDoc.m_dbHazardLevels[nHaz, 1].ToString();
                pbeeAnalysisData.HazardLevel10Percent = msbDoc.m_dbHazardLevels[nHaz, 2].ToString();
            }

            // Same unit choice as in Window_Loaded: 0 means SI.
            string[] strUnit = IM_Eng_Unit;
            if (msbDoc.m_intUnit == 0)
                strUnit = IM_SI_Unit;

            lblHazardLevel2Percent.Content = string.Format("[{0}]", strUnit[nHaz]);
            lblHazardLevel5Percent.Content = string.Format("[{0}]", strUnit[nHaz]);
            lblHazardLevel10Percent.Content = string.Format("[{0}]", strUnit[nHaz]);
        }   // end of cboHazardIM_SelectionChanged


        /// 
        /// Button Compute Hazard Click
        /// 
        private void btnComputeHazard_Click(object sender, RoutedEventArgs e)
        {
            // Same 0 to 10 check as in ComputePBEE, this time for the hazard combo.
            if (cboHazardIM.SelectedIndex < 0 || cboHazardIM.SelectedIndex > 10)
            {
                MessageBox.Show("Please choose an Intensity Measure!", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            double dbHazard10 = 0d;
            double dbHazard5 = 0d;
            double dbHazard2 = 0d;

            try
            {
                // Parsing all three values in one try block means any bad entry shows the same
                // message.
                dbHazard2 = Convert.ToDouble(pbeeAnalysisData.HazardLevel2Percent);
                dbHazard5 = Convert.ToDouble(pbeeAnalysisData.HazardLevel5Percent);
                dbHazard10 = Convert.ToDouble(pbeeAnalysisData.HazardLevel10Percent);
            }
            catch (Exception)
            {
                MessageBox.Show("Please enter a number for Hazard Level!", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            // All three hazard levels must be strictly positive. A single zero or negative entry
            // rejects the whole input.
            if (dbHazard10 <= 0d || dbHazard5 <= 0d || dbHazard2 <= 0d)
            {
                MessageBox.Show("Hazard Level must be greater than zero!", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            // Hazard computation always runs in normal mode. The flag is cleared here and stays
            // cleared for later runs.
            testPBEE = false;
            pbee.testPBEE = testPBEE;
            pbee.AllocateMemory();
            pbee.ReadPBEEQuantitiesFromFiles();
            // The user's hazard levels are stored only after the reset and reload, so these are
            // the values ComputeHazard sees.
            pbee.m_dbHazardLevel10Percent = dbHazard10;
            pbee.m_dbHazardLevel5Percent = dbHazard5;
            pbee.m_dbHazardLevel2Percent = dbHazard2;
            try
            {
                // Interval is parsed separately, so a bad value returns with the hazard levels
                // already written to pbee and without computing.
                pbee.m_dbHazardInterval = Convert.ToDouble(pbeeAnalysisData.Interval);
            }
            catch (Exception)
            {
                MessageBox.Show("Please enter a number for Interval!", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            // As with ComputeRepair, a false return leaves the window as it is and shows nothing.
            if (!pbee.ComputeHazard(cboHazardIM.SelectedIndex))
                return;

            Hazard hazard = new Hazard();
            hazard.msbDoc = msbDoc;
            hazard.Owner = this;
            hazard.pbee = pbee;

            hazard.ShowDialog();
        }   // end of btnComputeHazard_Click


        /// 
        /// Disaggregation IM Selection Changed
        /// 
        private void cboDisaggIM_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (m_blLoaded == false)
                return;

            // Follows the same pattern as the hazard handler, with one stored value per intensity
            // measure.
            int nDAgg = cboDisaggIM.SelectedIndex;
            if (nDAgg >= 0 && nDAgg < 11)
            {
                pbeeAnalysisData.DisaggIM = msbDoc.m_dbDisaggIM[nDAgg].ToString();
            }

            string[] strUnit = IM_Eng_Unit;
            if (msbDoc.m_intUnit == 0)
                strUnit = IM_SI_Unit;

            lblDisaggIM.Content = string.Format("[{0}]", strUnit[nDAgg]);
        }   // end of cboDisaggIM_SelectionChanged


        /// 
        /// Button Compute Disaggregation Click
        /// 
        private void btnComputeDisaggregation_Click(object sender, RoutedEventArgs e)
        {
            // The disaggregation and tornado buttons both use this combo and the DisaggIM text.
            if (cboDisaggIM.SelectedIndex < 0 || cboDisaggIM.SelectedIndex > 10)
            {
                MessageBox.Show("Please choose an Intensity Measure!", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            double dbDisaggIM = 0d;
            try
            {
                dbDisaggIM = Convert.ToDouble(pbeeAnalysisData.DisaggIM);
            }
            catch (Exception)
            {
                MessageBox.Show("Please enter a number for Disaggregration IM!", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            // A value of zero or below is rejected before any work is done on pbee.
            if (dbDisaggIM <= 0d)
            {
                MessageBox.Show("Disaggregration IM must be greater than zero!", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            // Disaggregation always runs in normal mode, resetting pbee and reloading its
            // quantities from files.
            testPBEE = false;
            pbee.testPBEE = testPBEE;
            pbee.AllocateMemory();
            pbee.ReadPBEEQuantitiesFromFiles();
            pbee.m_dbDisaggIM = dbDisaggIM;
            // The parsed value is stored on pbee and also passed directly as an argument.
            if (!pbee.ComputeDisaggregation(cboDisaggIM.SelectedIndex, pbee.m_dbDisaggIM))
                return;

            Disaggregation disaggregation = new Disaggregation();
            disaggregation.msbDoc = msbDoc;
            disaggregation.Owner = this;
            disaggregation.pbee = pbee;
            disaggregation.ShowDialog();
        }   // end of btnComputeDisaggregation_Click


        /// 
        /// Button Emission Factors Click
        /// 
        private void btEmissionFactors_Click(object sender, RoutedEventArgs e)
        {
            EmissionFactors emissionFactors = new EmissionFactors();
            emissionFactors.msbDoc = msbDoc;
            emissionFactors.pbee = pbee;
            emissionFactors.Owner = this;
            emissionFactors.ShowDialog();
        }   // end of btEmissionFactors_Click


        /// 
        /// Button Reset All to Default Values of Quantities Click
        /// 
        private void btResetAll_Click(object sender, RoutedEventArgs e)
        {
            // Only Yes continues. No, Cancel and closing the box all leave the quantities as they
            // are.
            string strMessage = "All PBEE Quantities (including Damage States, Repairs, Unit Costs, Production Rates, and Emission Factors) will be reset to default values?\n\nDo you want to proceed?";

            if (MessageBox.Show(strMessage, "DormeRex", MessageBoxButton.YesNoCancel, MessageBoxImage.Question) != MessageBoxResult.Yes)
                return;

            // Resets the four groups on the shared pbee, so the dialogs opened afterwards show the
            // default values.
            pbee.DefaultDamageStatesAndRepairs();
            pbee.DefaultUnitCosts();
            pbee.DefaultProductionRates();
            pbee.DefaultEmissionFactors();
        }   //  end of btResetAll_Click


        /// 
        /// Button Compute Tornado Diagrams Click
        /// 
        private void btnComputeTornadoDiagrams_Click(object sender, RoutedEventArgs e)
        {
            // Tornado diagrams use the disaggregation inputs and validate them in the same way as
            // btnComputeDisaggregation_Click.
            if (cboDisaggIM.SelectedIndex < 0 || cboDisaggIM.SelectedIndex > 10)
            {
                MessageBox.Show("Please choose an Intensity Measure!", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            double dbDisaggIM = 0d;
            try
            {
                dbDisaggIM = Convert.ToDouble(pbeeAnalysisData.DisaggIM);
            }
            catch (Exception)
            {
                MessageBox.Show("Please enter a number for Disaggregration IM!", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            if (dbDisaggIM <= 0d)
            {
                MessageBox.Show("Disaggregration IM must be greater than zero!", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            // The same reset and reload sequence as disaggregation, followed by a repair
            // computation for the selected intensity measure.
            testPBEE = false;
            pbee.testPBEE = testPBEE;
            pbee.AllocateMemory();
            pbee.ReadPBEEQuantitiesFromFiles();
            pbee.m_dbDisaggIM = dbDisaggIM;

            // This tolerance lets values that sit on the ends of the range pass despite rounding.
            // For example, with a range of 0.01 to 2.0, an input of 2.0000005 is accepted and 2.01
            // is rejected.
            double dbDelta = 0.000001d;
            int nIM = cboDisaggIM.SelectedIndex;

            // The range check below reads pbee.m_dbIM and m_intNumIM, so it runs only after
            // ComputeRepair has succeeded.
            if (!pbee.ComputeRepair(nIM))
                return;

            // The first and last entries of m_dbIM are taken as the lowest and highest allowed
            // values. The input must fall between them, within the tolerance.
            if ((dbDisaggIM < (pbee.m_dbIM[0] - dbDelta)) || (dbDisaggIM > (pbee.m_dbIM[pbee.m_intNumIM - 1] + dbDelta)))
            {
                MessageBox.Show(string.Format("To view a Tornado Diagram, please enter a IM value between {0:g} and {1:g}.", pbee.m_dbIM[0], pbee.m_dbIM[pbee.m_intNumIM - 1]), "DormeRex", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            TornadoDiagrams tornadoDiagrams = new TornadoDiagrams();

            string strIM = cboDisaggIM.SelectedItem.ToString();
            // lblDisaggIM already includes brackets. For example, PGV with a value of 10 in
            // English units gives " (PGV = 10 [in/sec])".
            string strTitle = " (" + strIM + " = " + dbDisaggIM.ToString() + " " + lblDisaggIM.Content + ")";

            tornadoDiagrams.msbDoc = msbDoc;
            tornadoDiagrams.Owner = this;
            tornadoDiagrams.pbee = pbee;
            // The tornado window gets the intensity measure index that was used for ComputeRepair
            // above, along with the title.
            tornadoDiagrams.IM = nIM;
            tornadoDiagrams.strTitle = strTitle;
            tornadoDiagrams.ShowDialog();
        }
    }   // end of PBEEAnalysis

    /// <summary>
    /// The binding source for the window. The numeric inputs are kept as strings so that any typed
    /// text can be held and only rejected when a button parses it.
    /// </summary>
    public class PBEEAnalysisData : System.ComponentModel.INotifyPropertyChanged
    {
        private string m_strRepairCostUnitPrice;
        private string m_strHazardLevel2Percent;
        private string m_strHazardLevel5Percent;
        private string m_strHazardLevel10Percent;
        private string m_strInterval;
        private string m_strDisaggIM;
        private bool m_blEnableApply;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public string RepairCostUnitPrice
        {
            get { return m_strRepairCostUnitPrice; }
            // Each setter raises PropertyChanged, even when the value is unchanged, so the
            // code-behind assignments in Window_Loaded and the selection handlers update the bound
            // controls.
            set { m_strRepairCostUnitPrice = value; OnPropertyChanged("RepairCostUnitPrice"); }
        }

        public string HazardLevel2Percent
        {
            get { return m_strHazardLevel2Percent; }
            set { m_strHazardLevel2Percent = value; OnPropertyChanged("HazardLevel2Percent"); }
        }

        public string HazardLevel5Percent
        {
            get { return m_strHazardLevel5Percent; }
            set { m_strHazardLevel5Percent = value; OnPropertyChanged("HazardLevel5Percent"); }
        }

        public string HazardLevel10Percent
        {
            get { return m_strHazardLevel10Percent; }
            set { m_strHazardLevel10Percent = value; OnPropertyChanged("HazardLevel10Percent"); }
        }

        public string Interval
        {
            get { return m_strInterval; }
            set { m_strInterval = value; OnPropertyChanged("Interval"); }
        }

        public string DisaggIM
        {
            get { return m_strDisaggIM; }
            set { m_strDisaggIM = value; OnPropertyChanged("DisaggIM"); }
        }

        public bool EnableApply
        {
            get { return m_blEnableApply; }
            set { m_blEnableApply = value; OnPropertyChanged("EnableApply"); }
        }

        private void OnPropertyChanged(string propertyName)
        {
            // The handler is copied to a local before the null check, so a subscriber removed
            // between the check and the call cannot cause a null invocation.
            System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}   // end of namespace DormeRex
