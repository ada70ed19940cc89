/*
 * Main WPF window that, once loaded, creates the application's worker objects and points them at
 * one shared DormeRexDoc and at this window. It also makes a per-session temp folder, adjusts
 * version text and menus by the document's version numbers, and opens a model named on the command
 * line. The Open, Exit and Run commands go to OpenModel, Close and
 * analysisEngine.SaveModelAndRunAnalysis. Most public component fields stay null until
 * Window_Loaded has run, so handlers that use them depend on that order.
 */
using HelixToolkit.Wpf;
using Microsoft.Win32;
using OpenTK;
using OpenTK.Graphics.OpenGL;
using System;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using System.Xml.Serialization;

namespace DormeRex
{
    /// <summary>
    /// Interaction logic for DormeRexMainWindow.xaml
    /// </summary>
    public partial class DormeRexMainWindow : Window
    {
        const string helpfile = "DormeRex.chm";
        private int _mouseStartX;
        private int _mouseStartY;
        public AbutmentResponseHistories abutmentResponseHistories;
        public AnalysisEngine analysisEngine;
        public AbutmentModels abutmentModels;
        public ReadMiscOutput readMiscOutput;
        public ESA esa;
        private float angleX;  //For tracking of mouse movements in the OpenGL window
        private float angleXS;
        private float angleY;
        private float angleYS;
        public BridgeEDP bridgeEDP;
        public BridgeMaxForces bridgeMaxForces;
        public BridgePeakAcc bridgePeakAcc;
        public BridgeResponseDistribution bridgeResponseDistribution;
        public ColumnResponseHistories columnResponseHistories;
        public ColumnResponseProfiles columnResponseProfiles;
        public ColumnResponseRelationships columnResponseRelationships;
        public DeckHingeResponseHistories deckHingeResponseHistories;
        public DeckResponseHistories deckResponseHistories;
        private float distance = 5.0f; //For tracking of mouse movements in the OpenGL window
        private float distanceS = 5.0f;
        public DeformedMesh deformedMesh;
        private bool firstTime = true;
        private bool firstTimeGL = true;
        public PileResponseProfiles pileResponseProfiles;
        public PileResponseHistories pileResponseHistories;
        public PileResponseRelationships pileResponseRelationships;
        public FiniteElementMesh feMesh;
        public GLControl glc;
        public GroundMotions groundMotions;
        public IsolationBearingResponseHistories isolationBearingResponseHistories;
        private bool loaded;
        public EquivalentStaticAnalysis longitudinalESAOutput;
        private bool m_bl3DRatate;
        private bool m_blGoodFileName;
        private bool m_blImport;
        private bool m_blPan;
        public int m_intCurrentRecentFileMenuItems;
        public int m_intMaxNumberOfRecentFiles;
        public int m_intRecentFileMenuItemDisplayingLength;
        public int m_intRecentFileMenuItemStartLocation;
        public string[] m_strArgs;
        private string m_strFileName = "";
        private string m_strInitFile;
        private string m_strModelFolder = "";
        private string m_strModelFullPath = "";
        private string m_strModelWorkingFolder = "";
        public string m_strTempFolder = "";
        public System.Collections.Specialized.StringCollection m_strcolRecentFiles;
        public MainWindowData mainWindowData;
        public MeshView meshView;
        public DormeRexDoc msbDoc;
        public TransferParams transferParams;
        public SoilSpringResponseHistories soilSpringResponseHistories;
        public FoundationMatrixResponseHistories foundationMatrixResponseHistories;
        public PileAnalysis pileAnalysis;
        public EquivalentStaticAnalysis transverseESAOutput;
        private AboutDormeRex winAboutDormeRex;
        private MeshParameters winMeshParameters;
        public bool m_blTesting;

        /// <summary>
        /// Created in the constructor so it exists before Window_Loaded attaches its Tick handler
        /// and sets its interval. It is not started in this code.
        /// </summary>
        public readonly DispatcherTimer dispatcherTimer;

        public DormeRexMainWindow()
        {
            InitializeComponent();

            dispatcherTimer = new DispatcherTimer();
            m_blTesting = false;
        }

        private void OpenCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Open is always enabled, whether or not a model is loaded.
            e.CanExecute = true;
        }

        private void OpenCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            OpenModel();
        }

        private void ExitCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        private void ExitCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Close();
        }

        private void RunCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        private void RunCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // analysisEngine is only assigned in Window_Loaded, so this command relies on the
            // window having finished loading.
            analysisEngine.SaveModelAndRunAnalysis();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Each run of Window_Loaded adds another Tick handler. The interval is 500
            // milliseconds.
            dispatcherTimer.Tick += (new EventHandler(dispatcherTimer_Tick));
            dispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, 500);

            //Instatiate all classes
            glc = new GLControl();
            msbDoc = new DormeRexDoc();  //For storage of input parameters and general functions
            transferParams = new TransferParams();
            groundMotions = new GroundMotions();
            analysisEngine = new AnalysisEngine();
            abutmentModels = new AbutmentModels();
            readMiscOutput = new ReadMiscOutput();
            esa = new ESA();

            feMesh = new FiniteElementMesh();
            meshView = new MeshView();
            mainWindowData = new MainWindowData();
            // These defaults are set before the object becomes the DataContext, so bindings first
            // see ten modes, an unmodified model and no valid file name.
            mainWindowData.NumModes = "10";
            mainWindowData.IsModified = false;
            mainWindowData.IsGoodFileName = false;
            this.DataContext = mainWindowData;

            // Every component gets the same msbDoc instance, so input parameters written by one
            // are visible to the others. Each object must be constructed above before it is wired
            // here.
            transferParams.msbDoc = msbDoc;
            analysisEngine.msbDoc = msbDoc;
            analysisEngine.mainWindow = this;
            analysisEngine.groundMotions = groundMotions;
            analysisEngine.abutmentModels = abutmentModels;

            readMiscOutput.mainWindow = this;
            abutmentModels.msbDoc = msbDoc;
            readMiscOutput.msbDoc = msbDoc;

            esa.msbDoc = msbDoc;
            esa.analysisEngine = analysisEngine;

            feMesh.msbDoc = msbDoc;
            meshView.glc = glc;
            meshView.msbDoc = msbDoc;
            meshView.m_blDeformedMesh = false;

            //Ground Motion Stuff
            groundMotions.msbDoc = msbDoc;
            groundMotions.mainWindow = this;
            groundMotions.analysisEngine = analysisEngine;

            // Motion files are looked for in a Motions folder beside the executable.
            msbDoc.m_appParentPath = System.Windows.Forms.Application.StartupPath;
            msbDoc.m_strMultiMotion_motionFolder = msbDoc.m_appParentPath + "\\Motions";

            // The folder name is the temp path plus "_DormeRex.Session", a zero-padded year, month
            // and day, an underscore, and the current time as 12-hour hours, minutes, seconds and
            // AM/PM designator. For example, month 3 and day 7 become "03" and "07". Two sessions
            // started in the same second get the same name, and CreateDirectory then simply
            // returns the existing folder.
            DateTime dt = DateTime.Today;
            TimeSpan tt = dt.TimeOfDay;
            string strDate = String.Format("{0:d4}{1:d2}{2:d2}", dt.Year, dt.Month, dt.Day);
            string strTime = String.Format("{0:hhmmsstt}", DateTime.Now);
            string strTempPath = Path.GetTempPath();
            string strModelTempFolderPath = strTempPath + "_DormeRex.Session" + strDate + "_" + strTime;
            DirectoryInfo di = Directory.CreateDirectory(strModelTempFolderPath);
            // The trailing backslash lets later code append file names directly. The fallback is
            // the system temp path, which already ends in a separator.
            if (Directory.Exists(strModelTempFolderPath))
            {
                m_strTempFolder = strModelTempFolderPath + "\\";
            }
            else
            {
                m_strTempFolder = strTempPath;
            }
            msbDoc.m_strTempFolder = m_strTempFolder;

            // The recent-file entries start at menu position 6. That drops to 4 below when the
            // export item and its separator are collapsed.
            m_intCurrentRecentFileMenuItems = 0;
            m_intRecentFileMenuItemStartLocation = 6;
            m_intRecentFileMenuItemDisplayingLength = 60;

            // OverrideMetadata may be called only once per property and type, so this block must
            // not run a second time in the same process.
            FrameworkPropertyMetadata fpm = new FrameworkPropertyMetadata();
            fpm.DefaultValue = ClearTypeHint.Enabled;
            RenderOptions.ClearTypeHintProperty.OverrideMetadata(typeof(FrameworkElement), fpm);
            TextOptions.TextFormattingModeProperty.OverrideMetadata(typeof(FrameworkElement), new FrameworkPropertyMetadata { DefaultValue = TextFormattingMode.Display });

            // Help is bound in code rather than in XAML, and is handled by CanHelpExecute and
            // HelpExecuted.
            CommandBinding helpBinding = new CommandBinding(ApplicationCommands.Help);
            helpBinding.CanExecute += new CanExecuteRoutedEventHandler(CanHelpExecute);
            helpBinding.Executed += new ExecutedRoutedEventHandler(HelpExecuted);
            this.CommandBindings.Add(helpBinding);

            // Version 0 shows an "Edu Version" label. The full-version number hides the label. Any
            // version other than the unrestricted one loses the export menu, its separator and the
            // tester button.
            if (msbDoc.m_intVersion == 0)
            {
                txtVersion.Visibility = System.Windows.Visibility.Visible;
                txtVersion.Text = String.Format("Edu Version {0}", msbDoc.m_strVersion);
            }
            else
            {
                txtVersion.Text = String.Format("Version {0}", msbDoc.m_strVersion);
            }
            if (msbDoc.m_intVersion == msbDoc.m_intFULL_VERSION_VERSION_NUMBER)
            {
                txtVersion.Visibility = System.Windows.Visibility.Hidden;
            }
            if (msbDoc.m_intVersion != msbDoc.m_intUNRESTRICTED_FULL_VERSION_VERSION_NUMBER)
            {
                // Collapsed is the final state, so the item also gives up its layout space.
                mnuExport.Visibility = System.Windows.Visibility.Hidden;
                mnuExport.Visibility = System.Windows.Visibility.Collapsed;
                sepBelowExport.Visibility = System.Windows.Visibility.Hidden;
                sepBelowExport.Visibility = System.Windows.Visibility.Collapsed;
                m_intRecentFileMenuItemStartLocation = 4;
                btnTester.Visibility = System.Windows.Visibility.Hidden;
            }

            if (msbDoc.m_intVersion == 0)
            {
                // In version 0 the two bridge-response buttons are enabled only when the
                // foundation type is 0. This is read once, from the document's state at load.
                btnViewBridgeLongitudinalResponse.IsEnabled = (msbDoc.m_intFoundationType == 0);
                btnViewBridgeTransverseResponse.IsEnabled = (msbDoc.m_intFoundationType == 0);
            }

            // Forcing en-US here, before InitialUpdate and OpenFile, makes number formatting and
            // parsing on the UI thread use a period as the decimal separator.
            Thread.CurrentThread.Name = "MainThread";
            Thread.CurrentThread.CurrentCulture = CultureInfo.CreateSpecificCulture("en-US");

            InitialUpdate();

            //Read Command Line Arguments
            m_strArgs = Environment.GetCommandLineArgs();
            // Element 0 is the program path, so element 1 is the first real argument. The
            // recent-file list is updated only when OpenFile succeeds, and it uses the full path
            // the document recorded.
            if (m_strArgs.Length >= 2)
            {
                if (!OpenFile(m_strArgs[1]))
                    return;
                updateRecentFileList(msbDoc.m_strModelFullPath);
            }
        }
    }
}
