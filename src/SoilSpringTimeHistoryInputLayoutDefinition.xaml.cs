/*
 * Lists the rows of the current soil spring time-history input layout and lets a time-history
 * function be picked for each row. Depending on the layout type, Window_Loaded builds one row for
 * everything, one per support, one per support and depth, or one per support, pile and depth. Each
 * row takes the saved function at the same position. btnOK_Click writes the picked names back, in
 * row order, into the layout entry for that type, so the row order must stay the one used when the
 * entry was saved.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace DormeRex
{
    /// <summary>
    /// Interaction logic for SoilSpringTimeHistoryInputLayoutDefinition.xaml
    /// </summary>
    public partial class SoilSpringTimeHistoryInputLayoutDefinition : Window
    {
        public SoilSpringTimeHistoryInputLayout soilSpringTimeHistoryInputLayout;
        public DormeRexDoc msbDoc;

        public ObservableCollection<SoilSpringTimeHistoryInputLayoutDefinitionData> layoutDefinitionData { get; set; }

        public SoilSpringTimeHistoryInputLayoutDefinition()
        {
            InitializeComponent();
            layoutDefinitionData = new ObservableCollection<SoilSpringTimeHistoryInputLayoutDefinitionData>();
            // The grid binds to layoutDefinitionData through this DataContext.
            this.DataContext = this;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            btnOK.IsEnabled = !msbDoc.m_blModelLocked;

            // Layout type: 0 everywhere, 1 within (one per foundation), 2 bent (per foundation and depth), 3 column (per foundation, pile and depth)
            int iType = soilSpringTimeHistoryInputLayout.m_intSoilSpringTimeHistoryInputLayoutType;
            string[] strTitles = { "Layout Everywhere", "Layout Within Defined Zones", "Bent Displacement", "Column Displacement" };
            // The type must be 0 to 3 here, because it indexes these titles.
            grpLayout.Header = "Layout: " + strTitles[iType];

            List<string> lstFunctionNames = new List<string>();
            for (int i = 0; i < soilSpringTimeHistoryInputLayout.m_lstTimeHistoryFunctions.Count; i++)
            {
                lstFunctionNames.Add(soilSpringTimeHistoryInputLayout.m_lstTimeHistoryFunctions[i].m_strName);
            }
            // The function column offers the names of the layout's time-history functions.
            colFunction.ItemsSource = lstFunctionNames;

            colColumn.Visibility = iType == 3 ? Visibility.Visible : Visibility.Collapsed;
            colDepth.Visibility = iType >= 2 ? Visibility.Visible : Visibility.Collapsed;
            colDepth.Header = msbDoc.m_intUnit == (int)UNIT.METRIC ? "Depth [m]" : "Depth [ft]";

            List<SOILSPRINGTIMEHISTORYINPUT> lstInput = new List<SOILSPRINGTIMEHISTORYINPUT>();
            // With no saved entry for this type, lstInput stays empty and every row starts with
            // the first function.
            if (iType < soilSpringTimeHistoryInputLayout.m_lstSoilSpringTimeHistoryInputLayout.Count)
            {
                lstInput = soilSpringTimeHistoryInputLayout.m_lstSoilSpringTimeHistoryInputLayout[iType].lstSoilSpringTimeHistoryInput;
            }

            // Rows in the order of DormeRexDoc.InitSoilSpringTimeHistoryInputLayoutData
            if (iType == 0)
            {
                AddRow("All", "", "", lstInput, lstFunctionNames);
            }
            else
            {
                int q = 0;
                double[] zArr = new double[1];
                for (int i = 0; i <= msbDoc.m_intNumberOfSpans; i++)
                {
                    // Supports are numbered from 1, and the first and last are called abutments:
                    // with 2 spans, Abutment 1, Bent 2, Abutment 3.
                    string strBent = string.Format("{0} {1:d}", (i == 0 || i == msbDoc.m_intNumberOfSpans) ? "Abutment" : "Bent", i + 1);
                    if (iType == 1)
                    {
                        AddRow(strBent, "", "", lstInput, lstFunctionNames);
                        continue;
                    }

                    // Leaves q depths of support i in zArr for the loops below; type 2 makes one
                    // row per depth with pile 1.
                    msbDoc.ConvertStringToNumbers(msbDoc.m_strArrSoilSpringDepths[i], 1, ref q, ref zArr);

                    int nPiles = 1;
                    if (iType == 3)
                    {
                        if (i == 0 || i == msbDoc.m_intNumberOfSpans)
                        {
                            // An abutment has a grid of piles: 2 by 3 gives 6 piles, and with 4
                            // depths that makes 24 rows.
                            nPiles = msbDoc.m_intMultiSpanNumOfPilesX[i] * msbDoc.m_intMultiSpanNumOfPilesY[i];
                        }
                        else
                        {
                            nPiles = msbDoc.m_intNumberOfColumns;
                            if (msbDoc.m_intUniformColumnLayout != 0)
                            {
                                // When the uniform layout flag is non-zero, the count comes from
                                // the column sections of this bent; bents start at i = 1, hence i
                                // - 1.
                                nPiles = msbDoc.m_lstBentSections[i - 1].lstColumnSections.Count;
                            }
                        }
                    }

                    for (int pile = 0; pile < nPiles; pile++)
                    {
                        for (int j = 0; j < q; j++)
                        {
                            AddRow(strBent, string.Format("{0:d}", pile + 1), string.Format("{0:g}", zArr[j]), lstInput, lstFunctionNames);
                        }
                    }
                }
            }
        }

        private void AddRow(string strBent, string strColumn, string strDepth, List<SOILSPRINGTIMEHISTORYINPUT> lstInput, List<string> lstFunctionNames)
        {
            // Rows match saved entries by position: the k-th row added takes the k-th saved name,
            // and any later row takes the first function.
            int k = layoutDefinitionData.Count;
            layoutDefinitionData.Add(new SoilSpringTimeHistoryInputLayoutDefinitionData
            {
                BentNo = strBent,
                ColumnNo = strColumn,
                Depth = strDepth,
                FunctionName = k < lstInput.Count ? lstInput[k].m_strName : lstFunctionNames[0]
            });
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            int iType = soilSpringTimeHistoryInputLayout.m_intSoilSpringTimeHistoryInputLayoutType;
            List<SOILSPRINGTIMEHISTORYINPUTLAYOUT> lstLayout = soilSpringTimeHistoryInputLayout.m_lstSoilSpringTimeHistoryInputLayout;
            // Pads the list with empty entries so that index iType exists before it is cleared and
            // refilled.
            while (lstLayout.Count <= iType)
            {
                lstLayout.Add(new SOILSPRINGTIMEHISTORYINPUTLAYOUT());
            }

            lstLayout[iType].lstSoilSpringTimeHistoryInput.Clear();
            for (int i = 0; i < layoutDefinitionData.Count; i++)
            {
                lstLayout[iType].lstSoilSpringTimeHistoryInput.Add(new SOILSPRINGTIMEHISTORYINPUT
                {
                    m_strName = layoutDefinitionData[i].FunctionName
                });
            }

            this.DialogResult = true;
            this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Closes without touching the layout, so edits made in the grid are dropped.
            this.Close();
        }
    }

    /// <summary>
    /// One grid row; the three labels are display text, and only FunctionName is written back.
    /// </summary>
    public class SoilSpringTimeHistoryInputLayoutDefinitionData
    {
        public string BentNo { get; set; }
        public string ColumnNo { get; set; }
        public string Depth { get; set; }
        public string FunctionName { get; set; }
    }
}
