/*
 * Holds the pen, fill and text brushes used for drawing figures.
 */
using System.Drawing;

namespace Figures.GUI
{
	public class PenBrush
	{
		public Pen Pen;
		public Brush Brush;
		public Brush TextBrush;
		public bool FillOutside;
	}
}
