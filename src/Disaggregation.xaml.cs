/*
 * Shows a window with a pie chart that splits a PBEE outcome (repair cost, repair time or carbon
 * footprint) into shares by performance group or by repair quantity. The radio-button handlers set
 * two mode fields and call updatePlot. updatePlot picks a matrix from pbee and reads its first
 * row. It sorts the values with their titles, writes a text listing for the View Data dialog, and
 * hands at most six slices to OxyPiePlotDynamicModelData. DisaggregationData is the window's
 * DataContext and raises PropertyChanged when its properties are replaced. pbee must be set before
 * the window loads, because Window_Loaded calls updatePlot, which reads pbee.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using OxyPlot;

namespace DormeRex
{
    // A pie chart with one slice for each value X[i] titled Title[i].
    public class OxyPiePlotDynamicModelData
    {
        /// <summary>
        /// Made once in the constructor; ResetSeries and LoadData change this one instance, so a
        /// binding to it sees new pies without the property being replaced.
        /// </summary>
        public PlotModel PlotModel { get; private set; }

        public OxyPiePlotDynamicModelData()
        {
            PlotModel = new PlotModel();
            PlotModel.PlotAreaBackground = OxyColors.White;
        }

        /// <summary>
        /// Only yTitle is used, as the chart title; xTitle is not read, since a pie has no axes.
        /// </summary>
        public void SetUpModel(string xTitle, string yTitle)
        {
            PlotModel.Title = yTitle;
        }

        /// <summary>
        /// Must run before LoadData on each redraw, or the new PieSeries is added next to the old
        /// one instead of replacing it.
        /// </summary>
        public void ResetSeries()
        {
            PlotModel.Series.Clear();
        }

        /// <summary>
        /// Slice count is the shorter of the two arrays: three values with two titles give two
        /// slices. InvalidatePlot(true) makes the view re-read the series data.
        /// </summary>
        public void LoadData(int plotNo, double[] X, string[] Title)
        {
            // Draws a full circle starting at angle 0, with labels placed at 0.8 of the radius.
            OxyPlot.Series.PieSeries series = new OxyPlot.Series.PieSeries { StrokeThickness = 1.0, InsideLabelPosition = 0.8, AngleSpan = 360, StartAngle = 0 };
            for (int i = 0; i < X.Length && i < Title.Length; i++)
                series.Slices.Add(new OxyPlot.Series.PieSlice(Title[i], X[i]));
            PlotModel.Series.Add(series);
            PlotModel.InvalidatePlot(true);
        }
    }

    public partial class Disaggregation : Window
    {
        public DisaggregationData disaggregationData;
        private int m_N;
        private String[] m_axisLabel;
        /// <summary>
        /// Stays false until Window_Loaded has drawn the first plot, so the Checked handlers do
        /// nothing before then.
        /// </summary>
        private Boolean m_blLoaded;
        private String m_figTitle;
        /// <summary>
        /// 0 reads pbee.Disagg, 1 reads pbee.DisaggCostContri, 2 reads pbee.DisaggTimeContri.
        /// </summary>
        private int m_intPlotNo;
        public int m_number_points;
        private String m_strTempFolder;
        private Double[] m_x;
        private Double[] m_y;
        public DormeRexMainWindow mainWindow;
        public OxyPlotData oxyPlotData;
        public DormeRexDoc msbDoc;
        public Double[] X1;
        public String[] Title1;
        /// <summary>
        /// Text listing of every entry as a percentage, rebuilt by updatePlot and shown by the View
        /// Data button.
        /// </summary>
        public String m_strData = "";
        private String m_strFileName;

        public PBEE pbee;
        /// <summary>
        /// 0 is cost, 1 is time and 2 is carbon. m_intOutputType is 0 for by performance group and
        /// 1 for by repair quantity. Both start at 0.
        /// </summary>
        int m_intPBEEOutcomeType;
        int m_intOutputType;

        public Disaggregation()
        {
            InitializeComponent();
            m_intPlotNo = 1;
            m_blLoaded = false;
            Points = new List<DataPoint>();
            oxyModel.Background = System.Windows.Media.Brushes.White;
            disaggregationData = new DisaggregationData();
            disaggregationData.Points = Points;

            disaggregationData.oxyPiePlotDynamicModelData = new OxyPiePlotDynamicModelData();
            // Lets XAML bindings reach oxyPiePlotDynamicModelData through disaggregationData.
            DataContext = disaggregationData;

            
        }
        public IList<DataPoint> Points { get; private set; }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Must be created before updatePlot, which writes both axis labels into it.
            m_axisLabel = new String[2];
            m_intPlotNo = 0;
            updatePlot();            
            m_blLoaded = true;
        }

        void updatePlot()
        {
            // Time always maps to plot 2. Carbon by repair quantity maps to plot 1, so it reads
            // DisaggCostContri. If no branch matches, m_intPlotNo keeps its previous value.
            if (m_intPBEEOutcomeType == 0)
            {
                if (m_intOutputType == 0)
                {
                    m_intPlotNo = 0;
                    txtPBEEOutcome.Text = "Disaggregation of Expected Repair Cost by Performance Group";
                }
                else if (m_intOutputType == 1)
                {
                    m_intPlotNo = 1;
                    txtPBEEOutcome.Text = "Disaggregation of Expected Report Cost by Repair Quantity";
                }
            }
            else if (m_intPBEEOutcomeType == 1)
            {
                m_intPlotNo = 2;
                txtPBEEOutcome.Text = "Disaggregation of Expected Repair Time by Repair Quantity";
            }
            else if (m_intPBEEOutcomeType == 2)
            {
                if (m_intOutputType == 0)
                {
                    m_intPlotNo = 0;
                    txtPBEEOutcome.Text = "Disaggregation of Expected Carbon Footprint by Performance Group";
                }
                else if (m_intOutputType == 1)
                {
                    m_intPlotNo = 1;
                    txtPBEEOutcome.Text = "Disaggregation of Expected Carbon Footprint by Repair Quantity";
                }
            }
            var intIM = pbee.m_dbIM;
            var ETotal_PG = pbee.ETotalPG;

            String Xm = "";
            String Ym = "";
            String unitX = "";
            String unitY = "";
            String[] dispInputTitle = new String[]
            {
                "PGA (g)",
                "PGV (in/sec)",
                "PGD (in)",
                "D(5-95) (sec)",
                "CAV (in/sec)",
                "Arias Intensity (in/sec)",
                "SA (g)",
                "SV (in/sec)",
                "SD* (in)",
                "PSA* (g)",
                "PSV (in/sec)"
            };
            String[] dispInputTitle_Si = new String[]
            {
                "PGA (g)",
                "PGV (cm/sec)",
                "PGD (cm)",
                "D(5-95) (sec)",
                "CAV (cm/sec)",
                "Arias Intensity (cm/sec)",
                "SA (g)",
                "SV (cm/sec)",
                "SD (cm)",
                "PSA (g)",
                "PSV (cm/sec)"
            };
            // Xm and unitX are empty here, so each label is a single space and the chart title is
            // blank.
            String xLabel = String.Format("{0} {1}", Xm, unitX);
            String yLabel = String.Format("{0} {1}", Ym, unitY);
            disaggregationData.oxyPiePlotDynamicModelData.SetUpModel(xLabel, yLabel);

            m_axisLabel[0] = xLabel;
            m_axisLabel[1] = yLabel;

            m_figTitle = Ym + " Response Time History";

            Points = new List<DataPoint>();
            m_strData = "";
            disaggregationData.oxyPiePlotDynamicModelData.ResetSeries();

            // Load in Data            
            Double[,] CN_P = pbee.Disagg;
            String strTitle = "PG";
            if (m_intPlotNo == 0)
            {
                //First table. Fj and Cj
                CN_P = pbee.Disagg;
                strTitle = "PG";
            }
            else if (m_intPlotNo == 1)
            {
                //Second table Kj, Cj
                CN_P = pbee.DisaggCostContri;
                strTitle = "Item";
            }
            else if (m_intPlotNo == 2)
            {
                //Third table Kj, tj
                CN_P = pbee.DisaggTimeContri;
                strTitle = "Item";
            }

            // One entry per column, and only row 0 is read. A 1×4 Disagg gives "PG 1" to "PG 4".
            Title1 = new String[CN_P.GetLength(1)];
            X1 = new Double[CN_P.GetLength(1)];
            //take 6 decimal
            for (int i = 0; i < X1.GetLength(0); i++)
            {
                Title1[i] = String.Format("{0} {1:d}", strTitle, i + 1);
                X1[i] = Math.Round(CN_P[0, i], 6);
            }
            // Sorts X1 and Title1 together in place, so each title stays with its value.
            pbee.QuickSortDoubleAndString(X1, Title1, X1.GetLength(0));
            for (int i = 0; i < X1.GetLength(0); i++)
            {
                //multiply by 100 for percentage and take 6 decimal for display. 
                //QuickSortDoubleAndString does not sort with the precision taken here, so rounding is done as follows. Otherwise, slightly different lists will be sorted again here.
                m_strData += String.Format("{0}: {1,8:f4}%\r\n", Title1[i], Math.Round(X1[i], 6) * 100);
            }
            m_strData += "\r\n";
            // With more than six entries, the first five sorted entries are kept and the sixth
            // slice, "Others", gets 1 minus their sum. With eight values whose first five sum to
            // 0.9, Others is 0.1. That slice is the true remainder only if the values sum to 1.
            int nCollection = 6;
            if (Title1.GetLength(0) > nCollection)
            {
                String[] TitleReduced = new String[nCollection];
                Double[] Y1Reduced = new double[nCollection];
                Double remainingT = 0;
                for (int i = 0; i < nCollection - 1; i++)
                {
                    TitleReduced[i] = Title1[i];
                    Y1Reduced[i] = X1[i];
                    remainingT = remainingT + X1[i];
                }
                TitleReduced[nCollection - 1] = "Others";
                Y1Reduced[nCollection - 1] = 1 - remainingT;
                disaggregationData.oxyPiePlotDynamicModelData.LoadData(m_intPlotNo, Y1Reduced, TitleReduced);
            }
            else
            {
                disaggregationData.oxyPiePlotDynamicModelData.LoadData(m_intPlotNo, X1, Title1);
            }
            // Redraws the WPF plot view after the model's series were replaced.
            oxyModel.InvalidatePlot();
        }

        private void PBEEOutcomeType_Checked(object sender, RoutedEventArgs e)
        {
            if (m_blLoaded == false)
                return;
            // Re-enabled on every change; only the time branch disables it, because time has only
            // the repair-quantity table.
            rbtByPG.IsEnabled = true;
            RadioButton r = sender as RadioButton;
            if (r != null)
            {
                // The outcome is chosen by finding a word in the upper-cased button Content, so
                // changing the button text in XAML changes which outcome it selects.
                String strName = r.Content.ToString().ToUpper();
                if (strName.IndexOf("COST") != -1)
                {
                    m_intPBEEOutcomeType = 0;
                }
                else if (strName.IndexOf("TIME") != -1)
                {
                    rbtByPG.IsEnabled = false;
                    m_intPBEEOutcomeType = 1;
                    // When time is picked while by-PG is checked, the selection moves to repair
                    // quantity and m_intOutputType is set here too, so updatePlot gets a valid
                    // pair.
                    if(rbtByPG.IsChecked==true)
                    {
                        rbtByRepairQuantity.IsChecked = true;
                        m_intOutputType = 1;
                    }
                    
                    
                }
                else if (strName.IndexOf("CARBON") != -1)
                {
                    m_intPBEEOutcomeType = 2;
                }
                updatePlot();
            }            
        }

        private void ResponseType_Checked(object sender, RoutedEventArgs e)
        {
            if (m_blLoaded == false)
                return;
            RadioButton r = sender as RadioButton;
            if (r != null)
            {
                String strName = r.Content.ToString().ToUpper();
                // As above, the output type is matched by a word in the button text. Text matching
                // neither word leaves m_intOutputType unchanged but still redraws.
                if (strName.IndexOf("PERFORMANCE") != -1)
                {
                    m_intOutputType = 0;
                }
                else if (strName.IndexOf("REPAIR") != -1)
                {
                    m_intOutputType = 1;
                }
                updatePlot();
            }         
        }

        private void btnViewData_Click(object sender, RoutedEventArgs e)
        {
            // Shown modally with the listing built by the last updatePlot.
            ViewData irhd = new ViewData();
            irhd.Owner = this;
            irhd.m_strData = m_strData;
            irhd.ShowDialog();
        }

        private void btnAddtoReport_Click(object sender, RoutedEventArgs e)
        {
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Gives focus back to the owning window; Owner must have been set by whoever opened
            // this one.
            Owner.Activate();
        }

    }

    /// <summary>
    /// PropertyChanged fires only when Points or oxyPiePlotDynamicModelData is replaced, not when
    /// items inside the list or model change.
    /// </summary>
    public class DisaggregationData : System.ComponentModel.INotifyPropertyChanged
    {
        private System.Collections.Generic.IList<OxyPlot.DataPoint> m_lstPoints;
        private OxyPiePlotDynamicModelData m_OxyPiePlotDynamicModelData;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public System.Collections.Generic.IList<OxyPlot.DataPoint> Points
        {
            get { return m_lstPoints; }
            set { m_lstPoints = value; OnPropertyChanged("Points"); }
        }

        public OxyPiePlotDynamicModelData oxyPiePlotDynamicModelData
        {
            get { return m_OxyPiePlotDynamicModelData; }
            set { m_OxyPiePlotDynamicModelData = value; OnPropertyChanged("oxyPiePlotDynamicModelData"); }
        }

        private void OnPropertyChanged(string propertyName)
        {
            // Copying the handler to a local first means a subscriber removed between the null
            // check and the call can't cause a null invocation.
            System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
