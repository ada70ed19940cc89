/*
 * A modal window for editing a model document's soil-spring time-history input settings and
 * multi-support displacement files. Window_Loaded copies the document's values into this window's
 * fields and controls, and the handlers and child dialogs change those copies. Only btnOK_Click
 * writes them back, after checking that the numbers parse and the displacement folder exists. The
 * other buttons create the displacement folder, write sample displacement files or edit the
 * motion-definition text file on disk. SoilSpringTimeHistoryInputLayoutData is the DataContext
 * that holds the raw text of the scale-factor, computation-time and time-step boxes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace DormeRex
{
    /// <summary>
    /// Interaction logic for SoilSpringTimeHistoryInputLayout.xaml
    /// </summary>
    public partial class SoilSpringTimeHistoryInputLayout : Window
    {
        /// <summary>
        /// The model document this window edits; it must be set before the window is shown, because
        /// Window_Loaded and every button handler read it without a null check.
        /// </summary>
        public DormeRexDoc msbDoc;

        /// <summary>
        /// Input kind chosen by TimeHistoryInputType_Checked: 0 when the radio label contains DISP,
        /// 1 for VEL, 2 for ACC.
        /// </summary>
        public int m_intSoilSpringTimeHistoryInputType { get; set; }

        /// <summary>
        /// Direction flags loaded from the document; only X is bound to a control (chkUX), while Y
        /// and Z are written back in btnOK_Click exactly as these fields hold them.
        /// </summary>
        public bool m_blSoilSpringTimeHistoryInputDirectionX { get; set; }
        public bool m_blSoilSpringTimeHistoryInputDirectionY { get; set; }
        public bool m_blSoilSpringTimeHistoryInputDirectionZ { get; set; }
        public double m_dbSoilSpringTimeHistoryInputFactorX { get; set; }
        public double m_dbSoilSpringTimeHistoryInputFactorY { get; set; }
        public double m_dbSoilSpringTimeHistoryInputFactorZ { get; set; }

        /// <summary>
        /// Numeric copies from the document; the text boxes edit the string properties in
        /// soilSpringTimeHistoryInputLayoutData instead, and btnOK_Click parses those strings.
        /// </summary>
        public double m_dbTimeHistoryInputComputationTime;
        public double m_dbTimeHistoryInputTimeStep;

        public bool m_blTimeHistoryInputPseudoStaticAnalysis;
        /// <summary>
        /// Layout kind 0 to 3, set from the document on load and from the radio label in
        /// TimeHistoryInputLayoutType_Checked.
        /// </summary>
        public int m_intSoilSpringTimeHistoryInputLayoutType { get; set; }

        /// <summary>
        /// Working copy of the document's function list, filled in Window_Loaded and handed to the
        /// document as a new list on OK.
        /// </summary>
        public List<TIMEHISTORYFUNCTION> m_lstTimeHistoryFunctions { get; set; }

        /// <summary>
        /// Working copy of the document's layout list; btnOK_Click assigns this same list object to
        /// the document.
        /// </summary>
        public List<SOILSPRINGTIMEHISTORYINPUTLAYOUT> m_lstSoilSpringTimeHistoryInputLayout { get; set; }

        public List<SOILSPRINGTIMEHISTORYINPUTBENT> m_lstSoilSpringTimeHistoryInputBent { get; set; }

        /// <summary>
        /// Advanced-analysis flag, kept in step with chkAdvancedSeismicAnalysis by its click
        /// handler and written back on OK.
        /// </summary>
        public bool m_blAdvancedSeismicAnalysis;
        public string m_strUserDefinedDisplacement;

        /// <summary>
        /// Per-bent displacement factors; the array gets one entry per model element
        /// (m_intDormeRexModelSize) when the window loads.
        /// </summary>
        public bool m_blIndividualBentDisplacementFactors;
        public double[] m_dbBentDisplacementFactors;

        /// <summary>
        /// Binding source for the text boxes; it holds strings so the raw text survives until OK
        /// parses it.
        /// </summary>
        public SoilSpringTimeHistoryInputLayoutData soilSpringTimeHistoryInputLayoutData = null;

        /// <summary>
        /// Multi-support flag; btnCreateSampleDisplacement_Click and btnOK_Click set it from
        /// chkDynamicAnalysisSoilSprings before writing it to the document.
        /// </summary>
        public bool m_blMultiSupport;

        /// <summary>
        /// False until Window_Loaded has finished, so the radio-button Checked handlers ignore the
        /// events raised while the stored values are pushed into the controls.
        /// </summary>
        public bool m_blLoaded;

        public SoilSpringTimeHistoryInputLayout()
        {
            // InitializeComponent must run first so the controls exist before the data object is
            // created and bound.
            InitializeComponent();

            m_lstTimeHistoryFunctions = new List<TIMEHISTORYFUNCTION>();

            m_lstSoilSpringTimeHistoryInputLayout = new List<SOILSPRINGTIMEHISTORYINPUTLAYOUT>();

            m_blLoaded = false;
            // These defaults are only shown until Window_Loaded replaces every one of them with
            // the document's values.
            soilSpringTimeHistoryInputLayoutData = new SoilSpringTimeHistoryInputLayoutData();
            soilSpringTimeHistoryInputLayoutData.ScaleFactorX = "1";
            soilSpringTimeHistoryInputLayoutData.ScaleFactorY = "1";
            soilSpringTimeHistoryInputLayoutData.ScaleFactorZ = "0";
            soilSpringTimeHistoryInputLayoutData.ComputationTime = "1";
            soilSpringTimeHistoryInputLayoutData.TimeStep = "0.02";
            // Setting the DataContext last lets the bindings read the defaults set above at once.
            DataContext = soilSpringTimeHistoryInputLayoutData;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // A locked model can still be viewed, but with OK disabled nothing can be written
            // back.
            btnOK.IsEnabled = !msbDoc.m_blModelLocked;

            this.rbtLayout0.Visibility = System.Windows.Visibility.Hidden; //20160418: Currently rbtLayout0 (Layout everywhere) is hidden
            this.rbtLayout0.Visibility = System.Windows.Visibility.Collapsed;

            // Copy each document value into a field first, so Cancel can discard the edits by
            // closing without writing anything back.
            m_dbTimeHistoryInputComputationTime = msbDoc.m_dbTimeHistoryInputComputationTime;
            m_dbTimeHistoryInputTimeStep = msbDoc.m_dbTimeHistoryInputTimeStep;

            m_blTimeHistoryInputPseudoStaticAnalysis = msbDoc.m_blTimeHistoryInputPseudoStaticAnalysis;
            chkPseudoStatic.IsChecked = m_blTimeHistoryInputPseudoStaticAnalysis;

            m_intSoilSpringTimeHistoryInputType = msbDoc.m_intSoilSpringTimeHistoryInputType;

            m_blIndividualBentDisplacementFactors = msbDoc.m_blIndividualBentDisplacementFactors;
            // A new array lets the bent-factor dialog change these values without touching the
            // document's array until OK copies them back element by element.
            m_dbBentDisplacementFactors = new double[msbDoc.m_intDormeRexModelSize];
            for (int i = 0; i < msbDoc.m_intDormeRexModelSize; i++)
            {
                m_dbBentDisplacementFactors[i] = msbDoc.m_dbBentDisplacementFactors[i];
            }

            chkIndividualBentDisplacementFactors.IsChecked = m_blIndividualBentDisplacementFactors;
            pnlBentDisplacementFactors.IsEnabled = (bool)chkIndividualBentDisplacementFactors.IsChecked;

            m_intSoilSpringTimeHistoryInputLayoutType = msbDoc.m_intSoilSpringTimeHistoryInputLayoutType;
            // Setting IsChecked raises the radio Checked event, but m_blLoaded is still false, so
            // the value read from the document is not overwritten; a value outside 0 to 3 checks
            // no button.
            if (m_intSoilSpringTimeHistoryInputLayoutType == 0)
            {
                rbtLayout0.IsChecked = true;
            }
            else if (m_intSoilSpringTimeHistoryInputLayoutType == 1)
            {
                rbtLayout1.IsChecked = true;
            }
            else if (m_intSoilSpringTimeHistoryInputLayoutType == 2)
            {
                rbtLayout2.IsChecked = true;
            }
            else if (m_intSoilSpringTimeHistoryInputLayoutType == 3)
            {
                rbtLayout3.IsChecked = true;
            }

            m_blSoilSpringTimeHistoryInputDirectionX = msbDoc.m_blSoilSpringTimeHistoryInputDirectionX;
            m_blSoilSpringTimeHistoryInputDirectionY = msbDoc.m_blSoilSpringTimeHistoryInputDirectionY;
            m_blSoilSpringTimeHistoryInputDirectionZ = msbDoc.m_blSoilSpringTimeHistoryInputDirectionZ;
            chkUX.IsChecked = m_blSoilSpringTimeHistoryInputDirectionX;

            m_dbSoilSpringTimeHistoryInputFactorX = msbDoc.m_dbSoilSpringTimeHistoryInputFactorX;
            m_dbSoilSpringTimeHistoryInputFactorY = msbDoc.m_dbSoilSpringTimeHistoryInputFactorY;
            m_dbSoilSpringTimeHistoryInputFactorZ = msbDoc.m_dbSoilSpringTimeHistoryInputFactorZ;
            // Pushing the values through the data object raises PropertyChanged, so the bound text
            // boxes show the document's numbers instead of the constructor defaults.
            soilSpringTimeHistoryInputLayoutData.ScaleFactorX = m_dbSoilSpringTimeHistoryInputFactorX.ToString();
            soilSpringTimeHistoryInputLayoutData.ScaleFactorY = m_dbSoilSpringTimeHistoryInputFactorY.ToString();
            soilSpringTimeHistoryInputLayoutData.ScaleFactorZ = m_dbSoilSpringTimeHistoryInputFactorZ.ToString();
            soilSpringTimeHistoryInputLayoutData.ComputationTime = m_dbTimeHistoryInputComputationTime.ToString();
            soilSpringTimeHistoryInputLayoutData.TimeStep = m_dbTimeHistoryInputTimeStep.ToString();

            // Each function becomes a new object holding the same three values, so adding or
            // removing entries here leaves the document's list unchanged.
            for (int i = 0; i < msbDoc.m_lstTimeHistoryFunctions.Count; i++)
            {
                m_lstTimeHistoryFunctions.Add(new TIMEHISTORYFUNCTION
                {
                    m_blBeingUsed = msbDoc.m_lstTimeHistoryFunctions[i].m_blBeingUsed,
                    m_strName = msbDoc.m_lstTimeHistoryFunctions[i].m_strName,
                    Function = msbDoc.m_lstTimeHistoryFunctions[i].Function
                });
            }

            // Each layout is rebuilt with new input entries that carry only m_strName; no other
            // member of the document's inputs is copied.
            for (int i = 0; i < msbDoc.m_lstSoilSpringTimeHistoryInputLayout.Count; i++)
            {
                m_lstSoilSpringTimeHistoryInputLayout.Add(new SOILSPRINGTIMEHISTORYINPUTLAYOUT());

                for (int j = 0; j < msbDoc.m_lstSoilSpringTimeHistoryInputLayout[i].lstSoilSpringTimeHistoryInput.Count; j++)
                {
                    m_lstSoilSpringTimeHistoryInputLayout[i].lstSoilSpringTimeHistoryInput.Add(new SOILSPRINGTIMEHISTORYINPUT
                    {
                        m_strName = msbDoc.m_lstSoilSpringTimeHistoryInputLayout[i].lstSoilSpringTimeHistoryInput[j].m_strName
                    });
                }
            }

            // The X scale-factor panel is enabled only while the X direction is checked;
            // chkUX_Click keeps this true after load.
            pnlScaleFactorX.IsEnabled = (bool)chkUX.IsChecked;

            this.lblScaleFactorXUnit.Content = "[in]";
            // The unit label defaults to inches, and a document unit of 0 switches it to metres.
            if (msbDoc.m_intUnit == 0) this.lblScaleFactorXUnit.Content = "[m]";

            m_blMultiSupport = msbDoc.m_blMultiSupport;

            //Advanced Seismic Analysis
            m_blAdvancedSeismicAnalysis = msbDoc.m_blAdvancedSeismicAnalysis;
            m_strUserDefinedDisplacement = msbDoc.m_strUserDefinedDisplacement;            
            chkAdvancedSeismicAnalysis.IsChecked = m_blAdvancedSeismicAnalysis;
            // The displacement panel follows the checkbox here, and
            // chkAdvancedSeismicAnalysis_Click keeps it in step later.
            pnlAdvancedDisplacement.IsEnabled = (bool)chkAdvancedSeismicAnalysis.IsChecked;            

            // Multi-Support
            chkDynamicAnalysisSoilSprings.IsChecked = m_blMultiSupport;
            // The static pushover group and the multi-support panel are enabled opposite to each
            // other, so only one is editable at a time.
            grpStaticPushover.IsEnabled = !(chkDynamicAnalysisSoilSprings.IsChecked == true);
            pnlDynamicAnalysisSoilSprings.IsEnabled = chkDynamicAnalysisSoilSprings.IsChecked == true;

            // From here on, radio Checked events come from the user and update the stored type
            // fields.
            m_blLoaded = true;

            // Runs after m_blLoaded is set, so it just disables the multi-support group when the
            // document's version number is below its full-version number.
            if (msbDoc.m_intVersion < msbDoc.m_intFULL_VERSION_VERSION_NUMBER) grpDynamicAnalysisSoilSprings.IsEnabled = false;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // The folder checked is ModelFolder\FileName+Sfx\FileName+DispHistFolderExt, the one
            // CreateFolderForMultiSupport makes; the check runs only for a saved model with
            // multi-support on, and a failure returns before anything is written.
            if (chkDynamicAnalysisSoilSprings.IsChecked == true && msbDoc.m_blGoodFileName && Directory.Exists(msbDoc.m_strModelFolder + "\\" + msbDoc.m_strFileName + msbDoc.m_strFileNameSfx + "\\" + msbDoc.m_strFileName + msbDoc.m_strDispHistFolderExt) == false)
            {
                MessageBox.Show("Soil movement displacement files do not exist. Please define the displacement files (see \"Dynamic Analysis (Multi-Support)\" section). Otherwise, \"Dynamic Analysis(Multi-Support)\" checkbox cannot be checked.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            double dbFactorX, dbComputationTime, dbTimeStep;
            // The three parses short-circuit, so the first bad entry stops the rest; for example a
            // time step of "0,02x" shows the warning and keeps the window open. The Y and Z text
            // is not parsed here.
            if (!double.TryParse(soilSpringTimeHistoryInputLayoutData.ScaleFactorX, out dbFactorX) || !double.TryParse(soilSpringTimeHistoryInputLayoutData.ComputationTime, out dbComputationTime) || !double.TryParse(soilSpringTimeHistoryInputLayoutData.TimeStep, out dbTimeStep))
            {
                MessageBox.Show("Please enter valid numbers.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            // From here on the document is overwritten; the X direction, pseudo-static flag and
            // multi-support state come from the controls, and the other values come from the
            // fields.
            msbDoc.m_intSoilSpringTimeHistoryInputType = m_intSoilSpringTimeHistoryInputType;
            msbDoc.m_intSoilSpringTimeHistoryInputLayoutType = m_intSoilSpringTimeHistoryInputLayoutType;
            msbDoc.m_blSoilSpringTimeHistoryInputDirectionX = (bool)chkUX.IsChecked;
            msbDoc.m_blSoilSpringTimeHistoryInputDirectionY = m_blSoilSpringTimeHistoryInputDirectionY;
            msbDoc.m_blSoilSpringTimeHistoryInputDirectionZ = m_blSoilSpringTimeHistoryInputDirectionZ;
            msbDoc.m_blTimeHistoryInputPseudoStaticAnalysis = (bool)chkPseudoStatic.IsChecked;
            msbDoc.m_dbSoilSpringTimeHistoryInputFactorX = dbFactorX;
            msbDoc.m_dbSoilSpringTimeHistoryInputFactorY = m_dbSoilSpringTimeHistoryInputFactorY;
            msbDoc.m_dbSoilSpringTimeHistoryInputFactorZ = m_dbSoilSpringTimeHistoryInputFactorZ;
            msbDoc.m_dbTimeHistoryInputComputationTime = dbComputationTime;
            msbDoc.m_dbTimeHistoryInputTimeStep = dbTimeStep;
            // ToList gives the document a new list, while the layout list on the next line is the
            // same object this window filled.
            msbDoc.m_lstTimeHistoryFunctions = m_lstTimeHistoryFunctions.ToList();
            msbDoc.m_lstSoilSpringTimeHistoryInputLayout = m_lstSoilSpringTimeHistoryInputLayout;

            msbDoc.m_blAdvancedSeismicAnalysis = m_blAdvancedSeismicAnalysis;
            msbDoc.m_strUserDefinedDisplacement = m_strUserDefinedDisplacement;

            msbDoc.m_blIndividualBentDisplacementFactors = m_blIndividualBentDisplacementFactors;
            // Copies into the document's existing array, whose length must be at least
            // m_intDormeRexModelSize, the same size used for the local array.
            for (int i = 0; i < msbDoc.m_intDormeRexModelSize; i++)
            {
                msbDoc.m_dbBentDisplacementFactors[i] = m_dbBentDisplacementFactors[i];
            }

            this.m_blMultiSupport = chkDynamicAnalysisSoilSprings.IsChecked == true;
            msbDoc.m_blMultiSupport = m_blMultiSupport;

            // Marks the document changed, so the edits are treated as unsaved changes of the
            // model.
            msbDoc.m_blIsModified = true;
            Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Closes without copying the fields back; only btnOK_Click writes them to the
            // document.
            Close();
        }

        private void TimeHistoryInputType_Checked(object sender, RoutedEventArgs e)
        {
            // Skips the Checked events raised while Window_Loaded sets the initial radio state.
            if (m_blLoaded == false)
                return;

            RadioButton rb = sender as RadioButton;
            if (rb != null)
            {
                // The mode comes from the upper-cased radio label, so renaming a label in the XAML
                // changes which type is stored; a label with none of the three keywords leaves the
                // value unchanged.
                string content = rb.Content.ToString().ToUpper();
                if (content.IndexOf("DISP") != -1) m_intSoilSpringTimeHistoryInputType = 0;
                else if (content.IndexOf("VEL") != -1) m_intSoilSpringTimeHistoryInputType = 1;
                else if (content.IndexOf("ACC") != -1) m_intSoilSpringTimeHistoryInputType = 2;
            }
        }

        private void TimeHistoryInputLayoutType_Checked(object sender, RoutedEventArgs e)
        {
            if (m_blLoaded == false)
                return;

            RadioButton rb = sender as RadioButton;
            if (rb != null)
            {
                string content = rb.Content.ToString().ToUpper();

                // The order matters: COLUMN is tested before BENT, so a label containing both
                // words, such as "Column in bent", gives 3, not 2.
                if (content.IndexOf("EVERYWHERE") != -1) m_intSoilSpringTimeHistoryInputLayoutType = 0;
                else if (content.IndexOf("WITHIN") != -1) m_intSoilSpringTimeHistoryInputLayoutType = 1;
                else if (content.IndexOf("COLUMN") != -1) m_intSoilSpringTimeHistoryInputLayoutType = 3;
                else if (content.IndexOf("BENT") != -1) m_intSoilSpringTimeHistoryInputLayoutType = 2;
            }
        }

        private void btnDefineTimeHistoryInputLayout_Click(object sender, RoutedEventArgs e)
        {
            // Each child dialog gets this window and the document and is shown modally with this
            // window as owner, so this handler returns only after the child closes.
            SoilSpringTimeHistoryInputLayoutDefinition soilSpringTimeHistoryInputLayoutDefinition = new SoilSpringTimeHistoryInputLayoutDefinition();
            soilSpringTimeHistoryInputLayoutDefinition.soilSpringTimeHistoryInputLayout = this;
            soilSpringTimeHistoryInputLayoutDefinition.msbDoc = msbDoc;
            soilSpringTimeHistoryInputLayoutDefinition.Owner = this;
            soilSpringTimeHistoryInputLayoutDefinition.ShowDialog();
        }

        private void btnDefineTimeHistoryFunction_Click(object sender, RoutedEventArgs e)
        {
            TimeHistoryFunctions timehistoryfunctions = new TimeHistoryFunctions();
            timehistoryfunctions.soilSpringTimeHistoryInputLayout = this;
            timehistoryfunctions.msbDoc = msbDoc;
            timehistoryfunctions.Owner = this;
            timehistoryfunctions.ShowDialog();
        }

        private void chkUX_Click(object sender, RoutedEventArgs e)
        {
            // The cast assumes a two-state checkbox; an indeterminate (null) value would throw.
            pnlScaleFactorX.IsEnabled = (bool)chkUX.IsChecked;
        }

        private void chkAdvancedSeismicAnalysis_Click(object sender, RoutedEventArgs e)
        {
            pnlAdvancedDisplacement.IsEnabled = (bool)chkAdvancedSeismicAnalysis.IsChecked;
            // Updates the field at once, because the field, not the checkbox, is what btnOK_Click
            // copies to the document.
            m_blAdvancedSeismicAnalysis = (bool)chkAdvancedSeismicAnalysis.IsChecked;
        }

        private void btnDefineUserDefinedDisplacement_Click(object sender, RoutedEventArgs e)
        {
            UserDefinedDisplacement userDefinedDisplacement = new UserDefinedDisplacement();
            userDefinedDisplacement.msbDoc = msbDoc;
            userDefinedDisplacement.Owner = this;
            userDefinedDisplacement.soilSpringTimeHistoryInputLayout = this;
            userDefinedDisplacement.ShowDialog();
        }

        private void chkIndividualBentDisplacementFactors_Click(object sender, RoutedEventArgs e)
        {
            // The field changes at once and is written to the document only on OK.
            m_blIndividualBentDisplacementFactors = (bool)chkIndividualBentDisplacementFactors.IsChecked;
            pnlBentDisplacementFactors.IsEnabled = m_blIndividualBentDisplacementFactors;
        }

        private void btnModifyBentDisplacementFactors_Click(object sender, RoutedEventArgs e)
        {
            var bentDisplacementFactors = new BentDisplacementFactors();
            bentDisplacementFactors.msbDoc = msbDoc;
            bentDisplacementFactors.Owner = this;
            bentDisplacementFactors.soilSpringTimeHistoryInputLayout = this;
            bentDisplacementFactors.ShowDialog();
        }
        
        private void btnCheckDisplacementTimeHistories_Click(object sender, RoutedEventArgs e)
        {
            // The displacement folder path is built from the saved file name, so an unsaved model
            // is refused.
            if (msbDoc.m_blGoodFileName == false)
            {
                MessageBox.Show("Please save the model file first.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            // The folder is made first so the check dialog opens on a directory that exists.
            CreateFolderForMultiSupport();
            CheckDisplacementTimeHistoryInput checkDisplacementTimeHistorytInput = new CheckDisplacementTimeHistoryInput();
            checkDisplacementTimeHistorytInput.msbDoc = msbDoc;
            checkDisplacementTimeHistorytInput.Owner = this;            
            checkDisplacementTimeHistorytInput.ShowDialog();
        }

        private void chkDynamicAnalysisSoilSprings_Click(object sender, RoutedEventArgs e)
        {
            // Turning multi-support on needs a saved model; the checkbox is reset to unchecked, so
            // the panels keep their previous state.
            if (chkDynamicAnalysisSoilSprings.IsChecked == true && msbDoc.m_blGoodFileName == false)
            {
                MessageBox.Show("Please save the model file first.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                chkDynamicAnalysisSoilSprings.IsChecked = false;
                return;
            }

            // The pushover group and the multi-support panel switch opposite to each other, as in
            // Window_Loaded.
            grpStaticPushover.IsEnabled = !(chkDynamicAnalysisSoilSprings.IsChecked == true);
            pnlDynamicAnalysisSoilSprings.IsEnabled = chkDynamicAnalysisSoilSprings.IsChecked == true;
        }

        private void btnCreateSampleDisplacement_Click(object sender, RoutedEventArgs e)
        {
            if (msbDoc.m_blGoodFileName == false)
            {
                MessageBox.Show("Please save the model file first.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            // The multi-support flag is written to the document before generating, because
            // CreateSampleDisplacementInput reads the field to decide whether input motions must
            // be checked.
            CreateFolderForMultiSupport();
            m_blMultiSupport = chkDynamicAnalysisSoilSprings.IsChecked == true;
            msbDoc.m_blMultiSupport = m_blMultiSupport;            
            CreateSampleDisplacementInput();            
        }

        private void btnOtherDirections_Click(object sender, RoutedEventArgs e)
        {
            var imposedDispDirections = new ImposedDispDirections();
            imposedDispDirections.msbDoc = msbDoc;
            imposedDispDirections.Owner = this;
            imposedDispDirections.soilSpringTimeHistoryInputLayout = this;
            imposedDispDirections.ShowDialog();
        }

        private void BtnCheckDefinitionFile_Click(object sender, RoutedEventArgs e)
        {
            if (msbDoc.m_blGoodFileName == false)
            {
                MessageBox.Show("Please save the model file first.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            CreateFolderForMultiSupport();

            EditAll win = new EditAll();
            win.msbDoc = msbDoc;
            win.Owner = this;

            // Splitting on both CR and LF with empty entries removed drops blank lines and works
            // with either line ending.
            char[] charSeparators = new char[] { '\r', '\n' };
            string[] strArrData = null;
            string strDataWorkingFolder = msbDoc.m_strFileName + msbDoc.m_strDispHistFolderExt;
            // The same folder CreateFolderForMultiSupport has just made, so the file path always
            // points into an existing directory.
            string strDataFolder = msbDoc.m_strModelFolder + "\\" + msbDoc.m_strFileName + msbDoc.m_strFileNameSfx + "\\" + strDataWorkingFolder;
            string strFileName = "DISPHISTINFO.txt";
            string strFileNameWithPath = strDataFolder + "\\" + strFileName;

            // A missing or unreadable file is ignored, leaving strArrData null, so the editor
            // opens empty.
            try
            {
                strArrData = File.ReadAllLines(strFileNameWithPath);
            }
            catch (Exception) { }

            string strData = "";
            // Lines are joined with CRLF and no line ending after the last one; for example "1
            // 0.01 2000" and "2 0.02 1500" become one two-line string.
            if (strArrData != null && strArrData.Length > 0)
            {
                for (int i = 0; i < strArrData.Length; i++)
                {
                    strData += strArrData[i];
                    if (i < strArrData.Length - 1)
                    {
                        strData += "\r\n";
                    }
                }
            }

            win.m_strTitle = "Editing File: " + strFileName;
            win.m_strGroupBoxHeader = "Motion Definition";
            // Tells the editor each row has three columns: set number, time step and number of
            // steps.
            win.m_strNumberInfo = "Please enter 3 numbers in each row (Set #, Time Step, and Number of Steps):";
            win.m_strData = strData;
            win.m_intNumberOfCols = 3;

            // A dialog closed without a result returns null, and this cast would then throw.
            bool blOK = (bool)win.ShowDialog();
            if (blOK)
            {
                strData = win.m_strData;
                string[] strArrNewData = strData.Split(charSeparators, StringSplitOptions.RemoveEmptyEntries);
                // The edited text is split back into lines and overwrites the file as UTF-8; any
                // blank lines typed in are dropped.
                File.WriteAllLines(strFileNameWithPath, strArrNewData, System.Text.Encoding.UTF8);
            }
        }

        /// <summary>
        /// Directory.CreateDirectory creates any missing parent folders and does nothing if the
        /// folder exists, so this is safe to call before each file action; it returns true on every
        /// path that does not throw.
        /// </summary>
        private bool CreateFolderForMultiSupport()
        {
            string strModelNamePath = msbDoc.m_strModelFolder + "\\" + msbDoc.m_strFileName + msbDoc.m_strFileNameSfx;
            string strModelPath = strModelNamePath + "\\" + msbDoc.m_strFileName;
            string strDataFolder = strModelPath + msbDoc.m_strDispHistFolderExt;

            Directory.CreateDirectory(strDataFolder);

            return true;
        }

        /// <summary>
        /// Writes one sample data file per selected motion, support, spring depth and direction,
        /// plus one info line per motion. It returns false when the model is unsaved or no motion
        /// is defined or selected, and true after all files are written.
        /// </summary>
        public bool CreateSampleDisplacementInput()
        {
            if (msbDoc.m_blGoodFileName == false)
            {
                MessageBox.Show("Please save the model file first.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }

            string strModelNamePath = msbDoc.m_strFileName + msbDoc.m_strFileNameSfx;
            // The model working folder on the document is set here, and the relative folder
            // creation below depends on it.
            msbDoc.m_strModelWorkingFolder = msbDoc.m_strModelFolder + "\\" + strModelNamePath;
            string strBaseFolder = msbDoc.m_strModelFolder;

            msbDoc.m_intMultiMotion_currNum = 0;
            // Motion checks apply only when the document's FEA type is 2, or when it is 3 and
            // multi-support is on; other types skip straight to writing.
            if (msbDoc.m_intFEAType == 2 || ((msbDoc.m_intFEAType == 3) && m_blMultiSupport))
            {
                if (msbDoc.m_intMultiMotion_numMotions <= 0)
                {
                    MessageBox.Show("Input motions have not been defined yet. Please click \"Select Input Motions\" to define input motions first.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
                if (msbDoc.m_intMultiMotionMotion_numOfSelected <= 0)
                {
                    MessageBox.Show("Please choose at least one input motion.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
            }

            Splash.BeginDisplayOwner(this);
            Splash.Loading("This may take some time, please wait...");

            // The working directory is switched so the relative folder name below is created
            // inside the model working folder, then switched back to the model folder.
            Directory.SetCurrentDirectory(msbDoc.m_strModelWorkingFolder);

            string strDataWorkingFolder = msbDoc.m_strFileName + msbDoc.m_strDispHistFolderExt;
            Directory.CreateDirectory(strDataWorkingFolder);
            string strDataFolder = msbDoc.m_strModelWorkingFolder + "\\" + strDataWorkingFolder;

            Directory.SetCurrentDirectory(strBaseFolder);

            string strArrForMultiMotion_motionDirs;
            int intMultiMotion_currNum = 0;

            // The info file name comes from the document's format string; each selected motion
            // adds one line to it.
            StreamWriter swDispHistInfoFile = new StreamWriter(strDataFolder + "\\" + string.Format(msbDoc.m_strDispHistInfoFile));

            double[,] dbArrDispTemp = null;
            double[,] dbArrVelTemp = null;
            double[,] dbArrAccTemp = null;

            // One scale factor per direction, indexed 0 to 2 for X, Y and Z, as passed to
            // CalculateSingleMotionDisp.
            double[] dbArrScaleFactor = new double[3];
            dbArrScaleFactor[0] = msbDoc.m_dbScaleFactor;
            dbArrScaleFactor[1] = msbDoc.m_dbScaleFactorY;
            dbArrScaleFactor[2] = msbDoc.m_dbScaleFactorZ;

            for (int i = 0; i < msbDoc.m_intMultiMotion_numMotions; i++)
            {
                // Unselected motions are skipped before the set counter moves, so sets are
                // numbered by selected motions only; selection flags 1,0,1 give sets 1 and 2.
                if (msbDoc.m_intMultiMotionMotion_Selected[i] == 0)
                    continue;

                double local_m_dbMultiMotionMotion_timeStep = msbDoc.m_dbMultiMotionMotion_timeStep[i];
                int local_m_intMultiMotionMotion_numOfPoints = msbDoc.m_intMultiMotionMotion_numOfPoints[i];
                strArrForMultiMotion_motionDirs = msbDoc.m_strArrMultiMotion_motionDirs[i];

                // Fresh 3-by-N arrays for each motion, one row per direction, filled by
                // CalculateSingleMotionDisp.
                dbArrDispTemp = new double[3, local_m_intMultiMotionMotion_numOfPoints];
                dbArrVelTemp = new double[3, local_m_intMultiMotionMotion_numOfPoints];
                dbArrAccTemp = new double[3, local_m_intMultiMotionMotion_numOfPoints];
                msbDoc.CalculateSingleMotionDisp(strArrForMultiMotion_motionDirs, local_m_intMultiMotionMotion_numOfPoints, local_m_dbMultiMotionMotion_timeStep, dbArrScaleFactor, ref dbArrDispTemp, ref dbArrVelTemp, ref dbArrAccTemp);

                // When the document unit is 0, each acceleration value is multiplied by 0.01, so
                // 250 becomes 2.5; displacement and velocity are not scaled.
                if (msbDoc.m_intUnit == 0)
                {
                    for (int m = 0; m < 3; m++)
                    {
                        for (int n = 0; n < local_m_intMultiMotionMotion_numOfPoints; n++)
                        {
                            dbArrAccTemp[m, n] *= 0.01;
                        }
                    }
                }

                intMultiMotion_currNum++;
                string strDispHistorySampleDataSetNumber = String.Format(msbDoc.m_strDispHistSetNumber, intMultiMotion_currNum);
                if (swDispHistInfoFile != null)
                {
                    // Each info line holds the set label, the time step in general format and the
                    // point count, such as "<set>  0.01 2000".
                    swDispHistInfoFile.WriteLine(String.Format("{0}  {1:g} {2:d}", strDispHistorySampleDataSetNumber, local_m_dbMultiMotionMotion_timeStep, local_m_intMultiMotionMotion_numOfPoints));
                }

                // Supports run from 0 to m_intNumberOfSpans inclusive, one more than the span
                // count; the file name takes the support and direction as 1-based numbers but the
                // depth index k as 0-based.
                for (int j = 0; j < msbDoc.m_intNumberOfSpans + 1; j++)
                {
                    for (int k = 0; k < msbDoc.m_intMultiSpanNumOfSoilSpringDepths[j]; k++)
                    {
                        for (int l = 0; l < 3; l++)
                        {
                            // With 2 spans, 4 spring depths at each support and 3 directions, one
                            // motion writes 3 × 4 × 3 = 36 files.
                            StreamWriter swDispHistDataSampleFile = new StreamWriter(strDataFolder + "\\" + string.Format(msbDoc.m_strDispHistFilenameFormat, intMultiMotion_currNum, j + 1, k, l + 1)); 
                            if (swDispHistDataSampleFile != null)
                            {
                                for (int m = 0; m < local_m_intMultiMotionMotion_numOfPoints; m++)
                                {
                                    // Every point of the acceleration row for this direction is
                                    // written as one value per line, with six significant digits.
                                    swDispHistDataSampleFile.WriteLine("{0:g6}", dbArrAccTemp[l, m]); 
                                }

                                swDispHistDataSampleFile.Close();
                            }
                        }
                    }
                }
            }

            if (swDispHistInfoFile != null)
                swDispHistInfoFile.Close();         

            // Restores the model folder as the current directory, as after the folder creation
            // above.
            Directory.SetCurrentDirectory(strBaseFolder);

            Splash.EndDisplay();
            MessageBox.Show("Done with creating sample displacement time history input.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
            return true;
        }
    }

    /// <summary>
    /// Text-box binding source that raises PropertyChanged on each setter, so values set in code,
    /// such as those in Window_Loaded, appear in the bound controls.
    /// </summary>
    public class SoilSpringTimeHistoryInputLayoutData : System.ComponentModel.INotifyPropertyChanged
    {
        private string m_strScaleFactorX;
        private string m_strScaleFactorY;
        private string m_strScaleFactorZ;
        private string m_strComputationTime;
        private string m_strTimeStep;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public string ScaleFactorX
        {
            get { return m_strScaleFactorX; }
            set { m_strScaleFactorX = value; OnPropertyChanged("ScaleFactorX"); }
        }

        public string ScaleFactorY
        {
            get { return m_strScaleFactorY; }
            set { m_strScaleFactorY = value; OnPropertyChanged("ScaleFactorY"); }
        }

        public string ScaleFactorZ
        {
            get { return m_strScaleFactorZ; }
            set { m_strScaleFactorZ = value; OnPropertyChanged("ScaleFactorZ"); }
        }

        public string ComputationTime
        {
            get { return m_strComputationTime; }
            set { m_strComputationTime = value; OnPropertyChanged("ComputationTime"); }
        }

        public string TimeStep
        {
            get { return m_strTimeStep; }
            set { m_strTimeStep = value; OnPropertyChanged("TimeStep"); }
        }

        /// <summary>
        /// The handler is copied to a local first, so a subscriber removed between the null check
        /// and the call cannot make the call throw.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
