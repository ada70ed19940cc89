/*
 * Plots one response history of a bridge deck location or abutment top, taken from result arrays
 * on the shared DormeRexDoc. For the spectrum option it instead plots a response spectrum computed
 * from the acceleration history. The caller must set msbDoc and mainWindow before the window
 * loads, because Window_Loaded reads step counts, span count and plot settings from the document,
 * fills the location list and draws the first plot. The radio button, combo box and checkbox
 * handlers change the stored selection and call updatePlot. updatePlot rebuilds the chart points,
 * the text shown by View Data, and the axis and figure titles used when a figure is added to the
 * report.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace DormeRex
{
    /// <summary>
    /// Interaction logic for DeckResponseHistories.xaml
    /// </summary>
    public partial class DeckResponseHistories : Window
    {
        /// <summary>
        /// Points of the linear time-history chart; updatePlot replaces this list on every call.
        /// </summary>
        public IList<OxyPlot.DataPoint> Points { get; private set; }
        /// <summary>
        /// Period and spectrum value pairs for the log chart; filled only when the response type is
        /// 5.
        /// </summary>
        public IList<OxyPlot.DataPoint> PointsLog { get; private set; }

        /// <summary>
        /// Response code read by updatePlot: 0 displacement, 1 moment, 2 force, 3 acceleration, 4
        /// rotation, 5 spectrum built from acceleration.
        /// </summary>
        int m_intDeckResponseType;
        /// <summary>
        /// 0 longitudinal, 1 transverse, 2 vertical; also added as an offset to node-based result
        /// columns.
        /// </summary>
        int m_intDeckResponseDirection;
        /// <summary>
        /// Index selected in cboBentNo: 0 to m_intNumberOfSpans are deck locations, and the next
        /// two are the first and last abutment tops.
        /// </summary>
        int m_intBentNo;
        int m_intElevationNo;

        /// <summary>
        /// Stays false until the end of Window_Loaded, so handlers fired while the controls are
        /// built or the combo box is filled return before msbDoc-based arrays exist.
        /// </summary>
        bool m_blLoaded;

        public DormeRexMainWindow mainWindow;
        public DormeRexDoc msbDoc;

        /// <summary>
        /// Plotted data as text, one "x  y" pair per line ending in CRLF; rebuilt by updatePlot and
        /// shown by the View Data dialog.
        /// </summary>
        public string m_strData = "";

        /// <summary>
        /// Bound as DataContext; updatePlot swaps its Points list and axis titles to change what
        /// the chart shows.
        /// </summary>
        public OxyPlotData oxyPlotData;

        /// <summary>
        /// Number of output steps after step 0, which is never plotted as its own point.
        /// </summary>
        private int m_N;
        /// <summary>
        /// Index o-1 holds the x value of output step o; the spectrum resamples these arrays and
        /// the report export reads them.
        /// </summary>
        private double[] m_x;
        private double[] m_y;
        /// <summary>
        /// Element 0 is the x-axis title and element 1 the y-axis title passed to the report
        /// figure.
        /// </summary>
        private string[] m_axisLabel;
        private string m_figTitle;
        /// <summary>
        /// Supplies cdm2, which updatePlot calls once per period when building the spectrum.
        /// </summary>
        public GroundMotions groundMotions;

        public DeckResponseHistories() {
            InitializeComponent();

            m_intDeckResponseType = 0;
            m_intDeckResponseDirection = 0;
            m_intBentNo = 0;
            m_intElevationNo = 0;

            m_blLoaded = false;

            oxyPlotData = new OxyPlotData();
            // These six sample points only fill the chart until Window_Loaded calls updatePlot
            // with real results.
            Points = new List<OxyPlot.DataPoint>
            {
                new OxyPlot.DataPoint(0, 4),
                new OxyPlot.DataPoint(10, 13),
                new OxyPlot.DataPoint(20, 15),
                new OxyPlot.DataPoint(30, 16),
                new OxyPlot.DataPoint(40, 12),
                new OxyPlot.DataPoint(50, 12)
            };
            oxyPlotData.Points = Points;
            oxyPlotData.XTitle = "Time (sec)";
            oxyPlotData.YTitle = "Acceleration (g)";
            this.DataContext = oxyPlotData;

            Line1.Color = Colors.Red;
            Line1.Width = 3;

            XAxis.Font = "Microsoft Sans Serif";
            XAxis.FontSize = 12;
            XAxis.FontWeight = FontWeights.Regular;
            XAxis.TitleFont = "Microsoft Sans Serif";
            XAxis.TitleColor = Colors.Black;
            XAxis.TitleFontSize = 14;
            XAxis.TitleFontWeight = FontWeights.Regular;
            XAxis.AxisTitleDistance = 15;
            XAxis.MajorGridlineColor = Colors.Gainsboro;
            XAxis.MajorGridlineThickness = 1;
            XAxis.MajorGridlineStyle = OxyPlot.LineStyle.Solid;

            YAxis.Font = "Microsoft Sans Serif";
            YAxis.FontSize = 12;
            YAxis.FontWeight = FontWeights.Regular;
            YAxis.TitleFont = "Microsoft Sans Serif";
            YAxis.TitleColor = Colors.Black;
            YAxis.TitleFontSize = 14;
            YAxis.TitleFontWeight = FontWeights.Regular;
            YAxis.AxisTitleDistance = 15;
            YAxis.MajorGridlineColor = Colors.Gainsboro;
            YAxis.MajorGridlineThickness = 1;
            YAxis.MajorGridlineStyle = OxyPlot.LineStyle.Solid;
            XAxis.MinorGridlineStyle = OxyPlot.LineStyle.Dot;
            YAxis.MinorGridlineStyle = OxyPlot.LineStyle.Dot;

            oxyModel.PlotAreaBackground = Brushes.White;

            Line1Log.Color = Colors.Red;
            Line1Log.Width = 3;

            XLogAxis.Font = "Microsoft Sans Serif";
            XLogAxis.FontSize = 12;
            XLogAxis.FontWeight = FontWeights.Regular;
            XLogAxis.TitleFont = "Microsoft Sans Serif";
            XLogAxis.TitleColor = Colors.Black;
            XLogAxis.TitleFontSize = 14;
            XLogAxis.TitleFontWeight = FontWeights.Regular;
            XLogAxis.AxisTitleDistance = 15;
            XLogAxis.MajorGridlineColor = Colors.Gainsboro;
            XLogAxis.MajorGridlineThickness = 1;
            XLogAxis.MajorGridlineStyle = OxyPlot.LineStyle.Solid;

            YAxisLog.Font = "Microsoft Sans Serif";
            YAxisLog.FontSize = 12;
            YAxisLog.FontWeight = FontWeights.Regular;
            YAxisLog.TitleFont = "Microsoft Sans Serif";
            YAxisLog.TitleColor = Colors.Black;
            YAxisLog.TitleFontSize = 14;
            YAxisLog.TitleFontWeight = FontWeights.Regular;
            YAxisLog.AxisTitleDistance = 15;
            YAxisLog.MajorGridlineColor = Colors.Gainsboro;
            YAxisLog.MajorGridlineThickness = 1;
            YAxisLog.MajorGridlineStyle = OxyPlot.LineStyle.Solid;

            groundMotions = new GroundMotions();
        }

        /// <summary>
        /// Finishes setup from the document: sizes the history arrays, lists the plot locations,
        /// selects a default location, draws it and sets the title to the displayed motion when
        /// multiple motions exist.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e) {
            XAxis.TickStyle = OxyPlot.Axes.TickStyle.Inside;
            YAxis.TickStyle = OxyPlot.Axes.TickStyle.Inside;
            XLogAxis.TickStyle = OxyPlot.Axes.TickStyle.Inside;
            YAxisLog.TickStyle = OxyPlot.Axes.TickStyle.Inside;

            oxyModel.PlotAreaBorderThickness = new Thickness { Bottom = msbDoc.m_intPlotAreaBorderThickness_bottom, Left = msbDoc.m_intPlotAreaBorderThickness_left, Right = msbDoc.m_intPlotAreaBorderThickness_right, Top = msbDoc.m_intPlotAreaBorderThickness_top };
            oxyModelLog.PlotAreaBorderThickness = new Thickness { Bottom = msbDoc.m_intPlotAreaBorderThickness_bottom, Left = msbDoc.m_intPlotAreaBorderThickness_left, Right = msbDoc.m_intPlotAreaBorderThickness_right, Top = msbDoc.m_intPlotAreaBorderThickness_top };

            // The x and y arrays hold steps 1 to m_intNumOutStepsActual-1, so they have one entry
            // fewer than the output step count.
            m_N = msbDoc.m_intNumOutStepsActual - 1;
            m_x = new double[m_N];
            m_y = new double[m_N];
            m_axisLabel = new string[2];

            cboBentNo.Items.Clear();
            int i;
            string strTemp = "";
            // With 3 spans the list becomes Abutment 1 (Deck-end), Bent 2, Bent 3, Abutment 4
            // (Deck-end); the first and last indices are the deck ends.
            for (i = 0; i <= msbDoc.m_intNumberOfSpans; i++) {
                if (i == 0 || i == msbDoc.m_intNumberOfSpans){
                    strTemp = string.Format("Abutment {0:d} (Deck-end)", i + 1);
                }
                else{
                    strTemp = string.Format("Bent {0:d}", i + 1);
                }
                cboBentNo.Items.Add(strTemp);
            }

            // These two entries sit after the deck locations, at indices m_intNumberOfSpans+1 and
            // +2, and updatePlot reads abutment arrays for them.
            strTemp = string.Format("Abutment {0:d} Top", 1);
            cboBentNo.Items.Add(strTemp);
            strTemp = string.Format("Abutment {0:d} Top", msbDoc.m_intNumberOfSpans + 1);
            cboBentNo.Items.Add(strTemp);

            // Integer division selects a middle location: 3 spans gives index 1 (Bent 2), 4 spans
            // gives index 2.
            cboBentNo.SelectedIndex = msbDoc.m_intNumberOfSpans / 2;

            // Copied by hand because SelectionChanged returned early while m_blLoaded was still
            // false.
            m_intBentNo = cboBentNo.SelectedIndex;

            m_intDeckResponseDirection = 0;
            // The default direction is longitudinal, so the moment and force buttons carry the
            // longitudinal names, matching the relabelling in Direction_Checked.
            this.rbtBendingMoment.Content = "Torsional Moment";
            this.rbtShearForce.Content = "Axial Force";

            updatePlot();

            if (msbDoc.m_intFEAType == 3 && msbDoc.m_blMultiSupport){
                this.Title = "Deck Response Time Histories - Set: " + msbDoc.m_lstDispHistInfo[msbDoc.m_intMultiMotion_currDisplayedMotion].SetNumber;
            }
            else if (msbDoc.m_intFEAType == 2 || (msbDoc.m_intFEAType == 3 && msbDoc.m_blAdvancedSeismicAnalysis)){
                string strTemp2 = string.Format("{0}", msbDoc.m_strArrMultiMotion_motionNames[msbDoc.m_intMultiMotion_currDisplayedMotion]);
                this.Title = "Deck Response Time Histories - Motion: " + strTemp2;
            }
            else{
                this.Title = "Deck Response Time Histories";
            }

            m_blLoaded = true;
        }

        /// <summary>
        /// Rebuilds the chart for the current type, direction and location: sets titles, reads one
        /// column per output step, and for type 5 turns the acceleration history into a spectrum
        /// before binding the points.
        /// </summary>
        private void updatePlot() {
            int intResponseType = m_intDeckResponseType;
            int intDirection = m_intDeckResponseDirection;
            int intBentNo = m_intBentNo;

            string strUnit = "";
            string strResponseType = "";
            // m_intUnit 0 selects SI unit labels; any other value gives US units.
            if (intResponseType == 0) {
                strResponseType = "Displacement";
                strUnit = "(in)";
                if (msbDoc.m_intUnit == 0)
                    strUnit = "(m)";
            }
            else if (intResponseType == 1) {
                strResponseType = "Bending moment";
                // In the longitudinal direction the moment is labelled torsional and the force
                // axial.
                if (intDirection == 0)
                    strResponseType = "Torsional moment";
                strUnit = "(kip-ft)";
                if (msbDoc.m_intUnit == 0)
                    strUnit = "(kN-m)";
            }
            else if (intResponseType == 2) {
                strResponseType = "Shear force";
                if (intDirection == 0)
                    strResponseType = "Axial force";
                strUnit = "(kip)";
                if (msbDoc.m_intUnit == 0)
                    strUnit = "(kN)";
            }
            else if (intResponseType == 3) {
                strResponseType = "Acceleration";
                strUnit = "(g)";
            }
            else if (intResponseType == 4) {
                strResponseType = "Rotation";
                strUnit = "(rad)";
            }
            else if (intResponseType == 5) {
                strResponseType = "Acceleration";
                strUnit = "(g)";
            }

            string str = "";
            if (intDirection == 0) {
                str = "Longitudinal";
            }
            else if (intDirection == 1) {
                str = "Transverse";
            }
            else if (intDirection == 2) {
                str = "Vertical";
            }

            string strTemp = string.Format("{0} Reponse {1} Profile", str, strResponseType);
            Label label = new Label();
            label.Content = strTemp;

            string strTitle = string.Format("{0} {1}", strResponseType, strUnit);
            string XTitle = "Time (sec)";
            // Results without a time axis are labelled by step, and the spectrum overrides both
            // with period.
            if (msbDoc.m_intFEAType == 0 || (msbDoc.m_intFEAType == 3 && msbDoc.m_blTimeHistoryInputPseudoStaticAnalysis))
                XTitle = "Step";
            if (intResponseType == 5)
                XTitle = "Period (sec)";

            oxyPlotData.XTitle = XTitle;
            oxyPlotData.YTitle = strTitle;

            m_axisLabel[0] = XTitle;
            m_axisLabel[1] = strTitle;
            // The figure title is left unchanged when no location is selected (index -1).
            if (cboBentNo.SelectedIndex >= 0)
                m_figTitle = str + " " + strResponseType + " Response Time History for " + cboBentNo.Items[cboBentNo.SelectedIndex];
            int o;
            double dist = 0, dist2 = 0;
            double endForce = 0;

            // Resetting the internal axes lets the new data set its own ranges instead of keeping
            // the previous plot's range.
            XAxis.InternalAxis.Reset();
            YAxis.InternalAxis.Reset();
            XLogAxis.InternalAxis.Reset();
            YAxisLog.InternalAxis.Reset();

            Points = new List<OxyPlot.DataPoint>();
            PointsLog = new List<OxyPlot.DataPoint>();
            m_strData = "";

            // The spectrum uses the log chart panel and every other type uses the linear one; the
            // unused panel is collapsed so it takes no space.
            if (intResponseType == 5) {
                pnlOxyModelLog.Visibility = Visibility.Visible;
                pnlOxyModel.Visibility = Visibility.Hidden;
                pnlOxyModel.Visibility = Visibility.Collapsed;
            }
            else {
                pnlOxyModel.Visibility = Visibility.Visible;
                pnlOxyModelLog.Visibility = Visibility.Hidden;
                pnlOxyModelLog.Visibility = Visibility.Collapsed;
            }

            // Node index of the selected location on the deck, with m_intNumOfDeckBeamElements
            // nodes per span; e.g. 4 elements per span at Bent 2 (index 2) gives node 8.
            int index = intBentNo * msbDoc.m_intNumOfDeckBeamElements;
            int DOF = 9;
            // Step 0 is skipped; it is only read as the gravity offset added when Include Gravity
            // is checked.
            for (o = 1; o < msbDoc.m_intNumOutStepsActual; o++) {
                dist = msbDoc.m_dbTimeHist[o];
                // Indices past the last deck location are the two abutment-top entries added in
                // Window_Loaded.
                if (intBentNo > msbDoc.m_intNumberOfSpans) {
                    dist2 = 0;
                    int abutmentindex = intBentNo - msbDoc.m_intNumberOfSpans - 1;
                    int dof = 0;
                    if (abutmentindex == 0) {
                        // Picks the middle node of the abutment with three values per node; e.g. 5
                        // left nodes gives column 2*3 + direction, and with 5 right nodes the
                        // right one is (5+2)*3 + direction.
                        dof = msbDoc.m_intNumMultiSpanLeftAbutNodes / 2 * 3 + intDirection;
                    }
                    else if (abutmentindex == 1) {
                        dof = (msbDoc.m_intNumMultiSpanLeftAbutNodes + msbDoc.m_intNumMultiSpanRightAbutNodes / 2) * 3 + intDirection;
                    }

                    // Abutment tops have only displacement and acceleration columns; moment and
                    // force types leave the value at 0.
                    if (intResponseType == 0) {
                        dist2 = msbDoc.m_dbAbutDisp[o, dof];
                        // Adds the step-0 value so the history includes the initial gravity state.
                        if (chkIncludeGravity.IsChecked == true) {
                            dist2 += msbDoc.m_dbAbutDisp[0, dof];
                        }
                    }
                    else if (intResponseType == 3 || intResponseType == 5) {
                        dist2 = msbDoc.m_dbAbutAcc[o, dof];
                    }
                }
                else {
                    // Element results take nine columns per element; e.g. 4 elements per span at
                    // index 2 starts at column 2*4*9 = 72.
                    int index2 = intBentNo * msbDoc.m_intNumOfDeckBeamElements * DOF;
                    // No element starts at the last deck node, so the last element is used; with 3
                    // spans and 4 elements this is column (12-1)*9 = 99.
                    if (intBentNo == msbDoc.m_intNumberOfSpans) {
                        index2 = (intBentNo * msbDoc.m_intNumOfDeckBeamElements - 1) * DOF;
                    }
                    if (intResponseType == 0) {
                        dist2 = msbDoc.m_dbDeckDisp[o, index * 3 + intDirection];
                        if (chkIncludeGravity.IsChecked == true) {
                            dist2 += msbDoc.m_dbDeckDisp[0, index * 3 + intDirection];
                        }
                    }
                    else if (intResponseType == 1) {
                        // Moment columns are element offsets 0, 3 and 6 for the three directions;
                        // force columns below use offsets 1, 4 and 7.
                        if (intDirection == 0){
                            dist2 = msbDoc.m_dbDeckForce[o, index2];
                            endForce = msbDoc.m_dbDeckForce2[o, index2];
                        }
                        else if (intDirection == 1){
                            dist2 = msbDoc.m_dbDeckForce[o, index2 + 3];
                            endForce = msbDoc.m_dbDeckForce2[o, index2 + 3];
                        }
                        else if (intDirection == 2){
                            dist2 = msbDoc.m_dbDeckForce[o, index2 + 6];
                            endForce = msbDoc.m_dbDeckForce2[o, index2 + 6];
                        }
                    }
                    else if (intResponseType == 2) {
                        if (intDirection == 0){
                            dist2 = msbDoc.m_dbDeckForce[o, index2 + 1];
                            endForce = msbDoc.m_dbDeckForce2[o, index2 + 1];
                        }
                        else if (intDirection == 1){
                            dist2 = msbDoc.m_dbDeckForce[o, index2 + 4];
                            endForce = msbDoc.m_dbDeckForce2[o, index2 + 4];
                        }
                        else if (intDirection == 2){
                            dist2 = msbDoc.m_dbDeckForce[o, index2 + 7];
                            endForce = msbDoc.m_dbDeckForce2[o, index2 + 7];
                        }
                    }
                    else if (intResponseType == 3 || intResponseType == 5) {
                         dist2 = msbDoc.m_dbDeckAcc[o, index * 3 + intDirection];
                    }
                }
                // At the last deck location the value from m_dbDeckForce2 in the same column
                // replaces the m_dbDeckForce value for moments and forces.
                if (intBentNo == msbDoc.m_intNumberOfSpans) {
                    if (intResponseType == 1 || intResponseType == 2) {
                        dist2 = endForce;
                    }
                }

                m_x[o - 1] = dist;
                m_y[o - 1] = dist2;
                // Spectrum steps are stored in m_x and m_y but not plotted; they feed the spectrum
                // calculation below.
                if (intResponseType != 5) {
                    Points.Add(new OxyPlot.DataPoint(dist, dist2));
                    m_strData += string.Format("{0:g}  {1:g}\r\n", dist, dist2);
                }
            }
            if (intResponseType == 5){
                double[] Acc = null;
                // The acceleration is resampled at 0.005 s up to the last output time; e.g. a 20 s
                // record gives 4000 samples, and at least one sample is kept.
                double Tmax = m_x[m_x.Length - 1];
                double deltaT = 0.005;
                int NN = (int)(Tmax / deltaT);
                if (NN < 1) NN = 1;

                Acc = new double[NN];
                for (o = 0; o < NN; o++) {
                    double tt = deltaT * o;

                    // Interp reads the stored steps at each uniform time tt, so uneven output
                    // steps still give an evenly spaced record for cdm2.
                    Acc[o] = msbDoc.Interp(m_x, m_y, tt, m_N);
                }
                // 1001 periods from 0.01 s to 10.01 s in steps of 0.01 s.
                int totalNumOfPeriod = 1001;
                double deltaTT = 0.01;
            
                double[] EveSP = new double[6];
                double damping = 1.000;
                double Ratio = 0.05;
                // 980.6 is g in cm/s² and 386.4 is g in in/s², chosen by m_intUnit.
                double gravity = 980.6;
                double pi = Math.Acos(-1.0);
                if (msbDoc.m_intUnit == 1)
                    gravity = 386.4;

                double[] T = new double[totalNumOfPeriod];
                double[] Disp = new double[totalNumOfPeriod];
                double[] Vel = new double[totalNumOfPeriod];
                double[] Accl = new double[totalNumOfPeriod];

                for (o = 0; o < totalNumOfPeriod; o++) {
                    double Period = (o + 1) * deltaTT;
                    double POW = -1.0;
                    // cdm2 writes its results for this period into EveSP; only EveSP[0] is used
                    // below.
                    groundMotions.cdm2(Acc, Period, deltaT, NN, ref EveSP, damping, Ratio, POW, gravity);
                    T[o] = Period;
                    // The plotted value is EveSP[0] times (2π/T)² divided by gravity; at T = 1 s
                    // that factor is about 39.48, and with 386.4 the result is about 0.102 times
                    // EveSP[0].
                    Disp[o] = EveSP[0] * (2.0 * pi / Period) * (2.0 * pi / Period) / gravity;
                    Vel[o] = EveSP[0] * (2.0 * pi / Period);
                    Accl[o] = EveSP[0];
                    // Only the Disp values go into PointsLog and the View Data text.
                    PointsLog.Add(new OxyPlot.DataPoint(T[o], Disp[o]));
                    m_strData += string.Format("{0:g}  {1:g}\r\n", T[o], Disp[o]);
                }

                oxyPlotData.Points = PointsLog;
            }
            else {
                oxyPlotData.Points = Points;
            }

            // Redraws the linear chart model after its data has been replaced.
            oxyModel.InvalidatePlot(true);
        }

        /// <summary>
        /// Maps the checked button's label to a response code by keyword and replots; a label
        /// matching no keyword keeps the previous code.
        /// </summary>
        private void ResponseType_Checked(object sender, RoutedEventArgs e) {
            if (!m_blLoaded)
                return;

            RadioButton radioButton = sender as RadioButton;
            if (radioButton != null) {
                
                string strSelected = radioButton.Content.ToString().ToUpper();
                // SPEC is tested before ACC, so a label containing both maps to the spectrum;
                // MOMENT and FORCE match both the bending/torsional and shear/axial labels.
                if (strSelected.IndexOf("DISP") != -1)
                    m_intDeckResponseType = 0;
                else if (strSelected.IndexOf("MOMENT") != -1)
                    m_intDeckResponseType = 1;
                else if (strSelected.IndexOf("FORCE") != -1)
                    m_intDeckResponseType = 2;
                else if (strSelected.IndexOf("SPEC") != -1)
                    m_intDeckResponseType = 5;
                else if (strSelected.IndexOf("ACC") != -1)
                    m_intDeckResponseType = 3;

                // Include Gravity only affects the displacement reads, so it is enabled just for
                // codes 0 and 4.
                this.chkIncludeGravity.IsEnabled = false;
                if (m_intDeckResponseType == 0 || m_intDeckResponseType == 4) {
                    this.chkIncludeGravity.IsEnabled = true;
                }
                updatePlot();
            }
        }

        /// <summary>
        /// Sets the direction from the button label and relabels the moment and force buttons:
        /// longitudinal gets torsional and axial names, the other directions bending and shear.
        /// </summary>
        private void Direction_Checked(object sender, RoutedEventArgs e) {
            if (!m_blLoaded)
                return;

            RadioButton radioButton = sender as RadioButton;
            if (radioButton != null) {
                string strSelected = radioButton.Content.ToString().ToUpper();
                this.rbtBendingMoment.Content = "Bending Moment";
                this.rbtShearForce.Content = "Shear Force";
                if (strSelected.IndexOf("LONG") != -1) {
                    m_intDeckResponseDirection = 0;
                    this.rbtBendingMoment.Content = "Torsional Moment";
                    this.rbtShearForce.Content = "Axial Force";
                }
                else if (strSelected.IndexOf("TRAN") != -1)
                    m_intDeckResponseDirection = 1;
                else if (strSelected.IndexOf("VERT") != -1)
                    m_intDeckResponseDirection = 2;
                updatePlot();
            }
        }

        /// <summary>
        /// A selection of -1, as when items are cleared, is ignored so updatePlot never indexes
        /// with a negative location.
        /// </summary>
        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            if (!m_blLoaded)
                return;
            if (cboBentNo.SelectedIndex >= 0) {
                m_intBentNo = cboBentNo.SelectedIndex;
                updatePlot();
            }
        }

        /// <summary>
        /// Clearing the flag on the document lets the main window open this view again after it
        /// closes.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e) {
            mainWindow.Activate();
            msbDoc.m_blOutputDeckResponseHistoryOpened = false;
        }

        /// <summary>
        /// Shows the current plotted data as two-column text in a modal dialog owned by this
        /// window.
        /// </summary>
        private void btnViewData_Click(object sender, RoutedEventArgs e) {
            ViewData viewData = new ViewData();
            viewData.Owner = this;
            viewData.m_strData = m_strData;
            viewData.ShowDialog();
        }

        /// <summary>
        /// Adds the current plot to the open report; a report session must exist, meaning a report
        /// path and both Word objects are set.
        /// </summary>
        private void btnAddFigureToReport_Click(object sender, RoutedEventArgs e) {
            if (msbDoc.m_strReportFileFullPath.Length == 0 || msbDoc.m_oWord == null || msbDoc.m_oDoc == null) {
                MessageBox.Show("Please start Report Session first.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }

            // createGNUPLOTeps runs with the model's output folder as working directory, and
            // afterwards the working directory is set to the model folder.
            System.IO.Directory.SetCurrentDirectory(msbDoc.m_strModelFolder + @"\" + msbDoc.m_strFileName + msbDoc.m_strFileNameSfx);

            bool blLogFile = false;
            double[] xs = m_x, ys = m_y;
            int n = m_N;
            // For the spectrum the figure uses the period-value pairs, since m_x and m_y still
            // hold the acceleration history.
            if (m_intDeckResponseType == 5) {
                xs = PointsLog.Select(p => p.X).ToArray();
                ys = PointsLog.Select(p => p.Y).ToArray();
                n = PointsLog.Count;
            }
            if (!mainWindow.createGNUPLOTeps(xs, ys, n, m_axisLabel, m_figTitle, blLogFile)) {
                MessageBox.Show("Failed to create figure.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            else {
                MessageBox.Show("Figure has been created and added into Report File successfully.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }

            System.IO.Directory.SetCurrentDirectory(msbDoc.m_strModelFolder);
        }

        /// <summary>
        /// Replots so the step-0 gravity offset is added or removed from displacement histories.
        /// </summary>
        private void chkIncludeGravity_Click(object sender, RoutedEventArgs e) {
            updatePlot();
        }
    }
}
