/*
 * Holds helper routines for the bridge document: unit conversion of user-typed p-y and Q-z tables,
 * scaling of hazard arrays, a header writer for generated scripts, small numeric tools, WPF grid
 * and plot helpers, and routines that track and rename the section names that spans and bents
 * refer to. The numeric tools build on each other: the log-log least-squares fit sorts its inputs
 * with the pair sort and sums with Sum, and the ±1 sigma band routine calls that fit twice. The
 * displacement-history routines share document fields and depend on call order. The filename
 * format must be built and the info file read into m_lstDispHistInfo before input files are copied
 * or lowermost-depth filenames are formed. The motion routine reads three acceleration files and
 * integrates them into velocity and displacement.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using System.Windows;

using System.IO;


using OxyPlot;
using OxyPlot.Series;
using OxyPlot.Axes;

using System.Windows.Media;
using System.Windows.Shapes;

using System.Windows.Controls;
using OxyPlot.Wpf;
using FontWeights = System.Windows.FontWeights;

using System.Windows.Media.Media3D;

using OpenTK.Graphics.OpenGL;
using OpenTK;

using DormeRex.Properties;

using System.Windows.Forms;



namespace DormeRex
{
    public partial class DormeRexDoc
    {
        public string convertToSIUserpy(string Userpy)
        {
            string csstr = "";
            char[] delimiterChars = { '\r', '\n' };
            // Splitting on both CR and LF with RemoveEmptyEntries treats a CRLF pair as one break
            // and drops blank lines entirely.
            string[] words1 = Userpy.Split(delimiterChars, StringSplitOptions.RemoveEmptyEntries);
            bool rowval = true;
            for (int i = 0; i < words1.Length; i++)
            {
                // A null separator splits on any whitespace, so spaces and tabs between values are
                // both accepted.
                string[] words2 = words1[i].Split((string[])null, StringSplitOptions.RemoveEmptyEntries);
                // A row holding only whitespace yields zero tokens and adds nothing, though it
                // still gets a row separator below.
                if (words2.Length > 0 && words2[0].Trim().Length > 0)
                {
                    if (words2.Length == 1)
                    {
                        csstr += $"{System.Convert.ToDouble(words2[0]) * ftTom:g}";
                    }
                    else if (words2.Length == 2)
                    {
                        csstr += $"{System.Convert.ToDouble(words2[0]) * inTom:g} {System.Convert.ToDouble(words2[1]) * kip_inTokN_m:g}";
                    }
                    else if (words2.Length >= 3)
                    {
                        // The first two values are still converted so the loop can continue, but
                        // the flag set next causes the whole output to be discarded after the
                        // loop.
                        csstr += $"{System.Convert.ToDouble(words2[0]) * inTom:g} {System.Convert.ToDouble(words2[1]) * kip_inTokN_m:g}";
                        rowval = false;
                    }
                }
                // A separator is added after every row except the last, so the output has no
                // trailing line break.
                if(i < words1.Length - 1)
                {
                    csstr += "\r\n";
                }
            }

            if (!rowval)
            {
                System.Windows.MessageBox.Show("User-defined p-y cannot have more than 2 values for each row.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                csstr = "";
            }
            return csstr;
        }

        /// <summary>
        /// Same parsing as convertToSIUserpy, but every non-blank row must have exactly two values.
        /// Both values use inTom and kip_inTokN_m. A row with one value or three or more values
        /// makes the result an empty string after a warning.
        /// </summary>
        public string convertToSIUserQz(string UserQz)
        {
            string csstr = "";
            char[] delimiterChars = { '\r', '\n' };
            string[] words1 = UserQz.Split(delimiterChars, StringSplitOptions.RemoveEmptyEntries);
            bool rowval = true;
            for (int i = 0; i < words1.Length; i++)
            {
                string[] words2 = words1[i].Split((string[])null, StringSplitOptions.RemoveEmptyEntries);
                if (words2.Length > 0 && words2[0].Trim().Length > 0)
                {
                    if (words2.Length == 2)
                    {
                        csstr += $"{System.Convert.ToDouble(words2[0]) * inTom:g} {System.Convert.ToDouble(words2[1]) * kip_inTokN_m:g}";
                    }
                    else
                    {
                        rowval = false;
                    }
                }
                if (i < words1.Length - 1)
                {
                    csstr += "\r\n";
                }
            }

            if (!rowval)
            {
                System.Windows.MessageBox.Show("User-defined Q-z must have 2 values for each row.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                csstr = "";
            }
            return csstr;
        }

        /// <summary>
        /// Multiplies by inTom * 100 the three columns of m_dbHazardLevels and the matching
        /// m_dbDisaggIM entry at indices 1, 2, 4, 5, 7, 8 and 10. Indices 0, 3, 6 and 9 stay
        /// unchanged. The arrays are scaled in place, so each further call multiplies them again.
        /// </summary>
        public void UStoSI_initVariables()
        {
            int i, j;

            for (i = 0; i < 11; i++)
            {
                if (i == 1 || i == 2 || i == 4 || i == 5 || i == 7 || i == 8 || i == 10)
                {
                    for (j = 0; j < 3; j++)
                    {
                        m_dbHazardLevels[i, j] *= (inTom * 100);
                    }
                    m_dbDisaggIM[i] *= (inTom * 100);
                }
            }
        }

        /// <summary>
        /// Writes a block of "#" comment lines naming the output file, an optional description and
        /// the product and assembly version. Lines end with "\n" explicitly rather than the
        /// platform line ending. An empty strShortDesc skips the description and its blank
        /// separator line. m_intVersion 0 selects the Edu banner and any other value selects the
        /// standard one.
        /// </summary>
        public void WriteProductInfo(StreamWriter fp, string strFilename, string strShortDesc)
        {
            string version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();

            fp.Write("# {0} --\n", strFilename);
            fp.Write("#\n");
            if (strShortDesc.Length > 0)
            {
                fp.Write("#        {0}\n", strShortDesc);
                fp.Write("#\n");
            }
            if (m_intVersion == 0) // Edu Version
            {
                fp.Write("#       DormeRex Edu Version (Beta {0})\n", version);
            }
            else
            {
                fp.Write("#            DormeRex (Beta {0})\n", version);
            }
            fp.Write("#        OpenSees Analysis of Multi-Span Bridges\n");
            fp.Write("#      Copyright (c) 2019 All Rights Reserved.\n");
            fp.Write("#\n");
        }

        /// <summary>
        /// Returns a bar diameter for a rebar size number. Sizes 9, 10, 11, 12, 14 and 18 use the
        /// fixed values listed. Any other size returns rebarSize / 8, so size 8 gives 1.0 and size
        /// 5 gives 0.625. The initial assignment is always overwritten by the switch.
        /// </summary>
        public double RebarDiameter(int rebarSize)
        {
            double diameter = rebarSize / 8d; //in

            switch (rebarSize)
            {
                case 18: diameter = 2.257; break;
                case 14: diameter = 1.693; break;
                case 12: diameter = 1.5; break;
                case 11: diameter = 1.41; break;
                case 10: diameter = 1.27; break;
                case 9: diameter = 1.128; break;
                default: diameter = rebarSize / 8d; break;
            }
            return diameter;
        }

        /// <summary>
        /// Linear interpolation in a table whose first n x values ascend. Values below x[0] or
        /// above x[n-1] return 0 rather than an end value, and exact end matches return the end y.
        /// Example: x = {0, 1, 2}, y = {0, 10, 40}, xx = 1.5. The loop stops at i = 2 and returns
        /// 10 + 0.5 × 30 / 1 = 25.
        /// </summary>
        public double Interp(double[] x, double[] y, double xx, int n)
        {
            int i;
            if (xx < x[0])
                return 0.0;
            if (xx == x[0])
                return y[0];
            if (xx == x[n - 1])
                return y[n - 1];
            if (xx > x[n - 1])
                return 0.0;

            // By this point xx > x[0], so the first index with x[i] >= xx is at least 1, and y[i -
            // 1] is always in range.
            for (i = 0; i < n; i++)
            {
                if (x[i] >= xx)
                    return y[i - 1] + (xx - x[i - 1]) * (y[i] - y[i - 1]) / (x[i] - x[i - 1]);
            }
            return 0.0;
        }

        /// <summary>
        /// Rounds to a number of digits after the leading significant digit, so the result keeps
        /// digits + 1 significant figures. With value 0.09180 and digits 1, div is 0.01, the value
        /// scales to 9.18, rounds to 9.2 and scales back to 0.092. value must be positive for Log10
        /// to give a usable exponent.
        /// </summary>
        public double RoundSignificant(double value, int digits)
        {
            int intValue = (int)Math.Floor(Math.Log10(value));
            //0.09180 log10 = -1.0369
            //log10 = -1.0369 ->Floor()= -2.0 -> (int) =-2
            double div;
            div = Math.Pow(10.0, intValue);
            value = value / div;
            value = Math.Round(value, digits);
            value = value * div;
            return value;
        }

        // The purpose of this function is to change default Oxyplot plot properties to DormeRex-matching arguments
        // inputs: 
        // oxyModel : pointer to plot which needs to have properties changed
        // Line1 : pointer to line within plot which requires property changes
        // XAxis : pointer to XAxis which requires property changes
        // YAxis : pointer to YAxis which requires property changes
        public void OxyPlotMSBStype(ref PlotView oxyModel, ref OxyPlot.Wpf.LineSeries Line1, ref OxyPlot.Wpf.LinearAxis XAxis, ref OxyPlot.Wpf.LinearAxis YAxis)
        {
            //OxyPlot properties
            Line1.Color = Colors.Red;
            // Both axes get the same font, title and major-grid settings so that every plot styled
            // here looks alike. Minor gridlines only get a dotted style, so their color and
            // thickness keep whatever values the axes already had.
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

            oxyModel.Background = Brushes.White;
        }

        /// <summary>
        /// Returns the cell at a row and column index, or null when the row container cannot be
        /// obtained. Because of virtualization the cell container may not exist yet. In that case
        /// the row and column are scrolled into view and the lookup is repeated once, which can
        /// still return null.
        /// </summary>
        public System.Windows.Controls.DataGridCell GetCell(System.Windows.Controls.DataGrid dataGrid1, int row, int column)
        {
            System.Windows.Controls.DataGridRow rowContainer = GetRow(dataGrid1, row);

            if (rowContainer != null)
            {
                System.Windows.Controls.Primitives.DataGridCellsPresenter presenter = GetVisualChild<System.Windows.Controls.Primitives.DataGridCellsPresenter>(rowContainer);

                // try to get the cell but it may possibly be virtualized
                System.Windows.Controls.DataGridCell cell = (System.Windows.Controls.DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(column);
                if (cell == null)
                {
                    // now try to bring into view and retreive the cell
                    dataGrid1.ScrollIntoView(rowContainer, dataGrid1.Columns[column]);
                    cell = (System.Windows.Controls.DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(column);
                }
                return cell;
            }
            return null;
        }

        /// <summary>
        /// Returns the row container at the index. If the row is virtualized, the grid lays itself
        /// out, scrolls the item into view, and then asks the generator again. The index must be
        /// valid for dataGrid1.Items, or the retry throws.
        /// </summary>
        public System.Windows.Controls.DataGridRow GetRow(System.Windows.Controls.DataGrid dataGrid1, int index)
        {
            System.Windows.Controls.DataGridRow row = (System.Windows.Controls.DataGridRow)dataGrid1.ItemContainerGenerator.ContainerFromIndex(index);
            if (row == null)
            {
                // may be virtualized, bring into view and try again
                dataGrid1.UpdateLayout();
                dataGrid1.ScrollIntoView(dataGrid1.Items[index]);
                row = (System.Windows.Controls.DataGridRow)dataGrid1.ItemContainerGenerator.ContainerFromIndex(index);
            }
            return row;
        }

        /// <summary>
        /// Depth-first search of the visual tree below parent. Each child is tested before its own
        /// subtree, and the first match in that order is returned. If no descendant is of type T,
        /// the result is default(T), which is null.
        /// </summary>
        public static T GetVisualChild<T>(System.Windows.Media.Visual parent) where T : System.Windows.Media.Visual
        {
            T child = default(T);
            int numVisuals = System.Windows.Media.VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < numVisuals; i++)
            {
                System.Windows.Media.Visual v = (System.Windows.Media.Visual)System.Windows.Media.VisualTreeHelper.GetChild(parent, i);
                child = v as T;
                if (child == null)
                {
                    child = GetVisualChild<T>(v);
                }
                if (child != null)
                {
                    break;
                }
            }
            return child;
        }

        //***** True if a spansection uses the deck //   MSBDoc::DeckUsingCheck() in nonEDU
        public void DeckUsingCheck()
        {
            int i;
            string[] sectNames;

            // Every flag is cleared first, so decks that are no longer referenced end up false
            // after the pass.
            for (i = 0; i < m_lstDecks.Count(); i++)
            {
                m_lstDecks[i].m_blBeingUsed = false;
            }

            // span sections + uniform section
            int strsize = m_lstSpanSections.Count() + 1;
            // The array holds one deck name per span section plus one slot for the uniform deck
            // name. Name matching is exact and case-sensitive through Array.IndexOf.
            sectNames = new string[strsize];

            for (i = 0; i < m_lstSpanSections.Count(); i++)
            {
                sectNames[i] = m_lstSpanSections[i].DeckSection;
            }
            sectNames[strsize - 1] = m_strUniformDeckSectionName; // last index
            for (i = 0; i < m_lstDecks.Count(); i++)
            {
                if (Array.IndexOf(sectNames, m_lstDecks[i].m_strName) >= 0)
                {
                    m_lstDecks[i].m_blBeingUsed = true;
                }
            }
        }

        //***** True if a bentsection uses the bentcaps
        public void BentcapUsingCheck()
        {
            int i;
            string[] sectNames;

            // Same pattern as DeckUsingCheck. Each bentcap is marked used if its name matches any
            // bent section's BentcapSection or the uniform bentcap name.
            for (i = 0; i < m_lstBentcaps.Count(); i++)
            {
                m_lstBentcaps[i].m_blBeingUsed = false;
            }

            // bent sections + uniform section
            int strsize = m_lstBentSections.Count() + 1;
            sectNames = new string[strsize];

            for (i = 0; i < m_lstBentSections.Count(); i++)
            {
                sectNames[i] = m_lstBentSections[i].BentcapSection;
            }
            sectNames[strsize - 1] = m_strUniformBentcapSectionName; // last index
            for (i = 0; i < m_lstBentcaps.Count(); i++)
            {
                if (Array.IndexOf(sectNames, m_lstBentcaps[i].m_strName) >= 0)
                {
                    m_lstBentcaps[i].m_blBeingUsed = true;
                }
            }
        }

        //***** True if a bentsection uses the column, shaft, pilecap //   MSBDoc::ColumnSectionUsingCheck() in nonEDU
        public void ColumnSectionUsingCheck()
        {
            // Marks a section as used when its name appears as a column or shaft section of any
            // column in any bent, or in one of the six uniform or abutment name fields.
            int i, j, k;
            string[] sectNames;

            for (i = 0; i < m_lstSections.Count(); i++)
            {
                m_lstSections[i].m_blBeingUsed = false;
            }

            // bent sections + uniform column + uniform shaft + left and right abut + stemwall
            int strsize = 6;
            for (i = 0; i < m_lstBentSections.Count(); i++)
            {
                // Each column contributes two names, column and shaft, on top of the six fixed
                // names. For example, two bents with three columns each give 6 + 12 = 18 slots,
                // which matches exactly the number of writes through k below.
                strsize += m_lstBentSections[i].lstColumnSections.Count() * 2;   // (m_strColumnSection, m_strShaftSection)
            }
            sectNames = new string[strsize];

            k = 0;
            for (i = 0; i < m_lstBentSections.Count(); i++)
            {
                for (j = 0; j < m_lstBentSections[i].lstColumnSections.Count(); j++)
                {
                    sectNames[k++] = m_lstBentSections[i].lstColumnSections[j].ColumnSection;
                    sectNames[k++] = m_lstBentSections[i].lstColumnSections[j].ShaftSection;
                }
            }
            sectNames[k++] = m_strUniformColumnSectionName;
            sectNames[k++] = m_strUniformShaftSectionName;
            sectNames[k++] = m_strLeftAbutmentShaftSectionName;
            sectNames[k++] = m_strRightAbutmentShaftSectionName;
            sectNames[k++] = m_strLeftAbutmentStemwallSectionName;
            sectNames[k++] = m_strRightAbutmentStemwallSectionName;

            for (i = 0; i < m_lstSections.Count(); i++)
            {
                if (Array.IndexOf(sectNames, m_lstSections[i].m_strName) >= 0)
                {
                    m_lstSections[i].m_blBeingUsed = true;
                }
            }
        }

        //***** identify foundation matrix in use
        public void FoundationMatrixUsingCheck()
        {
            // Marks a foundation matrix as used when its name appears as the FoundationMatrix of
            // any column in any bent, or as the uniform matrix name. The array size is one slot
            // per column plus one.
            int i, j, k;
            string[] sectNames;

            for (i = 0; i < m_lstFoundationMatrices.Count(); i++)
            {
                m_lstFoundationMatrices[i].m_blBeingUsed = false;
            }

            // bent section columns + uniform matrix
            int strsize = 1; // 1 for uniform matrix, m_strUniformFoundationMatrixName

            for (i = 0; i < m_lstBentSections.Count(); i++)
            {
                strsize += m_lstBentSections[i].lstColumnSections.Count();
            }
            sectNames = new string[strsize];

            k = 0;
            for (i = 0; i < m_lstBentSections.Count(); i++)
            {
                for (j = 0; j < m_lstBentSections[i].lstColumnSections.Count(); j++)
                {
                    sectNames[k++] = m_lstBentSections[i].lstColumnSections[j].FoundationMatrix;
                }
            }

            sectNames[k++] = m_strUniformFoundationMatrixName;

            for (i = 0; i < m_lstFoundationMatrices.Count(); i++)
            {
                if (Array.IndexOf(sectNames, m_lstFoundationMatrices[i].m_strName) >= 0)
                {
                    m_lstFoundationMatrices[i].m_blBeingUsed = true;
                }
            }
        }


        //***** update deck names (used when section names are edited)
        public void UpdateDeckNames(List<NAME> lstNames)
        {
            // Applies each old-to-new pair to the uniform deck name and to every span section's
            // DeckSection. Pairs are applied in list order against the current values. If one pair
            // renames A to B and a later one renames B to C, a field that held A ends as C.
            int i, j;

            for (i = 0; i < lstNames.Count(); i++)
            {
                if (this.m_strUniformDeckSectionName == lstNames[i].OldName)
                {
                    this.m_strUniformDeckSectionName = lstNames[i].NewName;
                }

                for (j = 0; j < this.m_lstSpanSections.Count(); j++)
                {
                    if (this.m_lstSpanSections[j].DeckSection == lstNames[i].OldName)
                    {
                        this.m_lstSpanSections[j].DeckSection = lstNames[i].NewName;
                    }
                }

            }
        }
        //***** update bentcap names (used when section names are edited)
        public void UpdateBentcapNames(List<NAME> lstNames)
        {
            // Same renaming pattern for the uniform bentcap name and every bent section's
            // BentcapSection, with the same list-order chaining.
            int i, j;

            for (i = 0; i < lstNames.Count(); i++)
            {
                if (this.m_strUniformBentcapSectionName == lstNames[i].OldName)
                {
                    this.m_strUniformBentcapSectionName = lstNames[i].NewName;
                }

                for (j = 0; j < this.m_lstBentSections.Count(); j++)
                {
                    if (this.m_lstBentSections[j].BentcapSection == lstNames[i].OldName)
                    {
                        this.m_lstBentSections[j].BentcapSection = lstNames[i].NewName;
                    }
                }

            }
        }
        //***** update column, shaft, pilecap names (used when section names are edited)
        public void UpdateColumnSectionNames(List<NAME> lstNames)
        {
            // Renames matching values in the six uniform and abutment section fields and in each
            // column's ColumnSection and ShaftSection. This covers the same set of references that
            // ColumnSectionUsingCheck reads.
            int i, j, k;

            for (i = 0; i < lstNames.Count(); i++)
            {
                if (this.m_strUniformColumnSectionName == lstNames[i].OldName)
                {
                    this.m_strUniformColumnSectionName = lstNames[i].NewName;
                }
                if (this.m_strUniformShaftSectionName == lstNames[i].OldName)
                {
                    this.m_strUniformShaftSectionName = lstNames[i].NewName;
                }
                if (this.m_strLeftAbutmentShaftSectionName == lstNames[i].OldName)
                {
                    this.m_strLeftAbutmentShaftSectionName = lstNames[i].NewName;
                }
                if (this.m_strRightAbutmentShaftSectionName == lstNames[i].OldName)
                {
                    this.m_strRightAbutmentShaftSectionName = lstNames[i].NewName;
                }
                if (this.m_strLeftAbutmentStemwallSectionName == lstNames[i].OldName)
                {
                    this.m_strLeftAbutmentStemwallSectionName = lstNames[i].NewName;
                }
                if (this.m_strRightAbutmentStemwallSectionName == lstNames[i].OldName)
                {
                    this.m_strRightAbutmentStemwallSectionName = lstNames[i].NewName;
                }

                for (j = 0; j < this.m_lstBentSections.Count(); j++)
                {
                    for (k = 0; k < this.m_lstBentSections[j].lstColumnSections.Count(); k++)
                    {
                        if (this.m_lstBentSections[j].lstColumnSections[k].ColumnSection == lstNames[i].OldName)
                        {
                            this.m_lstBentSections[j].lstColumnSections[k].ColumnSection = lstNames[i].NewName;
                        }
                        if (this.m_lstBentSections[j].lstColumnSections[k].ShaftSection == lstNames[i].OldName)
                        {
                            this.m_lstBentSections[j].lstColumnSections[k].ShaftSection = lstNames[i].NewName;
                        }

                    }
                }

            }
        }
        //***** update foundation matrix names (used when model is edited)
        public void UpdateColumnFoundationMatrixNames(List<NAME> lstNames)
        {
            // Renames the uniform foundation matrix name and each column's FoundationMatrix. This
            // covers the same references that FoundationMatrixUsingCheck reads.
            int i, j, k;

            for (i = 0; i < lstNames.Count(); i++)
            {
                if (this.m_strUniformFoundationMatrixName == lstNames[i].OldName)
                {
                    this.m_strUniformFoundationMatrixName = lstNames[i].NewName;
                }

                for (j = 0; j < this.m_lstBentSections.Count(); j++)
                {
                    for (k = 0; k < this.m_lstBentSections[j].lstColumnSections.Count(); k++)
                    {
                        if (this.m_lstBentSections[j].lstColumnSections[k].FoundationMatrix == lstNames[i].OldName)
                        {
                            this.m_lstBentSections[j].lstColumnSections[k].FoundationMatrix = lstNames[i].NewName;
                        }

                    }
                }

            }
        }

        /* Purpose: To apply SDC Ver 1.7 procedure to determine abutment stiffness and get unbalanced abutment force
		**  Modified from GetBridgeData::CalculateSDCAbutmentStiffness(double Ki, double Pabut, double wbw, double hbw, double www, double CWL)
		**  wbw, hbw, and www are DormeRex-defined. Use lstSpans.abutmentWidth and lstSpans.backwallHeight
		**  Start with Ki and Pabut in KSF, and apply multiplying factors as necessary to get to US or SI units
		*/
        public void CalculateSDCAbutmentStiffness(int Unit, double Ki, double Pabut, double wbw, double hbw, double www, double CWL, ref double kabl, ref double pbwl, ref double kabt, ref double pbwt) {
            // Unit 0 selects 1.6764 as the divisor, and any other Unit value keeps 5.5.
            double CFactor = 5.5;  // C = 5.5, or 1.6764 for US units
            if (Unit == 0) { //US
                CFactor = 1.6764;
            }
            // Longitudinal values use wbw; transverse values use www and are also multiplied by
            // CWL. Example: Ki = 50, wbw = 40, hbw = 5.5 and CFactor 5.5 give kabl = 50 × 40 × 5.5
            // / 5.5 = 2000.
            kabl = Ki * wbw * hbw / CFactor; // get kabl in kip/in
            pbwl = Pabut * wbw * hbw * hbw / CFactor; // get pbwl in kip

            kabt = Ki * www * hbw / CFactor * CWL;
            pbwt = Pabut * www * hbw * hbw / CFactor * CWL;
        }

        /// <summary>
        /// Scans the first N entries. X[0] is read unconditionally, so N must be at least 1. With N
        /// = 1 the result is X[0].
        /// </summary>
        public double Max(double[] X, int N)
        {
            double Maximum = X[0];
            for (int i = 1; i < N; i++)
            {
                if (Maximum < X[i])
                {
                    Maximum = X[i];
                }
            }
            return Maximum;
        }

        /// <summary>
        /// Same scan as Max with the comparison reversed. X[0] is read even when N is 0.
        /// </summary>
        public double Min(double[] X, int N)
        {
            double Minimum = X[0];
            for (int i = 1; i < N; i++)
            {
                if (Minimum > X[i])
                {
                    Minimum = X[i];
                }
            }
            return Minimum;
        }

        /// <summary>
        /// Sums only the first n entries. When n is 0 the result is 0.
        /// </summary>
        public double Sum(double[] x, int n)
        {
            double sum = 0;

            for (int i = 0; i < n; i++)
            {
                sum += x[i];
            }
            return sum;
        }

        /// <summary>
        /// Sorts the first N (X, Y) pairs together by X and writes them back in place. OrderBy is
        /// stable, so pairs with equal X keep their original relative order. Entries beyond N are
        /// untouched.
        /// </summary>
        public void QuickSort(double[] X, double[] Y, int N)
        {
            List<XY> xy = new List<XY>(); 

            for(int i=0;i<N;i++)
            {
                xy.Add(new XY { X = X[i], Y = Y[i] });
            }
            var Sortxy = xy.OrderBy(o => o.X).ToList();
            for(int i=0;i<N;i++)
            {
                X[i] = Sortxy[i].X;
                Y[i] = Sortxy[i].Y;
            }
            return;
        }

        /// <summary>
        /// Fits ln Y = Fits[0] + Fits[1]·ln X by least squares. It stores ln X in Xout and fitted Y
        /// values in Yout, and writes the standard error of the log residuals to Fits[2]. X and Y
        /// are sorted in place first, so the caller's arrays are reordered. All values must be
        /// positive for the logs. N must be at least 3 for the N - 2 divisor to give a finite
        /// error.
        /// </summary>
        public void LinFitData(double[] X, double[] Y, int N, double[] Xout, double[] Yout, double[] Fits)
        {
            QuickSort(X, Y, N);

            double A, B, SumXi, SumYi, Xmin, Xmax, TempSum, SumXiSquared;
            int i;
            for (i = 0; i < N; i++)
            {
                Xout[i] = Math.Log(X[i]);
                Yout[i] = Math.Log(Y[i]);
            }

            SumXi = Sum(Xout, N);
            SumYi = Sum(Yout, N);
            double[] Xprod = new double[N];
            // Xmin and Xmax are tracked but not used in the result.
            Xmin = Xout[0];
            Xmax = Xout[0];


            for (i = 0; i < N; i++)
            {
                Xprod[i] = Xout[i] * Yout[i];
                if (Xmin > Xout[i])
                {
                    Xmin = Xout[i];
                }
                if (Xmax < Xout[i])
                {
                    Xmax = Xout[i];
                }
            }
            TempSum = Sum(Xprod, N);
            for (i = 0; i < N; i++)
            {
                Xprod[i] = Xout[i] * Xout[i];
            }
            SumXiSquared = Sum(Xprod, N);

            // Closed-form normal equations for the intercept and slope in log space. Example:
            // points (1, 2) and (e, 2e) give logs (0, ln 2) and (1, 1 + ln 2). That yields slope 1
            // and intercept ln 2, so Yout becomes 2·X.
            Fits[0] = (SumYi * SumXiSquared - SumXi * TempSum) / ((N) * SumXiSquared - SumXi * SumXi);
            Fits[1] = ((N) * TempSum - SumXi * SumYi) / ((N) * SumXiSquared - SumXi * SumXi);

            double sError = 0;
            for (i = 0; i < N; i++)
            {
                sError += (Fits[0] + Fits[1] * Xout[i] - Yout[i]) * (Fits[0] + Fits[1] * Xout[i] - Yout[i]);
            }

            for (i = 0; i < N; i++)
            {
                // Yout is overwritten with the fitted curve mapped back from log space, exp(a +
                // b·ln X), which replaces the log values computed earlier.
                Yout[i] = Math.Exp(Fits[0] + Fits[1] * Xout[i]);
            }

            // Divides by N - 2 because two parameters were fitted.
            Fits[2] = Math.Sqrt(sError / (N - 2));
        }

        /// <summary>
        /// Arithmetic mean of the first N entries. When N is 0 the division gives NaN.
        /// </summary>
        public double Mean(double[] X, int N)
        {
            double mean = 0.0;
            for (int i = 0; i < N; i++)
            {
                mean += X[i];
            }
            mean /= (double)N;
            return mean;
        }

        /// <summary>
        /// Sample standard deviation using the N - 1 divisor, so N must be at least 2 for a finite
        /// result.
        /// </summary>
        public double StandardDeviation(double[] X, int N)
        {
            double mean = Mean(X, N);
            double SumSquared = 0;
            for (int i = 0; i < N; i++)
            {
                SumSquared += (X[i] - mean) * (X[i] - mean);
            }
            SumSquared /= (double)(N - 1);
            return Math.Sqrt(SumSquared);
        }


        // Calculate normal ditribution of D/D_y and v/v_y
        // PG_X[], PG_Y[]: data points to calculate mean and standard deviation
        // numActual: num of data points
        // zeta: constant
        // PG_Yminus[]: D or v - 1sigma
        // PG_Yplus[]: D or v + 1sigma

        public void MeanPlusMinus1Sigma(double[] PG_X, double[] PG_Y, int numActual, double zeta, double[] PG_Yminus, double[] PG_Yplus, double[] stdfit)
        {
            // Builds lower and upper bands by shifting each ln Y down, then up, by stdfit and
            // fitting each shifted set with LinFitData. The lower fitted curve goes to PG_Yminus
            // and the upper to PG_Yplus. PG_Y is overwritten and ends holding the upward-shifted
            // values. LinFitData also sorts PG_X and PG_Y in place.
            int i;
            double[] Fits = new double[3];
            double theMean, sumXi_mean;
            double[] orgArr = new double[numActual];
            double[] temp3 = new double[numActual];
            double[] Xin = new double[numActual];

            for (i = 0; i < numActual; i++)
            {
                // orgArr keeps the incoming Y values so both shifts start from the same data after
                // PG_Y is overwritten.
                orgArr[i] = PG_Y[i];
                Xin[i] = Math.Log(PG_X[i]);
                temp3[i] = Math.Log(PG_Y[i]);
            }

            theMean = Mean(Xin, numActual);

            sumXi_mean = 0.0;
            for (i = 0; i < numActual; i++)
            {
                sumXi_mean += (Xin[i] - theMean) * (Xin[i] - theMean);
            }

            for (i = 0; i < numActual; i++)
            {
                // The half-width grows with the distance of ln X from its mean, as zeta·sqrt(1 +
                // 1/n + (x − mean)²/Sxx). For n = 4 and a point at the mean, this is
                // zeta·sqrt(1.25), about 1.118·zeta. sumXi_mean is zero when all X values are
                // equal.
                stdfit[i] = zeta * Math.Sqrt(1 + 1.0 / numActual + (1 / sumXi_mean) * (Xin[i] - theMean) * (Xin[i] - theMean));
            }

            for (i = 0; i < numActual; i++)
            {
                PG_Y[i] = Math.Exp(Math.Log(orgArr[i]) - stdfit[i]);
            }

            // Xin is passed as LinFitData's Xout, so it is overwritten with ln of the sorted X.
            // That is after stdfit has already been computed from it.
            LinFitData(PG_X, PG_Y, numActual, Xin, PG_Yminus, Fits);

            for (i = 0; i < numActual; i++)
            {
                PG_Y[i] = Math.Exp(Math.Log(orgArr[i]) + stdfit[i]);
            }

            LinFitData(PG_X, PG_Y, numActual, Xin, PG_Yplus, Fits);
        }

        // Create displacement history filename format from m_strDispHistSetSymbol, m_strDispHistBentSymbol, m_strDispHistDepthSymbol, m_strDispHistDirectionSymbol
        public void CreateDispHistFilenameFormat()
        {
            // The doubled braces emit a literal "{" and the closing brace is appended outside the
            // call. With set symbol "S" and length 3 this yields "S{0:d3}".
            m_strDispHistSetNumber = string.Format("{0}{{0:d{1:d}", m_strDispHistSetSymbol, m_intDispHistSetNumberLength) + "}";
            // Placeholders are set number, bent (2 digits), depth (2 digits) and direction (1
            // digit), followed by the extension. With symbols "S", "B", "D", "X" and extension
            // ".txt", formatting (1, 2, 5, 3) gives "S001B02D05X3.txt".
            m_strDispHistFilenameFormat = $"{m_strDispHistSetNumber}{m_strDispHistBentSymbol}{{1:d2}}{m_strDispHistDepthSymbol}{{2:d2}}{m_strDispHistDirectionSymbol}{{3:d1}}{m_strDispHistFilenameExt}";
            if (m_blDispHistFilenameIncludingSymbols == false)
            {
                // When symbols are excluded, the same numbers are written back to back, so the
                // example becomes "00102053.txt".
                m_strDispHistSetNumber = string.Format("{{0:d{0:d}", m_intDispHistSetNumberLength) + "}";
                m_strDispHistFilenameFormat = $"{m_strDispHistSetNumber}{{1:d2}}{{2:d2}}{{3:d1}}{m_strDispHistFilenameExt}";
            }
        }


        // Read displacement history information
        public bool ReadDispHistInfoFile()
        {
            // The info file is read from the history folder inside the model's working folder,
            // which is m_strModelFolder plus file name plus suffix.
            string strFolder = m_strFileName + m_strDispHistFolderExt;
            string strFullFolder = m_strModelFolder + "\\" + m_strFileName + m_strFileNameSfx + "\\" + strFolder;
            string strFilepath = strFullFolder + "\\" + string.Format(m_strDispHistInfoFile);
            string[] lines = null; //array for lines from read file
            string[] lineslst = null; //array for only nonblank lines from read file

            int i; //index variable
            Int32 count = 0;

            try
            {
                lines = System.IO.File.ReadAllLines(strFilepath);   //try to read all lines from read file
            }
            catch (Exception)	// probably file does not exist
            {
                System.Windows.Forms.MessageBox.Show($"Error in reading file: \n '{strFilepath}'", "DormeRex", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);   //print off message to user describing file read error
                return false;
            }

            // Lines that are empty or only whitespace are dropped before counting, so a file
            // holding only blank lines is reported as empty.
            lineslst = lines.Where(line1 => line1.Trim().Length > 0).ToArray();  // removes lines only contain spaces or tabs
            count = lineslst.Length; //counts valid lines, not counting blank lines

            if (count <= 0)		//empty file
            {
                System.Windows.Forms.MessageBox.Show($"Empty in file: \n '{strFilepath}'", "DormeRex", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning); //print off message to user describing file read error
                return false;
            }

            // The list is cleared only after the file has been read successfully. A read failure
            // therefore leaves the previous entries in place.
            m_lstDispHistInfo.Clear();

            string[] words = null;

            for (i = 0; i < count; i++)
            {
                words = lineslst[i].Split((string[])null,StringSplitOptions.RemoveEmptyEntries);

                try
                {
                    // Each line needs at least three whitespace-separated tokens: set number as
                    // text, time step and point count. A short or non-numeric line returns false
                    // with no message. The entries added before that line remain in the list.
                    m_lstDispHistInfo.Add(new DISPHISTINFO
                    {
                        SetNumber = words[0],
                        TimeStep = System.Convert.ToDouble(words[1]),
                        NumberOfPoints = System.Convert.ToInt32(words[2])
                    });
                }

                catch (Exception)
                {
                    return false;
                }
            }
            return true;
        }

        // Copy new displacement input file to the working directory
        public bool CopyDisplacementInput(int setNo)
        {
            // The working folder becomes the process current directory while copying, and it is
            // reset to m_strModelFolder at the end.
            m_strModelWorkingFolder = m_strModelFolder + "\\" + m_strFileName + m_strFileNameSfx;
            Directory.SetCurrentDirectory(m_strModelWorkingFolder);

            string strFolder = m_strFileName + m_strDispHistFolderExt;
            string strFullFolder = m_strModelWorkingFolder + "\\" + strFolder;
            int iSet = setNo;
            // An out-of-range setNo copies nothing, but the method still returns true.
            if (iSet < m_lstDispHistInfo.Count)
            {
                string strSetFolder = strFullFolder + "\\Set" + m_lstDispHistInfo[iSet].SetNumber + m_strFileNameSfx;

                // Loops over m_intNumberOfSpans + 1 bent positions, the soil spring depths of
                // each, and three directions. The filename uses set and bent numbers counted from
                // 1, a depth index counted from 0, and a direction numbered 1 to 3.
                for (int iSpan = 0; iSpan < m_intNumberOfSpans + 1; iSpan++)
                {
                    for (int iDepth = 0; iDepth < m_intMultiSpanNumOfSoilSpringDepths[iSpan]; iDepth++)
                    {
                        for (int iAB = 0; iAB < 3; iAB++)
                        {
                            string strFilepath = strFullFolder + "\\" + string.Format(m_strDispHistFilenameFormat, iSet + 1, iSpan + 1, iDepth, iAB + 1);

                            string strDestFolder = strSetFolder + "\\" + string.Format(m_strDispHistFilenameFormat, iSet + 1, iSpan + 1, iDepth, iAB + 1);

                            try
                            {
                                // A copy that fails, for example because the source file is
                                // missing, is ignored and the loop moves on to the next file.
                                System.IO.File.Copy(strFilepath, strDestFolder, true); // allow overwrite existing
                            }
                            catch (Exception)
                            {

                            }
                        }
                    }
                }
                iSet++;
            }
            Directory.SetCurrentDirectory(m_strModelFolder); // reset
            return true;
        }



        /// <summary>
        /// Chooses the bent position whose first pile node has the smallest value in column 2 of
        /// its soil-spring coordinate table. Position 0 uses the left abutment table, the last
        /// position uses the right abutment table, and positions in between use the shared interior
        /// table. It then stores three filenames, one per direction, for the deepest depth index of
        /// that bent in the set iSet + 1.
        /// </summary>
        public void CreateLowermostDepthDisplacementFilenames(int iSet)
        {
            double[,] bentSSCoor = m_dbMultiSpanLeftAbutSoilSpringCoor; // Get the first bent's soil spring coordinates
            int iSpan = 0, iAB = 0, iDepthNo = 0;
            int i = m_intPileNodes[iSpan][0][0, 0][0, 0];
            double YCoor = bentSSCoor[i, 2];
            int iCurrentSpanNo = iSpan;
            iSpan = 1;
            for (; iSpan <= m_intNumberOfSpans; iSpan++)
            {
                if (iSpan == m_intNumberOfSpans)
                {
                    bentSSCoor = m_dbMultiSpanRightAbutSoilSpringCoor;
                }
                else
                {
                    bentSSCoor = m_dbMultiSpanSoilSpringCoor;
                }

                int jNode = m_intPileNodes[iSpan][0][0, 0][0, 0];
                // The strict comparison keeps the earlier position on ties.
                if (bentSSCoor[jNode, 2] < YCoor)
                {
                    YCoor = bentSSCoor[jNode, 2];
                    iCurrentSpanNo = iSpan;
                }
            }

            // The depth index is the count minus 1, matching the 0-based depth argument that
            // CopyDisplacementInput uses in the same format.
            iDepthNo = m_intMultiSpanNumOfSoilSpringDepths[iCurrentSpanNo] - 1;
            iAB = 0;
            for (; iAB < 3; iAB++)
            {
                m_strLowermostDepthDisplacementFile[iAB] = string.Format(m_strDispHistFilenameFormat, iSet + 1, iCurrentSpanNo + 1, iDepthNo, iAB + 1);
            }
        }

        // Read a single motion's acceleration history from file and calculate acc, vel, disp in ground motion directions
        // Scale the data by the scale factor
        public bool CalculateSingleMotionDisp(string path, int numPoints, double timestep, double[] scaleFactor, ref double[,] dbAcc, ref double[,] dbVel, ref double[,] dbDisp)
        {
            string[] motionSuffix = new string[3];

            // m_intUnit 1 selects 386.4, and any other value keeps 980.6. File values are
            // multiplied by this constant during integration, so they are read as multiples of
            // gravity.
            double gravity = 980.6; // cm/s
            if (m_intUnit == 1) // US
            {
                gravity = 386.4; // inch/s
            }

            // FindMotionComponents fills motionSuffix with the three file paths read below, one
            // per ground-motion direction.
            FindMotionComponents(path, ref motionSuffix);

            string[] strArr = null;

            for (int i = 0; i < 3; i++)
            {
                try
                {
                    strArr = System.IO.File.ReadAllLines(motionSuffix[i]);
                }

                catch (Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show($"Error in reading file: '{ex}'", "DormeRex", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);   //print off message to user describing file read error
                    return false;
                }

                // Only the first numPoints lines of each file are used. A file with fewer lines,
                // or a non-numeric line, throws inside the try and is reported with its line
                // number before returning false.
                for (int j = 0; j < numPoints; j++)
                {
                    try
                    {
                        dbAcc[i, j] = Convert.ToDouble(strArr[j]);
                    }
                    catch (Exception ex)
                    {
                        System.Windows.Forms.MessageBox.Show($"Error in reading file: '{ex}': Line: {j + 1:d}", "DormeRex", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);   //print off message to user describing file read error
                        return false;
                    }
                    dbAcc[i, j] *= scaleFactor[i];
                }
            }

            // Calculate velocities
            for (int i = 0; i < 3; i++)
            {
                for (int j = 1; j < numPoints; j++) //trapezoidal rule for integration
                {
                    // Trapezoidal step in which gravity converts acceleration to velocity units.
                    // Index 0 is not written, so dbVel[i, 0] keeps whatever the caller's array
                    // holds, which is zero for a new array. Example: accelerations 0 and 0.1 with
                    // a time step of 0.01 and gravity 386.4 give 0.1 × 0.01 × 386.4 / 2 = 0.1932.
                    dbVel[i, j] = dbVel[i, j - 1] + ((dbAcc[i, j - 1] + dbAcc[i, j]) * timestep * gravity) / 2;
                }
            }

            //Calculate displacements
            for (int i = 0; i < 3; i++)
            {
                for (int j = 1; j < numPoints; j++) //trapezoidal rule for integration
                {
                    // Integrates velocity without gravity, because gravity was already applied in
                    // the velocity step. dbDisp[i, 0] is likewise left at the caller's starting
                    // value.
                    dbDisp[i, j] = dbDisp[i, j - 1] + (dbVel[i, j - 1] + dbVel[i, j]) * timestep / 2;
                }
            }

            return true;
        }
    }
}
