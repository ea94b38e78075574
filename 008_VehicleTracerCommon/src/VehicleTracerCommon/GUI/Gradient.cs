using System.Drawing;

namespace VehicleTracerCommon.GUI
{
    /// <summary>
    /// The two colours of a panel's vertical fill, from top to bottom.
    /// </summary>
    public class Gradient
    {
        public Gradient(Color from, Color to)
        {
            From = from;
            To = to;
        }

        public Color From { get; }
        public Color To { get; }
    }
}
