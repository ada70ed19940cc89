/*
 * Edits the number of steps per cycle and of increasing steps per cycle held by the owning
 * Pushover window; pushover and msbDoc must be set before it loads, and OK is disabled while the
 * model is locked.
 */
using System;
using System.Windows;

namespace DormeRex
{
    /// <summary>
    /// Interaction logic for CyclicPushover.xaml: the steps of a cyclic pushover, kept by its Pushover window.
    /// </summary>
    public partial class CyclicPushover : Window
    {
        public DormeRexDoc msbDoc;
        public Pushover pushover;

        public CyclicPushover()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            btnOK.IsEnabled = !msbDoc.m_blModelLocked;

            txtNumberOfStepsPerCycle.Text = pushover.m_intNumberOfStepsPerCycle.ToString();
            txtNumberOfIncreasingStepsPerCycle.Text = pushover.m_intNumberOfIncreasingStepsPerCycle.ToString();
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            int intSteps, intIncreasingSteps;
            // Both counts must parse as integers and be positive; otherwise the warning is shown
            // and pushover keeps its previous values.
            if (!int.TryParse(txtNumberOfStepsPerCycle.Text, out intSteps) || !int.TryParse(txtNumberOfIncreasingStepsPerCycle.Text, out intIncreasingSteps)
                || intSteps <= 0 || intIncreasingSteps <= 0)
            {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            pushover.m_intNumberOfStepsPerCycle = intSteps;
            pushover.m_intNumberOfIncreasingStepsPerCycle = intIncreasingSteps;

            DialogResult = true;
            Close();
        }
    }
}
