/*
 * Lists the natural frequencies and periods of the mode-shape run and shows the shape of the
 * selected mode. Frequencies are the first value of each row of the .frq file, and
 * RecorderOutput.FrequenciesToPeriods turns them into periods. Table row n stands for mode n + 1,
 * and that number picks the .eig file read when the selection changes.
 */
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;

namespace DormeRex
{
    // Periods and mode shapes of the quick check's "ModeShape" run (ModeShape.frq, ModeShape.eig1..n in m_strTempFolder)
    public partial class BridgeNaturalPeriods : Window
    {
        public DormeRexDoc msbDoc;

        public BridgeNaturalPeriods()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            double[][] rows = RecorderOutput.ReadRows(msbDoc.m_strTempFolder + "\\ModeShape.frq");
            double[] frequencies = new double[rows.Length];
            for (int i = 0; i < rows.Length; i++)
                frequencies[i] = rows[i][0];
            double[] periods = RecorderOutput.FrequenciesToPeriods(frequencies);

            DataTable table = new DataTable();
            table.Columns.Add("Mode", typeof(int));
            table.Columns.Add("Frequency (Hz)", typeof(string));
            table.Columns.Add("Period (s)", typeof(string));
            for (int i = 0; i < frequencies.Length; i++)
                table.Rows.Add(i + 1, frequencies[i].ToString("g5"), periods[i].ToString("g5"));
            dgPeriods.ItemsSource = table.DefaultView;
            // Selecting the first row raises dgPeriods_SelectionChanged, so mode 1 shows at once;
            // with no frequencies nothing is selected.
            if (frequencies.Length > 0)
                dgPeriods.SelectedIndex = 0;
        }

        private void dgPeriods_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int mode = dgPeriods.SelectedIndex + 1;
            // SelectedIndex is -1 when the selection is cleared, which gives mode 0 and no file
            // read.
            if (mode < 1)
                return;
            grpModeShape.Header = String.Format("Mode Shape {0:d}", mode);
            double[][] rows = RecorderOutput.ReadRows(msbDoc.m_strTempFolder + "\\ModeShape.eig" + mode.ToString());
            DataTable table = new DataTable();
            table.Columns.Add("Node", typeof(int));
            table.Columns.Add("X", typeof(string));
            table.Columns.Add("Y", typeof(string));
            table.Columns.Add("Z", typeof(string));
            if (rows.Length > 0)
            {
                double[] shape = rows[rows.Length - 1];
                // Only the last row is used, read as X, Y, Z triples per node. A 7-value row gives
                // nodes 1 and 2 and drops the last value.
                for (int i = 0; i + 2 < shape.Length; i += 3)
                    table.Rows.Add(i / 3 + 1, shape[i].ToString("g4"), shape[i + 1].ToString("g4"), shape[i + 2].ToString("g4"));
            }
            dgModeShape.ItemsSource = table.DefaultView;
        }
    }
}
