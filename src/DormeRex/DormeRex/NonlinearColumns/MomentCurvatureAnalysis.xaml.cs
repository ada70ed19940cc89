using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows;
using OxyPlot;

namespace DormeRex
{
    /// <summary>
    /// Moment-curvature analysis of the fiber section that ColumnFiberSection edits, run in OpenSees with the
    /// document's MomentCurvatureDirection, AxialLoad, MaximumCurvature, NumberOfLoadingSteps and NumberOfUnloadingSteps;
    /// MomentCurvatureAnalysisProgress shows the run, then the moment is plotted against the curvature.
    /// </summary>
    public partial class MomentCurvatureAnalysis : Window
    {
        public DormeRexDoc msbDoc;
        public ColumnFiberSection columnFiberSection;
        public AnalysisEngine analysisEngine;
        public OxyPlotData oxyPlotData;

        public MomentCurvatureAnalysis()
        {
            InitializeComponent();

            oxyPlotData = new OxyPlotData();
            this.DataContext = oxyPlotData;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            bool blUS = (msbDoc.m_intUnit == 1);
            cboDirection.SelectedIndex = msbDoc.MomentCurvatureDirection;
            txtAxialLoad.Text = msbDoc.AxialLoad.ToString();
            txtMaximumCurvature.Text = msbDoc.MaximumCurvature.ToString();
            txtNumberOfLoadingSteps.Text = msbDoc.NumberOfLoadingSteps.ToString();
            txtNumberOfUnloadingSteps.Text = msbDoc.NumberOfUnloadingSteps.ToString();

            lblAxialLoadUnit.Content = blUS ? "kip" : "kN";
            lblMaximumCurvatureUnit.Content = blUS ? "1/in" : "1/m";
            oxyPlotData.XTitle = blUS ? "Curvature (1/in)" : "Curvature (1/m)";
            oxyPlotData.YTitle = blUS ? "Moment (kip-ft)" : "Moment (kN-m)";
        }

        private void btnRunAnalysis_Click(object sender, RoutedEventArgs e)
        {
            double dbAxialLoad, dbMaximumCurvature;
            int intLoadingSteps, intUnloadingSteps;
            if (!double.TryParse(txtAxialLoad.Text, out dbAxialLoad) || !double.TryParse(txtMaximumCurvature.Text, out dbMaximumCurvature) ||
                dbMaximumCurvature <= 0 || !int.TryParse(txtNumberOfLoadingSteps.Text, out intLoadingSteps) || intLoadingSteps <= 0 ||
                !int.TryParse(txtNumberOfUnloadingSteps.Text, out intUnloadingSteps) || intUnloadingSteps < 0)
            {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            msbDoc.MomentCurvatureDirection = cboDirection.SelectedIndex;
            msbDoc.AxialLoad = dbAxialLoad;
            msbDoc.MaximumCurvature = dbMaximumCurvature;
            msbDoc.NumberOfLoadingSteps = intLoadingSteps;
            msbDoc.NumberOfUnloadingSteps = intUnloadingSteps;
            msbDoc.m_blIsModified = true;

            string strCurrDir = Directory.GetCurrentDirectory();
            Directory.SetCurrentDirectory(msbDoc.m_strTempFolder);

            string strFileName = "MomentCurvature";
            // no quick-check result window follows this run (MomentCurvatureAnalysisProgress opens one for types 0-3)
            msbDoc.m_intQuickCheckAnalysisType = 4;
            if (analysisEngine.CreateMomentCurvatureTcl(strFileName, EditedSection(), msbDoc.MomentCurvatureDirection, msbDoc.AxialLoad,
                msbDoc.MaximumCurvature, msbDoc.NumberOfLoadingSteps, msbDoc.NumberOfUnloadingSteps) == true)
            {
                ProcessStartInfo startInfo = new ProcessStartInfo();
                startInfo.CreateNoWindow = true;
                startInfo.UseShellExecute = false;
                startInfo.FileName = msbDoc.m_appParentPath + "\\openSees.exe";
                startInfo.WindowStyle = ProcessWindowStyle.Hidden;
                startInfo.Arguments = strFileName + ".tcl";
                try
                {
                    msbDoc.m_exeProcess = Process.Start(startInfo);
                }
                catch (Exception)
                {
                    MessageBox.Show("OpenSees could not be started.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                    Directory.SetCurrentDirectory(strCurrDir);
                    return;
                }

                MomentCurvatureAnalysisProgress progress = new MomentCurvatureAnalysisProgress();
                progress.msbDoc = msbDoc;
                progress.mainWindow = analysisEngine.mainWindow;
                progress.Owner = this;
                progress.ShowDialog();
                msbDoc.m_exeProcess.WaitForExit();

                double[] curvature, moment;
                List<DataPoint> points = new List<DataPoint>();
                if (analysisEngine.ReadMomentCurvature(strFileName, out curvature, out moment))
                {
                    for (int i = 0; i < curvature.Length; i++)
                    {
                        points.Add(new DataPoint(curvature[i], moment[i]));
                    }
                }
                oxyPlotData.Points = points;
            }

            Directory.SetCurrentDirectory(strCurrDir);
        }

        // the section being edited: the values of ColumnFiberSection, else of BridgeColumnProperties, else its stored SECTION
        private SECTION EditedSection()
        {
            BridgeColumnProperties columnProperties = columnFiberSection.bridgeColumnProperties;
            SECTION edited = columnProperties.m_lstSections[columnProperties.m_intPreviousSectionIndex];
            SECTION section = new SECTION();
            foreach (PropertyInfo property in typeof(SECTION).GetProperties())
            {
                object owner = columnFiberSection;
                FieldInfo field = typeof(ColumnFiberSection).GetField(property.Name);
                if (field == null)
                {
                    owner = columnProperties;
                    field = typeof(BridgeColumnProperties).GetField(property.Name);
                }
                property.SetValue(section, (field != null && field.FieldType == property.PropertyType) ? field.GetValue(owner) : property.GetValue(edited));
            }
            section.m_blLinearColumn = false;
            section.m_blUserDefinedMomentCurvature = false;
            section.m_blActivateSteelJacket = columnFiberSection.m_blSteelJacket;
            return section;
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
