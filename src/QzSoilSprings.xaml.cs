/*
 * A WPF dialog that edits Q-z soil spring pairs (displacement and force), one row per support of a
 * bridge foundation. On load it copies the foundation's spring list into a bound collection of
 * string rows, labelling the first and last rows as abutments and the rest as bents, and sets the
 * column units. OK checks that every row parses as a number, writes the values back by index and
 * closes the window. Edit All sends the rows to a text editor dialog as lines and rebuilds them
 * from the returned text. bridgeFoundation and msbDoc must be set before the window loads, because
 * Window_Loaded dereferences both.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using System.Collections.ObjectModel;

namespace DormeRex
{
    /// <summary>
    /// QzSoilSprings.xaml 的交互逻辑
    /// </summary>
    public partial class QzSoilSprings : Window
    {
        /// <summary>
        /// Both the source of the spring values shown and the target they are written back to on
        /// OK.
        /// </summary>
        public BridgeFoundation bridgeFoundation;
        public DormeRexDoc msbDoc;
        /// <summary>
        /// Only handed on to the EditAll dialog.
        /// </summary>
        public DormeRexMainWindow dormerex;

        public QzSoilSprings()
        {
            InitializeComponent();
            DataContext = this;                 //  For Grid to show all elements

            // The collection is created here, before Loaded runs, so the grid binding has a
            // collection to attach to from the start.
            springData = new ObservableCollection<QzSoilSpringsData>();
        }

        /// <summary>
        /// Values are held as strings so that any typed text is accepted and only checked later
        /// through Valid.
        /// </summary>
        public ObservableCollection<QzSoilSpringsData> springData { get; set; }

        private void Window_Loaded(object sender, RoutedEventArgs e){
            
            // While the model is locked, OK is disabled, so grid edits and Edit All results are
            // never written back.
            btnOK.IsEnabled = !msbDoc.m_blModelLocked;

            springData.Clear();
            string strBentGroup;
            for (int intIndex = 0; intIndex < bridgeFoundation.m_lstQzSoilSprings.Count; intIndex++)
            {
                strBentGroup = "Bent";
                // With 4 springs the rows read "Abutment 1", "Bent 2", "Bent 3", "Abutment 4";
                // with a single spring, index 0 matches both tests and gives "Abutment 1".
                if (intIndex == 0 || intIndex == bridgeFoundation.m_lstQzSoilSprings.Count - 1)
                {
                    strBentGroup = "Abutment";
                }
                springData.Add(new QzSoilSpringsData(){
                    BentNo = String.Format("{0} {1:d}", strBentGroup, intIndex + 1),
                    Displacement = String.Format("{0:g}", bridgeFoundation.m_lstQzSoilSprings[intIndex].Displacement),
                    Force = String.Format("{0:g}", bridgeFoundation.m_lstQzSoilSprings[intIndex].Force)});
            }

            string strLength = "";
            string strForce = "";
            // Unit code 0 gives metric labels and 1 gives US labels; any other value leaves the
            // headers with no unit suffix.
            if (msbDoc.m_intUnit == 0)
            {
                strLength = "[m]";
                strForce = "[kN]";
            }
            else if (msbDoc.m_intUnit == 1)
            {
                strLength = "[in]";
                strForce = "[kips]";
            }

            dgSteelJackets.Columns[1].Header = "Displacement " + strLength;
            dgSteelJackets.Columns[2].Header = "Force " + strForce;

        }

        private void btnOK_Click(object sender, RoutedEventArgs e){

            if (!CheckValid()){
                MessageBox.Show("Invalid input! Please correct your input and try again.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            // Row i is written to spring i, so the order of the rows must match the spring list.
            for (int intIndex = 0; intIndex < bridgeFoundation.m_lstQzSoilSprings.Count; intIndex++){
                bridgeFoundation.m_lstQzSoilSprings[intIndex].Displacement = Convert.ToDouble(springData[intIndex].Displacement);
                bridgeFoundation.m_lstQzSoilSprings[intIndex].Force = Convert.ToDouble(springData[intIndex].Force);
            }

            Close();

        }

        /// <summary>
        /// Stops at the first bad row; an empty collection counts as valid.
        /// </summary>
        private bool CheckValid(){
            for (int intDataIndex = 0; intDataIndex < springData.Count; intDataIndex++){
                if (!springData[intDataIndex].Valid){
                    return false;
                }
            }
            return true;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e){
        }

        private void btnEditAll_Click(object sender, RoutedEventArgs e){

            // Validation runs first so that the text passed to the editor holds only numbers.
            if (!CheckValid()){
                MessageBox.Show("Invalid input! Please correct your input first.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            // Set all 2 columns to string:
            int intRows = springData.Count;
            EditAll ui = new EditAll();
            ui.msbDoc = msbDoc;
            ui.dormerex = dormerex;
            ui.Owner = this;

            int intRow;
            string strRow = "";
            string strData = "";
            int intNumberCols = 2;


            // Rows ("0.01","50") and ("0.02","80") become "0.01 50\r\n0.02 80", with no newline
            // after the last line.
            for (intRow = 0; intRow < intRows; intRow++)
            {
                strRow = "";
                strRow += springData[intRow].Displacement;
                strRow += " ";
                strRow += springData[intRow].Force;
                strData += strRow;
                if (intRow < intRows - 1) { strData += "\r\n"; }
            }

            ui.m_strTitle = "Edit";
            ui.m_strGroupBoxHeader = "Q-z Soil Spring Data";
            ui.m_strNumberInfo = "Please enter " + intNumberCols + " numbers (Displacement and Force) for each line below:";
            ui.m_strData = strData;
            ui.m_intNumberOfCols = intNumberCols;

            // Display window:

            ui.Owner = this;
            // ShowDialog blocks until the editor closes; a result of true means the edited text
            // should be applied.
            bool blShow = ui.ShowDialog().Value;

            // Update soil spring data:

            int intNumberOfSpring = 0;
            double[] arrSpring = new double[1];
            if (blShow)
            {
                strData = ui.m_strData;
                // If the text does not convert, the method returns and the existing rows are left
                // unchanged.
                if (!msbDoc.ConvertStringToNumbers(strData, intNumberCols, ref intNumberOfSpring, ref arrSpring)){
                    return;
                }
                springData.Clear();
                // Exactly spans + 1 rows are rebuilt; parsed lines beyond that count are ignored.
                for (int intIndex = 0; intIndex < msbDoc.m_intNumberOfSpans + 1; intIndex++)
                {
                    string strBentGroup = "Bent";
                    // The last abutment is found from the spring list count, not from the spans +
                    // 1 loop bound.
                    if (intIndex == 0 || intIndex == bridgeFoundation.m_lstQzSoilSprings.Count - 1)
                    {
                        strBentGroup = "Abutment";
                    }
                    // arrSpring is flat with two values per line, so row 2 reads arrSpring[4] and
                    // arrSpring[5].
                    if (intIndex < intNumberOfSpring)
                    {
                        springData.Add(new QzSoilSpringsData()
                        {
                            BentNo = String.Format("{0} {1:d}", strBentGroup, intIndex + 1),
                            Displacement = String.Format("{0:g}", arrSpring[intIndex * intNumberCols]),
                            Force = String.Format("{0:g}", arrSpring[intIndex * intNumberCols + 1])
                        });
                    }
                    else
                    {
                        // Rows with no parsed line get a displacement and force of 0.
                        springData.Add(new QzSoilSpringsData()
                        {
                            BentNo = String.Format("{0} {1:d}", strBentGroup, intIndex + 1),
                            Displacement = String.Format("{0:g}", 0),
                            Force = String.Format("{0:g}", 0)
                        });
                    }
                }

            }

        }



    }

    /// <summary>
    /// One grid row; each setter raises PropertyChanged so the grid shows values set from code.
    /// </summary>
    public class QzSoilSpringsData : System.ComponentModel.INotifyPropertyChanged
    {
        private string m_strBentNo;
        private string m_strDisplacement;
        private string m_strForce;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public string BentNo
        {
            get { return m_strBentNo; }
            set { m_strBentNo = value; OnPropertyChanged("BentNo"); }
        }

        public string Displacement
        {
            get { return m_strDisplacement; }
            set { m_strDisplacement = value; OnPropertyChanged("Displacement"); }
        }

        public string Force
        {
            get { return m_strForce; }
            set { m_strForce = value; OnPropertyChanged("Force"); }
        }

        /// <summary>
        /// True only when both strings are non-null and parse as doubles; BentNo is not checked.
        /// </summary>
        public bool Valid
        {
            get { double dblValue; return ((m_strDisplacement != null) && (m_strForce != null) && double.TryParse(m_strDisplacement, out dblValue) && double.TryParse(m_strForce, out dblValue)); }
        }

        private void OnPropertyChanged(string propertyName)
        {
            // Copying the handler first means a subscriber removed between the null check and the
            // call cannot cause a null invocation.
            System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
