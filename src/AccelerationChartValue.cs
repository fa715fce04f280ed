/*
 * Holds one chart sample, which is three numeric readings named X, Y and Z plus a timestamp,
 * behind plain get/set properties with no validation.
 */
using System;
namespace SilverlightApplication15
{
    public class AccelerationChartValue
    {
        private double x;
        private double y;
        private double z;
        private DateTime date;

        public double X
        {
            get { return x; }
            set { x = value; }
        }

        public double Y
        {
            get { return y; }
            set { y = value; }
        }

        public double Z
        {
            get { return z; }
            set { z = value; }
        }

        /// <summary>
        /// Any DateTime is stored as given.
        /// </summary>
        public DateTime Date
        {
            get { return date; }
            set { date = value; }
        }
    }
}
