/*
 * A window that plots one curve with OxyPlot's WPF controls from a flat array of alternating x and
 * y values. It also builds a plain-text listing of the same pairs for a ViewData dialog. The
 * constructor styles the series, axes, plot area and legend, and binds an OxyPlotData object as
 * DataContext. Before showing the window, the caller must set msbDoc, m_dbData and the titles,
 * because Window_Loaded reads them to build the points, the text and the border thickness. Points2
 * is bound as a second series but in this code only ever receives empty lists.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Xceed.Wpf.Toolkit;
using OxyPlot;
using System.Windows.Media;

namespace DormeRex
{
    public partial class ViewCurve : Window
    {
        public DormeRexDoc msbDoc;
        public OxyPlotData oxyPlotData;
        /// <summary>
        /// The setters are private, and Window_Loaded replaces these lists with new ones, so each
        /// new reference has to be handed to oxyPlotData again.
        /// </summary>
        public IList<DataPoint> Points { get; private set; }
        public IList<DataPoint> Points2 { get; private set; }
        public double[] m_dbData;
        public string m_strData = "";
        public string m_strTitle = "";
        public string m_strXTitle = "";
        public string m_strYTitle = "";

        public ViewCurve()
        {
            InitializeComponent();
            oxyPlotData = new OxyPlotData();
            this.Points = new List<DataPoint>();
            this.Points2 = new List<DataPoint>();
            oxyPlotData.Points = this.Points;
            oxyPlotData.Points2 = this.Points2;
            oxyPlotData.XTitle = "";
            oxyPlotData.YTitle = "";
            this.DataContext = oxyPlotData;
            Line1.Color = Colors.Red;
            Line1.Width = 3;
            XAxis.Font = "Microsoft Sans Serif";
            XAxis.FontSize = 12;
            XAxis.FontWeight = System.Windows.FontWeights.Regular;
            XAxis.TitleFont = "Microsoft Sans Serif";
            XAxis.TitleColor = Colors.Black;
            XAxis.TitleFontSize = 14;
            XAxis.TitleFontWeight = System.Windows.FontWeights.Regular;
            XAxis.AxisTitleDistance = 15;
            XAxis.MajorGridlineColor = Colors.Gainsboro;
            XAxis.MajorGridlineThickness = 1;
            XAxis.MajorGridlineStyle = OxyPlot.LineStyle.Solid;
            YAxis.Font = "Microsoft Sans Serif";
            YAxis.FontSize = 12;
            YAxis.FontWeight = System.Windows.FontWeights.Regular;
            YAxis.TitleFont = "Microsoft Sans Serif";
            YAxis.TitleColor = Colors.Black;
            YAxis.TitleFontSize = 14;
            YAxis.TitleFontWeight = System.Windows.FontWeights.Regular;
            YAxis.AxisTitleDistance = 15;
            YAxis.MajorGridlineColor = Colors.Gainsboro;
            YAxis.MajorGridlineThickness = 1;
            YAxis.MajorGridlineStyle = OxyPlot.LineStyle.Solid;
            oxyModel.PlotAreaBackground = Brushes.White;
            XAxis.MinorGridlineStyle = OxyPlot.LineStyle.Dot;
            YAxis.MinorGridlineStyle = OxyPlot.LineStyle.Dot;
            oxyModel.LegendPlacement = OxyPlot.LegendPlacement.Inside;
            oxyModel.LegendPosition = OxyPlot.LegendPosition.BottomLeft;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            XAxis.TickStyle = OxyPlot.Axes.TickStyle.Inside;
            YAxis.TickStyle = OxyPlot.Axes.TickStyle.Inside;
            // The four document integers map to the Thickness arguments in left, top, right,
            // bottom order.
            oxyModel.PlotAreaBorderThickness = new Thickness(msbDoc.m_intPlotAreaBorderThickness_left, msbDoc.m_intPlotAreaBorderThickness_top,
                msbDoc.m_intPlotAreaBorderThickness_right, msbDoc.m_intPlotAreaBorderThickness_bottom);
            this.Title = m_strTitle;
            oxyPlotData.XTitle = m_strXTitle;
            oxyPlotData.YTitle = m_strYTitle;
            // Resetting the axes drops any earlier zoom or pan, so the view can fit the new data.
            XAxis.InternalAxis.Reset();
            YAxis.InternalAxis.Reset();
            this.Points = new List<DataPoint>();
            this.Points2 = new List<DataPoint>();
            m_strData = "";
            int i;
            // Integer division pairs the values, so a trailing odd value is ignored. For example,
            // 5 values give 2 points from indices 0–1 and 2–3, and an empty array gives no points
            // and empty text.
            int j = m_dbData.GetLength(0) / 2;
            for (i = 0; i < j; i++)
            {
                this.Points.Add(new DataPoint(m_dbData[i * 2], m_dbData[i * 2 + 1]));
                // Each pair becomes one CRLF-terminated line in general ("g") format, for example
                // "1.5  20" for the pair 1.5 and 20.
                m_strData += String.Format("{0:g}  {1:g}\r\n", m_dbData[i * 2], m_dbData[i * 2 + 1]);
            }
            // The new lists must be reassigned before InvalidatePlot(true), which asks the plot to
            // re-read its data and redraw.
            oxyPlotData.Points = this.Points;
            oxyPlotData.Points2 = this.Points2;
            this.oxyModel.InvalidatePlot(true);
        }

        private void btnViewData_Click(object sender, RoutedEventArgs e)
        {
            // The dialog receives the text built in Window_Loaded, so it is empty if the button is
            // used before loading. Setting Owner keeps the dialog tied to this window.
            var viewData = new ViewData()
            {
                Owner = this,
                m_strData = m_strData
            };
            viewData.ShowDialog();
        }
    }
}
