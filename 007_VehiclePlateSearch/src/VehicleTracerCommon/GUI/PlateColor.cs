using System;
using System.Drawing;

namespace VehicleTracerCommon.GUI
{
    /// <summary>
    /// A plate colour of the database: its id and its basic and extra colours (RGB values). As a
    /// filter value it is the condition on its id.
    /// </summary>
    public class PlateColor
    {
        public PlateColor(Guid colorId, int basic, int extra)
        {
            ColorId = colorId;
            BasicColor = basic;
            ExtraColor = extra;
        }

        public Guid ColorId { get; private set; }

        public int BasicColor { get; private set; }

        public int ExtraColor { get; private set; }

        public string Name
        {
            get
            {
                string basic = ColorTranslator.ToHtml(Color.FromArgb(BasicColor));
                return BasicColor == ExtraColor ? basic : basic + " / " + ColorTranslator.ToHtml(Color.FromArgb(ExtraColor));
            }
        }

        public override string ToString()
        {
            return "='" + ColorId + "'";
        }
    }
}
