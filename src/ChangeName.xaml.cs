using System.Windows;

namespace DormeRex
{
    /// <summary>
    /// Renames a named item (deck, bentcap, foundation matrix, time history function): m_strName in and out.
    /// </summary>
    public partial class ChangeName : Window
    {
        public string m_strName;

        public ChangeName()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            txtName.Text = m_strName;
            txtName.SelectAll();
            txtName.Focus();
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            if (txtName.Text.Trim().Length == 0)
            {
                MessageBox.Show("Please enter a name.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            m_strName = txtName.Text.Trim();
            DialogResult = true;
        }
    }
}
