using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Browser;
using System.Windows.Threading;
using Telerik.Windows.Controls.ChartView;

namespace SilverlightApplication15
{
    public partial class MainPage : UserControl
    {
        /// <summary>
        /// Ticks run on the UI thread, so AddPoint can touch the chart's collection directly.
        /// </summary>
        readonly DispatcherTimer timer = new DispatcherTimer();
        readonly ObservableCollection<AccelerationChartValue> AccelChartPoints = new ObservableCollection<AccelerationChartValue>();

        /// <summary>
        /// Points added so far; the collection keeps only the last 200, so its Count can't index
        /// the buffers.
        /// </summary>
        long pointsAdded;

        double[] SineBuffer = new double[200];
        double[] SquareBuffer = new double[200];
        double[] SawBuffer = new double[200];

        public MainPage()
        {
            InitializeComponent();

            // All three series share one collection and each plots a different property (X, Y, Z)
            // against Date, so one Add per tick moves all three lines together.
            foreach (CartesianSeries series in chartAcceleration.Series)
            {
                series.ItemsSource = AccelChartPoints;
            }

            GenerateSine();
            GenerateSquare();
            GenerateSawtooth();

            // Integer division gives 4000 / 120 = 33 ms, about 30 points per second.
            timer.Interval = TimeSpan.FromMilliseconds((1000 * 4) / 120);

            timer.Tick += AddPoint;

            timer.Start();
        }

        private void GenerateSine()
        {
            int nSamples = 200;
            double SIGNAL_FREQ_HZ = 2;
            double SAMPLE_RATE_HZ = 50;
            // (int)(50 / 2) = 25 samples per cycle, so the 200-sample buffer holds exactly 8 sine
            // cycles.
            int SAMPLES_PER_CYCLE = (int)(SAMPLE_RATE_HZ / SIGNAL_FREQ_HZ);
            double angle = 2d * Math.PI / SAMPLES_PER_CYCLE;
            double val = 0;
            for (int i = 0; i < nSamples; i++)
            {
                val = Math.Sin(angle * (i % SAMPLES_PER_CYCLE));
                // Shifts the -1..1 sine into roughly 1..255.
                SineBuffer[i] = (Math.Floor(val * 127d) + 128);
            }
        }

        private void GenerateSquare()
        {
            int nSamples = 200;
            double SIGNAL_FREQ_HZ = 2;
            double SAMPLE_RATE_HZ = 50;
            // (int)(50 / 4) = 12 samples per half cycle, so the level flips every 12 samples and a
            // full period is 24.
            int SAMPLES_PER_HALF_CYCLE = (int)(SAMPLE_RATE_HZ / (SIGNAL_FREQ_HZ * 2));
            int val = 127;
            int valCount = 0;
            for (int i = 0; i < nSamples; i++)
            {
                if (valCount >= SAMPLES_PER_HALF_CYCLE)
                {
                    valCount = 0;
                    val = val * -1;
                }
                // Gives only 254 (high) or 0 (low).
                SquareBuffer[i] = val + 127;
                valCount++;
            }
        }

        private void GenerateSawtooth()
        {
            int nSamples = 200;
            double SIGNAL_FREQ_HZ = 2;
            double SAMPLE_RATE_HZ = 50;
            // 25 samples per cycle, as in GenerateSine.
            int SAMPLES_PER_CYCLE = (int)(SAMPLE_RATE_HZ / SIGNAL_FREQ_HZ);
            double val = 0;
            int valCount = 0;
            // 255 / 25 = 10.2, which rounds to a step of 10.
            double incr = 255d / SAMPLES_PER_CYCLE;
            for (int i = 0; i < nSamples; i++)
            {
                // The first ramp is 10, 20, ..., 250, then one sample of 0; the count restarts at 1
                // after it, so later teeth run 0, 10, ..., 240 over 25 samples. 255 is never reached.
                if (valCount >= SAMPLES_PER_CYCLE)
                {
                    valCount = 0;
                    val = 0;
                }
                else
                {
                    val += Math.Round(incr, 0);
                    if (val > 255)
                    {
                        val = 255;
                    }
                }
                SawBuffer[i] = val;

                valCount++;
            }
        }

        private void AddPoint(object sender, EventArgs args)
        {
            // pointsAdded is read before it is raised, so the first point uses index 0; the modulo
            // wraps every 200 points, and a square or sawtooth period that does not divide 200
            // restarts its phase at the wrap.
            AccelChartPoints.Add(new AccelerationChartValue
                                     {
                                         Date = DateTime.Now,
                                         X = SineBuffer[pointsAdded % 200],
                                         Y = SquareBuffer[pointsAdded % 200],
                                         Z = SawBuffer[pointsAdded % 200]
                                     });
            pointsAdded++;
            // The oldest point goes once there are 200, so the chart shows about the last 6.6 s.
            if (AccelChartPoints.Count > 200)
            {
                AccelChartPoints.RemoveAt(0);
            }
        }
    }
}
