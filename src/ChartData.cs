/*
 * Holds one chart point: its position and its numeric value.
 */
using System;

namespace SilverlightApplication15
{
    public class ChartData
    {
        public int Index { get; set; }
        public double Data { get; set; }
    }
}
