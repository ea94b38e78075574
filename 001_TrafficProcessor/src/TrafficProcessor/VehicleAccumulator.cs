/*
 * Collects vehicle speeds and gives a trimmed mean. AverageSpeed sorts the list in place, drops
 * Count/4 values from each end and averages the rest. For 10 speeds left=2 and right=8, so indices
 * 2–7 (six values) are averaged. With up to three speeds nothing is dropped, and an empty list
 * gives 0.
 */
using System;
using System.Collections.Generic;

namespace TrafficProcessor
{
    internal class VehicleAccumulator
    {
        private List<double> _speed = new List<double>();

        public double AverageSpeed
        {
            get
            {
                _speed.Sort();
                int left = _speed.Count/4;
                int right = _speed.Count - left;
                double result = 0;
                for (int i = left; i < right; i++)
                {
                    result += _speed[i];
                }
                if (right > left)
                {
                    result /= right - left;
                }
                return result;
            }
        }

        public int Count
        {
            get 
            { 
                return _speed.Count; 
            }
        }

        public void AccumulateSpeed(double speed)
        {
            _speed.Add(speed);
        }
    }
}
