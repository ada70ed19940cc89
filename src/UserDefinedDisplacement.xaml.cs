/*
 * A WPF dialog that edits a list of displacement factors kept as newline-separated text on a
 * parent layout object. On load it parses that text into one number per line with
 * msbDoc.ConvertStringToNumbers and fills an observable collection, which the grid reaches through
 * DataContext. OK joins the rows back into text, writes it to the layout and closes. Edit All
 * sends the same text to an EditAll dialog and rebuilds the rows from what comes back.
 * soilSpringTimeHistoryInputLayout and msbDoc must both be set before the window loads.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using System.Collections.ObjectModel;

namespace DormeRex
{
    /// <summary>
    /// UserDefinedDisplacement.xaml 的交互逻辑
    /// </summary>
    public partial class UserDefinedDisplacement : Window
    {
        /// <summary>
        /// Shared with the caller: Window_Loaded reads its m_strUserDefinedDisplacement and
        /// btnOK_Click writes the edited text back to it.
        /// </summary>
        public SoilSpringTimeHistoryInputLayout soilSpringTimeHistoryInputLayout;
        public string m_strUserDefinedDisplacement;
        public DormeRexDoc msbDoc;

        public UserDefinedDisplacement()
        {
            InitializeComponent();
            DataContext = this;                 //  For Grid to show all elements

            // The property raises no change notification, so the collection is only cleared and
            // refilled later, never replaced, which keeps the grid bound to the same instance.
            userDefinedDisplacementData = new ObservableCollection<UserDefinedDisplacementData>();

            // Default data:
            m_strUserDefinedDisplacement = "1\r\n2\r\n2.5";
        }

        public ObservableCollection<UserDefinedDisplacementData> userDefinedDisplacementData { get; set; }

        private void Window_Loaded(object sender, RoutedEventArgs e){
            
            // When the model is locked the rows can still be edited, but the result can never be
            // saved.
            btnOK.IsEnabled = !msbDoc.m_blModelLocked;

            m_strUserDefinedDisplacement = soilSpringTimeHistoryInputLayout.m_strUserDefinedDisplacement;

            int intDisplacementNumber = 0;
            double[] arrDisplacement = new double[1];
            // The return value is ignored here, unlike in Edit All, so only the returned count
            // decides how many rows are added.
            msbDoc.ConvertStringToNumbers(m_strUserDefinedDisplacement, 1, ref intDisplacementNumber, ref arrDisplacement);

            for (int intIndex = 0; intIndex < intDisplacementNumber; intIndex++)
            {

                // "{0:g}" drops trailing zeros, so 1.0 shows as "1" and 2.5 as "2.5".
                userDefinedDisplacementData.Add(new UserDefinedDisplacementData()
                {
                    No = String.Format("{0:d}", intIndex + 1),
                    DisplacementFactor = String.Format("{0:g}", arrDisplacement[intIndex])
                });
            }

        }

        private void btnOK_Click(object sender, RoutedEventArgs e){

            // Rows are checked only for a non-null factor; their text is not parsed as a number
            // here.
            if (!CheckValid()){
                MessageBox.Show("Invalid input! Please correct your input and try again.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            int intIndex;
            string strDisplacement = "";
            // Rows "1", "2" and "2.5" become "1\r\n2\r\n2.5", with no trailing line break; an
            // empty grid gives "".
            for (intIndex = 0; intIndex < userDefinedDisplacementData.Count; intIndex++) {
                if (intIndex == 0) { 
                    strDisplacement = String.Format("{0}", userDefinedDisplacementData[intIndex].DisplacementFactor);
                } else {
                    strDisplacement = String.Format("{0}\r\n{1}", strDisplacement, userDefinedDisplacementData[intIndex].DisplacementFactor);
                }
            }
            m_strUserDefinedDisplacement = strDisplacement;
            // This write-back is the only way the edit reaches the caller.
            soilSpringTimeHistoryInputLayout.m_strUserDefinedDisplacement = m_strUserDefinedDisplacement;

            Close();

        }

        private bool CheckValid(){
            for (int intDataIndex = 0; intDataIndex < userDefinedDisplacementData.Count; intDataIndex++){
                if (!userDefinedDisplacementData[intDataIndex].Valid){
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Does nothing itself, so the layout's string is left as it was.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e){
        }

        private void btnEditAll_Click(object sender, RoutedEventArgs e){

            // Any null factor is rejected before export, so the exported text never holds a null
            // row.
            if (!CheckValid()){
                MessageBox.Show("Invalid input! Please correct your input first.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            // Set all column to string:

            int intRows = userDefinedDisplacementData.Count;
            EditAll ui = new EditAll();
            ui.msbDoc = msbDoc;
            ui.Owner = this;
            int intRow;
            string strRow = "";
            string strData = "";
            int intNumberCols = 1;


            // Builds the same newline-joined text that OK produces, one factor per line.
            for (intRow = 0; intRow < intRows; intRow++)
            {
                strRow = "";
                strRow += userDefinedDisplacementData[intRow].DisplacementFactor;
                strData += strRow;
                if (intRow < intRows - 1) { strData += "\r\n"; }
            }

            ui.m_strTitle = "Edit";
            ui.m_strGroupBoxHeader = "Displacement Data";
            ui.m_strNumberInfo = "Please enter " + intNumberCols + " number (Displacement Factor) for each line below:";
            ui.m_strData = strData;
            ui.m_intNumberOfCols = intNumberCols;

            // Display window:

            ui.Owner = this;
            // ShowDialog returns a nullable bool, and .Value reads it as accepted or not.
            bool blShow = ui.ShowDialog().Value;

            // Update displacement data:

            int intNumberOfSoilSpringDisplacement = 0;
            double[] arrSoilSpringDisplacement = new double[1];
            if (blShow)
            {
                strData = ui.m_strData;
                // If the edited text does not parse, the method returns and the current rows are
                // kept.
                if (!msbDoc.ConvertStringToNumbers(strData, intNumberCols, ref intNumberOfSoilSpringDisplacement, ref arrSoilSpringDisplacement))
                {
                    return;
                }
                // The rows are rebuilt from the parsed numbers, so they are renumbered from 1.
                userDefinedDisplacementData.Clear();
                for (intRow = 0; intRow < intNumberOfSoilSpringDisplacement; intRow++)
                {
                    userDefinedDisplacementData.Add(new UserDefinedDisplacementData()
                    {
                        No = String.Format("{0:d}", intRow + 1),
                        DisplacementFactor = String.Format("{0:g}", arrSoilSpringDisplacement[intRow])
                    });
                }

            }

        }



    }

    /// <summary>
    /// One grid row; both values are strings so the grid can hold the text as typed.
    /// </summary>
    public class UserDefinedDisplacementData : System.ComponentModel.INotifyPropertyChanged
    {
        private string m_strNo;
        private string m_strDisplacementFactor;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public string No
        {
            get { return m_strNo; }
            set { m_strNo = value; OnPropertyChanged("No"); }
        }

        public string DisplacementFactor
        {
            get { return m_strDisplacementFactor; }
            set { m_strDisplacementFactor = value; OnPropertyChanged("DisplacementFactor"); }
        }

        public bool Valid
        {
            // Only a null factor is invalid; empty or non-numeric text still passes.
            get { return (m_strDisplacementFactor != null); }
        }

        private void OnPropertyChanged(string propertyName)
        {
            // The handler is copied first, so an unsubscribe between the null check and the call
            // cannot cause a null call.
            System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
