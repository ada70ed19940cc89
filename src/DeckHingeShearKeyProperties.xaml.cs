/*
 * Defines a WPF dialog that edits three displacement-force points for one entry of the deckHinges
 * shear key array, selected by m_id. The constructor fills the bound
 * DeckHingeShearkeyPropertiesData with placeholder values. Window_Loaded then replaces them with
 * the stored numbers and sets the unit labels. Pressing OK runs two checks: Valid, which rejects
 * null strings, and CheckValid, which parses the text boxes. Only if both pass does UItoData
 * convert the six strings back to doubles and write them into the array. Cancel closes without
 * writing. The caller must set deckHinges, msbDoc and m_id before the window loads.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace DormeRex
{
    public partial class DeckHingeShearkeyProperties : Window
    {
        /// <summary>
        /// Bound as the DataContext, so its six string properties are what the text boxes show and
        /// edit.
        /// </summary>
        public DeckHingeShearkeyPropertiesData deckHingeShearkeyPropertiesData;

        /// <summary>
        /// The defaults set here are visible only until Window_Loaded overwrites them from the
        /// stored array.
        /// </summary>
        public DeckHingeShearkeyProperties()
        {
            InitializeComponent();
            m_id = 0;

            deckHingeShearkeyPropertiesData = new DeckHingeShearkeyPropertiesData();

            deckHingeShearkeyPropertiesData.Displacement1 = "0.1";
            deckHingeShearkeyPropertiesData.Force1 = "200";
            deckHingeShearkeyPropertiesData.Displacement2 = "0.1";
            deckHingeShearkeyPropertiesData.Force2 = "200";
            deckHingeShearkeyPropertiesData.Displacement3 = "0.1";
            deckHingeShearkeyPropertiesData.Force3 = "200";

            this.DataContext = this.deckHingeShearkeyPropertiesData;
        }

        /// <summary>
        /// Window_Loaded and UItoData dereference deckHinges and msbDoc without null checks, so
        /// both must be assigned before the window is shown.
        /// </summary>
        public DeckHinges deckHinges;
        /// <summary>
        /// First index into the shear key array; the dialog reads and writes only this entry.
        /// </summary>
        public int m_id;
        public DormeRexDoc msbDoc;

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Both checks are needed: Valid only rejects null strings, while CheckValid rejects
            // text that does not parse as a number.
            if ((false == deckHingeShearkeyPropertiesData.Valid) || (!CheckValid()))
            {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            
            // Nothing is written to the array on invalid input or on Cancel, so the stored values
            // stay unchanged.
            UItoData();
            Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private bool CheckValid()
        {
            double kk;

            try
            {
                kk = Convert.ToDouble(txtDisplacement1.Text);
            }
            catch (Exception)
            {
                return false;
            }
            try
            {
                kk = Convert.ToDouble(txtDisplacement2.Text);
            }
            catch (Exception)
            {
                return false;
            }
            try
            {
                kk = Convert.ToDouble(txtDisplacement3.Text);
            }
            catch (Exception)
            {
                return false;
            }
            try
            {
                kk = Convert.ToDouble(txtForce1.Text);
            }
            catch (Exception)
            {
                return false;
            }
            try
            {
                kk = Convert.ToDouble(txtForce2.Text);
            }
            catch (Exception)
            {
                return false;
            }
            try
            {
                kk = Convert.ToDouble(txtForce3.Text);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// The second index selects the point (0 to 2) and the third selects the component: 0 is
        /// displacement and 1 is force. For example, Displacement2 = "0.1" is stored at [m_id, 1,
        /// 0] as 0.1.
        /// </summary>
        private void UItoData()
        {
            int kk = m_id;
            deckHinges.m_dbMultiSpanDeckHingeShearkeyProperties[kk, 0, 0] = Convert.ToDouble(this.deckHingeShearkeyPropertiesData.Displacement1);
            deckHinges.m_dbMultiSpanDeckHingeShearkeyProperties[kk, 0, 1] = Convert.ToDouble(this.deckHingeShearkeyPropertiesData.Force1);
            deckHinges.m_dbMultiSpanDeckHingeShearkeyProperties[kk, 1, 0] = Convert.ToDouble(this.deckHingeShearkeyPropertiesData.Displacement2);
            deckHinges.m_dbMultiSpanDeckHingeShearkeyProperties[kk, 1, 1] = Convert.ToDouble(this.deckHingeShearkeyPropertiesData.Force2);
            deckHinges.m_dbMultiSpanDeckHingeShearkeyProperties[kk, 2, 0] = Convert.ToDouble(this.deckHingeShearkeyPropertiesData.Displacement3);
            deckHinges.m_dbMultiSpanDeckHingeShearkeyProperties[kk, 2, 1] = Convert.ToDouble(this.deckHingeShearkeyPropertiesData.Force3);
        }

        /// <summary>
        /// When the model is locked, OK is disabled so edits cannot be saved, though Cancel still
        /// closes the window.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.btnOK.IsEnabled = !this.msbDoc.m_blModelLocked;

            int kk = m_id;

            // Each assignment raises PropertyChanged, so the bound text boxes refresh to the
            // stored values.
            this.deckHingeShearkeyPropertiesData.Displacement1 = deckHinges.m_dbMultiSpanDeckHingeShearkeyProperties[kk, 0, 0].ToString();
            this.deckHingeShearkeyPropertiesData.Force1 = deckHinges.m_dbMultiSpanDeckHingeShearkeyProperties[kk, 0, 1].ToString();
            this.deckHingeShearkeyPropertiesData.Displacement2 = deckHinges.m_dbMultiSpanDeckHingeShearkeyProperties[kk, 1, 0].ToString();
            this.deckHingeShearkeyPropertiesData.Force2 = deckHinges.m_dbMultiSpanDeckHingeShearkeyProperties[kk, 1, 1].ToString();
            this.deckHingeShearkeyPropertiesData.Displacement3 = deckHinges.m_dbMultiSpanDeckHingeShearkeyProperties[kk, 2, 0].ToString();
            this.deckHingeShearkeyPropertiesData.Force3 = deckHinges.m_dbMultiSpanDeckHingeShearkeyProperties[kk, 2, 1].ToString();
            String uDisp = "";
            String uForce = "";
            // A unit value of 0 labels the fields m and kN, and any other value labels them in and
            // kip. Only the labels change; no stored number is converted.
            if (this.msbDoc.m_intUnit == 0)
            {
                uDisp = "[m]";
                uForce = "[kN]";
            }
            else
            {
                uDisp = "[in]";
                uForce = "[kip]";
            }
            this.lblDisplacement.Content = "Displacement " + uDisp;
            this.lblForce.Content = "Force " + uForce;
        }
    }

    /// <summary>
    /// Raises PropertyChanged on every set, so assignments made in code are pushed to the bound
    /// controls.
    /// </summary>
    public class DeckHingeShearkeyPropertiesData : System.ComponentModel.INotifyPropertyChanged
    {
        private string m_strDisplacement1;
        private string m_strForce1;
        private string m_strDisplacement2;
        private string m_strForce2;
        private string m_strDisplacement3;
        private string m_strForce3;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public string Displacement1
        {
            get { return m_strDisplacement1; }
            set { m_strDisplacement1 = value; OnPropertyChanged("Displacement1"); }
        }

        public string Force1
        {
            get { return m_strForce1; }
            set { m_strForce1 = value; OnPropertyChanged("Force1"); }
        }

        public string Displacement2
        {
            get { return m_strDisplacement2; }
            set { m_strDisplacement2 = value; OnPropertyChanged("Displacement2"); }
        }

        public string Force2
        {
            get { return m_strForce2; }
            set { m_strForce2 = value; OnPropertyChanged("Force2"); }
        }

        public string Displacement3
        {
            get { return m_strDisplacement3; }
            set { m_strDisplacement3 = value; OnPropertyChanged("Displacement3"); }
        }

        public string Force3
        {
            get { return m_strForce3; }
            set { m_strForce3 = value; OnPropertyChanged("Force3"); }
        }

        /// <summary>
        /// True only when all six backing strings are non-null; it does not check that they are
        /// numeric.
        /// </summary>
        public bool Valid
        {
            get
            {
                return (m_strDisplacement1 != null)
                    && (m_strForce1 != null)
                    && (m_strDisplacement2 != null)
                    && (m_strForce2 != null)
                    && (m_strDisplacement3 != null)
                    && (m_strForce3 != null);
            }
        }

        private void OnPropertyChanged(string propertyName)
        {
            // The handler is copied to a local first, so an unsubscribe between the null check and
            // the call cannot leave a null delegate to invoke.
            System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
