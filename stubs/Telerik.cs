// Stand-in for Telerik's chart and button controls: the members that src/ and its XAML use. A
// LineSeries gives the points it plots instead of drawing them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Telerik.Windows.Controls.ChartView;

namespace Telerik.Windows.Controls
{
    public class RadCartesianChart : FrameworkElement
    {
        public FrameworkElement HorizontalAxis { get; set; }
        public FrameworkElement VerticalAxis { get; set; }
        public List<CartesianSeries> Series { get; } = new List<CartesianSeries>();
    }

    public class RadRadioButton : FrameworkElement
    {
    }
}

namespace Telerik.Windows.Controls.ChartView
{
    public class DateTimeContinuousAxis : FrameworkElement
    {
    }

    public class LinearAxis : FrameworkElement
    {
    }

    public class CartesianSeries : FrameworkElement
    {
        public IEnumerable ItemsSource { get; set; }
    }

    public class LineSeries : CartesianSeries
    {
        public string CategoryBinding { get; set; }
        public string ValueBinding { get; set; }

        /// <summary>
        /// Each item of ItemsSource, in order, read by the category and value binding names.
        /// </summary>
        public IEnumerable<(object Category, double Value)> Points
        {
            get
            {
                return (ItemsSource ?? new object[0]).Cast<object>().Select(item => (Read(item, CategoryBinding), Convert.ToDouble(Read(item, ValueBinding))));
            }
        }

        static object Read(object item, string name)
        {
            return item.GetType().GetProperty(name).GetValue(item);
        }
    }
}
