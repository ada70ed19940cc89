using System;
using System.Collections.ObjectModel;
using System.Windows;

namespace DormeRex
{
    // For each selected motion: its PGA, the ESA displacement demand and the time-history displacement of the same bent and direction
    public partial class ComparisonESA_THA : Window
    {
        public DormeRexDoc msbDoc;
        public EquivalentStaticAnalysis ESA;
        private ObservableCollection<ComparisonESA_THAData> dataSource = new ObservableCollection<ComparisonESA_THAData>();

        public ComparisonESA_THA()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // the time-history results of the motions (read once, as the multi-motion output windows do)
            if (!ESA.mainWindow.ReadMultiMotion())
                return;
            int dir = ESA.m_intEquivalentStaticAnalysisType; // 0: longitudinal, 1: transverse
            int bent = msbDoc.m_intESABentNo;
            // Columns of all bents are held in one sequence, so this bent's first column follows
            // those of the earlier bents. For bents of 2 and 3 columns, bent 2 starts at index 5.
            int firstColumn = 0;
            for (int i = 0; i < bent; i++)
                firstColumn += msbDoc.m_lstBentMeshData[i].NumberOfColumns;
            int numColumns = msbDoc.m_lstBentMeshData[bent].NumberOfColumns;
            txtDescription.Text = String.Format("Bent {0:d}, {1} direction", bent + 2, dir == 0 ? "longitudinal" : "transverse");

            for (int i = 0; i < ESA.m_intNumOfMotions; i++)
            {
                // With a spectrum that is not user-defined, only motions marked as selected are
                // listed. Motions whose run state is -1 are always skipped.
                if ((dir == 0 && msbDoc.m_blESALongitudinalUserDefinedAccSpectrum == false) ||
                    (dir == 1 && msbDoc.m_blESATransverseUserDefinedAccSpectrum == false))
                {
                    if (msbDoc.m_intMultiMotionMotion_Selected[i] == 0)
                        continue;
                }
                if (msbDoc.m_intMultiMotion_runDone[i] == -1)
                    continue;
                double esa = ESA.m_dbElasticDispDemand[i];
                double tha = ESA_THAComparison.THADisplacement(msbDoc.m_dbMaxDriftRatio, msbDoc.m_dbEachColumnHeight, firstColumn, numColumns, i, dir, msbDoc.m_intUnit);
                dataSource.Add(new ComparisonESA_THAData
                {
                    MotionNo = (i + 1).ToString(),
                    PGA = msbDoc.m_dbPGA[i, dir].ToString("g4"),
                    ESA = esa.ToString("g4"),
                    THA = tha.ToString("g4"),
                    Difference = ESA_THAComparison.Difference(esa, tha).ToString("g4")
                });
            }
            dgComparison.ItemsSource = dataSource;
        }
    }

    public static class ESA_THAComparison
    {
        // largest displacement of a bent's columns in a motion: drift ratio (%) [motion, 1 + column, dir] times the column height,
        // in the ESA demand's unit (m, or in: the height is in ft in US models)
        public static double THADisplacement(double[,,] maxDriftRatio, double[] columnHeights, int firstColumn, int numColumns, int motion, int dir, int unit)
        {
            // Starting at zero means that a bent with no columns, or with only negative drift
            // ratios, gives 0.
            double disp = 0.0;
            // Drift ratios are indexed one past the column index, while heights are not. For
            // example, 2 (%) on a 5 ft column gives 0.1 ft, which becomes 1.2 in.
            for (int j = firstColumn; j < firstColumn + numColumns; j++)
                disp = Math.Max(disp, maxDriftRatio[motion, j + 1, dir] / 100.0 * columnHeights[j]);
            if (unit == 1)
                disp *= 12.0;
            return disp;
        }

        /// <summary>
        /// The result is positive when the ESA demand exceeds the time-history displacement.
        /// </summary>
        public static double Difference(double esa, double tha)
        {
            return esa - tha;
        }
    }
}
