/*
 * Edits the pushover analysis settings held on a DormeRexDoc in a WPF dialog, and writes them back
 * only when OK passes validation. The constructor fills a PushoverData object with defaults and
 * makes it the DataContext. Window_Loaded then overwrites it and the text boxes from msbDoc, so
 * msbDoc must be assigned before the window is shown. Radio-button handlers switch the enabled
 * buttons, group headers and enabled groups between monotonic, cyclic and U-Push modes and between
 * force-based and displacement-based input. The U-Push factor text and the cyclic step counts live
 * in window fields while the dialog is open; UItoData copies them, with every other input, into
 * msbDoc, and Cancel just closes and discards them.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace DormeRex
{
    /// <summary>
    /// pushover.xaml 的互動邏輯
    /// </summary>
    public partial class Pushover : Window
    {
        /// <summary>
        /// Cycle step counts copied from msbDoc on load and back to it in UItoData; the
        /// CyclicPushover dialog is handed this window through its pushover field while it is open.
        /// </summary>
        public int m_intNumberOfIncreasingStepsPerCycle;
        public int m_intNumberOfStepsPerCycle;
        /// <summary>
        /// Working copy of the U-Push factor text. It is replaced only when EditAll returns OK and
        /// the text parses, and it reaches msbDoc only through OK.
        /// </summary>
        public string m_strUPushInfo;
        public DormeRexMainWindow mainWindow;
        /// <summary>
        /// Document being edited. The caller must set it before the window loads, because
        /// Window_Loaded and the OK path read and write it without a null check.
        /// </summary>
        public DormeRexDoc msbDoc;
        /// <summary>
        /// Bound as DataContext; its Valid property is the first of the two checks in btnOK_Click.
        /// </summary>
        public PushoverData pushoverData;

        /// <summary>
        /// Window_Loaded overwrites these defaults from msbDoc. Their effect here is that every
        /// PushoverData string is non-null from the start, so Valid holds before loading.
        /// </summary>
        public Pushover()
        {
            InitializeComponent();
            pushoverData = new PushoverData();
            pushoverData.TotalNumberOfSteps = "40";

            pushoverData.ForceX = "50";
            pushoverData.ForceY = "0";
            pushoverData.ForceZ = "0";
            pushoverData.MomentX = "0";
            pushoverData.MomentY = "0";
            pushoverData.MomentZ = "0";

            pushoverData.DisplacementX = "0.1";
            pushoverData.DisplacementY = "0";
            pushoverData.DisplacementZ = "0";
            pushoverData.RotationX = "0";
            pushoverData.RotationY = "0";
            pushoverData.RotationZ = "0";

            pushoverData.GravityNodalMass = "0";
            pushoverData.PilecapGravityNodalMass = "0";

            DataContext = pushoverData;
        }

        /// <summary>
        /// Loads msbDoc into the form in one pass: bound values, location lists, mode radios and
        /// button states, text boxes, then unit labels.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // A locked model can be viewed but not saved: OK stays disabled, while Cancel still
            // closes the window.
            btnOK.IsEnabled = !msbDoc.m_blModelLocked;
            // Version 0 documents hide the gravity mass group; Collapsed, set last, also gives up
            // its layout space. Its text boxes are still validated and saved on OK.
            if (msbDoc.m_intVersion == 0)
            {
                grpGravityMass.Visibility = System.Windows.Visibility.Hidden;
                grpGravityMass.Visibility = System.Windows.Visibility.Collapsed;
            }

            // The step count comes from the double m_dbTotalLoadingTime, but CheckValid requires
            // it to parse as an Int32, so a stored value such as 40.5 blocks OK until it is
            // edited.
            pushoverData.TotalNumberOfSteps = msbDoc.m_dbTotalLoadingTime.ToString();

            pushoverData.ForceX = msbDoc.m_dbForceX.ToString();
            pushoverData.ForceY = msbDoc.m_dbForceY.ToString();
            pushoverData.ForceZ = msbDoc.m_dbForceZ.ToString();
            pushoverData.MomentX = msbDoc.m_dbMomentX.ToString();
            pushoverData.MomentY = msbDoc.m_dbMomentY.ToString();
            pushoverData.MomentZ = msbDoc.m_dbMomentZ.ToString();

            pushoverData.DisplacementX = msbDoc.m_dbDisplacementX.ToString();
            pushoverData.DisplacementY = msbDoc.m_dbDisplacementY.ToString();
            pushoverData.DisplacementZ = msbDoc.m_dbDisplacementZ.ToString();
            pushoverData.RotationX = msbDoc.m_dbRotationX.ToString();
            pushoverData.RotationY = msbDoc.m_dbRotationY.ToString();
            pushoverData.RotationZ = msbDoc.m_dbRotationZ.ToString();

            pushoverData.GravityNodalMass = msbDoc.m_dbDeckGravityNodalMass.ToString();
            pushoverData.PilecapGravityNodalMass = msbDoc.m_dbPilecapGravityNodalMass.ToString();

            m_strUPushInfo = msbDoc.m_strUPushInfo;

            string strTemp = "";
            // Both lists are cleared and rebuilt identically, so their SelectedIndex values share
            // one layout: index 0 is the deck center and index k is support k.
            cboPushoverLocation.Items.Clear();
            cboGravityNodalMassLocation.Items.Clear();
            cboPushoverLocation.Items.Add("Bridge Deck Center");
            cboGravityNodalMassLocation.Items.Add("Bridge Deck Center");
            // There are spans+1 supports; the first and last are abutments and the rest are bents.
            // For 3 spans, i runs 0..3 and gives Abutment 1 Deck-end, Bent 2 Top, Bent 3 Top and
            // Abutment 4 Deck-end, five items in all with the deck center.
            for (int i = 0; i < msbDoc.m_intNumberOfSpans + 1; i++)
            {
                if (i == 0 || i == msbDoc.m_intNumberOfSpans)
                {
                    strTemp = String.Format("Abutment {0:d} Deck-end", i + 1);
                }
                else
                {
                    strTemp = String.Format("Bent {0:d} Top", i + 1);
                }
                cboPushoverLocation.Items.Add(strTemp);
                cboGravityNodalMassLocation.Items.Add(strTemp);
            }
            // Stored indices are applied as they are, so they assume the current span count;
            // UItoData saves the index back, not the label text.
            cboPushoverLocation.SelectedIndex = msbDoc.m_intPushoverLocation;
            cboGravityNodalMassLocation.SelectedIndex = msbDoc.m_intGravityNodalMassLocation;

            // Headers are reset and both define buttons disabled first, and only the branch for
            // the stored type changes them. An unknown type therefore leaves no radio checked and
            // both buttons off.
            grpForce.Header = "Force Increment (per Step)";
            grpDisplacement.Header = "Displacement Increment (per Step)";
            btnDefineCyclic.IsEnabled = false;
            btnDefineUPush.IsEnabled = false;
            if (msbDoc.m_intPushoverType == 0)
            {
                rbtMonotonicPushover.IsChecked = true;
                btnDefineUPush.IsEnabled = false;
            }
            else if (msbDoc.m_intPushoverType == 1)
            {
                rbtCyclicPushover.IsChecked = true;
                btnDefineCyclic.IsEnabled = true;
            }
            else if (msbDoc.m_intPushoverType == 2)
            {
                rbtUPush.IsChecked = true;
                btnDefineUPush.IsEnabled = true;

                // U-Push values are shown as totals rather than per-step increments, matching
                // rbtUPush_Click.
                grpForce.Header = "Force";
                grpDisplacement.Header = "Displacement";
            }
            m_intNumberOfStepsPerCycle = msbDoc.m_intNumberOfStepsPerCycle;
            m_intNumberOfIncreasingStepsPerCycle = msbDoc.m_intNumberOfIncreasingStepsPerCycle;

            // Only the group for the chosen method is editable, but UItoData still saves the
            // values of both groups.
            if (msbDoc.m_blForceBasedPushover)
            {
                rbtForcedBasedMethod.IsChecked = true;
                grpForce.IsEnabled = true;
                grpDisplacement.IsEnabled = false;
            }
            else
            {
                rbtDisplacementBasedMethod.IsChecked = true;
                grpForce.IsEnabled = false;
                grpDisplacement.IsEnabled = true;
            }

            // The text boxes are also written directly from msbDoc with current-culture
            // formatting, as ToString does above; CheckValid and UItoData read these Text values.
            txtForceX.Text = Convert.ToString(msbDoc.m_dbForceX);
            txtForceY.Text = Convert.ToString(msbDoc.m_dbForceY);
            txtForceZ.Text = Convert.ToString(msbDoc.m_dbForceZ);
            txtMomentX.Text = Convert.ToString(msbDoc.m_dbMomentX);
            txtMomentY.Text = Convert.ToString(msbDoc.m_dbMomentY);
            txtMomentZ.Text = Convert.ToString(msbDoc.m_dbMomentZ);

            txtDisplacementX.Text = Convert.ToString(msbDoc.m_dbDisplacementX);
            txtDisplacementY.Text = Convert.ToString(msbDoc.m_dbDisplacementY);
            txtDisplacementZ.Text = Convert.ToString(msbDoc.m_dbDisplacementZ);
            txtRotationX.Text = Convert.ToString(msbDoc.m_dbRotationX);
            txtRotationY.Text = Convert.ToString(msbDoc.m_dbRotationY);
            txtRotationZ.Text = Convert.ToString(msbDoc.m_dbRotationZ);

            txtTotalNumberOfSteps.Text = Convert.ToString(msbDoc.m_dbTotalLoadingTime);

            string strUnit;
            string strMomentUnit;
            string strForceUnit;
            string strMassUnit;
            strUnit = "";
            strMomentUnit = "";
            strForceUnit = "";
            strMassUnit = "";
            // Unit system 0 gets SI labels and any other value gets US labels; the rotation fields
            // get no unit label here.
            if (msbDoc.m_intUnit == 0)
            {
                strUnit = "[m]";
                strMomentUnit = "[kN-m]";
                strForceUnit = "[kN]";
                strMassUnit = "[Mg]";
            }
            else
            {
                strUnit = "[in]";
                strMomentUnit = "[kip-ft]";
                strForceUnit = "[kips]";
                strMassUnit = "[lbm]";
            }
            lblForceXUnit.Content = strForceUnit;
            lblForceYUnit.Content = strForceUnit;
            lblForceZUnit.Content = strForceUnit;
            lblMomentXUnit.Content = strMomentUnit;
            lblMomentYUnit.Content = strMomentUnit;
            lblMomentZUnit.Content = strMomentUnit;

            lblDisplacementXUnit.Content = strUnit;
            lblDisplacementYUnit.Content = strUnit;
            lblDisplacementZUnit.Content = strUnit;

            lblGravityNodalMassUnit.Content = strMassUnit;
            lblPilecapGravityNodalMassUnit.Content = strMassUnit;
        }

        /// <summary>
        /// Monotonic mode needs neither the cyclic nor the U-Push definition dialog.
        /// </summary>
        private void rbtMonotonicPushover_Click(object sender, RoutedEventArgs e)
        {
            btnDefineCyclic.IsEnabled = false;
            btnDefineUPush.IsEnabled = false;

            grpForce.Header = "Force Increment (per Step)";
            grpDisplacement.Header = "Displacement Increment (per Step)";
        }

        /// <summary>
        /// Cyclic mode uses per-step increments like monotonic mode, plus its own cycle definition
        /// dialog.
        /// </summary>
        private void rbtCyclicPushover_Click(object sender, RoutedEventArgs e)
        {
            btnDefineCyclic.IsEnabled = true;
            btnDefineUPush.IsEnabled = false;

            grpForce.Header = "Force Increment (per Step)";
            grpDisplacement.Header = "Displacement Increment (per Step)";
        }

        private void rbtUPush_Click(object sender, RoutedEventArgs e)
        {
            btnDefineCyclic.IsEnabled = false;
            btnDefineUPush.IsEnabled = true;

            grpForce.Header = "Force";
            grpDisplacement.Header = "Displacement";
        }

        /// <summary>
        /// Lets the user edit the U-Push factors as text in EditAll, one number per line, and keeps
        /// the text only if it parses.
        /// </summary>
        private void btnDefineUPush_Click(object sender, RoutedEventArgs e)
        {
            var dlg = new EditAll();
            dlg.msbDoc = msbDoc;
            dlg.Owner = this;

            int intColumns;
            double[] dbTemp;
            int ii;

            string strData;
            strData = "";

            intColumns = 1;

            dlg.m_strTitle = "U-Push";
            dlg.m_strGroupBoxHeader = "U-Push Factor Data";
            dlg.m_strNumberInfo = "Please enter factors below (one number at a line):";
            dlg.m_strData = m_strUPushInfo;
            dlg.m_intNumberOfCols = intColumns;

            bool dlgOK = (bool)dlg.ShowDialog();

            if (dlgOK == true)
            {
                strData = dlg.m_strData;

                // ConvertStringToNumbers parses strData in rows of intColumns. The counter and
                // array it fills are discarded here; only its true/false result is used.
                ii = 0;
                dbTemp = new double[1];
                if (msbDoc.ConvertStringToNumbers(strData, intColumns, ref ii, ref dbTemp) == false)
                {
                    // On a parse failure the earlier text is kept, and this method shows no
                    // message.
                    return;
                }

                // The stored text is shown again the next time the dialog opens, and it reaches
                // msbDoc only through UItoData on OK.
                m_strUPushInfo = strData;
            }
        }

        /// <summary>
        /// Opens the cyclic setup modally with a reference back to this window, whose cycle step
        /// fields UItoData later saves.
        /// </summary>
        private void btnDefineCyclic_Click(object sender, RoutedEventArgs e)
        {
            var dlg = new CyclicPushover();
            dlg.msbDoc = msbDoc;
            dlg.pushover = this;
            dlg.Owner = this;

            dlg.ShowDialog();
        }

        /// <summary>
        /// Input must pass two checks: Valid rejects null bound strings, and CheckValid rejects
        /// text that fails to convert. Only when both pass is msbDoc written and marked modified,
        /// and the flag is set even if no value changed.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            if (pushoverData.Valid == false || CheckValid() == false)
            {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "DormeRex",
                    MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            UItoData();
            msbDoc.m_blIsModified = true;
            this.Close();
            return;
        }

        /// <summary>
        /// Tries each text box with the same Convert call that UItoData uses, so UItoData cannot
        /// throw on a value that passed here. It returns false at the first failure, and empty text
        /// fails too because Convert throws FormatException.
        /// </summary>
        private bool CheckValid()
        {
            try
            {
                // Steps must be a whole number: 40 passes, while 40.5 throws FormatException and
                // fails, even though UItoData stores the value as a double.
                Convert.ToInt32(txtTotalNumberOfSteps.Text);
            }
            catch (Exception ex)
            {
                return false;
            }

            try
            {
                Convert.ToDouble(txtForceX.Text);
            }
            catch (Exception ex)
            {
                return false;
            }

            try
            {
                Convert.ToDouble(txtForceY.Text);
            }
            catch (Exception ex)
            {
                return false;
            }

            try
            {
                Convert.ToDouble(txtForceZ.Text);
            }
            catch (Exception ex)
            {
                return false;
            }
            try
            {
                Convert.ToDouble(txtMomentX.Text);
            }
            catch (Exception ex)
            {
                return false;
            }

            try
            {
                Convert.ToDouble(txtMomentY.Text);
            }
            catch (Exception ex)
            {
                return false;
            }

            try
            {
                Convert.ToDouble(txtMomentZ.Text);
            }
            catch (Exception ex)
            {
                return false;
            }

            try
            {
                Convert.ToDouble(txtDisplacementX.Text);
            }
            catch (Exception ex)
            {
                return false;
            }

            try
            {
                Convert.ToDouble(txtDisplacementY.Text);
            }
            catch (Exception ex)
            {
                return false;
            }

            try
            {
                Convert.ToDouble(txtDisplacementZ.Text);
            }
            catch (Exception ex)
            {
                return false;
            }
            try
            {
                Convert.ToDouble(txtRotationX.Text);
            }
            catch (Exception ex)
            {
                return false;
            }

            try
            {
                Convert.ToDouble(txtRotationY.Text);
            }
            catch (Exception ex)
            {
                return false;
            }

            try
            {
                Convert.ToDouble(txtRotationZ.Text);
            }
            catch (Exception ex)
            {
                return false;
            }

            // The gravity masses are checked even when their group is hidden for version 0.
            try
            {
                Convert.ToDouble(txtGravityNodalMass.Text);
            }
            catch (Exception ex)
            {
                return false;
            }

            try
            {
                Convert.ToDouble(txtPilecapGravityNodalMass.Text);
            }
            catch (Exception ex)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Copies every input into msbDoc; call it only after CheckValid succeeds.
        /// </summary>
        private void UItoData()
        {
            // Types 0, 1 and 2 mirror Window_Loaded; if no radio is checked, the stored type is
            // left unchanged.
            if (rbtMonotonicPushover.IsChecked == true)
            {
                msbDoc.m_intPushoverType = 0;
            }
            else if (rbtCyclicPushover.IsChecked == true)
            {
                msbDoc.m_intPushoverType = 1;
            }
            else if (rbtUPush.IsChecked == true)
            {
                msbDoc.m_intPushoverType = 2;
            }

            // Cycle counts and U-Push text are copied from the window fields whatever the type, so
            // edits made under another mode persist.
            msbDoc.m_intNumberOfStepsPerCycle = m_intNumberOfStepsPerCycle;
            msbDoc.m_intNumberOfIncreasingStepsPerCycle = m_intNumberOfIncreasingStepsPerCycle;

            msbDoc.m_strUPushInfo = m_strUPushInfo;

            if (rbtForcedBasedMethod.IsChecked == true)
            {
                msbDoc.m_blForceBasedPushover = true;
            }
            else if (rbtDisplacementBasedMethod.IsChecked == true)
            {
                msbDoc.m_blForceBasedPushover = false;
            }

            // All force and displacement values are saved regardless of the chosen method.
            msbDoc.m_dbForceX = Convert.ToDouble(txtForceX.Text);
            msbDoc.m_dbForceY = Convert.ToDouble(txtForceY.Text);
            msbDoc.m_dbForceZ = Convert.ToDouble(txtForceZ.Text);
            msbDoc.m_dbMomentX = Convert.ToDouble(txtMomentX.Text);
            msbDoc.m_dbMomentY = Convert.ToDouble(txtMomentY.Text);
            msbDoc.m_dbMomentZ = Convert.ToDouble(txtMomentZ.Text);

            msbDoc.m_dbDisplacementX = Convert.ToDouble(txtDisplacementX.Text);
            msbDoc.m_dbDisplacementY = Convert.ToDouble(txtDisplacementY.Text);
            msbDoc.m_dbDisplacementZ = Convert.ToDouble(txtDisplacementZ.Text);
            msbDoc.m_dbRotationX = Convert.ToDouble(txtRotationX.Text);
            msbDoc.m_dbRotationY = Convert.ToDouble(txtRotationY.Text);
            msbDoc.m_dbRotationZ = Convert.ToDouble(txtRotationZ.Text);

            msbDoc.m_dbTotalLoadingTime = Convert.ToDouble(txtTotalNumberOfSteps.Text);

            // Saves the list position, or -1 if nothing is selected, in the index layout built in
            // Window_Loaded.
            msbDoc.m_intPushoverLocation = cboPushoverLocation.SelectedIndex;

            msbDoc.m_dbDeckGravityNodalMass = Convert.ToDouble(txtGravityNodalMass.Text);
            msbDoc.m_dbPilecapGravityNodalMass = Convert.ToDouble(txtPilecapGravityNodalMass.Text);
            msbDoc.m_intGravityNodalMassLocation = cboGravityNodalMassLocation.SelectedIndex;
        }

        /// <summary>
        /// Closes without touching msbDoc, which discards field edits such as the U-Push text and
        /// the cycle counts.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Only the selected method's group is editable; the other group keeps its values.
        /// </summary>
        private void rbtForcedBasedMethod_Click(object sender, RoutedEventArgs e)
        {
            grpForce.IsEnabled = true;
            grpDisplacement.IsEnabled = false;
        }

        private void rbtDisplacementBasedMethod_Click(object sender, RoutedEventArgs e)
        {
            grpForce.IsEnabled = false;
            grpDisplacement.IsEnabled = true;
        }
    }

    /// <summary>
    /// String-backed view model for the pushover inputs. Every setter raises PropertyChanged even
    /// when the value is unchanged, so bound controls refresh.
    /// </summary>
    public class PushoverData : System.ComponentModel.INotifyPropertyChanged
    {
        private string m_strTotalNumberOfSteps;
        private string m_strForceX;
        private string m_strForceY;
        private string m_strForceZ;
        private string m_strMomentX;
        private string m_strMomentY;
        private string m_strMomentZ;
        private string m_strDisplacementX;
        private string m_strDisplacementY;
        private string m_strDisplacementZ;
        private string m_strRotationX;
        private string m_strRotationY;
        private string m_strRotationZ;
        private string m_strGravityNodalMass;
        private string m_strPilecapGravityNodalMass;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public string TotalNumberOfSteps
        {
            get { return m_strTotalNumberOfSteps; }
            set { m_strTotalNumberOfSteps = value; OnPropertyChanged("TotalNumberOfSteps"); }
        }

        public string ForceX
        {
            get { return m_strForceX; }
            set { m_strForceX = value; OnPropertyChanged("ForceX"); }
        }

        public string ForceY
        {
            get { return m_strForceY; }
            set { m_strForceY = value; OnPropertyChanged("ForceY"); }
        }

        public string ForceZ
        {
            get { return m_strForceZ; }
            set { m_strForceZ = value; OnPropertyChanged("ForceZ"); }
        }

        public string MomentX
        {
            get { return m_strMomentX; }
            set { m_strMomentX = value; OnPropertyChanged("MomentX"); }
        }

        public string MomentY
        {
            get { return m_strMomentY; }
            set { m_strMomentY = value; OnPropertyChanged("MomentY"); }
        }

        public string MomentZ
        {
            get { return m_strMomentZ; }
            set { m_strMomentZ = value; OnPropertyChanged("MomentZ"); }
        }

        public string DisplacementX
        {
            get { return m_strDisplacementX; }
            set { m_strDisplacementX = value; OnPropertyChanged("DisplacementX"); }
        }

        public string DisplacementY
        {
            get { return m_strDisplacementY; }
            set { m_strDisplacementY = value; OnPropertyChanged("DisplacementY"); }
        }

        public string DisplacementZ
        {
            get { return m_strDisplacementZ; }
            set { m_strDisplacementZ = value; OnPropertyChanged("DisplacementZ"); }
        }

        public string RotationX
        {
            get { return m_strRotationX; }
            set { m_strRotationX = value; OnPropertyChanged("RotationX"); }
        }

        public string RotationY
        {
            get { return m_strRotationY; }
            set { m_strRotationY = value; OnPropertyChanged("RotationY"); }
        }

        public string RotationZ
        {
            get { return m_strRotationZ; }
            set { m_strRotationZ = value; OnPropertyChanged("RotationZ"); }
        }

        public string GravityNodalMass
        {
            get { return m_strGravityNodalMass; }
            set { m_strGravityNodalMass = value; OnPropertyChanged("GravityNodalMass"); }
        }

        public string PilecapGravityNodalMass
        {
            get { return m_strPilecapGravityNodalMass; }
            set { m_strPilecapGravityNodalMass = value; OnPropertyChanged("PilecapGravityNodalMass"); }
        }

        public bool Valid
        {
            get
            {
                // Checks only that every string is non-null; empty or non-numeric text still
                // passes, so btnOK_Click also calls CheckValid.
                return (m_strTotalNumberOfSteps != null)
                    && (m_strForceX != null)
                    && (m_strForceY != null)
                    && (m_strForceZ != null)
                    && (m_strMomentX != null)
                    && (m_strMomentY != null)
                    && (m_strMomentZ != null)
                    && (m_strDisplacementX != null)
                    && (m_strDisplacementY != null)
                    && (m_strDisplacementZ != null)
                    && (m_strRotationX != null)
                    && (m_strRotationY != null)
                    && (m_strRotationZ != null)
                    && (m_strGravityNodalMass != null)
                    && (m_strPilecapGravityNodalMass != null);
            }
        }

        private void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate first means a subscriber removed between the null check and the
            // call cannot cause a call through null.
            System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
