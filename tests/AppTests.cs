/*
 * Builds MainPage from its embedded XAML, runs App through Plugin.Run for set spans of clock time,
 * and checks the named controls and the values each LineSeries reads from its items. Values turns
 * the chart's series, in order, into one array each, so indexes 0, 1 and 2 are the X, Y and Z
 * series. Runs can follow one another because Dispatcher.Run drops its timers and queued calls
 * when it ends.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.ChartView;
using Xunit;

namespace SilverlightApplication15.Tests
{
    /// <summary>
    /// One class, so that its tests, which share the one UI thread, never run in parallel.
    /// </summary>
    public class AppTests
    {
        static double[][] Values(RadCartesianChart chart)
        {
            return chart.Series.Cast<LineSeries>().Select(s => s.Points.Select(p => p.Value).ToArray()).ToArray();
        }

        [Fact]
        public void PageHoldsNamedControlsAndThreeSeriesOnOneSource()
        {
            var page = new MainPage();
            Assert.Same(page.LayoutRoot, page.Content);
            Assert.Same(page.brdAcceleration, page.LayoutRoot.Children[0]);
            Assert.Same(page.chartAcceleration, page.brdAcceleration.Child);
            Assert.Equal(Orientation.Horizontal, page.spButtons.Orientation);
            Assert.Equal(new[] { page.btn1, page.btn2, page.btn3, page.btn4 }, page.spButtons.Children);
            var series = page.chartAcceleration.Series.Cast<LineSeries>().ToArray();
            Assert.Equal(new[] { "X", "Y", "Z" }, series.Select(s => s.ValueBinding));
            Assert.All(series, s => Assert.Equal("Date", s.CategoryBinding));
            Assert.All(series, s => Assert.Same(series[0].ItemsSource, s.ItemsSource));
        }

        [Fact]
        public void RunningAppPlotsTheThreeWaveforms()
        {
            var app = new App();
            Plugin.Run(app, TimeSpan.FromSeconds(1));
            var page = Assert.IsType<MainPage>(app.RootVisual);
            double[][] values = Values(page.chartAcceleration);
            Assert.Equal(new double[] { 128, 159, 189 }, values[0].Take(3));
            Assert.Equal(Enumerable.Repeat(254d, 12).Concat(Enumerable.Repeat(0d, 12)), values[1].Take(24));
            Assert.Equal(Enumerable.Range(1, 25).Select(i => i * 10d).Append(0), values[2].Take(26));
        }

        [Fact]
        public void LongRunKeepsTheLast200PointsAndTheirWaveforms()
        {
            var app = new App();
            Plugin.Run(app, TimeSpan.FromSeconds(9));
            double[][] values = Values(((MainPage)app.RootVisual).chartAcceleration);
            Assert.All(values, v => Assert.Equal(200, v.Length));
            Assert.Equal(Enumerable.Range(0, 26).Select(i => i * 10d), values[2].Distinct().OrderBy(v => v));
        }

        [Fact]
        public void UnhandledErrorReachesThePageAndTheRunGoesOn()
        {
            var error = new StringWriter();
            TextWriter standardError = Console.Error;
            // Console.Error is swapped so that what HtmlWindow.Eval writes there can be read back.
            // The finally restores it even when an assertion fails.
            Console.SetError(error);
            try
            {
                var app = new App();
                // This call is queued before Plugin.Run queues Startup, so the throw is the UI
                // thread's first call. Dispatcher.Run rethrows unless an UnhandledException
                // handler sets Handled, so the run going on to plot shows that App's handler did.
                Deployment.Current.Dispatcher.BeginInvoke(() => throw new InvalidOperationException("say \"hi\" at C:\\temp\nnow"));
                Plugin.Run(app, TimeSpan.FromSeconds(0.5));
                Assert.NotEmpty(Values(((MainPage)app.RootVisual).chartAcceleration)[0]);
            }
            finally
            {
                Console.SetError(standardError);
            }
            // The expected text shows the message's double quotes turned into single quotes, and
            // its backslash and newline escaped, before it reached Eval.
            Assert.StartsWith("throw new Error(\"Unhandled Error in Silverlight Application say 'hi' at C:\\\\temp\\nnow", error.ToString());
        }
    }
}
