/*
 * Converts between form bounds in pixels and positions stored as percentages of a screen.
 * GetBounds expresses a form's location and size as percentages of the primary monitor.
 * DRAREREXPosition2Bounds turns a percentage rectangle into pixels on a chosen monitor, and
 * SetBounds applies that result, going through Invoke when called off the form's UI thread.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Linq;

namespace DRAREREX.Misc.UICtrl
{
    class BoundsForm
    {
        private const int PERCENTS = 100;
        private delegate void _dSetBounds(Form form, Rectangle bounds, bool applyLocation, int monitor); 

        public static void SetBounds(Form form, Rectangle bounds, bool applyLocation, int monitor)
        {
            if (form != null)
            {
                if (form.InvokeRequired)
                {
                    form.Invoke(new _dSetBounds(setBounds), form, bounds, applyLocation, monitor);
                }
                else
                {
                    setBounds(form, bounds, applyLocation, monitor);
                }
            }
        }

        public static Rectangle GetBounds(Form form)
        {
            Size size = SystemInformation.PrimaryMonitorSize;
            
            // Integer division truncates, so on a 1920-wide monitor Left 500 gives 500*100/1920 =
            // 26.
            return new Rectangle(form.Left * PERCENTS / size.Width, form.Top * PERCENTS / size.Height,
                form.Width * PERCENTS / size.Width, form.Height * PERCENTS / size.Height);
        }

        public static Rectangle DRAREREXPosition2Bounds(Rectangle drarerexPosition, int monitor = 0)
        {
            Screen[] screens = Screen.AllScreens;
            var screenHelpers = screens.ToList();
            // Monitor indices count screens from left to right, then top to bottom, not in
            // Screen.AllScreens order.
            screenHelpers = screenHelpers.OrderBy(x => x.Bounds.Left).ThenBy(x => x.Bounds.Top).ToList();
            Size screenSize;
            Rectangle workingArea;
            // An index past the last screen falls back to the primary monitor's size and working
            // area.
            if (screens.Length == 0 || monitor >= screens.Length)
            {
                screenSize = SystemInformation.PrimaryMonitorSize;
                workingArea = SystemInformation.WorkingArea; 
            }
            else
            {
                screenSize = screenHelpers[monitor].Bounds.Size;
                workingArea = screenHelpers[monitor].WorkingArea;
            }
            // The offset starts at the working area origin but scales by the full screen size, so
            // Left 25 on a 1920-wide screen whose working area starts at 0 gives x = 480.
            var loc = new Point(   workingArea.Left + screenSize.Width*drarerexPosition.Left/PERCENTS,
                                workingArea.Top + screenSize.Height*drarerexPosition.Top/PERCENTS);
            var size = new Size(screenSize.Width*drarerexPosition.Width/PERCENTS,
                                screenSize.Height*drarerexPosition.Height/PERCENTS);
            return new Rectangle(loc, size);
        }

        private static void setBounds(Form form, Rectangle bounds, bool applyLocation, int monitor = 0)
        {
            Rectangle newLocation = DRAREREXPosition2Bounds(bounds, monitor);
            var p = form.Location;
            // Without applyLocation, only the size changes and the form keeps its current
            // location.
            if (applyLocation)
            {
                form.StartPosition = FormStartPosition.Manual;
                p = newLocation.Location;
            }

            form.Bounds = new Rectangle(p, newLocation.Size);
        }
    }
}
