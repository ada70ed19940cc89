/*
 * Shows the results held by a PBEE object as curves against the current intensity measure, in a
 * WPF window bound to a RepairCostAndTimeData instance. Two radio-button choices are stored as
 * integers by the Checked handlers: the outcome (cost, time or carbon) and the output (per
 * performance group, total, per repair quantity, or per-quantity standard deviation). From that
 * pair, updatePlot picks a plot number and builds a matrix E_T with one row per series and one
 * column per IM point. It then labels the rows and passes them to the OxyPlot model data, writing
 * in the same pass the text table that View Data shows. The pbee and msbDoc fields must be
 * assigned before the window loads, and the Checked handlers do nothing until Window_Loaded has
 * run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using OxyPlot;
using OxyPlot.Wpf;

namespace DormeRex
{
    /// <summary>
    /// Interaction logic for RepairCostAndTime.xaml
    /// </summary>
    public partial class RepairCostAndTime : Window
    {
        /// <summary>
        /// Binding source for the window; the constructor makes it the DataContext and updatePlot
        /// pushes axis titles and series into it.
        /// </summary>
        RepairCostAndTimeData repairCostAndTimeData;

        private int m_N;
        private string[] m_axisLabel;
        /// <summary>
        /// Stays false until Window_Loaded finishes; the Checked handlers test it so they never
        /// call updatePlot before m_axisLabel is allocated.
        /// </summary>
        private bool m_blLoaded;
        private string m_figTitle;
        /// <summary>
        /// Plot number chosen by updatePlot from outcome and output type: 0-3 for cost, 5-7 for
        /// time, 8-11 for carbon; nothing assigns 4.
        /// </summary>
        private int m_intPlotNo;
        public int m_number_points;
        private string m_strTempFolder;
        private double[] m_x;
        private double[] m_y;
        public DormeRexMainWindow mainWindow;
        public OxyPlotData oxyPlotData;
        /// <summary>
        /// Supplies the unit code (0 selects the metric axis labels) and the column count N that
        /// shapes the performance-group rows.
        /// </summary>
        public DormeRexDoc msbDoc;
        /// <summary>
        /// One matrix per plotted series, each with a row per IM point holding (IM value, result);
        /// rebuilt on every updatePlot and passed to LoadData.
        /// </summary>
        public double[][, ] X1;
        /// <summary>
        /// Series names, parallel to the rows of E_T and to the entries of X1.
        /// </summary>
        public string[] Title1;

        private string m_strFileName;
        /// <summary>
        /// Text table of every series, rebuilt by updatePlot and shown by btnViewData_Click.
        /// </summary>
        public string m_strData = "";

        /// <summary>
        /// Source of all results and labels read in updatePlot, so it must be set before the window
        /// loads.
        /// </summary>
        public PBEE pbee;
        /// <summary>
        /// 0 cost, 1 time, 2 carbon; starts at 0 and is set by PBEEOutcomeType_Checked.
        /// </summary>
        private int m_intPBEEOutcomeType;
        /// <summary>
        /// 0 per performance group, 1 total, 2 contribution per repair quantity, 3 std. dev. per
        /// repair quantity; starts at 0.
        /// </summary>
        private int m_intOutputType;

        public RepairCostAndTime()
        {
            InitializeComponent();

            m_intPlotNo = 1;
            m_blLoaded = false;

            // The same empty list is handed to the binding data below; updatePlot later replaces
            // both.
            Points = new List<DataPoint>();

            oxyModel.Background = System.Windows.Media.Brushes.White;
            repairCostAndTimeData = new RepairCostAndTimeData();
            repairCostAndTimeData.Points = Points;
            repairCostAndTimeData.oxyLinePlotDynamicModelData = new OxyLinePlotDynamicModelData();

            // Setting the DataContext lets property-change notifications from this object reach
            // the window's bindings.
            this.DataContext = repairCostAndTimeData;
        }
        public IList<DataPoint> Points { get; private set; }
        
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The Checked handlers classify buttons by searching this text, so rewording it
            // changes which branch is taken; note that CONTRIBUTION appears in the group button as
            // well as in both repair quantity buttons.
            rbtPG.Content = "Contribution from\nEach Performance Group";
            rbtRepairQuantity.Content = "Contribution from\n Each Repair Quantity";
            rbtRepairQuantitystddev.Content = "Contribution to std. dev. \nfrom Each Repair Quantity";
            // In test mode the option group is taken out of the layout and the title marks the
            // output as illustrative; updatePlot then also uses the plain 11-row layout.
            if ( pbee.testPBEE )
            {
                grpOptions.Visibility = Visibility.Hidden;
                grpOptions.Visibility = Visibility.Collapsed;
                this.Title = "PBEE Output (for Illustration Purposes only)";
            }
            // Allocated before the first updatePlot, which writes both axis labels into it.
            m_axisLabel = new string[2];

            // Outcome and output types are still 0 here, so the first plot is the cost
            // contribution per performance group.
            m_intPlotNo = 0;
            updatePlot();

            m_blLoaded = true;
        }

        /// <summary>
        /// Rebuilds the whole plot from m_intPBEEOutcomeType and m_intOutputType. It maps the pair
        /// to m_intPlotNo and a heading, picks the IM axis label, and fills E_T with one row per
        /// series and one column per IM point. It then names the rows in Title1 and the legend,
        /// converts E_T into the X1 pairs and the text table, and reloads the model.
        /// </summary>
        private void updatePlot()
        {
            // Outcome type 0 maps output types 0-3 directly to plots 0-3.
            if (m_intPBEEOutcomeType == 0)
            {
                if (m_intOutputType == 0)
                {
                    m_intPlotNo = 0;
                    txtPBEEOutcome.Text = "Contribution to Expected Repair Cost ($) from Each Performance Group";
                }
				else if ( m_intOutputType == 1 )
				{
					m_intPlotNo = 1;
					txtPBEEOutcome.Text = "Total Repair Cost Ratio (%)";
				}
				else if ( m_intOutputType == 2 )
                {
                    m_intPlotNo = 2;
                    txtPBEEOutcome.Text = "Contribution to Expected Repair Cost ($) from Each Repair Quantity";
                }
                else if (m_intOutputType == 3)
                {
                    m_intPlotNo = 3;
                    txtPBEEOutcome.Text = "Contribution to Repair Cost Standard Deviation ($) from Each Repair Quantity";
                }
            }
            else if (m_intPBEEOutcomeType == 1)
            {
                // For time, output types 0 and 1 both give plot 5, so the total is shown even if
                // the group choice is still set; output types 2 and 3 give plots 6 and 7.
                if (m_intOutputType == 0)
                {
					m_intPlotNo = 5;
					txtPBEEOutcome.Text = "Total Repair Time (CWD)";
				}
                else if (m_intOutputType == 1)
                {
                    m_intPlotNo = 5;
                    txtPBEEOutcome.Text = "Total Repair Time (CWD or Crew Working Day)";
                }
                else if (m_intOutputType == 2)
                {
                    m_intPlotNo = 6;
                    txtPBEEOutcome.Text = "Contribution to Expected Repair Time (CWD) from Each Repair Quantity";
                }
                else if (m_intOutputType == 3)
                {
                    m_intPlotNo = 7;
                    txtPBEEOutcome.Text = "Contribution to Repair Time Standard Deviation (CWD) from Each Repair Quantity";
                }
            }
            else if (m_intPBEEOutcomeType == 2)
            {
                // Carbon maps output types 0-3 to plots 8-11; plot 8 shares the performance-group
                // path with plot 0, using the carbon matrix.
                if (m_intOutputType == 0)
                {
					m_intPlotNo = 8;
					txtPBEEOutcome.Text = "Contribution to Expected Carbon Footprint (Mg CO2 equiv.) from Each Performance Group";
				}
                else if ( m_intOutputType == 1 )
                {
                    m_intPlotNo = 9;
                    txtPBEEOutcome.Text = "Total Repair Carbon Footprint (Mg CO2 equiv.)";
                }
                else if (m_intOutputType == 2)
                {
                    m_intPlotNo = 10;
                    txtPBEEOutcome.Text = "Contribution to Expected Repair Carbon Footprint (Mg CO2 equiv.) from Each Repair Quantity";
                }
                else if (m_intOutputType == 3)
                {
                    m_intPlotNo = 11;
                    txtPBEEOutcome.Text = "Contribution to Repair Carbon Footprint std. dev. (Mg CO2 equiv.) from Each Repair Quantity";
                }
            }

            // IM supplies the x value for every column of E_T, so it needs at least as many
            // entries as E_T has columns.
            double[] IM = pbee.m_dbIM; 
            double[,] E_T = pbee.ETotalPG;

            string strOutput = "";
            string strUnit = "";

            // Legend lines for the 11 rows of the combined performance-group layout.
            string[] PG = new string[11]{"PG1: Max tangential drift ratio SRSS (sum from all columns)",
                                         "PG2: Residual tangential drift ratio SRSS (sum from all columns)",
                                         "PG3: Max long relative deck-end/abut disp (left)",
                                         "PG4: Max long relative deck-end/abut disp (right)",
                                         "PG5: Max absolute bearing disp (left)",
                                         "PG6: Max absolute bearing disp (right)",
                                         "PG7: Residual vertical disp (left abut)",
                                         "PG8: Residual vertical disp (right abut)",
                                         "PG9: Residual pile cap disp SRSS (left abut) ",
                                         "PG10: Residual pile cap disp SRSS (right abut)",
                                         "PG11: Residual pile cap disp SRSS (sum from all columns)"};

            double stdNormalMean, stdNormalPlusStd;

            // Both label arrays have 11 entries and are indexed by pbee.m_intCurrCalcIM.
            string[] IMIndex = { "PGA (g)", "PGV (in/sec)", "PGD (in)", "D(5-95) (sec)", "CAV (in/sec)", "Arias Intensity (in/sec)",
                           "SA (g)", "SV (in/sec)", "SD* (in)", "PSA* (g)", "PSV (in/sec)" };
            string[] IMIndexMetric = { "PGA (g)", "PGV (cm/sec)", "PGD (cm)", "D(5-95) (sec)", "CAV (cm/sec)", "Arias Intensity (cm/sec)",
                           "SA (g)", "SV (cm/sec)", "SD (cm)", "PSA (g)", "PSV (cm/sec)" };
            string stringCurrIM = IMIndex[pbee.m_intCurrCalcIM];
            // Unit code 0 switches to the metric labels; any other value keeps the first list.
            if (msbDoc.m_intUnit == 0)
                stringCurrIM = IMIndexMetric[pbee.m_intCurrCalcIM];

            txtLegend.Text = "";

            //############################################################
            // Repair Cost 
            //############################################################
            if (m_intPlotNo == 0 || m_intPlotNo == 8)
            {
                strOutput = "Repair Cost";
                strUnit = "($)";

                if (m_intPlotNo == 8)
                {
                    strOutput = "Carbon Footprint";
                    strUnit = "(Mg CO2 equiv.)";
                }

                // By default there are 11 rows matching PG; with Columns Only ticked outside test
                // mode there are three rows per column (max drift, residual drift, pile cap).
                int intNRows = 11;

                if (chkColumnsOnly.IsChecked == true && !pbee.testPBEE )
                {
                    intNRows = msbDoc.m_intTotalNumberOfColumns * 3;
                }

                // The index arithmetic below reads the source rows as N max drift rows, N residual
                // drift rows, eight other rows, then N pile cap rows, where N is the column count.
                var tempData = pbee.ETotalPG;
                if (m_intPlotNo == 8)
                    tempData = pbee.ETotalPG_Carbon;
                int col = tempData.GetLength(1);
                E_T = new double[intNRows, col];

                // Test mode copies the first 11 source rows unchanged.
                if ( pbee.testPBEE)
                {
                    for (int r = 0; r < intNRows; r++)
                        for (int c = 0; c < col; c++)
                            E_T[r, c] = tempData[r, c];
                }
                else if (chkColumnsOnly.IsChecked == true )
                {
                    // Example with N = 2: E_T has 6 rows; rows 0-3 copy source rows 0-3, and rows
                    // 4-5 take source rows 12-13 (from 2N + 8), skipping the eight non-column
                    // rows.
                    for (int r = 0; r < msbDoc.m_intTotalNumberOfColumns*2; r++)
                        for (int c = 0; c < col; c++)
                            E_T[r, c] = tempData[r, c];
                    for (int r = 0; r < msbDoc.m_intTotalNumberOfColumns; r++)
                        for (int c = 0; c < col; c++)
                            E_T[r+msbDoc.m_intTotalNumberOfColumns* 2, c] = tempData[r + msbDoc.m_intTotalNumberOfColumns * 2 +8, c];
                }
                else
                {
                    // Combined layout, example N = 3: E_T rows 2-9 take source rows 6-13 directly.
                    for (int r = 0; r < 8; r++)
                        for (int c = 0; c < col; c++)
                            E_T[r + 2, c] = tempData[r + msbDoc.m_intTotalNumberOfColumns * 2, c];

                    for (int c = 0; c < col; c++)
                    {
                        // Rows 0, 1 and 10 each sum N source rows starting at 0, N and 2N + 8;
                        // with N = 3 these are rows 0-2, 3-5 and 14-16.
                        int[] ETemp = new int[3]{0, 1, 10};
                        int[] Start = new int[3] { 0, msbDoc.m_intTotalNumberOfColumns*1, msbDoc.m_intTotalNumberOfColumns * 2+8 };
                        for ( int j = 0; j < 3; j++ )
                        {
                            E_T[ETemp[j], c] = 0.0;
                            for ( int r = 0; r < msbDoc.m_intTotalNumberOfColumns; r++ )
                                E_T[ETemp[j], c] += tempData[ Start[j]+r, c];
                        }

                    }
                }

                // Row names follow the same three layouts as the copies above, so Title1 lines up
                // with E_T row by row.
                Title1 = new string[E_T.GetLength(0)];
                if ( pbee.testPBEE )
                {
                    for (int i = 0; i < Title1.GetLength(0); i++)
                    {
                        Title1[i] = string.Format("PG{0:d}", i + 1);
                        txtLegend.Text += string.Format("{0:d}\n", PG[i]);
                    }
                }
                else if (chkColumnsOnly.IsChecked == true )
                {
                    for (int i = 0; i < msbDoc.m_intTotalNumberOfColumns; i++)
                    {
                        // Labels come from pbee.strPGLabel at the same source indices used for the
                        // data, while the column description is always taken by column index i.
                        Title1[i ] = pbee.strPGLabel[i];
                        txtLegend.Text += string.Format("{0}: Max tangential drift ratio SRSS - {1}\n", pbee.strPGLabel[i], pbee.strColumnDescription[i]);
                    }
                    for (int i = 0; i < msbDoc.m_intTotalNumberOfColumns; i++)
                    {
                        Title1[i + msbDoc.m_intTotalNumberOfColumns] = pbee.strPGLabel[i + msbDoc.m_intTotalNumberOfColumns];
                        txtLegend.Text += string.Format("{0}: Residual tangential drift ratio SRSS - {1}\n", pbee.strPGLabel[i + msbDoc.m_intTotalNumberOfColumns], pbee.strColumnDescription[i]);
                    }
                    for (int i = 0; i < msbDoc.m_intTotalNumberOfColumns; i++)
                    {
                        // The pile cap label index skips the same eight rows; for example, N = 2
                        // gives labels 12 and 13.
                        Title1[i + msbDoc.m_intTotalNumberOfColumns*2] = pbee.strPGLabel[i + msbDoc.m_intTotalNumberOfColumns*2+8];
                        txtLegend.Text += string.Format("{0}: Residual pile cap disp SRSS - {1}\n", pbee.strPGLabel[i + msbDoc.m_intTotalNumberOfColumns * 2 + 8], pbee.strColumnDescription[i]);
                    }
                }
                else
                {
                    // PG[i] is read per row, which fits because intNRows is 11 on this path.
                    for (int i = 0; i < Title1.GetLength(0); i++)
                    {
                        Title1[i] = string.Format("PG{0:d}", i + 1);
                        txtLegend.Text += string.Format("{0:d}\n", PG[i]);
                    }
                }
            }

            //############################################################
            // Repair Cost Ratio
            //############################################################
            else if (m_intPlotNo == 1)
            {
                strOutput = "Repair Cost Ratio";
                strUnit = "(%)";
                // Three series over the IM points: the mean, then the mean shifted by sig_TCnorm
                // times the NormInv results for 0.1587 and 0.8413.
                E_T = new double[3, pbee.E_TCnorm.GetLength(0)];
                stdNormalMean = pbee.NormInv(0.1587);
                stdNormalPlusStd = pbee.NormInv(0.8413);
                // The index 0 multiplier is 0, so row 0 is the plain mean; with E_TCnorm[j] = 10
                // and sig_TCnorm[j] = 2, row i holds 10 + 2 * stdNormal[i].
                double[] stdNormal = new double[3] { 0.0, stdNormalMean, stdNormalPlusStd };
                for (int i = 0; i < 3; i++)
                    for (int j = 0; j < pbee.E_TCnorm.GetLength(0); j++)
                        E_T[i, j] = pbee.E_TCnorm[j] + stdNormal[i] * pbee.sig_TCnorm[j];

                Title1 = new string[] { "mean", "-1(sigma)", "+1(sigma)" };

                txtLegend.Text += string.Format("mean: average\n-1(sigma): mean minus standard deviation\n+1(sigma): mean plus standard deviation");
            }
            //############################################################
            // Repair Cost from Each Repair Quantity
            //############################################################
            else if (m_intPlotNo == 2)
            {
                strOutput = "Repair Cost";
                strUnit = "($)";
                // ETotalC is used as is: one row per repair quantity item and one column per IM
                // point.
                E_T = pbee.ETotalC;

                Title1 = new string[E_T.GetLength(0)];
                for (int i = 0; i < Title1.GetLength(0); i++)
                {
                    Title1[i] = string.Format("Item {0:d}", i + 1);
                    // Item names are indexed by row, so strPBEEItemName needs at least as many
                    // entries as the matrix has rows.
                    txtLegend.Text += string.Format("Item {0:d}: {1}\n", i + 1, pbee.strPBEEItemName[i]);
                }
            }
            //############################################################
            // Repair Cost std. dev. from Each Repair Quantity
            //############################################################
            else if (m_intPlotNo == 3)
            {
                strOutput = "Repair Cost std. dev.";
                strUnit = "($)";
                // The std. dev. for each item and IM point is the square root of the matching
                // variance entry.
                E_T = new double[pbee.VarTotalC.GetLength(0), pbee.VarTotalC.GetLength(1)];
                for (int i = 0; i < pbee.VarTotalC.GetLength(0); i++)
                    for (int j = 0; j < pbee.VarTotalC.GetLength(1); j++)
                        E_T[i, j] = Math.Sqrt(pbee.VarTotalC[i, j]);
                Title1 = new string[E_T.GetLength(0)];
                for (int i = 0; i < Title1.GetLength(0); i++)
                {
                    Title1[i] = string.Format("Item {0:d}", i + 1);
                    txtLegend.Text += string.Format("Item {0:d}: {1}\n", i + 1, pbee.strPBEEItemName[i]);
                }
            }
            //############################################################
            // Repair Time
            //############################################################
            else if (m_intPlotNo == 5)
            {
                strOutput = "Repair Time";
                strUnit = "(CWD)";
                // Uses the same three-series layout as the cost ratio, built from E_RTnorm and
                // sig_RTnorm.
                E_T = new double[3, pbee.E_RTnorm.GetLength(0)];
                stdNormalMean = pbee.NormInv(0.1587);
                stdNormalPlusStd = pbee.NormInv(0.8413);
                double[] stdNormal = new double[3] { 0.0, stdNormalMean, stdNormalPlusStd };
                for (int i = 0; i < 3; i++)
                    for (int j = 0; j < pbee.E_TCnorm.GetLength(0); j++)
                        E_T[i, j] = pbee.E_RTnorm[j] + stdNormal[i] * pbee.sig_RTnorm[j];

                Title1 = new string[] { "mean", "-1(sigma)", "+1(sigma)" };

                txtLegend.Text += string.Format("mean: average\n-1(sigma): mean minus standard deviation\n+1(sigma): mean plus standard deviation");
            }
            //############################################################
            // Repair Time from Each Repair Quantity
            //############################################################
            else if (m_intPlotNo == 6)
            {
                strOutput = "Repair Time";
                strUnit = "(CWD)";
                E_T = pbee.ETotalPR;

                Title1 = new string[E_T.GetLength(0)];
                for (int i = 0; i < Title1.GetLength(0); i++)
                {
                    Title1[i] = string.Format("Item {0:d}", i + 1);
                }
            }
            //############################################################
            // Repair Time std. dev. from Each Repair Quantity
            //############################################################
            else if (m_intPlotNo == 7)
            {
                strOutput = "Repair Time std. dev.";
                strUnit = "(CWD)";
                // Square roots of the VarTotalPR entries, item by IM point.
                E_T = new double[pbee.VarTotalPR.GetLength(0), pbee.VarTotalPR.GetLength(1)];
                for (int i = 0; i < pbee.VarTotalPR.GetLength(0); i++)
                    for (int j = 0; j < pbee.VarTotalPR.GetLength(1); j++)
                        E_T[i, j] = Math.Sqrt(pbee.VarTotalPR[i, j]);
                Title1 = new string[E_T.GetLength(0)];
                for (int i = 0; i < Title1.GetLength(0); i++)
                {
                    Title1[i] = string.Format("Item {0:d}", i + 1);
                    txtLegend.Text += string.Format("Item {0:d}: {1}\n", i + 1, pbee.strPBEEItemName[i]);
                }
            }

			//############################################################
			// Total Repair Carbon Footprint
			//############################################################
			else if (m_intPlotNo == 9)
			{
				strOutput = "Carbon Footprint";
				strUnit = "(Mg CO2 equiv.)";
				// Same mean and sigma construction as the cost ratio, built from E_TCarbonnorm and
				// sig_TCarbonnorm.
				E_T = new double[3, pbee.E_TCarbonnorm.GetLength(0)];
				stdNormalMean = pbee.NormInv(0.1587);
				stdNormalPlusStd = pbee.NormInv(0.8413);
				double[] stdNormal = new double[3] { 0.0, stdNormalMean, stdNormalPlusStd };
				for (int i = 0; i < 3; i++)
					for (int j = 0; j < pbee.E_TCarbonnorm.GetLength(0); j++)
						E_T[i, j] = pbee.E_TCarbonnorm[j] + stdNormal[i] * pbee.sig_TCarbonnorm[j];

				Title1 = new string[] { "mean", "-1(sigma)", "+1(sigma)" };

				txtLegend.Text += string.Format("mean: average\n-1(sigma): mean minus standard deviation\n+1(sigma): mean plus standard deviation");
			}
			// Repair Carbon Footprint from Each Repair Quantity
			//############################################################
			else if (m_intPlotNo == 10)
            {
                strOutput = "Carbon Footprint";
                strUnit = "(Mg CO2 equiv.)";
                // ETotalCarbon is plotted directly, with one row per repair quantity item.
                E_T = pbee.ETotalCarbon;

                Title1 = new string[E_T.GetLength(0)];
                for (int i = 0; i < Title1.GetLength(0); i++)
                {
                    Title1[i] = string.Format("Item {0:d}", i + 1);
                    txtLegend.Text += string.Format("Item {0:d}: {1}\n", i + 1, pbee.strPBEEItemName[i]);
                }
            }
            //############################################################
            // Repair Carbon Footprint std. dev. from Each Repair Quantity
            //############################################################
            else if (m_intPlotNo == 11)
            {
                strOutput = "Carbon Footprint std. dev.";
                strUnit = "(Mg CO2 equiv.)";
                // Square roots of the VarTotalCarbon entries, item by IM point.
                E_T = new double[pbee.VarTotalCarbon.GetLength(0), pbee.VarTotalCarbon.GetLength(1)];
                for (int i = 0; i < pbee.VarTotalCarbon.GetLength(0); i++)
                    for (int j = 0; j < pbee.VarTotalCarbon.GetLength(1); j++)
                        E_T[i, j] = Math.Sqrt(pbee.VarTotalCarbon[i, j]);
                Title1 = new string[E_T.GetLength(0)];
                for (int i = 0; i < Title1.GetLength(0); i++)
                {
                    Title1[i] = string.Format("Item {0:d}", i + 1);
                    txtLegend.Text += string.Format("Item {0:d}: {1}\n", i + 1, pbee.strPBEEItemName[i]);
                }
            }

            // The Y label joins the output name and unit, e.g. "Repair Cost ($)".
            string labelY = string.Format("{0} {1}", strOutput, strUnit);

            // The model receives both axis labels first; its series are reset and reloaded further
            // down.
            repairCostAndTimeData.oxyLinePlotDynamicModelData.SetUpModel(stringCurrIM, labelY);

            repairCostAndTimeData.XTitle = stringCurrIM;
            repairCostAndTimeData.YTitle = labelY;

            m_axisLabel[0] = stringCurrIM;
            m_axisLabel[1] = labelY;
            m_figTitle = strOutput + " Response Time History";

            // A fresh empty Points list replaces the bound one; the curves themselves reach the
            // plot through LoadData.
            Points = new List<DataPoint>();
            m_strData = "";

            repairCostAndTimeData.oxyLinePlotDynamicModelData.ResetSeries();
            repairCostAndTimeData.Points = Points;

            // One X1 entry per E_T row, each pairing IM[i] with E_T[k, i]; with IM[0] = 0.1,
            // X1[1][0, 0] is 0.1 and X1[1][0, 1] is E_T[1, 0].
            int n = E_T.GetLength(0);
            X1 = new double[n][,];
            for (int k = 0; k < X1.GetLength(0); k++)
            {
                m_strData += Title1[k] + ":\r\n";
                X1[k] = new double[E_T.GetLength(1), 2];
                for (int i = 0; i < X1[k].GetLength(0); i++)
                {
                    X1[k][i, 0] = IM[i];
                    X1[k][i, 1] = E_T[k, i];
                    // Each table line prints the IM value with six decimals and the result in
                    // exponent form, and each series ends with a blank line.
                    m_strData += string.Format("{0:f6} {1:e}\r\n", X1[k][i, 0], X1[k][i, 1]);
                }
                m_strData += "\r\n";
            }
            // LoadData receives the plot number together with the pairs and titles;
            // InvalidatePlot(true) then makes the view redraw with the updated data.
            repairCostAndTimeData.oxyLinePlotDynamicModelData.LoadData(m_intPlotNo, X1, Title1);
            oxyModel.InvalidatePlot(true);
        }

        /// <summary>
        /// Sets the outcome type from the clicked button's text, tested in the order COST, TIME,
        /// CARBON, and then redraws.
        /// </summary>
        private void PBEEOutcomeType_Checked(object sender, RoutedEventArgs e)
        {
            if (!m_blLoaded)
                return;

            // The group choice is enabled by default and turned off only for time, which maps
            // output type 0 to the total plot.
            rbtPG.IsEnabled = true;
            var checkBox = sender as RadioButton;
            if (checkBox != null)
            {
                string strGroupName = checkBox.Content.ToString().ToUpper();
                if ( strGroupName.IndexOf("COST") != -1 )
                {
                    m_intPBEEOutcomeType = 0;
                }
                else if (strGroupName.IndexOf("TIME") != -1)
                {
                    rbtPG.IsEnabled = false;
                    m_intPBEEOutcomeType = 1;
                    // If the group button was selected, the selection moves to Total and
                    // m_intOutputType is set to 1 here as well, so the output type matches the new
                    // selection when updatePlot runs below.
                    if ( rbtPG.IsChecked == true )
                    {
                        rbtTotal.IsChecked = true;
                        m_intOutputType = 1;
                    }
                }
                else if (strGroupName.IndexOf("CARBON") != -1)
                {
                    m_intPBEEOutcomeType = 2;
                }

                updatePlot();
            }
        }

        /// <summary>
        /// Sets the output type from the button text and redraws; the option group is enabled only
        /// for the performance group choice.
        /// </summary>
        private void OutputType_Checked(object sender, RoutedEventArgs e)
        {
            if (!m_blLoaded)
                return;

            grpOptions.IsEnabled = false;
            var checkBox = sender as RadioButton;
            if (checkBox != null)
            {
                string strTypeName = checkBox.Content.ToString().ToUpper();

                // Order matters: the group button's text also contains CONTRIBUTION, and the std.
                // dev. button's text contains both STD and CONTRIBUTION, so PERFORMANCE and STD
                // are tested before CONTRIBUTION.
                if (strTypeName.IndexOf("PERFORMANCE") != -1 )
                {
                    m_intOutputType = 0;
                    grpOptions.IsEnabled = true;
                }
                else if (strTypeName.IndexOf("TOTAL") != -1)
                {
                    m_intOutputType = 1;
                }
                else if (strTypeName.IndexOf("STD") != -1)
                {
                    m_intOutputType = 3;
                }
                else if (strTypeName.IndexOf("CONTRIBUTION") != -1)
                {
                    m_intOutputType = 2;
                }

                updatePlot();
            }
        }

        private void btnViewData_Click(object sender, RoutedEventArgs e)
        {
            // Shows the table built by the last updatePlot in a modal dialog owned by this window.
            ViewData viewData = new ViewData();
            viewData.Owner = this;
            viewData.m_strData = m_strData;
            viewData.ShowDialog();
        }

        private void btnAddtoReport_Click(object sender, RoutedEventArgs e)
        {
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Returns focus to the owner window; Owner must be set when this window is shown,
            // since it is dereferenced here.
            this.Owner.Activate();
        }

        /// <summary>
        /// Redraws on every toggle; the box only changes plots 0 and 8, and test mode ignores it.
        /// </summary>
        private void chkColumnsOnly_Click(object sender, RoutedEventArgs e)
        {
            updatePlot();
        }
    }

    /// <summary>
    /// Each setter stores its value and raises PropertyChanged with the property's name, so bound
    /// views pick up new titles, points and model data.
    /// </summary>
    public class RepairCostAndTimeData : System.ComponentModel.INotifyPropertyChanged
    {
        private System.Collections.Generic.IList<OxyPlot.DataPoint> m_lstPoints;
        private string m_strXTitle;
        private string m_strYTitle;
        private OxyLinePlotDynamicModelData m_OxyLinePlotDynamicModelData;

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

        public OxyLinePlotDynamicModelData oxyLinePlotDynamicModelData
        {
            get { return m_OxyLinePlotDynamicModelData; }
            set { m_OxyLinePlotDynamicModelData = value; OnPropertyChanged("oxyLinePlotDynamicModelData"); }
        }

        private void OnPropertyChanged(string propertyName)
        {
            // The handler is copied to a local so that a subscriber removed between the null test
            // and the call cannot cause a null reference.
            System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
