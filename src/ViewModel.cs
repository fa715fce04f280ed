/*
 * Builds a fresh list of 2048 random points about every 27 milliseconds and publishes it through
 * Data, raising a change notification for each new list.
 */
using System;
using System.Collections.Generic;
using Telerik.Windows.Controls.Charting;
using Telerik.Windows.Controls;
using System.Windows.Threading;
namespace SilverlightApplication15
{
    public class ViewModel : ViewModelBase
    {
        private List<ChartData> data;
        public ViewModel()
        {
            DispatcherTimer timer = new DispatcherTimer()
            {
                Interval = TimeSpan.FromMilliseconds(27)
            };
            timer.Tick += timer_Tick;
            timer.Start();
        }
        public List<ChartData> Data
        {
            get { return data; }
            set
            {
                // Each tick assigns a new list, so this reference check passes and the
                // notification fires every time.
                if (data != value)
                {
                    data = value;
                    OnPropertyChanged("Data");
                }
            }
        }

        /// <summary>
        /// The fixed seed makes every run produce the same value sequence.
        /// </summary>
        Random rand = new Random(123456);
        private void timer_Tick(object sender, EventArgs e)
        {
            List<ChartData> data = new List<ChartData>();
            for (int i = 0; i < 2048; i++)
            {
                data.Add(new ChartData { Index = i, Data = rand.Next(10, 100) });
            }
            Data = data;
        }
    }
}
