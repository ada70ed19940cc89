/*
 * Lets the user choose one of three column end-connection options (codes 0, 1 and 2) and stores
 * the choice in a shared BridgeConfigurations object. The caller must set bridgeConfigurations and
 * msbDoc before the window loads, because Window_Loaded reads both. On load, the stored code picks
 * which radio button is checked. OK maps the checked button back to a code and writes it to the
 * configuration.
 */
using System.Windows;
using System.Windows.Controls;


namespace DormeRex
{
    /// <summary>
    /// ColumnConnection.xaml 的交互逻辑
    /// </summary>
    public partial class ColumnConnection : Window
    {
        public BridgeConfigurations bridgeConfigurations;
        public int m_intColumnTopConnection;
        public DormeRexDoc msbDoc;
        

        public ColumnConnection()
        {
            InitializeComponent();

            m_intColumnTopConnection = 0;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // When the model is locked, OK is disabled, so only Cancel can close the dialog and
            // the configuration stays as it was.
            btnOK.IsEnabled = !msbDoc.m_blModelLocked;

            m_intColumnTopConnection = bridgeConfigurations.m_intColumnTopConnection;

            // A stored code outside 0 to 2 leaves every radio button unchecked.
            if ( m_intColumnTopConnection == 0)
                rbtFixedTopPinnedBase.IsChecked = true;
            else if (m_intColumnTopConnection == 1)
                rbtPinnedTopFixedBase.IsChecked = true;
            else if (m_intColumnTopConnection == 2)
                rbtFixedTopBase.IsChecked = true;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // If no button is checked, the code read in Window_Loaded is written back unchanged.
            if (rbtFixedTopPinnedBase.IsChecked == true)
                m_intColumnTopConnection = 0;
            else if (rbtPinnedTopFixedBase.IsChecked == true)
                m_intColumnTopConnection = 1;
            else if (rbtFixedTopBase.IsChecked == true)
                m_intColumnTopConnection = 2;

            // The choice reaches the shared configuration only here; Cancel closes without
            // writing.
            bridgeConfigurations.m_intColumnTopConnection = m_intColumnTopConnection;

            this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
