/*
 * Plots the force-deformation history of one section of one above-grade column element for one
 * component: moment against curvature about local z or y, or axial force against axial strain.
 * Window_Loaded derives the section count and element list from the width of
 * m_dbColumnSectionForce, then sets m_blLoaded so updatePlot runs once with all boxes set.
 * updatePlot passes RecorderOutput.SectionCurve a flat section index. It reads the result as
 * interleaved x, y pairs for both the plot and the View Data text.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using OxyPlot;

namespace DormeRex
{
    // Column Response Relationships: section force against section deformation (m_dbColumnSectionForce against m_dbColumnSectionDeformation)
    public partial class ColumnResponseRelationships : Window
    {
        public DormeRexDoc msbDoc;
        public DormeRexMainWindow mainWindow;
        public OxyPlotData oxyPlotData;
        public string m_strData = "";
        private bool m_blLoaded;
        /// <summary>
        /// Sections per element. The element count and the flat section index both depend on it.
        /// </summary>
        private int m_intNumSections;

        private static readonly string[] m_strForce = { "Moment (local z)", "Moment (local y)", "Axial Force" };
        private static readonly string[] m_strDeformation = { "Curvature (local z)", "Curvature (local y)", "Axial Strain" };

        public ColumnResponseRelationships()
        {
            InitializeComponent();
            oxyPlotData = new OxyPlotData();
            oxyPlotData.Points = new List<DataPoint>();
            this.DataContext = oxyPlotData;
            Line1.Color = Colors.Red;
            oxyModel.PlotAreaBackground = Brushes.White;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            XAxis.TickStyle = OxyPlot.Axes.TickStyle.Inside;
            YAxis.TickStyle = OxyPlot.Axes.TickStyle.Inside;
            // Two sections when the element type is 0; otherwise the column integration point
            // count.
            m_intNumSections = 2;
            if (msbDoc.m_intNonlinearColumnElementType != 0)
                m_intNumSections = msbDoc.m_intNumIntPointsColumn;

            cboElement.Items.Clear();
            // Each section takes three columns, one per component. A 24-column force array with 2
            // sections gives 24 / 6 = 4 elements.
            int numEles = msbDoc.m_dbColumnSectionForce.GetLength(1) / (m_intNumSections * 3);
            for (int i = 0; i < numEles; i++)
                cboElement.Items.Add(String.Format("Element {0:d} of Column {1:d}", i % msbDoc.m_intNumColumnElesAboveGrade + 1, i / msbDoc.m_intNumColumnElesAboveGrade + 1));
            cboSection.Items.Clear();
            for (int i = 0; i < m_intNumSections; i++)
                cboSection.Items.Add(String.Format("Section {0:d}", i + 1));
            cboElement.SelectedIndex = 0;
            cboSection.SelectedIndex = 0;
            cboDirection.SelectedIndex = 0;
            m_blLoaded = true;
            updatePlot();
        }

        private void updatePlot()
        {
            if (!m_blLoaded || cboElement.SelectedIndex < 0 || cboSection.SelectedIndex < 0 || cboDirection.SelectedIndex < 0)
                return;
            int dir = cboDirection.SelectedIndex;
            // Element index 3 and section index 1, with 2 sections per element, give section 7.
            int sectionIndex = cboElement.SelectedIndex * m_intNumSections + cboSection.SelectedIndex;
            double[] curve = RecorderOutput.SectionCurve(msbDoc.m_dbColumnSectionForce, msbDoc.m_dbColumnSectionDeformation, sectionIndex, dir, msbDoc.m_intNumOutStepsActual);

            List<DataPoint> points = new List<DataPoint>();
            // dir picks matching entries from m_strDeformation and m_strForce, so the two arrays
            // must keep the same order.
            m_strData = m_strDeformation[dir] + "  " + m_strForce[dir] + "\r\n";
            // Pairs are read as deformation then force; an odd trailing value is ignored.
            for (int i = 0; i + 1 < curve.Length; i += 2)
            {
                points.Add(new DataPoint(curve[i], curve[i + 1]));
                m_strData += String.Format("{0:g}  {1:g}\r\n", curve[i], curve[i + 1]);
            }
            oxyPlotData.XTitle = m_strDeformation[dir];
            oxyPlotData.YTitle = m_strForce[dir];
            oxyPlotData.Points = points;
            oxyModel.InvalidatePlot(true);
        }

        private void Selection_Changed(object sender, SelectionChangedEventArgs e)
        {
            updatePlot();
        }

        private void btnViewData_Click(object sender, RoutedEventArgs e)
        {
            var viewData = new ViewData
            {
                Owner = this,
                m_strData = m_strData
            };
            // Modal and owned by this window; it shows the curve text from the last updatePlot.
            viewData.ShowDialog();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            mainWindow.Activate();
            // Clears this window's opened flag in msbDoc after handing focus back to the main
            // window.
            msbDoc.m_blOutputColumnResponseRelationshipOpened = false;
        }
    }
}
