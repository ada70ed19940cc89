/*
 * A WPF dialog that edits steel material parameters for either the normal rebar set or the jacket
 * steel set of a ColumnFiberSection. Before the window loads, the caller sets columnFiberSection,
 * msbDoc and m_intMaterialType. On load, the chosen set is copied into the form, every text box
 * and label is collapsed, and only the fields used by the section's steel material type are shown
 * again. OK checks those fields as numbers and writes them back to the same set; Cancel closes
 * without writing. SteelPropertiesData is the window's data context, holding the values as strings
 * that raise change notifications for bindings.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Interop;

namespace DormeRex
{
    public partial class SteelProperties : Window
    {
        #region Member Declaration

        /// <summary>
        /// Section being edited. Window_Loaded, ShowControls and btnOK_Click all dereference it, so
        /// it must be assigned before the window is shown.
        /// </summary>
        public ColumnFiberSection columnFiberSection;
        /// <summary>
        /// These copies are filled from the selected set in Window_Loaded and then pushed into the
        /// form. OK reads the text boxes, not these fields.
        /// </summary>
        public Double m_dbSteel02_R0;
        public Double m_dbSteel02_cR1;
        public Double m_dbSteel02_cR2;
        public Double m_dbSteel02_sigInit;
        public Double m_dbSteelStrainHardeningRatio;
        public Double m_dbSteelYoungsModulus;
        /// <summary>
        /// Chooses which fields are shown, validated and written: 0 uses only Young's modulus, 1
        /// adds the strain hardening ratio, and 2 adds R0, cR1, cR2 and initial stress.
        /// Window_Loaded overwrites it with the section's rebar or jacket type.
        /// </summary>
        public Int32 m_intSteelMaterialType;
        /// <summary>
        /// Read on load for its lock flag and its unit system, so it must be set before the window
        /// is shown.
        /// </summary>
        public DormeRexDoc msbDoc;
        public SteelPropertiesData steelPropertiesData;
        #endregion

        #region Constructor

        public SteelProperties()
        {
            // Required to initialize variables
            InitializeComponent();
            // Placeholder values shown until Window_Loaded replaces them with the section's own
            // numbers.
            steelPropertiesData = new SteelPropertiesData();
            steelPropertiesData.YoungsModulus = "1";
            steelPropertiesData.StrainHardeningRatio = "0.1";
            steelPropertiesData.R0 = "1";
            steelPropertiesData.CR1 = "1";
            steelPropertiesData.CR2 = "1";
            steelPropertiesData.SigInit = "0";
            this.DataContext = steelPropertiesData;
        }

        #endregion

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            if (!InputsAreValid())
            {
                MessageBox.Show("Please enter valid numeric values.");
                return;
            }
            // Each type writes only its own fields. For example, type 1 sets Young's modulus and
            // the hardening ratio but leaves the section's R0, cR1, cR2 and initial stress as they
            // were.
            if (m_intMaterialType == 0)//Normal Rebar
            {
                if (m_intSteelMaterialType == 0)//Elastic
                {
                    columnFiberSection.m_dbSteelYoungsModulus = Convert.ToDouble(txtYoungsModulus.Text);
                }
                else if (m_intSteelMaterialType == 1)//Steel02
                {
                    columnFiberSection.m_dbSteelYoungsModulus = Convert.ToDouble(txtYoungsModulus.Text);
                    columnFiberSection.m_dbSteelStrainHardeningRatio = Convert.ToDouble(txtStrainHardeningRatio.Text);
                }
                else if (m_intSteelMaterialType == 2)//More Steel02
                {
                    columnFiberSection.m_dbSteelYoungsModulus = Convert.ToDouble(txtYoungsModulus.Text);
                    columnFiberSection.m_dbSteelStrainHardeningRatio = Convert.ToDouble(txtStrainHardeningRatio.Text);
                    columnFiberSection.m_dbSteel02_R0 = Convert.ToDouble(txtR0.Text);
                    columnFiberSection.m_dbSteel02_cR1 = Convert.ToDouble(txtcR1.Text);
                    columnFiberSection.m_dbSteel02_cR2 = Convert.ToDouble(txtcR2.Text);
                    columnFiberSection.m_dbSteel02_sigInit = Convert.ToDouble(txtInitialStress.Text);
                }
            }
            else if (m_intMaterialType == 1)//Jacket Steel
            {
                if (m_intSteelMaterialType == 0)
                {
                    columnFiberSection.m_dbJacketSteelYoungsModulus = Convert.ToDouble(txtYoungsModulus.Text);
                }
                else if (m_intSteelMaterialType == 1)
                {
                    columnFiberSection.m_dbJacketSteelYoungsModulus = Convert.ToDouble(txtYoungsModulus.Text);
                    columnFiberSection.m_dbJacketSteelStrainHardeningRatio = Convert.ToDouble(txtStrainHardeningRatio.Text);
                }
                else if (m_intSteelMaterialType == 2)
                {
                    columnFiberSection.m_dbJacketSteelYoungsModulus = Convert.ToDouble(txtYoungsModulus.Text);
                    columnFiberSection.m_dbJacketSteelStrainHardeningRatio = Convert.ToDouble(txtStrainHardeningRatio.Text);
                    columnFiberSection.m_dbJacketSteel02_R0 = Convert.ToDouble(txtR0.Text);
                    columnFiberSection.m_dbJacketSteel02_cR1 = Convert.ToDouble(txtcR1.Text);
                    columnFiberSection.m_dbJacketSteel02_cR2 = Convert.ToDouble(txtcR2.Text);
                    columnFiberSection.m_dbJacketSteel02_sigInit = Convert.ToDouble(txtInitialStress.Text);
                }
            }
            // Reached for every material type. If m_intMaterialType is neither 0 nor 1, nothing is
            // written and the window simply closes.
            this.Close();
        }

        private bool InputsAreValid()
        {
            Double dbValue;
            // Types that btnOK_Click never writes need no parsing, so they count as valid.
            if (m_intMaterialType != 0 && m_intMaterialType != 1) return true;
            if (m_intSteelMaterialType < 0 || m_intSteelMaterialType > 2) return true;
            // The list grows with the type. Type 0 checks one box, type 1 checks two, and type 2
            // checks six, matching exactly what btnOK_Click converts.
            List<TextBox> fields = new List<TextBox> { txtYoungsModulus };
            if (m_intSteelMaterialType >= 1) fields.Add(txtStrainHardeningRatio);
            if (m_intSteelMaterialType == 2) fields.AddRange(new TextBox[] { txtR0, txtcR1, txtcR2, txtInitialStress });
            foreach (TextBox tb in fields)
            {
                // An empty or non-numeric box fails here, which makes the caller show the message
                // and keep the window open.
                if (!Double.TryParse(tb.Text, out dbValue)) return false;
            }
            return true;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        #region Public Variables

        /// <summary>
        /// 0 edits the rebar steel and 1 edits the jacket steel. The caller must set this before
        /// the window loads, because load and OK both branch on it.
        /// </summary>
        public Int32 m_intMaterialType;

        #endregion

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // While the model is locked, OK stays disabled, so values can be viewed but only
            // Cancel closes the window.
            btnOK.IsEnabled = !msbDoc.m_blModelLocked;
            pnlInitialStress.Visibility = System.Windows.Visibility.Hidden;
            // The panel ends up collapsed, taking no layout space, until ShowControls reveals it
            // for type 2.
            pnlInitialStress.Visibility = System.Windows.Visibility.Collapsed;
            // For any other m_intMaterialType, nothing is copied and the fields keep their earlier
            // values.
            if (m_intMaterialType == 0)
            {
                m_intSteelMaterialType = columnFiberSection.m_intSteelMaterialType;
                m_dbSteelYoungsModulus = columnFiberSection.m_dbSteelYoungsModulus;
                m_dbSteelStrainHardeningRatio = columnFiberSection.m_dbSteelStrainHardeningRatio;
                m_dbSteel02_R0 = columnFiberSection.m_dbSteel02_R0;
                m_dbSteel02_cR1 = columnFiberSection.m_dbSteel02_cR1;
                m_dbSteel02_cR2 = columnFiberSection.m_dbSteel02_cR2;
                m_dbSteel02_sigInit = columnFiberSection.m_dbSteel02_sigInit;
            }
            else if (m_intMaterialType == 1)
            {
                m_intSteelMaterialType = columnFiberSection.m_intJacketSteelMaterialType;
                m_dbSteelYoungsModulus = columnFiberSection.m_dbJacketSteelYoungsModulus;
                m_dbSteelStrainHardeningRatio = columnFiberSection.m_dbJacketSteelStrainHardeningRatio;
                m_dbSteel02_R0 = columnFiberSection.m_dbJacketSteel02_R0;
                m_dbSteel02_cR1 = columnFiberSection.m_dbJacketSteel02_cR1;
                m_dbSteel02_cR2 = columnFiberSection.m_dbJacketSteel02_cR2;
                m_dbSteel02_sigInit = columnFiberSection.m_dbJacketSteel02_sigInit;
            }
            // Pushes the loaded numbers into the data context as strings, replacing the
            // constructor's placeholders.
            steelPropertiesData.YoungsModulus = m_dbSteelYoungsModulus.ToString();
            steelPropertiesData.StrainHardeningRatio = m_dbSteelStrainHardeningRatio.ToString();
            steelPropertiesData.R0 = m_dbSteel02_R0.ToString();
            steelPropertiesData.CR1 = m_dbSteel02_cR1.ToString();
            steelPropertiesData.CR2 = m_dbSteel02_cR2.ToString();
            steelPropertiesData.SigInit = m_dbSteel02_sigInit.ToString();

            // Collapses every TextBox and Label in the visual tree, unit labels included.
            // ShowControls then re-shows only what the current type needs; controls of other
            // kinds, such as the buttons, are not touched.
            foreach (TextBox tb in FindVisualChildren<TextBox>(this))
            {
                tb.Visibility = System.Windows.Visibility.Hidden;
                tb.Visibility = System.Windows.Visibility.Collapsed;
            }
            foreach (Label lb in FindVisualChildren<Label>(this))
            {
                lb.Visibility = System.Windows.Visibility.Hidden;
                lb.Visibility = System.Windows.Visibility.Collapsed;
            }

            // A type of 3 or more leaves every field collapsed and skips ShowControls.
            if (m_intSteelMaterialType < 3)
            {
                txtYoungsModulus.Text = m_dbSteelYoungsModulus.ToString();
                txtStrainHardeningRatio.Text = m_dbSteelStrainHardeningRatio.ToString();
                txtR0.Text = m_dbSteel02_R0.ToString();
                txtcR1.Text = m_dbSteel02_cR1.ToString();
                txtcR2.Text = m_dbSteel02_cR2.ToString();
                ShowControls(m_intSteelMaterialType);
            }
            // Unit system 0 labels stresses in kPa, and any other value uses psi. The same label
            // applies to the modulus and the initial stress.
            String strUnit = "";
            if (msbDoc.m_intUnit == 0)
            {
                strUnit = "[kPa]";
            }
            else
            {
                strUnit = "[psi]";
            }
            lblYoungsModulusUnit.Content = strUnit;
            lblInitialStressUnit.Content = strUnit;
        }

        /// <summary>
        /// Adds visibility step by step: Young's modulus always, the hardening ratio for types 1
        /// and 2, and the remaining Steel02 fields plus the initial-stress panel only for type 2.
        /// </summary>
        private void ShowControls(Int32 MaterialType)
        {
            lblYoungsModulus.Visibility = System.Windows.Visibility.Visible;
            txtYoungsModulus.Visibility = System.Windows.Visibility.Visible;
            lblYoungsModulusUnit.Visibility = System.Windows.Visibility.Visible;
            if (MaterialType == 1 || MaterialType == 2)
            {
                // For Steel02 types the modulus is shown read-only, unless the section flag
                // checked below turns editing back on.
                txtYoungsModulus.IsEnabled = false;
                lblStrainHardeningRatio.Visibility = System.Windows.Visibility.Visible;
                txtStrainHardeningRatio.Visibility = System.Windows.Visibility.Visible;
                if (MaterialType == 2)
                {
                    lblR0.Visibility = System.Windows.Visibility.Visible;
                    txtR0.Visibility = System.Windows.Visibility.Visible;
                    lblcR1.Visibility = System.Windows.Visibility.Visible;
                    txtcR1.Visibility = System.Windows.Visibility.Visible;
                    lblcR2.Visibility = System.Windows.Visibility.Visible;
                    txtcR2.Visibility = System.Windows.Visibility.Visible;
                    pnlInitialStress.Visibility = System.Windows.Visibility.Visible;
                    lblInitialStress.Visibility = System.Windows.Visibility.Visible;
                    lblInitialStressUnit.Visibility = System.Windows.Visibility.Visible;
                    txtInitialStress.Visibility = System.Windows.Visibility.Visible;
                }
            }
            // This check runs after the type-based disable, so the flag wins. It also enables the
            // modulus for type 0, where it was never disabled.
            if (columnFiberSection.m_blManuallyModifyConcreteProperties)
            {
                txtYoungsModulus.IsEnabled = true;
            }
        }

        /// <summary>
        /// Walks the visual tree depth-first, yielding each matching element before its
        /// descendants. It runs lazily, and a null root yields nothing.
        /// </summary>
        public static IEnumerable<T> FindVisualChildren<T>(DependencyObject depObj) where T : DependencyObject
        {
            if (depObj != null)
            {
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(depObj, i);
                    // The match test does not stop the descent, so matches nested inside other
                    // matches are found too.
                    if (child != null && child is T)
                    {
                        yield return (T)child;
                    }

                    foreach (T childOfChild in FindVisualChildren<T>(child))
                    {
                        yield return childOfChild;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Binding source for the dialog. Each property setter stores the string and raises
    /// PropertyChanged with the property's own name, so bound controls refresh.
    /// </summary>
    public class SteelPropertiesData : System.ComponentModel.INotifyPropertyChanged
    {
        private string m_strYoungsModulus;
        private string m_strStrainHardeningRatio;
        private string m_strR0;
        private string m_strCR1;
        private string m_strCR2;
        private string m_strSigInit;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public string YoungsModulus
        {
            get { return m_strYoungsModulus; }
            set { m_strYoungsModulus = value; OnPropertyChanged("YoungsModulus"); }
        }

        public string StrainHardeningRatio
        {
            get { return m_strStrainHardeningRatio; }
            set { m_strStrainHardeningRatio = value; OnPropertyChanged("StrainHardeningRatio"); }
        }

        public string R0
        {
            get { return m_strR0; }
            set { m_strR0 = value; OnPropertyChanged("R0"); }
        }

        public string CR1
        {
            get { return m_strCR1; }
            set { m_strCR1 = value; OnPropertyChanged("CR1"); }
        }

        public string CR2
        {
            get { return m_strCR2; }
            set { m_strCR2 = value; OnPropertyChanged("CR2"); }
        }

        public string SigInit
        {
            get { return m_strSigInit; }
            set { m_strSigInit = value; OnPropertyChanged("SigInit"); }
        }

        private void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate first means a handler removed between the null check and the
            // call cannot cause a null invocation.
            System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
