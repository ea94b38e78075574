/*
 * Window layout settings; SetRelativePos replaces the whole stored rectangle with the four given
 * values.
 */
using System.Drawing;

namespace VehicleTracerCommon
{
    public class UIClientSettings
    {
        public bool ShowForm = true;
        public Rectangle DrarerexPosition;
        public bool AllowedMove;
        public int DisplayIndex;

        public void SetRelativePos(int relX, int relY, int relW, int relH)
        {
            DrarerexPosition = new Rectangle(relX, relY, relW, relH);
        }
    }
}
