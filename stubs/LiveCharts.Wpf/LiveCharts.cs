/*
 * Stand-in for the LiveCharts and LiveCharts.Wpf chart library, which the package registry does
 * not serve. It holds only the members that SearchPositionsChartView and its view model use. It is
 * not a renderer: the chart keeps the series and axes it is given and draws nothing. The members
 * bound in XAML are dependency properties, and the axes are freezables held by the chart, so they
 * take the chart's DataContext and their bindings work as with the real library.
 */
namespace LiveCharts
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    /// <summary>
    /// Where the chart's legend stands.
    /// </summary>
    public enum LegendLocation
    {
        None,
        Top,
        Bottom,
        Left,
        Right
    }

    /// <summary>
    /// The series shown by a chart.
    /// </summary>
    public class SeriesCollection : ObservableCollection<Wpf.LineSeries>
    {
    }

    /// <summary>
    /// The values of one series.
    /// </summary>
    public class ChartValues<T> : ObservableCollection<T>
    {
        public void AddRange(IEnumerable<T> values)
        {
            foreach (T value in values)
            {
                Add(value);
            }
        }
    }
}

namespace LiveCharts.Wpf
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    /// <summary>
    /// A series drawn as a line.
    /// </summary>
    public class LineSeries
    {
        public string Title { get; set; }

        public ChartValues<int> Values { get; set; }

        public double LineSmoothness { get; set; }

        public Brush Stroke { get; set; }
    }

    /// <summary>
    /// One axis of a chart.
    /// </summary>
    public class Axis : Freezable
    {
        public static readonly DependencyProperty LabelsProperty = DependencyProperty.Register(nameof(Labels), typeof(IList<string>), typeof(Axis));

        public static readonly DependencyProperty MinValueProperty = DependencyProperty.Register(nameof(MinValue), typeof(double), typeof(Axis), new PropertyMetadata(double.NaN));

        public static readonly DependencyProperty MaxValueProperty = DependencyProperty.Register(nameof(MaxValue), typeof(double), typeof(Axis), new PropertyMetadata(double.NaN));

        public static readonly DependencyProperty LabelFormatterProperty = DependencyProperty.Register(nameof(LabelFormatter), typeof(Func<double, string>), typeof(Axis));

        public IList<string> Labels
        {
            get => (IList<string>)GetValue(LabelsProperty);
            set => SetValue(LabelsProperty, value);
        }

        public double MinValue
        {
            get => (double)GetValue(MinValueProperty);
            set => SetValue(MinValueProperty, value);
        }

        public double MaxValue
        {
            get => (double)GetValue(MaxValueProperty);
            set => SetValue(MaxValueProperty, value);
        }

        public Func<double, string> LabelFormatter
        {
            get => (Func<double, string>)GetValue(LabelFormatterProperty);
            set => SetValue(LabelFormatterProperty, value);
        }

        protected override Freezable CreateInstanceCore()
        {
            return new Axis();
        }
    }

    /// <summary>
    /// The axes of one direction.
    /// </summary>
    public class AxesCollection : FreezableCollection<Axis>
    {
    }

    /// <summary>
    /// A chart with X and Y axes.
    /// </summary>
    public class CartesianChart : Control
    {
        public static readonly DependencyProperty SeriesProperty = DependencyProperty.Register(nameof(Series), typeof(SeriesCollection), typeof(CartesianChart));

        public static readonly DependencyProperty AxisXProperty = DependencyProperty.Register(nameof(AxisX), typeof(AxesCollection), typeof(CartesianChart));

        public static readonly DependencyProperty AxisYProperty = DependencyProperty.Register(nameof(AxisY), typeof(AxesCollection), typeof(CartesianChart));

        public CartesianChart()
        {
            // Each chart gets its own axes, held as values of its properties, so the axes inherit
            // the chart's DataContext.
            AxisX = new AxesCollection();
            AxisY = new AxesCollection();
        }

        public SeriesCollection Series
        {
            get => (SeriesCollection)GetValue(SeriesProperty);
            set => SetValue(SeriesProperty, value);
        }

        public AxesCollection AxisX
        {
            get => (AxesCollection)GetValue(AxisXProperty);
            set => SetValue(AxisXProperty, value);
        }

        public AxesCollection AxisY
        {
            get => (AxesCollection)GetValue(AxisYProperty);
            set => SetValue(AxisYProperty, value);
        }

        public LegendLocation LegendLocation { get; set; }
    }
}
