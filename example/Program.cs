using System;
using System.Linq;
using System.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.ChartView;

namespace Example
{
    /// <summary>
    /// Runs the app as the plug-in would for the seconds given, then prints what its chart plots,
    /// one line a series.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            var app = new SilverlightApplication15.App();
            Plugin.Run(app, TimeSpan.FromSeconds(double.Parse(args[0])));
            var chart = (RadCartesianChart)((FrameworkElement)app.RootVisual).FindName("chartAcceleration");
            foreach (LineSeries series in chart.Series)
            {
                Console.WriteLine(series.ValueBinding + ": " + string.Join(" ", series.Points.Select(p => p.Value)));
            }
        }
    }
}
