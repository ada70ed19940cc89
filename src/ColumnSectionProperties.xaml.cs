/*
 * A dialog shows a bridge column's gross section properties and lets the user edit the four
 * cracked-section factors that scale them. The caller must assign bridgeColumnProperties and
 * msbDoc before the window loads. Window_Loaded then copies the gross values and factors into the
 * bound ColumnSectionPropertiesData and picks unit labels from the document's unit setting. While
 * factor strings change, the data object recomputes each cracked value as gross value times
 * factor. OK checks that every field parses as a number and then writes only the four factors
 * back; Cancel closes without writing anything.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace DormeRex
{
    /// <summary>
    /// ColumnSectionProperties.xaml 的交互逻辑
    /// </summary>
    public partial class ColumnSectionProperties : Window
    {
        #region Definitiopn of Data
        /// <summary>
        /// Read for gross values and factors in Window_Loaded and written with the four factors on
        /// OK; a null here makes loading throw.
        /// </summary>
        public BridgeColumnProperties bridgeColumnProperties;
        /// <summary>
        /// Created in the constructor and set as the DataContext, so bindings receive its change
        /// notifications.
        /// </summary>
        public ColumnSectionPropertiesData columnSectionPropertiesData;
        /// <summary>
        /// Supplies the model-lock flag and the unit code read in Window_Loaded; must be non-null
        /// before the window loads.
        /// </summary>
        public DormeRexDoc msbDoc;

        /// <summary>
        /// Gross values copied from bridgeColumnProperties on load; they give the initial cracked
        /// products and the gross text boxes' text.
        /// </summary>
        public double m_dbColumnA;
        public double m_dbColumnIy;
        public double m_dbColumnIz;
        public double m_dbColumnJx;
        /// <summary>
        /// Factors as loaded; OK writes from the text boxes, not from these fields.
        /// </summary>
        public double m_dbColumnCrackedAFactor;
        public double m_dbColumnCrackedIyFactor;
        public double m_dbColumnCrackedIzFactor;
        public double m_dbColumnCrackedJxFactor;
        #endregion

        public ColumnSectionProperties()
        {
            // Placeholder values give the bindings data until Window_Loaded replaces them with the
            // column's own values.
            InitializeComponent();
            columnSectionPropertiesData = new ColumnSectionPropertiesData();
            columnSectionPropertiesData.A = 12.57;
            columnSectionPropertiesData.Iy = 12.57;
            columnSectionPropertiesData.Iz = 12.57;
            columnSectionPropertiesData.Jx = 25.13;
            // Each factor setter runs UpdateCracked; factors still null fail TryParse and are
            // skipped, so only factors already set produce products.
            columnSectionPropertiesData.CrackedAFactor = "1";
            columnSectionPropertiesData.CrackedIyFactor = "1";
            columnSectionPropertiesData.CrackedIzFactor = "1";
            columnSectionPropertiesData.CrackedJxFactor = "1";
            // These run after the factor setters and replace the products just computed (CrackedA
            // "12.57" from 12.57 × 1) with "1" until Window_Loaded recomputes them.
            columnSectionPropertiesData.CrackedA = "1";
            columnSectionPropertiesData.CrackedIy = "1";
            columnSectionPropertiesData.CrackedIz = "1";
            columnSectionPropertiesData.CrackedJx = "1";

            this.DataContext = columnSectionPropertiesData;
        }

        #region Event Handlers
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Valid rejects unset strings and CheckValid rejects text that won't convert to
            // double; if either fails, the dialog stays open and nothing is written.
            if (!columnSectionPropertiesData.Valid || !CheckValid())
            {
                System.Windows.MessageBox.Show("Invalid input! Please correct your input and try again.",
                                                "DormeRex",
                                                MessageBoxButton.OK,
                                                MessageBoxImage.Exclamation);
                return;
            }

            // Runs only after CheckValid has converted the same text boxes, so these conversions
            // get the same results.
            UItoData();
            

            Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Closing here leaves bridgeColumnProperties untouched.
            Close();
        }

        #endregion

        #region Function Members
        /// <summary>
        /// Check valid input for cracked properties
        /// </summary>
        /// <returns>bool</returns>
        private bool CheckValid()
        {
            // Validation
            try
            {
                System.Convert.ToDouble(txtCrackedAFactor.Text);
            }
            catch (System.Exception)
            {
                return false;
            }

            try
            {
                System.Convert.ToDouble(txtCrackedIyFactor.Text);
            }
            catch (System.Exception)
            {
                return false;
            }

            try
            {
                System.Convert.ToDouble(txtCrackedIzFactor.Text);
            }
            catch (System.Exception)
            {
                return false;
            }

            try
            {
                System.Convert.ToDouble(txtCrackedJxFactor.Text);
            }
            catch (System.Exception)
            {
                return false;
            }

            try
            {
                // The four cracked-value boxes are checked as well, even though UItoData never
                // reads them, so unparsable text there also blocks OK.
                System.Convert.ToDouble(txtCrackedA.Text);
            }
            catch (System.Exception)
            {
                return false;
            }

            try
            {
                System.Convert.ToDouble(txtCrackedIy.Text);
            }
            catch (System.Exception)
            {
                return false;
            }

            try
            {
                System.Convert.ToDouble(txtCrackedIz.Text);
            }
            catch (System.Exception)
            {
                return false;
            }

            try
            {
                System.Convert.ToDouble(txtCrackedJx.Text);
            }
            catch (System.Exception)
            {
                return false;
            }

            return true;
        }
        /// <summary>
        /// Update UI data to Column's data
        /// </summary>
        private void UItoData()
        {
            // Only the factors are stored; the gross values and the cracked values shown in the
            // dialog are not written back.
            bridgeColumnProperties.m_dbColumnCrackedAFactor = System.Convert.ToDouble( txtCrackedAFactor.Text );
            bridgeColumnProperties.m_dbColumnCrackedIyFactor = System.Convert.ToDouble( txtCrackedIyFactor.Text );
            bridgeColumnProperties.m_dbColumnCrackedIzFactor = System.Convert.ToDouble( txtCrackedIzFactor.Text );
            bridgeColumnProperties.m_dbColumnCrackedJxFactor = System.Convert.ToDouble( txtCrackedJxFactor.Text );
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Lock document if model is locked
            btnOK.IsEnabled = !msbDoc.m_blModelLocked;

            // The gross values go into the data object before the factors, because each factor
            // setter's UpdateCracked multiplies by whatever gross values are current at that
            // moment.
            m_dbColumnA = bridgeColumnProperties.m_dbColumnA;
            m_dbColumnIy = bridgeColumnProperties.m_dbColumnIy;
            m_dbColumnIz = bridgeColumnProperties.m_dbColumnIz;
            m_dbColumnJx = bridgeColumnProperties.m_dbColumnJx;

            columnSectionPropertiesData.A = m_dbColumnA;
            columnSectionPropertiesData.Iy = m_dbColumnIy;
            columnSectionPropertiesData.Iz = m_dbColumnIz;
            columnSectionPropertiesData.Jx = m_dbColumnJx;

            m_dbColumnCrackedAFactor = bridgeColumnProperties.m_dbColumnCrackedAFactor;
            m_dbColumnCrackedIyFactor = bridgeColumnProperties.m_dbColumnCrackedIyFactor;
            m_dbColumnCrackedIzFactor = bridgeColumnProperties.m_dbColumnCrackedIzFactor;
            m_dbColumnCrackedJxFactor = bridgeColumnProperties.m_dbColumnCrackedJxFactor;

            columnSectionPropertiesData.CrackedAFactor = bridgeColumnProperties.m_dbColumnCrackedAFactor.ToString();
            columnSectionPropertiesData.CrackedIyFactor = bridgeColumnProperties.m_dbColumnCrackedIyFactor.ToString();
            columnSectionPropertiesData.CrackedIzFactor = bridgeColumnProperties.m_dbColumnCrackedIzFactor.ToString();
            columnSectionPropertiesData.CrackedJxFactor = bridgeColumnProperties.m_dbColumnCrackedJxFactor.ToString();

            // Recomputed from the double fields; for example, A = 2.0 and factor 0.5 give "1".
            // This matches the value the factor setters above already produced through
            // UpdateCracked.
            columnSectionPropertiesData.CrackedA = String.Format("{0:g}", Convert.ToDouble(m_dbColumnA * m_dbColumnCrackedAFactor));
            columnSectionPropertiesData.CrackedIy = String.Format("{0:g}", Convert.ToDouble(m_dbColumnIy * m_dbColumnCrackedIyFactor));
            columnSectionPropertiesData.CrackedIz = String.Format("{0:g}", Convert.ToDouble(m_dbColumnIz * m_dbColumnCrackedIzFactor));
            columnSectionPropertiesData.CrackedJx = String.Format("{0:g}", Convert.ToDouble(m_dbColumnJx * m_dbColumnCrackedJxFactor));



            // The gross text boxes are filled directly from the copied fields.
            txtA.Text = m_dbColumnA.ToString();
            txtIy.Text = m_dbColumnIy.ToString();
            txtIz.Text = m_dbColumnIz.ToString();
            txtJx.Text = m_dbColumnJx.ToString();

            string strAUnit = "";
            string strIUnit = "";
            // Unit code 0 selects square and fourth-power metre labels; any other value selects
            // foot labels.
            if (0 == msbDoc.m_intUnit)
            {
                strAUnit = "[m2]";
                strIUnit = "[m4]";
            }
            else
            {
                strAUnit = "[ft2]";
                strIUnit = "[ft4]";
            }
            // Area labels get the squared unit and the three inertia labels get the fourth-power
            // unit, for both gross and cracked rows.
            lblAUnit.Content = strAUnit;
            lblIyUnit.Content = strIUnit;
            lblIzUnit.Content = strIUnit;
            lblJxUnit.Content = strIUnit;
            lblCrackedAUnit.Content = strAUnit;
            lblCrackedIyUnit.Content = strIUnit;
            lblCrackedIzUnit.Content = strIUnit;
            lblCrackedJxUnit.Content = strIUnit;

            
        }

        #endregion
    }

    /// <summary>
    /// Holds the dialog's bound values and raises PropertyChanged on every set. The gross values
    /// are doubles; the factors and cracked values are strings, so text that doesn't parse can
    /// still be stored as typed.
    /// </summary>
    public class ColumnSectionPropertiesData : System.ComponentModel.INotifyPropertyChanged
    {
        private double m_dbA;
        private double m_dbIy;
        private double m_dbIz;
        private double m_dbJx;
        private string m_strCrackedAFactor;
        private string m_strCrackedIyFactor;
        private string m_strCrackedIzFactor;
        private string m_strCrackedJxFactor;
        private string m_strCrackedA;
        private string m_strCrackedIy;
        private string m_strCrackedIz;
        private string m_strCrackedJx;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Setting a gross value raises its event but does not recompute its cracked value; only
        /// the factor setters do that.
        /// </summary>
        public double A
        {
            get { return m_dbA; }
            set { m_dbA = value; OnPropertyChanged("A"); }
        }

        public double Iy
        {
            get { return m_dbIy; }
            set { m_dbIy = value; OnPropertyChanged("Iy"); }
        }

        public double Iz
        {
            get { return m_dbIz; }
            set { m_dbIz = value; OnPropertyChanged("Iz"); }
        }

        public double Jx
        {
            get { return m_dbJx; }
            set { m_dbJx = value; OnPropertyChanged("Jx"); }
        }

        public string CrackedAFactor
        {
            get { return m_strCrackedAFactor; }
            // Any factor set recomputes all four cracked values, not only the one that matches
            // this factor.
            set { m_strCrackedAFactor = value; OnPropertyChanged("CrackedAFactor"); UpdateCracked(); }
        }

        public string CrackedIyFactor
        {
            get { return m_strCrackedIyFactor; }
            set { m_strCrackedIyFactor = value; OnPropertyChanged("CrackedIyFactor"); UpdateCracked(); }
        }

        public string CrackedIzFactor
        {
            get { return m_strCrackedIzFactor; }
            set { m_strCrackedIzFactor = value; OnPropertyChanged("CrackedIzFactor"); UpdateCracked(); }
        }

        public string CrackedJxFactor
        {
            get { return m_strCrackedJxFactor; }
            set { m_strCrackedJxFactor = value; OnPropertyChanged("CrackedJxFactor"); UpdateCracked(); }
        }

        public string CrackedA
        {
            get { return m_strCrackedA; }
            // Cracked setters only store and notify; nothing parses them except CheckValid on OK.
            set { m_strCrackedA = value; OnPropertyChanged("CrackedA"); }
        }

        public string CrackedIy
        {
            get { return m_strCrackedIy; }
            set { m_strCrackedIy = value; OnPropertyChanged("CrackedIy"); }
        }

        public string CrackedIz
        {
            get { return m_strCrackedIz; }
            set { m_strCrackedIz = value; OnPropertyChanged("CrackedIz"); }
        }

        public string CrackedJx
        {
            get { return m_strCrackedJx; }
            set { m_strCrackedJx = value; OnPropertyChanged("CrackedJx"); }
        }

        public bool Valid
        {
            get
            {
                // True only when all eight strings are non-null; whether they parse is left to
                // CheckValid.
                return (m_strCrackedAFactor != null)
                    && (m_strCrackedIyFactor != null)
                    && (m_strCrackedIzFactor != null)
                    && (m_strCrackedJxFactor != null)
                    && (m_strCrackedA != null)
                    && (m_strCrackedIy != null)
                    && (m_strCrackedIz != null)
                    && (m_strCrackedJx != null);
            }
        }

        // cracked properties = gross properties times the cracked factors
        private void UpdateCracked()
        {
            double d;
            // TryParse fails on null or non-numeric text and leaves the previous cracked string in
            // place; with factor "0.5" and A 12.57, CrackedA becomes "6.285".
            if (double.TryParse(m_strCrackedAFactor, out d)) CrackedA = string.Format("{0:g}", m_dbA * d);
            if (double.TryParse(m_strCrackedIyFactor, out d)) CrackedIy = string.Format("{0:g}", m_dbIy * d);
            if (double.TryParse(m_strCrackedIzFactor, out d)) CrackedIz = string.Format("{0:g}", m_dbIz * d);
            if (double.TryParse(m_strCrackedJxFactor, out d)) CrackedJx = string.Format("{0:g}", m_dbJx * d);
        }

        private void OnPropertyChanged(string propertyName)
        {
            // The delegate is copied to a local first, so a handler removed between the null check
            // and the call cannot cause a null invocation.
            System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
