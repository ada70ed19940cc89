/*
 * Shows the intensity measures of one ground motion in a grid when the window loads. Whoever
 * creates the window must first set the ground motion objects, the document, the motion folder,
 * the point count and the time step, because the Loaded handler reads them. The handler copies the
 * input scale factors and passes them, with empty result arrays, to CalculateSingleMotionIM. It
 * then turns each of the 11 result columns into a row of text for the grid.
 */
using Xceed.Wpf.Toolkit;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using OxyPlot;


namespace DormeRex
{
    /// <summary>
    /// Interaction logic for MotionIMs.xaml
    /// </summary>
    public partial class MotionIMs : Window
    {
        /// <summary>
        /// These fields start out empty, so they must be assigned before the window is shown.
        /// </summary>
        public MotionIMs()
        {
            InitializeComponent();
            this.m_strMotionFolder = "";
            this.m_intNumPoints = 0;
            this.m_dbTimeStep = 0.0;
            this.m_strMotionName = "";

            m_blLoaded = false;
        }

        public GroundMotions groundMotions;
        public GroundInputMotions groundInputMotions;
        public DormeRexMainWindow mainWindow;
        public string m_strMotionFolder;
        public int m_intNumPoints;
        public double m_dbTimeStep;
        public string m_strMotionName;
        public double[] m_dbScaleFactors;
        public DormeRexDoc msbDoc;
        public int m_intCurrMotionNum;

        private double[,] m_dbAcc;
        private double[,] m_dbVel;
        private double[,] m_dbDisp;
        private double[,] m_dbIM;
        private double[,] m_dbPeriods;
        private double[,] m_dbPSA;
        private double[,] m_dbPSV;
        private double[,] m_dbSD;

        bool m_blLoaded;

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.grpIMs.Header = "Intensity Measures of Motion " + m_strMotionName;

            // Each history array holds four component rows with one column per time point, and
            // CalculateSingleMotionIM fills them through ref.
            this.m_dbAcc = new double[4, m_intNumPoints];
            this.m_dbVel = new double[4, m_intNumPoints];
            this.m_dbDisp = new double[4, m_intNumPoints];
            // The 11 columns match, in order, the 11 labels defined below.
            this.m_dbIM = new double[4, 11];
            this.m_dbScaleFactors = new double[3];
            int i;
            // Copies the factors element by element, so the calculation gets an array owned by
            // this window.
            for (i = 0; i < 3; i++)
            {
                this.m_dbScaleFactors[i] = this.groundInputMotions.m_dbScaleFactors[i];
            }

            this.groundMotions.CalculateSingleMotionIM(m_strMotionFolder,
                            this.m_intNumPoints, this.m_dbTimeStep, this.m_dbScaleFactors,
                            ref this.m_dbAcc, ref this.m_dbVel, ref this.m_dbDisp, ref this.m_dbIM);

            string[] strIM1 = new string[] { "PGA (g)", "PGV (in/sec)", "PGD (in)", "D(5-95) (sec)", "CAV (in/sec)", "Arias Intensity (in/sec)",
                                                "SA* (g)", "SV* (in/sec)", "SD* (in)", "PSA* (g)", "PSV* (in/sec)" };
            string[] strIM2 = new string[] { "PGA (g)", "PGV (cm/sec)", "PGD (cm)", "D(5-95) (sec)", "CAV (cm/sec)", "Arias Intensity (cm/sec)",
                                                "SA* (g)", "SV* (cm/sec)", "SD* (cm)", "PSA* (g)", "PSV* (cm/sec)" };
            string strIM = "";

            List<IntensityMeasures> intensityMeasures = new List<IntensityMeasures>();
            for (int i1 = 0; i1 < 11; i1++)
            {
                // A unit value of 0 selects centimetre labels and any other value selects inch
                // labels. Only the labels change, and the numbers are shown exactly as computed.
                if (this.msbDoc.m_intUnit == 0)
                {
                    strIM = strIM2[i1];
                }
                else
                {
                    strIM = strIM1[i1];
                }
                // Row 2 goes to Vertical and row 3 to HorizontalSRSS. "g5" keeps five significant
                // digits, so 0.123456 becomes "0.12346".
                intensityMeasures.Add(new IntensityMeasures()
                {
                    IM = strIM,
                    Longitudinal = string.Format("{0:g5}", this.m_dbIM[0, i1]),
                    Transverse = string.Format("{0:g5}", this.m_dbIM[1, i1]),
                    HorizontalSRSS = string.Format("{0:g5}", this.m_dbIM[3, i1]),
                    Vertical = string.Format("{0:g5}", this.m_dbIM[2, i1])
                });
            }
            this.dgIMs.ItemsSource = intensityMeasures;                        
        }
    }

    /// <summary>
    /// Each instance is one grid row, holding values that are already formatted as strings.
    /// </summary>
    public class IntensityMeasures
    {
        public string IM { get; set; }
        public string Longitudinal { get; set; }
        public string Transverse { get; set; }
        public string HorizontalSRSS { get; set; }
        public string Vertical { get; set; }
    }
}
