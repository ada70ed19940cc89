/*
 * Shows a hazard curve for the PBEE results held in pbee. Two radio-button groups choose the
 * outcome (repair cost, repair time, carbon footprint or ground motion) and the output form
 * (return period or mean annual frequency). Each change sets the two type fields, and updatePlot
 * turns them into a plot number and builds the axis labels. It then copies the chosen pbee arrays
 * into X1, writes the same numbers as text into m_strData and hands X1 to the plot model held by
 * HazardData, the window's data context. The caller must set pbee and msbDoc before the window
 * loads, because Window_Loaded draws the first plot and only then lets the radio handlers run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Threading;
using Microsoft.Win32;
using System.Drawing;
using System.Drawing.Imaging;
using OpenTK;
using OpenTK.Graphics.OpenGL;

using HelixToolkit.Wpf;

using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;


using System.Runtime.CompilerServices;

using System.Collections;


using System.Windows.Documents.Serialization;
using System.Windows.Xps;
using System.Windows.Xps.Packaging;
using System.Windows.Xps.Serialization;
using System.Printing;
using System.Printing.Interop;
using System.IO.Packaging;
using System.Windows.Media.Animation;
using System.Windows.Documents.DocumentStructures;



namespace DormeRex
{
	/// <summary>
	/// Interaction logic for Hazard.xaml
	/// </summary>

    public partial class Hazard : Window
    {

        /// <summary>
        /// Binding source for the XAML; it also owns the plot model object that updatePlot reloads
        /// on every redraw.
        /// </summary>
        HazardData hazardData;

        int m_N;
        string[] m_axisLabel;
        /// <summary>
        /// Stays false until the first plot is drawn; the radio handlers return early while it is
        /// false.
        /// </summary>
        bool m_blLoaded;
        string m_figTitle;  

        /// <summary>
        /// Plain-text copy of the plotted series, with a title line and one "x y" line per point,
        /// shown by btnViewData_Click.
        /// </summary>
        public String m_strData = "";
        /// <summary>
        /// Plot selector 0..7. Pairs 0/1 are ground motion, 2/3 repair cost, 4/5 repair time and
        /// 6/7 carbon footprint; an even number means return period and an odd number means mean
        /// annual frequency.
        /// </summary>
        int m_intPlotNo;
        public int m_number_points;

        string m_strTempFolder;

        double[] m_x;
        double[] m_y;

        public DormeRexMainWindow mainWindow;
        public OxyPlotData oxyPlotData;

        public DormeRexDoc msbDoc;

        /// <summary>
        /// One [rows, 2] array per series: column 0 holds the horizontal value and column 1 the
        /// hazard value. Title1 holds the matching series names in the same order.
        /// </summary>
        public double[][,] X1;
        public string[] Title1;

        string m_strFileName;


        public PBEE pbee;   
        /// <summary>
        /// Outcome chosen by the radio buttons: 0 repair cost, 1 repair time, 2 carbon footprint, 3
        /// ground motion. It starts at 0.
        /// </summary>
        int m_intPBEEOutcomeType;   
        /// <summary>
        /// 0 is return period and 1 is mean annual frequency. Both type fields start at 0, so the
        /// first plot drawn is repair cost against return period.
        /// </summary>
        int m_intOutputType;     


        public Hazard()
        {
            InitializeComponent();

            m_intPlotNo = 1;  // exceedance frequency

            this.m_blLoaded = false;

            Points = new List<DataPoint>();

            this.oxyModel.Background = System.Windows.Media.Brushes.White;

            hazardData = new HazardData();
            hazardData.Points = Points;
            hazardData.oxyLinePlotDynamicModelData = new OxyLineLogYPlotDynamicModelData();

            this.DataContext = hazardData;


        }


        public IList<DataPoint> Points { get; private set; }


        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The radio handlers classify buttons by their label text, so changing a label's
            // wording can change which type that button selects.
            this.rbtHazardDV.Content = "Mean Annual Frequency \nof Exceedance";
            // Must exist before updatePlot runs, because updatePlot writes both axis labels into
            // it.
            m_axisLabel = new string[2];
            // updatePlot overwrites this from the two type fields; with both still 0 the first
            // plot becomes number 2.
            m_intPlotNo = 0;

            updatePlot();

            // Set only after the first draw, so Checked events raised while the XAML initialises
            // cannot call updatePlot before pbee and m_axisLabel are ready.
            m_blLoaded = true;
        }

        void updatePlot()
        {
            // Type values outside the handled ranges match no branch and leave m_intPlotNo at its
            // previous value.
            if (m_intPBEEOutcomeType == 0)  // repair cost
            {
                if (m_intOutputType == 0) // return period
                {
                    m_intPlotNo = 2;
                    this.txtHazard.Text = "Return Period (Year)";
                }
                else if (m_intOutputType == 1) // mean annual frequency
                {
                    m_intPlotNo = 3;
                    this.txtHazard.Text = "Mean Annual Frequency of Exceedance";
                }
            }
            else if (m_intPBEEOutcomeType == 1)  // repair time
            {
                if (m_intOutputType == 0) // return period
                {
                    m_intPlotNo = 4;
                    this.txtHazard.Text = "Return Period (Year)";
                }
                else if (m_intOutputType == 1) // mean annual frequency
                {
                    m_intPlotNo = 5;
                    this.txtHazard.Text = "Mean Annual Frequency of Exceedance";
                }
            }
            else if (m_intPBEEOutcomeType == 2)  // repair carbon footprint
            {
                if (m_intOutputType == 0) // return period
                {
                    m_intPlotNo = 6;
                    this.txtHazard.Text = "Return Period (Year)";
                }
                else if (m_intOutputType == 1) // mean annual frequency
                {
                    m_intPlotNo = 7;
                    this.txtHazard.Text = "Mean Annual Frequency of Exceedance";
                }
            }
            else if (m_intPBEEOutcomeType == 3)  // ground motion
            {
                if (m_intOutputType == 0) // return period
                {
                    m_intPlotNo = 0;
                    this.txtHazard.Text = "Return Period (Year)";
                }
                else if (m_intOutputType == 1) // mean annual frequency
                {
                    m_intPlotNo = 1;
                    this.txtHazard.Text = "Mean Annual Frequency of Exceedance";
                }
            }

            double[] dbPBEEIM = pbee.m_dbIM;
            double[,] ETotal = pbee.ETotalPG;

            string strX = "";
            string strXUnit = "";
            string strXY = "";
            string strYUnit = "";

            string[] tss_pbee = { "PGA (g)", "PGV (in/sec)", "PGD (in)", "D(5-95) (sec)", "CAV (in/sec)", "Arias Intensity (in/sec)",
                                  "SA (g)", "SV (in/sec)", "SD* (in)", "PSA* (g)", "PSV (in/sec)"};

            string[] tss_pbee_metric = { "PGA (g)", "PGV (cm/sec)", "PGD (cm)", "D(5-95) (sec)", "CAV (cm/sec)", "Arias Intensity (cm/sec)", 
                                           "SA (g)", "SV (cm/sec)", "SD (cm)", "PSA (g)", "PSV (cm/sec)"};

            // m_intCurrCalcIM indexes both 11-entry label tables, and unit code 0 picks the metric
            // one. For plots 2 to 7 this label is replaced below by the outcome's own label.
            string XLabel = tss_pbee[pbee.m_intCurrCalcIM];
            if (msbDoc.m_intUnit == 0)
            {
                XLabel = tss_pbee_metric[pbee.m_intCurrCalcIM];
            }

            // Number of series: 2 for ground motion (fitted curve plus data points) and 1 for
            // every other plot.
            int N = 1;

            if (m_intPlotNo == 0 || m_intPlotNo == 1)
            {
                strX = "Return Period";
                strXUnit = "(Year)";

                N = 2;

                if (m_intPlotNo == 1)  // Mean Anual
                {
                    strX = "Mean Annual Frequency";
                    strXUnit = "";
                }

                Title1 = new string[] { "Fit", "Data" };
            }
            else if (m_intPlotNo == 2 || m_intPlotNo == 3)
            {
                strXY = "Total Repair Cost Ratio";
                strYUnit = "(%)";

                strX = "Return Period";
                strXUnit = "(Year)";

                if (m_intPlotNo == 3)  // Mean Annual
                {
                    strX = "Mean Annual Frequency";
                    strXUnit = "";
                    // In mean annual frequency mode the heading shows pbee's mean annual total in
                    // place of the axis name.
                    txtHazard.Text = String.Format("Plot (Mean Annual Total Repair Cost Ratio = {0:g6} %)", pbee.m_dbMeanTotal);
                }
                XLabel = String.Format("{0} {1}", strXY, strYUnit);

                Title1 = new string[] { "Data" };
            }
            else if (m_intPlotNo == 4 || m_intPlotNo == 5)
            {
                strXY = "Total Repair Time";
                strYUnit = "(CWD)";

                strX = "Return Period";
                strXUnit = "(Year)";

                if (m_intPlotNo == 5)  // Mean Annual
                {
                    strX = "Mean Annual Frequency";
                    strXUnit = "";
                    txtHazard.Text = String.Format("Plot (Mean Annual Total Repair Time = {0:g6} CWD)", pbee.m_dbMeanTotalCWD);
                }
                XLabel = String.Format("{0} {1}", strXY, strYUnit);


                Title1 = new string[] { "Data" };
            }
            else if (m_intPlotNo == 6 || m_intPlotNo == 7)
            {
                // carbon footprint
                strXY = "Total Carbon Footprint";
                strYUnit = "(Mg CO2 equiv.)";

                strX = "Return Period";
                strXUnit = "(Year)";

                if (m_intPlotNo == 7)  // Mean Annual
                {
                    strX = "Mean Annual Frequency";
                    strXUnit = "";
                    txtHazard.Text = String.Format("Plot (Mean Annual Total Carbon Footprint = {0:g6} Mg CO2 equiv.)", pbee.m_dbMeanTotalCarbon);
                }
                XLabel = String.Format("{0} {1}", strXY, strYUnit);

              
                Title1 = new string[] { "Data" };
            }

            // The hazard quantity (return period or frequency) becomes the vertical-axis label,
            // and XLabel, the intensity measure or outcome, becomes the horizontal one.
            string YLabel = String.Format("{0} {1}", strX, strXUnit);

            hazardData.oxyLinePlotDynamicModelData.SetUpModel(XLabel, YLabel);
            hazardData.XTitle = XLabel;
            hazardData.YTitle = YLabel;

            m_axisLabel[0] = XLabel;
            m_axisLabel[1] = YLabel;

            m_figTitle = strX + " Response Time History";

            // A fresh empty list replaces Points and is pushed to hazardData so the binding sees
            // the change; the plotted series themselves come from X1 through LoadData.
            Points = new List<DataPoint>();
            this.m_strData = "";

            hazardData.oxyLinePlotDynamicModelData.ResetSeries();

            hazardData.Points = Points;


            X1 = new double[N][,];

            int J = 0;
     

            if (m_intPlotNo == 0 || m_intPlotNo == 1)
            {
                this.m_strData = this.m_strData + this.Title1[J] + ":\r\n";
                // The fitted curve has one point per intensity measure value in m_dbIM, so
                // pbee.vfit must be at least that long.
                X1[J] = new double[dbPBEEIM.Length, 2];
                for (int i = 0; i < X1[J].GetLength(0); i++)
                {
                    X1[J][i, 0] = dbPBEEIM[i];
                    X1[J][i, 1] = pbee.vfit[i];

                    // Rates below 1e-50 in magnitude are clamped to 1e-50, so the values stay
                    // positive for the log axis and the reciprocal below never divides by zero.
                    if (Math.Abs(X1[J][i, 1]) < 1e-50)
                    {
                        X1[J][i, 1] = 1e-50; // This allows plotting of very small values
                    }

                    if (m_intPlotNo == 0)
                    {
                        // Return period is the reciprocal of the exceedance rate. A rate of 0.002
                        // per year plots as 500 years, and a clamped rate plots as 1e50 years.
                        X1[J][i, 1] = 1 / X1[J][i, 1];
                    }
                    // Text line with x to six decimals and y in exponent form; x = 0.3 with y =
                    // 500 gives "0.300000 5.000000e+002".
                    this.m_strData += String.Format("{0:f6} {1:e}\r\n", X1[J][i, 0], X1[J][i, 1]);
                }
                this.m_strData += "\r\n";

                J = 1;
                this.m_strData = this.m_strData + this.Title1[J] + ":\r\n";
                // The data series always has three points, taken from HLorg and P1org, so both
                // arrays need at least three entries.
                X1[J] = new double[3, 2];
                for (int i = 0; i < X1[J].GetLength(0); i++)
                {
                    X1[J][i, 0] = pbee.HLorg[i];
                    X1[J][i, 1] = pbee.P1org[i];

                    if (Math.Abs(X1[J][i, 1]) < 1e-50)
                    {
                        X1[J][i, 1] = 1e-50;
                    }

                    if (m_intPlotNo == 0)
                    {
                        X1[J][i, 1] = 1 / X1[J][i, 1];
                    }
                    this.m_strData += String.Format("{0:f6} {1:e}\r\n", X1[J][i, 0], X1[J][i, 1]);
                }
                this.m_strData += "\r\n";
            }
            else if (m_intPlotNo == 2 || m_intPlotNo == 3)
            {
                // repair cost

                this.m_strData = this.m_strData + this.Title1[J] + ":\r\n";

                // One row per repair cost value; DV and newHaz must both hold at least m_intNumDV
                // entries.
                X1[J] = new double[pbee.m_intNumDV, 2];
                for (int i = 0; i < X1[J].GetLength(0); i++)
                {
                    X1[J][i, 0] = pbee.DV[i];
                    X1[J][i, 1] = pbee.newHaz[i];

                    if (Math.Abs(X1[J][i, 1]) < 1e-50)
                    {
                        X1[J][i, 1] = 1e-50;
                    }

                    if (m_intPlotNo == 2)
                    {
                        X1[J][i, 1] = 1 / X1[J][i, 1];
                    }
                    this.m_strData += String.Format("{0:f6} {1:e}\r\n", X1[J][i, 0], X1[J][i, 1]);
                }
                this.m_strData += "\r\n";
            }
            else if (m_intPlotNo == 4 || m_intPlotNo == 5)
            {
                // repair time

                this.m_strData = this.m_strData + this.Title1[J] + ":\r\n";

                // One row per repair time value; DV2 and newHaz2 must both hold at least
                // m_intNumDV2 entries.
                X1[J] = new double[pbee.m_intNumDV2, 2];
                for (int i = 0; i < X1[J].GetLength(0); i++)
                {
                    X1[J][i, 0] = pbee.DV2[i];
                    X1[J][i, 1] = pbee.newHaz2[i];

                    if (Math.Abs(X1[J][i, 1]) < 1e-50)
                    {
                        X1[J][i, 1] = 1e-50;
                    }

                    if (m_intPlotNo == 4)
                    {
                        X1[J][i, 1] = 1 / X1[J][i, 1];
                    }
                    this.m_strData += String.Format("{0:f6} {1:e}\r\n", X1[J][i, 0], X1[J][i, 1]);
                }
                this.m_strData += "\r\n";

            }
            else if (m_intPlotNo == 6 || m_intPlotNo == 7)
            {
                // carbon footprint

                this.m_strData = this.m_strData + this.Title1[J] + ":\r\n";

                // One row per carbon footprint value; DV3 and newHaz3 must both hold at least
                // m_intNumDV3 entries.
                X1[J] = new double[pbee.m_intNumDV3, 2];
                for (int i = 0; i < X1[J].GetLength(0); i++)
                {
                    X1[J][i, 0] = pbee.DV3[i];
                    X1[J][i, 1] = pbee.newHaz3[i];

                    if (Math.Abs(X1[J][i, 1]) < 1e-50)
                    {
                        X1[J][i, 1] = 1e-50;
                    }

                    if (m_intPlotNo == 6)
                    {
                        X1[J][i, 1] = 1 / X1[J][i, 1];
                    }
                    this.m_strData += String.Format("{0:f6} {1:e}\r\n", X1[J][i, 0], X1[J][i, 1]);
                }
                this.m_strData += "\r\n";

            }

            // A final blank line closes the text after the last series' own blank line.
            this.m_strData += "\r\n";


            // LoadData receives the plot number along with the series and their titles;
            // InvalidatePlot(true) then asks the view to redraw with the updated data.
            hazardData.oxyLinePlotDynamicModelData.LoadData(m_intPlotNo, X1, Title1);
            oxyModel.InvalidatePlot(true);

            return;
        }

		
		private void PBEEOutcomeType_Checked(object sender, RoutedEventArgs e)
        {
            // Ignored before the first draw; see m_blLoaded.
            if (this.m_blLoaded == false)
            {
                return;
            }

            RadioButton rb = sender as RadioButton;
            if (rb != null)
            {
                // The button is classified by its upper-cased label. The first match in the order
                // COST, TIME, CARBON, GROUND wins, and a label matching none keeps the previous
                // type but still redraws.
                string strText = rb.Content.ToString().ToUpper();

                if (strText.IndexOf("COST") != -1)
                {
                    m_intPBEEOutcomeType = 0;   
                }
                else if (strText.IndexOf("TIME") != -1)
                {
                    m_intPBEEOutcomeType = 1;   
                }
                else if (strText.IndexOf("CARBON") != -1)
                {
                    m_intPBEEOutcomeType = 2;   
                }
                else if (strText.IndexOf("GROUND") != -1)
                {
                    // ground motion hazard

                    m_intPBEEOutcomeType = 3;   
                }

                updatePlot();
            }
        }

        private void ResponseType_Checked(object sender, RoutedEventArgs e)
        {
            if (this.m_blLoaded == false)
            {
                return;
            }

            RadioButton rb = sender as RadioButton;
            if (rb != null)
            {
                // A label containing RETURN selects return period and one containing MEAN selects
                // mean annual frequency. A label with neither keeps the previous type but still
                // redraws.
                string strText = rb.Content.ToString().ToUpper();

                if (strText.IndexOf("RETURN") != -1)
                {
                    m_intOutputType = 0;    // return period
                }
                else if (strText.IndexOf("MEAN") != -1)
                {
                    m_intOutputType = 1;    // mean annua frequency
                }

                updatePlot();
            }
        }

		private void btnViewData_Click(object sender, RoutedEventArgs e)
		{
			ViewData viewDataDlg = new ViewData();

			viewDataDlg.Owner = this;

			// The dialog receives the text built by the most recent updatePlot call.
			viewDataDlg.m_strData = this.m_strData;

			viewDataDlg.ShowDialog();
		}

		private void btnAddtoReport_Click(object sender, RoutedEventArgs e)
		{

        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Hands focus back to the owner window, so whoever opens this window must set Owner.
            this.Owner.Activate();
        }


  
    }

    /// <summary>
    /// Binding source for the hazard window. Each setter stores the value and raises
    /// PropertyChanged with the property's name so bound controls refresh; setting an equal value
    /// still raises the event.
    /// </summary>
    public class HazardData : System.ComponentModel.INotifyPropertyChanged
    {
        private System.Collections.Generic.IList<OxyPlot.DataPoint> m_lstPoints;
        private string m_strXTitle;
        private string m_strYTitle;
        private OxyLineLogYPlotDynamicModelData m_OxyLinePlotDynamicModelData;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public System.Collections.Generic.IList<OxyPlot.DataPoint> Points
        {
            get { return m_lstPoints; }
            set { m_lstPoints = value; OnPropertyChanged("Points"); }
        }

        public string XTitle
        {
            get { return m_strXTitle; }
            set { m_strXTitle = value; OnPropertyChanged("XTitle"); }
        }

        public string YTitle
        {
            get { return m_strYTitle; }
            set { m_strYTitle = value; OnPropertyChanged("YTitle"); }
        }

        public OxyLineLogYPlotDynamicModelData oxyLinePlotDynamicModelData
        {
            get { return m_OxyLinePlotDynamicModelData; }
            set { m_OxyLinePlotDynamicModelData = value; OnPropertyChanged("oxyLinePlotDynamicModelData"); }
        }

        private void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate first keeps the null check and the call on the same handler
            // list, even if a subscriber detaches in between.
            System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
