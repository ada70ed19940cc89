/*
 * Shows pushover results of a bridge model in a plotting window: column moment-curvature,
 * force-drift and force-displacement, plus left and right abutment force-displacement, for the
 * longitudinal or transverse direction. Window_Loaded fills the column selector from msbDoc, calls
 * ReadOutput once to parse whitespace-separated step files in msbDoc.m_strTempFolder into
 * per-column and per-abutment arrays, then calls updatePlot. updatePlot picks one series by
 * m_intResponseType and the selected column, rebuilds the plot points, axis titles and the text in
 * m_strData, and redraws. The radio buttons and the column combo call updatePlot again only after
 * loading ends; the view-data and report buttons reuse what the last updatePlot left.
 */
namespace DormeRex
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    public partial class BridgeLateralResponse : Window
    {
        /// <summary>
        /// Direction being shown: 0 is longitudinal, 1 is transverse. It picks the file names, the
        /// window titles and the token offset added in ReadOutput, so it must be set before the
        /// window loads.
        /// </summary>
        public int m_intDirection;
        /// <summary>
        /// Supplies createGNUPLOTeps for the report button; msbDoc supplies every model size, unit
        /// flag, conversion factor and folder that this window reads.
        /// </summary>
        public DormeRexMainWindow mainWindow;
        public DormeRexDoc msbDoc;
        public OxyPlotData oxyPlotData;
        public IList<OxyPlot.DataPoint> Points { get; private set; }

        /// <summary>
        /// Turns true only at the end of Window_Loaded; the radio button and combo handlers do
        /// nothing until then because the result arrays do not exist yet.
        /// </summary>
        private bool m_blLoaded;
        /// <summary>
        /// Indexed [column, step, k]: k = 0 holds the column top displacement relative to its base,
        /// k = 1 the column shear force.
        /// </summary>
        private double[,,] m_dbForceDisp;
        /// <summary>
        /// Same layout as m_dbForceDisp, but k = 0 holds the drift ratio in percent; the force in k
        /// = 1 is copied from m_dbForceDisp.
        /// </summary>
        private double[,,] m_dbForceDrift;
        /// <summary>
        /// Indexed [step, k]: k = 0 is the abutment deformation, k = 1 the summed spring force with
        /// the sign from sLU.
        /// </summary>
        private double[,] m_dbLeftAbutForceDisp;
        /// <summary>
        /// Indexed [column, step, k]: k = 0 is curvature, k = 1 is moment, both taken from the
        /// section output files.
        /// </summary>
        private double[,,] m_dbMomentCurvature;
        private double[,] m_dbRightAbutForceDisp;
        /// <summary>
        /// Count of nonempty lines in the moment file; it sizes every result array and is the step
        /// count plotted.
        /// </summary>
        private int m_intNumOutputSteps;
        private string m_strOrgResponsePlotTitle;
        /// <summary>
        /// m_N, m_x, m_y, m_axisLabel and m_figTitle keep the last plotted series for
        /// btnAddFigureToReport; m_x and m_y hold m_N + 1 slots, one more than the steps written.
        /// </summary>
        private int m_N;
        private double[] m_x;
        private double[] m_y;
        private string[] m_axisLabel;
        private string m_figTitle;
        /// <summary>
        /// Plain text of the current series, one "x  y" line per step, handed to ViewData.
        /// </summary>
        public string m_strData = "";
        /// <summary>
        /// Selected plot: 0 moment-curvature, 1 force-drift, 2 column force-displacement, 3 left
        /// abutment, 4 right abutment.
        /// </summary>
        private int m_intResponseType;

        public BridgeLateralResponse()
        {
            // Only styles the plot here; msbDoc is not touched, because the owner sets it after
            // construction and before Window_Loaded runs.
            InitializeComponent();
            m_intResponseType = 0;
            m_intDirection = 0;
            m_intNumOutputSteps = 0;
            m_blLoaded = false;

            oxyPlotData = new OxyPlotData();
            // Initial six-point series bound to the plot until the first updatePlot replaces
            // Points with the read results.
            this.Points = new List<OxyPlot.DataPoint>
            {
                new OxyPlot.DataPoint(0.0, 4.0),
                new OxyPlot.DataPoint(10.0, 13.0),
                new OxyPlot.DataPoint(20.0, 15.0),
                new OxyPlot.DataPoint(30.0, 16.0),
                new OxyPlot.DataPoint(40.0, 12.0),
                new OxyPlot.DataPoint(50.0, 12.0)
            };

            oxyPlotData.Points = this.Points;
            oxyPlotData.XTitle = "Time (sec)";
            oxyPlotData.YTitle = "Acceleration (g)";

            // oxyPlotData is the binding source for the plot; updatePlot later swaps its Points
            // and titles and calls InvalidatePlot to show them.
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
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            XAxis.TickStyle = OxyPlot.Axes.TickStyle.Inside;
            YAxis.TickStyle = OxyPlot.Axes.TickStyle.Inside;
            Thickness tk = new System.Windows.Thickness();
            // Plot area border widths come from the shared document settings, so every response
            // window draws the same frame.
            tk.Bottom = msbDoc.m_intPlotAreaBorderThickness_bottom;
            tk.Left = msbDoc.m_intPlotAreaBorderThickness_left;
            tk.Right = msbDoc.m_intPlotAreaBorderThickness_right;
            tk.Top = msbDoc.m_intPlotAreaBorderThickness_top;
            oxyModel.PlotAreaBorderThickness = tk;

            rbtLeftAbutLoadDisplacement.Content = "Left Abutment" + Environment.NewLine + "Force-Displacement";
            rbtRightAbutLoadDisplacement.Content = "Right Abutment" + Environment.NewLine + "Force-Displacement";

            // Any value other than 0 is treated as transverse here, while ReadOutput only switches
            // file names when the value is exactly 1.
            if (m_intDirection == 0)
            {
                this.Title = "Column and Abutment Longitudinal Response";
                m_strOrgResponsePlotTitle = "Longitudinal Response";
            }
            else
            {
                this.Title = "Column and Abutment Transverse Response";
                m_strOrgResponsePlotTitle = "Transverse Response";
            }
            // m_strOrgResponsePlotTitle is kept apart so updatePlot can append the column name to
            // it on every redraw without stacking suffixes.
            txtResponsePlot.Text = m_strOrgResponsePlotTitle;

            string str;
            cboColumnNo.Items.Clear();
            // Bents sit between spans, so there are m_intNumberOfSpans - 1 of them and labels
            // start at Bent 2; with 3 spans and two columns per bent the entries are Column 1 of
            // Bent 2, Column 2 of Bent 2, Column 1 of Bent 3, Column 2 of Bent 3.
            for (int i = 0; i < msbDoc.m_intNumberOfSpans - 1; i++)
            {
                for (int j = 0; j < msbDoc.m_lstBentMeshData[i].NumberOfColumns; j++)
                {
                    str = string.Format("Column {0:d} of Bent {1:d}", (j + 1), (i + 2));
                    cboColumnNo.Items.Add(str);
                }
            }
            // The combo index is used directly as the column index into the result arrays and
            // msbDoc per-column arrays, so this bent-by-bent listing order must match the
            // document's column order.
            cboColumnNo.SelectedIndex = 0;

            // Must come before the arrays below are sized, because m_intNumOutputSteps is only
            // known after the moment file is read.
            ReadOutput();

            // m_x and m_y are created here and not in updatePlot, so each redraw overwrites the
            // same buffers.
            m_N = m_intNumOutputSteps;
            m_x = new double[m_N + 1];
            m_y = new double[m_N + 1];
            m_axisLabel = new string[2];
            updatePlot();

            // Set last so that selection events raised while the combo and radio buttons were
            // filled above do not call updatePlot early.
            m_blLoaded = true;
        }

        /// <summary>
        /// Parses every result file for the current direction into the member arrays. Each failed
        /// read shows the exception message and leaves at once without reading the later files.
        /// Lines are split on whitespace, and values are picked by fixed-width offsets, so the file
        /// layout (counts per node and per section) must match the formulas below.
        /// </summary>
        private void ReadOutput()
        {
            int i, j, by;
            int nodeOut;

            int steps;
            string[] lines1, lines2, lines3, lines4, lines5, lines6, lines7;
            lines1 = lines2 = lines3 = lines4 = lines5 = lines6 = lines7 = null;
            string[] tokens = null;
            string[] output2 = null;
            int nodLd = 0;

            string strMidFile = "Pushover";
            string strDirn = "Long";

            if (m_intDirection == 1)
                strDirn = "Trans";

            // File names are "Pushover" + "Long" or "Trans" + extension; the column section files
            // end with the number of integration points, or with 2 when the nonlinear column
            // element type is 0. The files ending in 1 hold the first output section.
            string strInFileX = strMidFile + strDirn + ".cfor" + msbDoc.m_intNumIntPointsColumn.ToString();
            string strInFileY = strMidFile + strDirn + ".cdef" + msbDoc.m_intNumIntPointsColumn.ToString();

            if (msbDoc.m_intNonlinearColumnElementType == 0)
            {
                strInFileX = strMidFile + strDirn + ".cfor2";
                strInFileY = strMidFile + strDirn + ".cdef2";
            }
            string strInFileX1 = strMidFile + strDirn + ".cfor1";
            string strInFileY1 = strMidFile + strDirn + ".cdef1";

            // Read moment output
            string strInFile;
            strInFile = msbDoc.m_strTempFolder + "\\" + strInFileX;
            try
            {
                lines1 = File.ReadAllLines(strInFile);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "DormeRex", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }

            // Returns every nonempty line
            lines2 = lines1.Where(line1 => line1.Trim().Length > 0).ToArray();

            // This count from the moment file sets the number of steps for all arrays; later files
            // are recounted and looped over with their own count, so none may hold more nonempty
            // lines than this one.
            steps = lines2.Length;
            m_intNumOutputSteps = steps;

            m_dbMomentCurvature = new double[msbDoc.m_intTotalNumberOfColumns, steps, 2];
            m_dbForceDisp = new double[msbDoc.m_intTotalNumberOfColumns, steps, 2];
            m_dbForceDrift = new double[msbDoc.m_intTotalNumberOfColumns, steps, 2];

            m_dbLeftAbutForceDisp = new double[steps, 2];
            m_dbRightAbutForceDisp = new double[steps, 2];

            // Read moment output of the first section
            strInFile = msbDoc.m_strTempFolder + "\\" + strInFileX1;
            try
            {
                lines6 = File.ReadAllLines(strInFile);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "DormeRex", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }

            // Returns every nonempty line
            lines7 = lines6.Where(line1 => line1.Trim().Length > 0).ToArray(); ;

            by = 5;
            // Moment pass: fills m_dbMomentCurvature[., ., 1]. lines2 and lines7 are read in step,
            // so the first-section file needs at least as many lines.
            for (i = 0; i < steps; i++)
            {
                tokens = lines2[i].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                output2 = lines7[i].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);

                for (j = 0; j < msbDoc.m_intTotalNumberOfColumns; j++)
                {
                    by = msbDoc.m_intNumColumnSectionOut[j];
                    // Offset of the column's last above-grade section block. Example: 4 elements
                    // above grade, by = 5, column j = 0 gives ((1*4) - 1)*5 + 1 = 16, so
                    // longitudinal reads token 17 and transverse token 18; column j = 1 gives (2*4
                    // - 1)*5 + 1 = 36.
                    nodeOut = ((j + 1) * msbDoc.m_intNumColumnElesAboveGrade - 1) * by + 1;

                    if (m_intDirection == 0)
                        m_dbMomentCurvature[j, i, 1] = Convert.ToDouble(tokens[nodeOut + 1]);
                    else
                        m_dbMomentCurvature[j, i, 1] = Convert.ToDouble(tokens[nodeOut + 2]);

                    // Columns with connection type 1 take the value from the first-section file
                    // instead; updatePlot labels this moment-curvature plot as Column Base for the
                    // same columns.
                    if (msbDoc.m_intEachColumnConnectionType[j] == 1)
                    {
                        if (m_intDirection == 0)
                            m_dbMomentCurvature[j, i, 1] = Convert.ToDouble(output2[nodeOut + 1]);
                        else
                            m_dbMomentCurvature[j, i, 1] = Convert.ToDouble(output2[nodeOut + 2]);
                    }
                    // Unit flag 1 converts moment with kNTokip times mToft, matching the kip-ft
                    // label that updatePlot shows.
                    if (msbDoc.m_intUnit == 1)
                        m_dbMomentCurvature[j, i, 1] *= (msbDoc.kNTokip * msbDoc.mToft);
                }
            }

            // Read curvature output
            strInFile = msbDoc.m_strTempFolder + "\\" + strInFileY;
            // Curvature pass repeats the moment pass with the deformation files and writes k = 0.
            try
            {
                lines3 = File.ReadAllLines(strInFile);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "DormeRex", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }

            // Returns every nonempty line
            lines4 = lines3.Where(line1 => line1.Trim().Length > 0).ToArray();
            steps = lines4.Length;

            // Read curvature output of the first section
            strInFile = msbDoc.m_strTempFolder + "\\" + strInFileY1;
            try
            {
                lines5 = File.ReadAllLines(strInFile);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "DormeRex", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }

            // Returns every nonempty line
            lines6 = lines5.Where(line1 => line1.Trim().Length > 0).ToArray();
            for (i = 0; i < steps; i++)
            {
                tokens = lines4[i].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                output2 = lines6[i].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                for (j = 0; j < msbDoc.m_intTotalNumberOfColumns; j++)
                {
                    by = msbDoc.m_intNumColumnSectionOut[j];
                    nodeOut = ((j + 1) * msbDoc.m_intNumColumnElesAboveGrade - 1) * by + 1;

                    if (m_intDirection == 0)
                        m_dbMomentCurvature[j, i, 0] = Convert.ToDouble(tokens[nodeOut + 1]);
                    else
                        m_dbMomentCurvature[j, i, 0] = Convert.ToDouble(tokens[nodeOut + 2]);

                    if (msbDoc.m_intEachColumnConnectionType[j] == 1)
                    {
                        if (m_intDirection == 0)
                            m_dbMomentCurvature[j, i, 0] = Convert.ToDouble(output2[nodeOut + 1]);
                        else
                            m_dbMomentCurvature[j, i, 0] = Convert.ToDouble(output2[nodeOut + 2]);
                    }
                    // Curvature is per length, so the conversion divides by mToin and gives the
                    // rad/in shown when the unit flag is 1.
                    if (msbDoc.m_intUnit == 1)
                        m_dbMomentCurvature[j, i, 0] /= msbDoc.mToin;

                }
            }

            // Columns
            string strInFileFXDX, strInFileDXDY, strInFileDXDG;
            // Column force, local displacement and global reference displacement files share the
            // same prefix.
            strInFileFXDX = strMidFile + strDirn + ".colforce";
            strInFileDXDY = strMidFile + strDirn + ".coldisp";
            strInFileDXDG = strMidFile + strDirn + ".coldispg";

            // Read forces
            strInFile = msbDoc.m_strTempFolder + "\\" + strInFileFXDX;
            try
            {
                lines1 = File.ReadAllLines(strInFile);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "DormeRex", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }

            // Returns every nonempty line
            lines2 = lines1.Where(line1 => line1.Trim().Length > 0).ToArray();
            steps = lines2.Length;

            for (i = 0; i < steps; i++)
            {
                tokens = lines2[i].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                for (j = 0; j < msbDoc.m_intTotalNumberOfColumns; j++)
                {
                    // Force lines carry 12 values per element. Example: 4 elements above grade,
                    // column j = 0 gives (4 - 1)*12 + 1 = 37, so longitudinal shear is token 44
                    // and transverse token 45.
                    nodeOut = ((j + 1) * msbDoc.m_intNumColumnElesAboveGrade - 1) * 12 + 1;

                    if (m_intDirection == 0)
                        m_dbForceDisp[j, i, 1] = Convert.ToDouble(tokens[nodeOut + 7]);
                    else
                        m_dbForceDisp[j, i, 1] = Convert.ToDouble(tokens[nodeOut + 8]);

                    if (msbDoc.m_intUnit == 1)
                        m_dbForceDisp[j, i, 1] *= msbDoc.kNTokip;

                    // Force-drift shares the force axis with force-displacement; only the x value
                    // differs.
                    m_dbForceDrift[j, i, 1] = m_dbForceDisp[j, i, 1];
                }
            }

            // Read displacements global
            strInFile = msbDoc.m_strTempFolder + "\\" + strInFileDXDG;
            try
            {
                lines3 = File.ReadAllLines(strInFile);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "DormeRex", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }

            // Returns every nonempty line
            lines4 = lines3.Where(line1 => line1.Trim().Length > 0).ToArray();
            // Only the last line of the global file is used; it is subtracted from every step of
            // the displacement file below as a fixed reference.
            string[] globalTokens = lines4[lines4.Length - 1].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);

            // Read displacements
            strInFile = msbDoc.m_strTempFolder + "\\" + strInFileDXDY;
            try
            {
                lines1 = File.ReadAllLines(strInFile);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "DormeRex", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }

            // Returns every nonempty line
            lines2 = lines1.Where(line1 => line1.Trim().Length > 0).ToArray();
            steps = lines2.Length;

            int nodLu = 0;
            for (i = 0; i < steps; i++)
            {
                tokens = lines2[i].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                for (j = 0; j < msbDoc.m_intTotalNumberOfColumns; j++)
                {
                    // Displacement lines carry 6 values per node and each column owns elements
                    // above grade + 2 nodes. With 4 elements, column j = 0 uses top node offset (6
                    // - 2)*6 + 1 = 25 and base offset nodLu = 1; column j = 1 uses 61 and 37.
                    // Adding m_intDirection picks the x or y component.
                    nodeOut = ((j + 1) * (msbDoc.m_intNumColumnElesAboveGrade + 2) - 2) * 6 + 1;
                    nodLu = j * (msbDoc.m_intNumColumnElesAboveGrade + 2) * 6 + 1;
                    double dspLu = Convert.ToDouble(tokens[nodeOut + m_intDirection]) - Convert.ToDouble(globalTokens[nodeOut + m_intDirection]);
                    double dspLg = Convert.ToDouble(tokens[nodLu + m_intDirection]) - Convert.ToDouble(globalTokens[nodLu + m_intDirection]);
                    // Top displacement minus base displacement, each already relative to the
                    // reference line, gives the deformation of the column itself.
                    m_dbForceDisp[j, i, 0] = dspLu - dspLg;
                    if (msbDoc.m_intUnit == 1)
                        m_dbForceDisp[j, i, 0] *= msbDoc.mToin;
                    int bentNo = msbDoc.m_intColumnBentNo[j];
                    // Writes node count and column height back into msbDoc, so other code that
                    // reads m_dbEachColumnHeight sees these values after this window loads.
                    msbDoc.m_intNumNodesEachColumn = msbDoc.m_intNumColumnElesAboveGrade + 1;
                    double h = msbDoc.m_dbMultiSpanColumnNodeHeights[bentNo, msbDoc.m_intNumNodesEachColumn - 1] - msbDoc.m_dbMultiSpanColumnNodeHeights[bentNo, 0];
                    // With unit flag 1 the height is multiplied by 12 so it matches the
                    // displacement already scaled by mToin.
                    if (msbDoc.m_intUnit == 1)
                        h = h * 12;
                    msbDoc.m_dbEachColumnHeight[j] = h;

                    // Drift ratio in percent; for example a 0.3 in displacement on a 240 in column
                    // gives 0.3 / 240 * 100 = 0.125.
                    m_dbForceDrift[j, i, 0] = m_dbForceDisp[j, i, 0] / msbDoc.m_dbEachColumnHeight[j] * 100;
                }
            }

            // Abutments
            string strResultFolder;
            string strInFileGL, strInFileAV, strInFileLV, strInFileRV;
            // From here on strMidFile includes the direction, so the abutment names read as
            // Pushover + Long or Trans + extension.
            strMidFile = strMidFile + strDirn;
            strResultFolder = msbDoc.m_strTempFolder;
            strInFileGL = strResultFolder + "\\" + strMidFile + ".abutdg";
            strInFileAV = strResultFolder + "\\" + strMidFile + ".abutdsp";
            strInFileLV = strResultFolder + "\\" + strMidFile + ".labutforce";
            strInFileRV = strResultFolder + "\\" + strMidFile + ".rabutforce";

            // The abutment displacement file is always opened; the two force files only when the
            // abutment model type is not 1. Each error path closes the readers already opened
            // before returning.
            StreamReader oneIn, twoIn, threeIn;
            oneIn = null;
            twoIn = null;
            threeIn = null;
            try
            {
                oneIn = new StreamReader(strInFileAV);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "DormeRex", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }

            if (msbDoc.m_intAbutmentModelType != 1)
            {
                try
                {
                    twoIn = new StreamReader(strInFileLV);
                }
                catch (Exception ex)
                {
                    oneIn.Close();
                    MessageBox.Show(ex.Message, "DormeRex", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }

                try
                {
                    threeIn = new StreamReader(strInFileRV);
                }
                catch (Exception ex)
                {
                    oneIn.Close();
                    twoIn.Close();
                    MessageBox.Show(ex.Message, "DormeRex", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }
            }

            // Number of spring nodes whose forces are summed: springs + 2 when there is more than
            // one spring, else 2; model types 0 and 1 use the spring count itself, and type 5 with
            // the simple elastic gap flag uses 1. Example: 3 springs with type 2 gives 5 nodes, so
            // each force line needs 60 values after its first token.
            int numNodes = msbDoc.m_intNumMultiSpanSprings > 1 ? msbDoc.m_intNumMultiSpanSprings + 2 : 2;
            if (msbDoc.m_intAbutmentModelType <= 1)
                numNodes = msbDoc.m_intNumMultiSpanSprings;
            else if (msbDoc.m_intAbutmentModelType == 5 && msbDoc.m_blSimpleElasticPPGapAbutment)
                numNodes = 1;
            // Every abutment displacement line is read as 18 values after its leading token.
            int numLines = 18;

            try
            {
                lines1 = File.ReadAllLines(strInFileGL);
            }
            catch (Exception ex)
            {
                oneIn.Close();
                if (twoIn != null)
                    twoIn.Close();
                if (threeIn != null)
                    threeIn.Close();
                MessageBox.Show(ex.Message, "DormeRex", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }

            // Returns every nonempty line
            lines2 = lines1.Where(line1 => line1.Trim().Length > 0).ToArray();
            steps = lines2.Length;
            // The last line of the global abutment file is the reference subtracted from each step
            // below.
            tokens = lines2[steps - 1].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);

            double[] dspLGi = new double[numLines];
            for (j = 0; j < numLines; j++)
            {
                dspLGi[j] = Convert.ToDouble(tokens[j + 1]);
            }

            // Force signs per direction: left uses -1 for all, right uses +1 for longitudinal and
            // -1 otherwise; model type 0 sets every sign to -1.
            double[] sLU = new double[] { -1, -1, -1 };
            double[] sRU = new double[] { 1, -1, -1 };
            if (msbDoc.m_intAbutmentModelType == 0)
            {
                sLU[0] = -1;
                sLU[1] = -1;
                sLU[2] = -1;
                sRU[0] = -1;
                sRU[1] = -1;
                sRU[2] = -1;
            }

            double[] forAb = new double[numNodes * 12];
            double[] dspLR = new double[numLines];
            // Steps here follow m_intNumOutputSteps from the moment file, read one line at a time
            // from each open reader; when the abutment model type is 1 the force files are not
            // read and forAb keeps its zero values.
            for (i = 0; i < m_intNumOutputSteps; i++)
            {
                tokens = oneIn.ReadLine().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                for (j = 0; j < numLines; j++)
                {
                    dspLR[j] = Convert.ToDouble(tokens[j + 1]);
                    dspLR[j] -= dspLGi[j];
                    if (msbDoc.m_intUnit == 1)
                        dspLR[j] = dspLR[j] * msbDoc.mToin;
                }

                if (msbDoc.m_intAbutmentModelType != 1)
                {
                    tokens = twoIn.ReadLine().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                    for (j = 0; j < numNodes * 12; j++)
                    {
                        forAb[j] = Convert.ToDouble(tokens[j + 1]);
                        if (msbDoc.m_intUnit == 1)
                            forAb[j] = forAb[j] * msbDoc.kNTokip;
                    }
                }

                nodLd = m_intDirection;
                double forceLeftAbut = 0;
                // Sums the direction component of each node's 12-value block; for the transverse
                // direction with 5 nodes that is values 1, 13, 25, 37 and 49.
                for (j = 0; j < numNodes; j++)
                {
                    forceLeftAbut += forAb[(j) * 12 + nodLd];
                }
                // Left abutment deformation is component d minus component d + 3 of the relative
                // displacement line.
                m_dbLeftAbutForceDisp[i, 0] = dspLR[nodLd] - dspLR[nodLd + 3];
                m_dbLeftAbutForceDisp[i, 1] = sLU[nodLd] * forceLeftAbut;

                if (msbDoc.m_intAbutmentModelType != 1)
                {
                    tokens = threeIn.ReadLine().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                    for (j = 0; j < numNodes * 12; j++)
                    {
                        forAb[j] = Convert.ToDouble(tokens[j + 1]);
                        if (msbDoc.m_intUnit == 1)
                            forAb[j] = forAb[j] * msbDoc.kNTokip;
                    }
                }
                nodLd = m_intDirection;

                double forceRightAbut = 0;
                for (j = 0; j < numNodes; j++)
                {
                    forceRightAbut += forAb[(j) * 12 + nodLd];
                }
                // Right abutment deformation uses components d + 9 and d + 12 in the same way.
                m_dbRightAbutForceDisp[i, 0] = dspLR[nodLd + 9] - dspLR[nodLd + 12];
                m_dbRightAbutForceDisp[i, 1] = sRU[nodLd] * forceRightAbut;
            }
            // Readers are closed only on this normal path and on the error paths above; a parse
            // failure inside the loop is not caught here.
            oneIn.Close();
            if (twoIn != null)
                twoIn.Close();
            if (threeIn != null)
                threeIn.Close();
        }

        /// <summary>
        /// Redraws the series picked by m_intResponseType for the selected combo index. It needs
        /// ReadOutput to have filled the arrays, since it indexes them for every step up to
        /// m_intNumOutputSteps. Each call refills m_x, m_y, m_axisLabel, m_figTitle and m_strData,
        /// which the view and report buttons then use.
        /// </summary>
        private void updatePlot()
        {
            string xTitle, xUnit, yTitle, yUnit;
            xTitle = "";
            xUnit = "";
            yTitle = "";
            yUnit = "";

            int i, k, nb;
            int responseType = m_intResponseType;
            double xMin, xMax, yMin, yMax;
            double p, q;
            double[] valx;
            double[] valy;

            i = cboColumnNo.SelectedIndex;
            // No column selected means nothing to index, so the plot is left as is; the abutment
            // plots also stop here even though they do not use the column.
            if (i < 0)
                return;
            grpColumnNo.IsEnabled = true;

            if (responseType == 0)
            {
                xTitle = "Curvature";
                xUnit = "(rad/in)";
                if (msbDoc.m_intUnit == 0)
                    xUnit = "(rad/m)";
                yTitle = "Moment";
                yUnit = "(kip-ft)";
                if (msbDoc.m_intUnit == 0)
                    yUnit = "(kN-m)";
            }
            else if (responseType == 1)
            {
                xTitle = "Drift ratio";
                xUnit = "(%)";
                yTitle = "Force";
                yUnit = "(kip)";
                if (msbDoc.m_intUnit == 0)
                    yUnit = "(kN)";
            }
            else if (responseType == 2)
            {
                xTitle = "Displacement";
                xUnit = "(in)";
                if (msbDoc.m_intUnit == 0)
                    xUnit = "(m)";
                yTitle = "Force";
                yUnit = "(kip)";
                if (msbDoc.m_intUnit == 0)
                    yUnit = "(kN)";
            }
            else if (responseType == 3)
            {
                xTitle = "Displacement";
                xUnit = "(in)";
                if (msbDoc.m_intUnit == 0)
                    xUnit = "(m)";
                yTitle = "Force";
                yUnit = "(kip)";
                if (msbDoc.m_intUnit == 0)
                    yUnit = "(kN)";

                // Abutment plots do not depend on a column, so the column group is disabled; case
                // 4 does the same.
                grpColumnNo.IsEnabled = false;
            }
            else if (responseType == 4)
            {
                xTitle = "Displacement";
                xUnit = "(in)";
                if (msbDoc.m_intUnit == 0)
                    xUnit = "(m)";
                yTitle = "Force";
                yUnit = "(kip)";
                if (msbDoc.m_intUnit == 0)
                    yUnit = "(kN)";

                grpColumnNo.IsEnabled = false;
            }

            txtResponsePlot.Text = m_strOrgResponsePlotTitle;
            // Only column plots name the column in the heading; abutment plots keep the plain
            // direction title.
            if (responseType <= 2)
            {
                string strHead = "Column Top";
                // Matches ReadOutput, which takes moment-curvature from the first-section files
                // for columns with connection type 1.
                if (msbDoc.m_intEachColumnConnectionType[i] == 1 && responseType == 0)
                    strHead = "Column Base";
                txtResponsePlot.Text = m_strOrgResponsePlotTitle + " (" + strHead + " of " + cboColumnNo.SelectedItem.ToString() + ")";
            }

            oxyPlotData.XTitle = xTitle + " " + xUnit;
            oxyPlotData.YTitle = yTitle + " " + yUnit;
            m_axisLabel[0] = oxyPlotData.XTitle;
            m_axisLabel[1] = oxyPlotData.YTitle;
            // Kept for the report figure as "y title vs. x title", for example "Force (kip) vs.
            // Drift ratio (%)".
            m_figTitle = m_axisLabel[1] + " vs. " + m_axisLabel[0];

            k = 0;
            xMin = yMin = p = q = xMax = yMax = 0;
            // Resets the internal axes so the new data range is applied on the next redraw instead
            // of the previous zoom or range.
            XAxis.InternalAxis.Reset();
            YAxis.InternalAxis.Reset();

            // A new list is built on each call and assigned to oxyPlotData only after it is
            // complete.
            this.Points = new List<OxyPlot.DataPoint>();

            nb = m_intNumOutputSteps;

            m_strData = "";
            for (k = 0; k < nb; k++)
            {
                if (responseType == 0)
                {
                    p = m_dbMomentCurvature[i, k, 0];
                    q = m_dbMomentCurvature[i, k, 1];
                }
                else if (responseType == 1)
                {
                    p = m_dbForceDrift[i, k, 0];
                    q = m_dbForceDrift[i, k, 1];
                }
                else if (responseType == 2)
                {
                    p = m_dbForceDisp[i, k, 0];
                    q = m_dbForceDisp[i, k, 1];
                }
                else if (responseType == 3)
                {
                    p = m_dbLeftAbutForceDisp[k, 0];
                    q = m_dbLeftAbutForceDisp[k, 1];
                }
                else if (responseType == 4)
                {
                    p = m_dbRightAbutForceDisp[k, 0];
                    q = m_dbRightAbutForceDisp[k, 1];
                }

                this.Points.Add(new OxyPlot.DataPoint(p, q));
                m_x[k] = p;
                m_y[k] = q;
                // The g format keeps full precision, with two spaces between x and y and CRLF line
                // ends.
                m_strData += string.Format("{0:g}  {1:g}\r\n", p, q);

                // Running minimum and maximum of both axes over the plotted steps, fed to
                // niceRange below.
                if (k == 1)
                {
                    xMax = p;
                    xMin = p;
                    yMax = q;
                    yMin = q;
                }
                else
                {
                    if (xMax < p)
                        xMax = p;
                    if (xMin > p)
                        xMin = p;
                    if (yMax < q)
                        yMax = q;
                    if (yMin > q)
                        yMin = q;
                }
            }

            valx = new double[2];
            // niceRange fills valx with a rounded range for about 5 divisions, using the extremes
            // found above.
            msbDoc.niceRange(xMin, xMax, 5, valx);
            xMin = valx[0];
            xMax = valx[1];

            valy = new double[2];
            msbDoc.niceRange(yMin, yMax, 5, valy);
            yMin = valy[0];
            yMax = valy[1];

            oxyPlotData.Points = this.Points;
            // Passing true asks the plot to refresh its data from oxyPlotData.Points.
            oxyModel.InvalidatePlot(true);

        }

        /// <summary>
        /// Maps the checked radio button's caption to m_intResponseType and redraws. Order matters:
        /// MOMENT and DRIFT are tested first, and FORCE must start the caption, so the abutment
        /// captions, which contain FORCE after "LEFT ABUTMENT" or "RIGHT ABUTMENT", fall through to
        /// the LEFT and RIGHT tests. A caption matching none keeps the previous type.
        /// </summary>
        private void ResponseType_Checked(object sender, RoutedEventArgs e)
        {
            if (!m_blLoaded)
                return;
            RadioButton rbt = sender as RadioButton;
            if (rbt != null)
            {
                string opt = rbt.Content.ToString().ToUpper();
                if (opt.IndexOf("MOMENT") != -1)
                    m_intResponseType = 0;
                else if (opt.IndexOf("DRIFT") != -1)
                    m_intResponseType = 1;
                else if (opt.IndexOf("FORCE") == 0)
                    m_intResponseType = 2;
                else if (opt.IndexOf("LEFT") != -1)
                    m_intResponseType = 3;
                else if (opt.IndexOf("RIGHT") != -1)
                    m_intResponseType = 4;

                updatePlot();
            }
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // Resets the document flag for this window when it closes.
            msbDoc.m_blOutputColumnResponseProfileOpened = false;
        }

        private void btnViewData_Click(object sender, RoutedEventArgs e)
        {
            // The dialog gets a copy of the text from the last updatePlot and is modal over this
            // window.
            ViewData vd = new ViewData();
            vd.Owner = this;
            vd.m_strData = m_strData;
            vd.ShowDialog();
        }

        private void btnAddFigureToReport_Click(object sender, RoutedEventArgs e)
        {
            // A report path, the report application object and its document must all exist before
            // a figure can be added.
            if (msbDoc.m_strReportFileFullPath.Length == 0 || msbDoc.m_oWord == null || msbDoc.m_oDoc == null)
            {
                MessageBox.Show("Please start Report Session first.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }

            // The figure routine runs with the current directory set to the model's per-file
            // folder; afterwards the directory is set to m_strModelFolder.
            Directory.SetCurrentDirectory(msbDoc.m_strModelFolder + "\\" + msbDoc.m_strFileName + msbDoc.m_strFileNameSfx);
            bool b1;
            b1 = false;

            // Sends the arrays and titles kept by the last updatePlot, with m_N points and b1
            // false; the boolean result picks the message shown.
            if (!mainWindow.createGNUPLOTeps(m_x, m_y, m_N, m_axisLabel, m_figTitle, b1))
            {
                MessageBox.Show("Failed to create figure.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            else
            {
                MessageBox.Show("Figure has been created and added into Report File successfully.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            Directory.SetCurrentDirectory(msbDoc.m_strModelFolder);
        }

        private void cboColumnNo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Ignores changes made while Window_Loaded fills the combo, and the cleared state
            // where no item is selected.
            if (!m_blLoaded)
                return;
            if (cboColumnNo.SelectedIndex < 0)
                return;

            updatePlot();
        }
    }
}
