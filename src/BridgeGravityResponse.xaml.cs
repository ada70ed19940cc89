/*
 * Shows one gravity-run result table by reading the chosen recorder file, keeping only its last
 * row and splitting that row into one table row per element or node. The selection index k picks
 * the file suffix, the ID column title and the value headers from three parallel arrays, so their
 * orders must stay in step with the entries of the selection box. msbDoc must be set before the
 * window loads, or the selection handler returns without building a table.
 */
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;

namespace DormeRex
{
    // Gravity state of the quick check's "GravityRun" run: the last step of its recorder files in m_strTempFolder
    public partial class BridgeGravityResponse : Window
    {
        public DormeRexDoc msbDoc;

        private static readonly string[] m_strFiles = { ".colforceg", ".coldispg", ".deckforceg", ".deckdispg" };
        private static readonly string[] m_strItems = { "Element", "Node", "Element", "Node" };
        private static readonly string[][] m_strValues = {
            new string[] { "P (i)", "Vy (i)", "Vz (i)", "T (i)", "My (i)", "Mz (i)", "P (j)", "Vy (j)", "Vz (j)", "T (j)", "My (j)", "Mz (j)" },
            new string[] { "X", "Y", "Z", "RX", "RY", "RZ" },
            new string[] { "P (i)", "Vy (i)", "Vz (i)", "T (i)", "My (i)", "Mz (i)", "P (j)", "Vy (j)", "Vz (j)", "T (j)", "My (j)", "Mz (j)" },
            new string[] { "X", "Y", "Z" } };

        public BridgeGravityResponse()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Moving the selection from none to the first entry raises
            // cboResponse_SelectionChanged, which builds the first table.
            cboResponse.SelectedIndex = 0;
        }

        private void cboResponse_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int k = cboResponse.SelectedIndex;
            if (k < 0 || msbDoc == null)
                return;
            double[][] rows = RecorderOutput.ReadRows(msbDoc.m_strTempFolder + "\\GravityRun" + m_strFiles[k]);
            string[] values = m_strValues[k];
            DataTable table = new DataTable();
            table.Columns.Add(m_strItems[k], typeof(int));
            foreach (string v in values)
                table.Columns.Add(v, typeof(string));
            // When the read gives no rows, the grid gets a table with headers only.
            if (rows.Length > 0)
            {
                double[] last = rows[rows.Length - 1];
                // first value is the time
                for (int i = 1; i + values.Length <= last.Length; i += values.Length)
                {
                    object[] row = new object[values.Length + 1];
                    row[0] = (i - 1) / values.Length + 1;
                    for (int j = 0; j < values.Length; j++)
                    {
                        // the input is written in SI: US models show kip, kip-ft and in (as BridgeLateralResponse)
                        double value = last[i + j];
                        // Odd k are the node files, where X, Y and Z scale by mToin and rotations
                        // stay as read. Even k are the force files: for j = 4 (My (i)), j % 6 is
                        // 4, so kNTokip * mToft applies, while P, Vy and Vz take kNTokip alone.
                        if (msbDoc.m_intUnit == 1)
                            value *= k % 2 == 1 ? (j < 3 ? msbDoc.mToin : 1.0) : (j % 6 < 3 ? msbDoc.kNTokip : msbDoc.kNTokip * msbDoc.mToft);
                        // Values are stored as 5-significant-digit strings, which is why the value
                        // columns are typed string.
                        row[j + 1] = value.ToString("g5");
                    }
                    table.Rows.Add(row);
                }
            }
            dgResponse.ItemsSource = table.DefaultView;
        }
    }
}
