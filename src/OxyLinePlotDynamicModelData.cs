/*
 * Builds OxyPlot line plots from arrays of (x, y) rows. SetUpModel replaces the axes, LoadData
 * appends one series per array, and ResetSeries removes them. A caller that redraws must call
 * ResetSeries before LoadData, or the old lines stay beside the new ones. The subclasses change
 * only the Y axis type, through CreateYAxis, or give LoadData a form without the plot number.
 */
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;

namespace DormeRex
{
    // A plot model with one line for each set of points (X[k][i, 0], X[k][i, 1]) titled Title[k] (RepairCostAndTime).
    public class OxyLinePlotDynamicModelData
    {
        public PlotModel PlotModel { get; private set; }

        public OxyLinePlotDynamicModelData()
        {
            PlotModel = new PlotModel();
            PlotModel.PlotAreaBackground = OxyColors.White;
            PlotModel.LegendBorder = OxyColors.Black;
            PlotModel.LegendPlacement = LegendPlacement.Outside;
        }

        public void SetUpModel(string xTitle, string yTitle)
        {
            PlotModel.Axes.Clear();
            PlotModel.Axes.Add(new LinearAxis { Position = AxisPosition.Bottom, Title = xTitle, MajorGridlineStyle = LineStyle.Solid, MinorGridlineStyle = LineStyle.Dot });
            // The Y axis comes from the virtual CreateYAxis, so a subclass can supply another axis
            // type while keeping this position, title and grid style.
            Axis yAxis = CreateYAxis();
            yAxis.Position = AxisPosition.Left;
            yAxis.Title = yTitle;
            yAxis.MajorGridlineStyle = LineStyle.Solid;
            yAxis.MinorGridlineStyle = LineStyle.Dot;
            PlotModel.Axes.Add(yAxis);
        }

        protected virtual Axis CreateYAxis()
        {
            return new LinearAxis();
        }

        public void ResetSeries()
        {
            PlotModel.Series.Clear();
        }

        public void LoadData(int plotNo, double[][,] X, string[] Title)
        {
            // The loop stops at the shorter of X and Title, and null arrays are skipped. For
            // example, with three arrays, two titles and X[0] null, only X[1] becomes a series,
            // titled Title[1].
            for (int k = 0; k < X.Length && k < Title.Length; k++)
            {
                if (X[k] == null) continue;
                LineSeries series = new LineSeries { Title = Title[k], StrokeThickness = 2 };
                for (int i = 0; i < X[k].GetLength(0); i++)
                    series.Points.Add(new DataPoint(X[k][i, 0], X[k][i, 1]));
                PlotModel.Series.Add(series);
            }
            // InvalidatePlot(true) makes the view update its data and redraw with the series just
            // added.
            PlotModel.InvalidatePlot(true);
        }
    }

    // The same with a logarithmic Y axis (hazard curves).
    public class OxyLineLogYPlotDynamicModelData : OxyLinePlotDynamicModelData
    {
        protected override Axis CreateYAxis()
        {
            return new LogarithmicAxis();
        }
    }

    // The profiles of a column or pile at several steps (ColumnResponseProfiles, PileResponseProfiles).
    public class OxyHistoryProfileLinePlotDynamicModelData : OxyLinePlotDynamicModelData
    {
        public void LoadData(double[][,] X, string[] Title)
        {
            LoadData(0, X, Title);
        }
    }
}
