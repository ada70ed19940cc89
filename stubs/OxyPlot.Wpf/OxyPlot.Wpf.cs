// Stand-in for OxyPlot.Wpf (the WPF renderer of OxyPlot, which the package registry does not serve for this framework).
// It keeps the element types, collections and properties that DormeRex's code and XAML use; nothing is drawn.
// The plot models themselves are the real OxyPlot.Core package.
using System.Collections;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;

[assembly: XmlnsDefinition("http://oxyplot.org/wpf", "OxyPlot.Wpf")]

namespace OxyPlot.Wpf
{
    public class PlotView : Control
    {
        public static readonly DependencyProperty ModelProperty =
            DependencyProperty.Register(nameof(Model), typeof(PlotModel), typeof(PlotView));

        public PlotModel Model
        {
            get { return (PlotModel)GetValue(ModelProperty); }
            set { SetValue(ModelProperty, value); }
        }

        /// <summary>
        /// This stub only forwards the request to the model and draws nothing; the real view also
        /// redraws itself.
        /// </summary>
        public void InvalidatePlot(bool updateData = true) { Model?.InvalidatePlot(updateData); }
    }

    [ContentProperty(nameof(Series))]
    public class Plot : PlotView
    {
        /// <summary>
        /// These collections are only stored; no plot model is built from the series or axes in
        /// them, unlike the real Plot.
        /// </summary>
        public ObservableCollection<Series> Series { get; } = new ObservableCollection<Series>();
        public ObservableCollection<Axis> Axes { get; } = new ObservableCollection<Axis>();
        public LegendPlacement LegendPlacement { get; set; }
        public LegendPosition LegendPosition { get; set; }
        public Brush PlotAreaBackground { get; set; }
        public Thickness PlotAreaBorderThickness { get; set; }
        public PlotType PlotType { get; set; }
    }

    public abstract class Axis : FrameworkElement
    {
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register(nameof(Title), typeof(string), typeof(Axis));

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        /// <summary>
        /// Only Title is a dependency property in this stub, so a XAML binding on any other
        /// property here fails. None of these values is copied into InternalAxis.
        /// </summary>
        public Axes.AxisPosition Position { get; set; }
        public double Minimum { get; set; } = double.NaN;
        public double Maximum { get; set; } = double.NaN;
        public double AbsoluteMinimum { get; set; } = double.MinValue;
        public double MinimumPadding { get; set; }
        public double AxisTitleDistance { get; set; }
        public string Font { get; set; }
        public double FontSize { get; set; }
        public FontWeight FontWeight { get; set; }
        public string TitleFont { get; set; }
        public double TitleFontSize { get; set; }
        public FontWeight TitleFontWeight { get; set; }
        public Color TitleColor { get; set; }
        public Color MajorGridlineColor { get; set; }
        public LineStyle MajorGridlineStyle { get; set; }
        public double MajorGridlineThickness { get; set; }
        public LineStyle MinorGridlineStyle { get; set; }
        public Axes.TickStyle TickStyle { get; set; }
        public Axes.Axis InternalAxis { get; protected set; }
    }

    public class LinearAxis : Axis
    {
        public LinearAxis() { InternalAxis = new Axes.LinearAxis(); }
    }

    public class LogarithmicAxis : Axis
    {
        public LogarithmicAxis() { InternalAxis = new Axes.LogarithmicAxis(); }
    }

    public class CategoryAxis : Axis
    {
        public CategoryAxis() { InternalAxis = new Axes.CategoryAxis(); }
        public string LabelField { get; set; }
        public Collection<string> Labels { get; } = new Collection<string>();
        public double GapWidth { get; set; }
        public double MinorStep { get; set; }
    }

    public abstract class Series : FrameworkElement
    {
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register(nameof(ItemsSource), typeof(IEnumerable), typeof(Series));

        /// <summary>
        /// The items are kept but never turned into points.
        /// </summary>
        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public string Title { get; set; }
        public Color Color { get; set; }
    }

    public class LineSeries : Series
    {
        public LineStyle LineStyle { get; set; }
        public double StrokeThickness { get; set; }
        public MarkerType MarkerType { get; set; }
        public double MarkerSize { get; set; }
        public Color MarkerFill { get; set; }
        public Color MarkerStroke { get; set; }
    }

    public class ColumnSeries : Series
    {
        public Collection<OxyPlot.Series.ColumnItem> Items { get; } = new Collection<OxyPlot.Series.ColumnItem>();
        public string ValueField { get; set; }
        public string LabelFormatString { get; set; }
        public OxyPlot.Series.LabelPlacement LabelPlacement { get; set; }
    }
}
