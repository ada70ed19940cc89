/*
 * Shows a colour legend for a DeformedMesh: on load it copies the mesh's minimum and maximum,
 * prints maximum, midpoint and minimum to four significant digits, and holds the mesh's
 * m_blBarOpened flag true while the window stays open.
 */
using System;
using System.Windows;

namespace DormeRex
{
    /// <summary>
    /// Colour legend of DeformedMesh: the response range from m_dbMin (blue) to m_dbMax (red).
    /// </summary>
    public partial class DeformedMeshBar : Window
    {
        public DeformedMesh deformedMesh;
        public double m_dbMax;
        public double m_dbMin;

        public DeformedMeshBar()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            deformedMesh.m_blBarOpened = true;
            m_dbMax = deformedMesh.m_dbMax;
            m_dbMin = deformedMesh.m_dbMin;
            Refresh();
        }

        public void Refresh()
        {
            txtMax.Text = string.Format("{0:g4}", m_dbMax);
            // The midpoint is the plain average. Example: min -2 and max 6 print as 2.
            txtMid.Text = string.Format("{0:g4}", (m_dbMax + m_dbMin) / 2.0);
            txtMin.Text = string.Format("{0:g4}", m_dbMin);
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            deformedMesh.m_blBarOpened = false;
        }
    }
}
