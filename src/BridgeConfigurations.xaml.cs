/*
 * Edits the column layout of a DormeRexDoc's bents through a dialog that works on two collections
 * of text rows. Window_Loaded fills one row per bent for the uniform layout and one row per column
 * of each bent for the individual layout. ShowControls switches the grid between these two
 * collections according to the chosen radio button. The add and delete buttons change the
 * individual rows and renumber the columns within the affected bent. btnOK_Click checks the input
 * with CheckValid, then calls UItoData to copy the values into the document and marks the document
 * as modified.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;

namespace DormeRex
{
    /// <summary>
    /// Interaction logic for BridgeConfigurations.xaml: the column layout of the bents and the column top connection (edited by ColumnConnection).
    /// Uniform layout: number, spacing and section of the columns, and one height per bent (m_dbMultiSpanColumnHeights);
    /// individual layout: height, offset and section of each column of each bent (m_lstBentSections).
    /// </summary>
    public partial class BridgeConfigurations : Window
    {
        /// <summary>
        /// Must be set by the caller before the window loads, because Window_Loaded reads all of
        /// its starting values from it.
        /// </summary>
        public DormeRexDoc msbDoc;
        public DormeRexMainWindow dormerex;
        /// <summary>
        /// Copied from the document at load and written back in UItoData; the ColumnConnection
        /// dialog is given this window as bridgeConfigurations.
        /// </summary>
        public int m_intColumnTopConnection;

        /// <summary>
        /// Uniform-layout rows: one per bent, with Column "All" and no ColumnSection, which is what
        /// makes Valid check only the height.
        /// </summary>
        private ObservableCollection<BridgeConfigurationsData> m_lstBentHeights;
        /// <summary>
        /// Individual-layout rows for all bents in one list, told apart by BentIndex.
        /// </summary>
        private ObservableCollection<BridgeConfigurationsData> m_lstColumns;

        public BridgeConfigurations()
        {
            InitializeComponent();

            m_lstBentHeights = new ObservableCollection<BridgeConfigurationsData>();
            m_lstColumns = new ObservableCollection<BridgeConfigurationsData>();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            int i, j;

            // A locked model can still be shown, but OK is disabled, so nothing can be written
            // back from here.
            btnOK.IsEnabled = !msbDoc.m_blModelLocked;

            // The uniform combo box and the grid's section column share one list of section names.
            List<string> strSectionNames = msbDoc.m_lstSections.Select(s => s.m_strName).ToList();
            cboColumnSection.ItemsSource = strSectionNames;
            colSection.ItemsSource = strSectionNames;

            m_intColumnTopConnection = msbDoc.m_intColumnTopConnection;
            txtNumberOfColumns.Text = msbDoc.m_intNumberOfColumns.ToString();
            txtColumnSpacing.Text = msbDoc.m_dbColumnSpacing.ToString();
            cboColumnSection.SelectedItem = msbDoc.m_strUniformColumnSectionName;

            // One bent per interior support, so 4 spans give 3 rows with BentIndex 0 to 2, shown
            // as Bent 2 to Bent 4; m_dbMultiSpanColumnHeights needs at least spans − 1 entries.
            for (i = 0; i < msbDoc.m_intNumberOfSpans - 1; i++)
            {
                m_lstBentHeights.Add(new BridgeConfigurationsData() { BentIndex = i, Column = "All", Height = msbDoc.m_dbMultiSpanColumnHeights[i].ToString() });
            }

            for (i = 0; i < msbDoc.m_lstBentSections.Count; i++)
            {
                for (j = 0; j < msbDoc.m_lstBentSections[i].lstColumnSections.Count; j++)
                {
                    COLUMNSECTIONS column = msbDoc.m_lstBentSections[i].lstColumnSections[j];
                    // Keeps a reference to the document's COLUMNSECTIONS object, so UItoData
                    // updates that same object and its fields not edited here are kept.
                    m_lstColumns.Add(new BridgeConfigurationsData()
                    {
                        BentIndex = i, Column = (j + 1).ToString(), Height = column.ColumnHeight.ToString(), Offset = column.ColumnOffset.ToString(),
                        Section = column.ColumnSection, ColumnSection = column
                    });
                }
            }

            // 0 means uniform; any other value shows the individual layout.
            if (msbDoc.m_intUniformColumnLayout == 0)
                rbtUniform.IsChecked = true;
            else
                rbtIndividual.IsChecked = true;
            ShowControls();
        }

        private void ShowControls()
        {
            pnlUniform.IsEnabled = (rbtUniform.IsChecked == true);
            pnlIndividual.IsEnabled = (rbtIndividual.IsChecked == true);
            // Uniform rows have only a height, so the offset and section columns are hidden for
            // them.
            colOffset.Visibility = colSection.Visibility = (rbtIndividual.IsChecked == true) ? Visibility.Visible : Visibility.Collapsed;
            // Swapping ItemsSource leaves the other collection's edits in place, so switching
            // layouts loses no input.
            dgColumns.ItemsSource = (rbtUniform.IsChecked == true) ? m_lstBentHeights : m_lstColumns;
        }

        private void rbtLayout_Click(object sender, RoutedEventArgs e)
        {
            ShowControls();
        }

        private void btnColumnConnection_Click(object sender, RoutedEventArgs e)
        {
            new ColumnConnection { msbDoc = msbDoc, bridgeConfigurations = this, Owner = this }.ShowDialog();
        }

        private void Renumber(int intBentIndex)
        {
            int j = 0;
            // Numbers the bent's rows 1, 2, 3… in list order, so a column inserted after column 1
            // becomes 2 and the later ones move up by one.
            foreach (BridgeConfigurationsData row in m_lstColumns.Where(r => r.BentIndex == intBentIndex))
                row.Column = (++j).ToString();
        }

        private void btnAddColumn_Click(object sender, RoutedEventArgs e)
        {
            BridgeConfigurationsData selected = dgColumns.SelectedItem as BridgeConfigurationsData;
            if (selected == null)
            {
                MessageBox.Show("Please choose a column of the bent.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            COLUMNSECTIONS s = selected.ColumnSection;
            // The new row goes right after the selected one and gets its own COLUMNSECTIONS,
            // copying connection, shaft, foundation, base offset and rigid link height so the two
            // columns never share an object; height, offset and section are copied as text and
            // reach the object in UItoData.
            m_lstColumns.Insert(m_lstColumns.IndexOf(selected) + 1, new BridgeConfigurationsData()
            {
                BentIndex = selected.BentIndex, Height = selected.Height, Offset = selected.Offset, Section = selected.Section,
                ColumnSection = new COLUMNSECTIONS()
                {
                    ColumnConnection = s.ColumnConnection, ShaftHeight = s.ShaftHeight, ShaftSection = s.ShaftSection,
                    FoundationMatrix = s.FoundationMatrix, BaseOffset = s.BaseOffset, ColumnTopRigidLinkHeight = s.ColumnTopRigidLinkHeight
                }
            });
            Renumber(selected.BentIndex);
        }

        private void btnDeleteColumn_Click(object sender, RoutedEventArgs e)
        {
            BridgeConfigurationsData selected = dgColumns.SelectedItem as BridgeConfigurationsData;
            if (selected == null)
                return;

            // Counts the rows of the selected row's bent; the last column of a bent is kept.
            if (m_lstColumns.Count(r => r.BentIndex == selected.BentIndex) <= 1)
            {
                MessageBox.Show("Cannot remove! A bent needs at least one column.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            m_lstColumns.Remove(selected);
            Renumber(selected.BentIndex);
        }

        private bool CheckValid()
        {
            int n;
            double db;
            // The uniform fields are checked whichever layout is chosen; spacing is only parsed,
            // and its sign is not checked.
            if (!int.TryParse(txtNumberOfColumns.Text, out n) || n < 1 || !double.TryParse(txtColumnSpacing.Text, out db) || cboColumnSection.SelectedItem == null)
                return false;

            // Bent heights are always checked, but the Where predicate ignores the row and passes
            // column rows only while the individual layout is chosen.
            foreach (BridgeConfigurationsData row in m_lstBentHeights.Concat(m_lstColumns.Where(r => rbtIndividual.IsChecked == true)))
            {
                if (!row.Valid)
                    return false;
            }
            return true;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            if (!CheckValid())
            {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            UItoData();
            msbDoc.ColumnSectionUsingCheck();
            msbDoc.m_blIsModified = true;

            DialogResult = true;
            Close();
        }

        private void UItoData()
        {
            msbDoc.m_intUniformColumnLayout = (rbtUniform.IsChecked == true) ? 0 : 1;
            msbDoc.m_intColumnTopConnection = m_intColumnTopConnection;
            msbDoc.m_intNumberOfColumns = Convert.ToInt32(txtNumberOfColumns.Text);
            msbDoc.m_dbColumnSpacing = Convert.ToDouble(txtColumnSpacing.Text);
            msbDoc.m_strUniformColumnSectionName = (string)cboColumnSection.SelectedItem;

            foreach (BridgeConfigurationsData row in m_lstBentHeights)
            {
                // BentIndex maps each row back to its slot in the height array.
                msbDoc.m_dbMultiSpanColumnHeights[row.BentIndex] = Convert.ToDouble(row.Height);
            }

            // the individual layout is kept as it was while the uniform one is chosen
            for (int i = 0; i < msbDoc.m_lstBentSections.Count && rbtIndividual.IsChecked == true; i++)
            {
                // Clearing and refilling in grid order applies added and deleted columns along
                // with their new order.
                msbDoc.m_lstBentSections[i].lstColumnSections.Clear();
                foreach (BridgeConfigurationsData row in m_lstColumns.Where(r => r.BentIndex == i))
                {
                    row.ColumnSection.ColumnHeight = Convert.ToDouble(row.Height);
                    row.ColumnSection.ColumnOffset = Convert.ToDouble(row.Offset);
                    row.ColumnSection.ColumnSection = row.Section;
                    msbDoc.m_lstBentSections[i].lstColumnSections.Add(row.ColumnSection);
                }
            }
        }
    }

    /// <summary>
    /// A row of BridgeConfigurations' grid: one bent (uniform layout) or one column of a bent (individual layout).
    /// </summary>
    public class BridgeConfigurationsData : INotifyPropertyChanged
    {
        /// <summary>
        /// Values are held as text so that unparsable input can stay in the grid until CheckValid
        /// rejects it.
        /// </summary>
        private string m_strColumn;
        private string m_strHeight;
        private string m_strOffset;
        private string m_strSection;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 0-based index into both m_dbMultiSpanColumnHeights and m_lstBentSections.
        /// </summary>
        public int BentIndex { get; set; }
        public COLUMNSECTIONS ColumnSection { get; set; }

        public string Bent
        {
            // Offset by 2 so that BentIndex 0 reads "Bent 2", matching the bents being interior
            // supports.
            get { return string.Format("Bent {0:d}", BentIndex + 2); }
        }

        public string Column
        {
            get { return m_strColumn; }
            set { m_strColumn = value; OnPropertyChanged("Column"); }
        }

        public string Height
        {
            get { return m_strHeight; }
            set { m_strHeight = value; OnPropertyChanged("Height"); }
        }

        public string Offset
        {
            get { return m_strOffset; }
            set { m_strOffset = value; OnPropertyChanged("Offset"); }
        }

        public string Section
        {
            get { return m_strSection; }
            set { m_strSection = value; OnPropertyChanged("Section"); }
        }

        // a bent row has only a height; a column row also has an offset and a section
        public bool Valid
        {
            get
            {
                double db;
                // A bent row (ColumnSection null) needs only a parsable height; a column row also
                // needs a parsable offset and a section, so a column with Offset "" is invalid.
                return double.TryParse(m_strHeight, out db) && (ColumnSection == null || (double.TryParse(m_strOffset, out db) && m_strSection != null));
            }
        }

        private void OnPropertyChanged(string propertyName)
        {
            // Copying the handler to a local means that an unsubscribe between the check and the
            // call cannot leave it null.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
