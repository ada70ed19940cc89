/*
 * A modal dialog that edits one integer document setting, the pile analysis step count, through a
 * text box and a PileAnalysisOptionsData object set as DataContext. The caller must assign msbDoc
 * before the window loads, because Window_Loaded reads it. Window_Loaded copies the step count
 * into the data object's YoungsModulus string. OK accepts only when that string is non-null and
 * txtYoungsModulus parses as an Int32. It then writes the value back to msbDoc and closes with
 * DialogResult true. Otherwise it shows a warning and leaves the dialog open.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Xceed.Wpf.Toolkit;

namespace DormeRex
{
    public partial class PileAnalysisOptions : Window
    {
        public PileAnalysisOptionsData pileAnalysisOptionsData;
        public double m_dbColumnE;
        public double m_dbColumnG;
        public double m_dbColumnRou;
        public DormeRexDoc msbDoc;

        /// <summary>
        /// All three defaults are set here, but Window_Loaded replaces YoungsModulus with the
        /// document's step count, so only ShearModulus and UnitWeight keep these values.
        /// </summary>
        public PileAnalysisOptions()
        {
            InitializeComponent();
            this.pileAnalysisOptionsData = new PileAnalysisOptionsData();
            pileAnalysisOptionsData.YoungsModulus = "4061";
            pileAnalysisOptionsData.ShearModulus = "1668";
            pileAnalysisOptionsData.UnitWeight = "150";
            this.DataContext = this.pileAnalysisOptionsData;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Both checks must pass. For example, "12.5" is a non-null string, so Valid is true,
            // but it fails the Int32 parse and brings up the warning.
            if (this.pileAnalysisOptionsData.Valid && CheckValid())
            {
                UItoData();
                this.DialogResult = true;
                this.Close();
            }
            else
            {
                System.Windows.MessageBox.Show("Invalid input! Please correct your input and try again.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Any exception from the parse counts as invalid. An empty string throws a format error,
        /// and a value beyond the Int32 range, such as "3000000000", throws an overflow error.
        /// </summary>
        private bool CheckValid()
        {
            try { Convert.ToInt32(txtYoungsModulus.Text); }
            catch (Exception) { return false; }
            return true;
        }

        private void UItoData()
        {
            // The text box is parsed again here and not read from the bound data. This parse
            // cannot throw, because CheckValid has just parsed the same text.
            msbDoc.m_intPileAnalysisNumSteps =Convert.ToInt32(txtYoungsModulus.Text);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            pileAnalysisOptionsData.YoungsModulus = msbDoc.m_intPileAnalysisNumSteps.ToString();
        }
    }

    public class PileAnalysisOptionsData : System.ComponentModel.INotifyPropertyChanged
    {
        private string m_strYoungsModulus;
        private string m_strShearModulus;
        private string m_strUnitWeight;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public string YoungsModulus
        {
            get { return m_strYoungsModulus; }
            set { m_strYoungsModulus = value; OnPropertyChanged("YoungsModulus"); }
        }

        public string ShearModulus
        {
            get { return m_strShearModulus; }
            set { m_strShearModulus = value; OnPropertyChanged("ShearModulus"); }
        }

        public string UnitWeight
        {
            get { return m_strUnitWeight; }
            set { m_strUnitWeight = value; OnPropertyChanged("UnitWeight"); }
        }

        /// <summary>
        /// This is only a null check, so an empty string counts as valid here and is rejected later
        /// by CheckValid.
        /// </summary>
        public bool Valid
        {
            get { return (m_strYoungsModulus != null); }
        }

        private void OnPropertyChanged(string propertyName)
        {
            // The handler is copied to a local first, so a subscriber removed between the null
            // test and the call cannot cause a null invocation.
            System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
