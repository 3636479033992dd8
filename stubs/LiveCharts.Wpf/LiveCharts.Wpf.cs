// Stand-in for LiveCharts 0.9 (LiveCharts.Wpf, LiveCharts.Geared), which the package registry here does not serve.
// A chart renderer is not rebuilt: this draws nothing. It holds only the types and members that
// MainWindow.xaml and MainWindow.xaml.cs use, so that multi_daq builds and its code runs.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using LiveCharts.Helpers;
using LiveCharts.Wpf;

namespace LiveCharts.Helpers
{
    public class ChartCollection<T> : ObservableCollection<T>
    {
    }
}

namespace LiveCharts
{
    public class SeriesCollection : ChartCollection<LineSeries>
    {
    }

    /// <summary>
    /// This enum holds only X and Xy, unlike LiveCharts, which also has None and Y; so a Zoom left
    /// unset here reads as X, the enum's zero value, where LiveCharts defaults to None.
    /// </summary>
    public enum ZoomingOptions
    {
        X,
        Xy
    }

    public enum TooltipSelectionMode
    {
        SharedXValues
    }
}

namespace LiveCharts.Geared
{
    public class GearedValues<T> : List<T>
    {
    }
}

namespace LiveCharts.Wpf
{
    /// <summary>
    /// This chart has no template or rendering, so nothing is drawn, zoomed or hovered, and setting
    /// Series triggers no redraw, unlike LiveCharts, which plots and updates the series.
    /// </summary>
    public class CartesianChart : Control
    {
        public static readonly DependencyProperty SeriesProperty =
            DependencyProperty.Register("Series", typeof(SeriesCollection), typeof(CartesianChart));
        public static readonly DependencyProperty ZoomProperty =
            DependencyProperty.Register("Zoom", typeof(ZoomingOptions), typeof(CartesianChart));
        public static readonly DependencyProperty HoverableProperty =
            DependencyProperty.Register("Hoverable", typeof(bool), typeof(CartesianChart));

        public CartesianChart()
        {
            AxisX = new List<Axis>();
            AxisY = new List<Axis>();
            DataTooltip = new DefaultTooltip();
        }

        public SeriesCollection Series
        {
            get { return (SeriesCollection)GetValue(SeriesProperty); }
            set { SetValue(SeriesProperty, value); }
        }

        public ZoomingOptions Zoom
        {
            get { return (ZoomingOptions)GetValue(ZoomProperty); }
            set { SetValue(ZoomProperty, value); }
        }

        public bool Hoverable
        {
            get { return (bool)GetValue(HoverableProperty); }
            set { SetValue(HoverableProperty, value); }
        }

        public List<Axis> AxisX { get; set; }
        public List<Axis> AxisY { get; set; }
        public UserControl DataTooltip { get; set; }
    }

    public class Axis : FrameworkElement
    {
        public static readonly DependencyProperty LabelFormatterProperty =
            DependencyProperty.Register("LabelFormatter", typeof(Func<double, string>), typeof(Axis));
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(string), typeof(Axis));

        public Func<double, string> LabelFormatter
        {
            get { return (Func<double, string>)GetValue(LabelFormatterProperty); }
            set { SetValue(LabelFormatterProperty, value); }
        }

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }
    }

    public class LineSeries : FrameworkElement
    {
        public string Title { get; set; }
        public System.Collections.IEnumerable Values { get; set; }
        public double LineSmoothness { get; set; }
        public double StrokeThickness { get; set; }
        public Brush Stroke { get; set; }
        public Brush Fill { get; set; }
    }

    public class DefaultTooltip : UserControl
    {
        public TooltipSelectionMode SelectionMode { get; set; }
    }
}
