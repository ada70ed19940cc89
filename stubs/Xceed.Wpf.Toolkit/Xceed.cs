// Stand-in for Xceed's Extended WPF Toolkit (not served by the package registry for this framework).
// The PropertyGrid namespace holds only its control's name. ButtonSpinner is a small working control: its content between two buttons that raise Spin with the direction.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using System.Windows.Media;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit")]

namespace Xceed.Wpf.Toolkit
{
    public enum SpinDirection { Increase, Decrease }

    public class SpinEventArgs : RoutedEventArgs
    {
        public SpinEventArgs(RoutedEvent routedEvent, SpinDirection direction) : base(routedEvent) { Direction = direction; }
        public SpinDirection Direction { get; }
    }

    public delegate void SpinEventHandler(object sender, SpinEventArgs e);

    public class ButtonSpinner : ContentControl
    {
        public static readonly RoutedEvent SpinEvent =
            EventManager.RegisterRoutedEvent(nameof(Spin), RoutingStrategy.Bubble, typeof(SpinEventHandler), typeof(ButtonSpinner));

        public event SpinEventHandler Spin
        {
            add { AddHandler(SpinEvent, value); }
            remove { RemoveHandler(SpinEvent, value); }
        }

        /// <summary>
        /// This stub builds a fixed tree instead of using a template. Both buttons always raise
        /// Spin, and arrow keys and the mouse wheel do nothing, while the toolkit's spinner also
        /// spins on those keys and the wheel.
        /// </summary>
        public ButtonSpinner()
        {
            var up = new RepeatButton { Content = "\u25B2" };
            var down = new RepeatButton { Content = "\u25BC" };
            up.Click += (s, e) => OnSpin(SpinDirection.Increase);
            down.Click += (s, e) => OnSpin(SpinDirection.Decrease);
            var buttons = new StackPanel();
            buttons.Children.Add(up);
            buttons.Children.Add(down);
            var panel = new DockPanel();
            DockPanel.SetDock(buttons, Dock.Right);
            panel.Children.Add(buttons);
            panel.Children.Add(presenter);
            AddVisualChild(panel);
            root = panel;
        }

        private readonly ContentPresenter presenter = new ContentPresenter();
        private readonly FrameworkElement root;

        protected override void OnContentChanged(object oldContent, object newContent)
        {
            base.OnContentChanged(oldContent, newContent);
            presenter.Content = newContent;
        }

        protected virtual void OnSpin(SpinDirection direction)
        {
            RaiseEvent(new SpinEventArgs(SpinEvent, direction));
        }

        protected override int VisualChildrenCount { get { return 1; } }
        protected override Visual GetVisualChild(int index) { return root; }
        protected override Size MeasureOverride(Size constraint) { root.Measure(constraint); return root.DesiredSize; }
        protected override Size ArrangeOverride(Size arrangeBounds) { root.Arrange(new Rect(arrangeBounds)); return arrangeBounds; }
    }
}

namespace Xceed.Wpf.Toolkit.PropertyGrid
{
    /// <summary>
    /// This stub is an empty control that shows nothing, while the toolkit's grid lists and edits
    /// an object's properties.
    /// </summary>
    public class PropertyGrid : Control { }
}
