/*
 * Draws figures whose vertices are stored as fractions of a bounding rectangle. Draw looks up a
 * drawer by the figure's exact runtime type, and unknown types draw nothing. Errors are traced
 * rather than thrown. Each drawer converts vertices to pixels with Vertex2Client, skips contours
 * that collapse to a single point, and then uses fillContour and drawContour with the given
 * PenBrush. A null brush, pen or text brush turns off the fill, the outline or the caption. The
 * Client2Vertex overloads and GetThreshold turn pixel positions and distances back into fractions.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using DRAREREX.Misc;

namespace Figures.GUI
{
	class FigureGuiHelper
	{
		/// <summary>
		/// Matching is by exact type, so a subclass of a listed figure finds no drawer.
		/// </summary>
		private static Dictionary<Type,Action<DrawParams>> _drawers = new Dictionary<Type, Action<DrawParams>>()
		{
			{ typeof(Implementation.RectangleFigure), drawRectangle },
			{ typeof(Implementation.LineFigure), drawLine},
			{ typeof(Implementation.PolyLineFigure), drawPolyLine},
			{ typeof(Implementation.SectoredRectangleFigure), drawSectoredRectangle},
			{ typeof(Implementation.TrapeziumFigure), drawTrapeziumFigure},
			{ typeof(Implementation.DirectionFigure), drawDirectionFigure},
			{ typeof(Implementation.QuadrilateralFigure), drawParallelogramFigure}
		};
		private static Font _font = new Font(FontFamily.GenericSansSerif, 12, FontStyle.Bold);

		private class DrawParams
		{
			public IFigure Figure;
			public Graphics Graphics;
			public Rectangle Bounds;
			public PenBrush Colors;
		}
		public static void Draw(IFigure figure, Graphics g, Rectangle bounds, PenBrush colors)
		{
			try
			{
				Action<DrawParams> drawer;
				if (_drawers.TryGetValue(figure.GetType(), out drawer))
				{
					drawer(new DrawParams() { Figure = figure, Graphics = g, Bounds = bounds, Colors = colors });
				}
			}
			catch (Exception ex)
			{
				ExceptionHelper.Trace(ex);
			}
		}
		public static Point Vertex2Client(Vertex v, Rectangle bounds)
		{
			// Scales the 0..1 vertex to the bounds and adds the bounds origin. For example, bounds
			// (10,20,200,100) and vertex (0.5,0.25) give the point (110,45).
			return bounds.Location + new Size(
				Convert.ToInt32(v.X * bounds.Width),
				Convert.ToInt32(v.Y * bounds.Height));
		}
		public static Vertex Client2Vertex(Point point, Rectangle bounds)
		{
			return Client2Vertex((Size)point - (Size)bounds.Location, bounds);
		}
		public static Vertex Client2Vertex(Size size, Rectangle bounds)
		{
			// Uses double division, so bounds with zero width or height give Infinity or NaN
			// rather than an exception.
			return new Vertex(
				(double)size.Width / bounds.Width,
				(double)size.Height / bounds.Height);
		}
		public static Vertex GetThreshold(int pixelsThreshold, Rectangle bounds)
		{
			// Gives a pixel tolerance per axis. For example, 5 px in 200x100 bounds gives (0.025,
			// 0.05).
			return Client2Vertex(new Size(pixelsThreshold, pixelsThreshold), bounds);
		}
		
		private static bool allEqual(IList<Point> points)
		{
			// An empty or one-point list counts as all equal.
			for(int i=1;i<points.Count;i++)
			{
				if(points[i]!=points[i-1])
				{ return false; }
			}
			return true;
		}
		private static List<Point> getPoints(DrawParams p, List<Vertex> contour)
		{
			List<Point> points = contour.ConvertAll(v => Vertex2Client(v, p.Bounds));
			if (allEqual(points))
			{
				// Null tells the callers that the contour has no extent on screen, so they skip
				// it.
				return null;
			}
			return points;
		}
		private static List<Point> getPoints(DrawParams p)
		{
			return getPoints(p, p.Figure.Contour);
		}

		private static void drawRectangle(DrawParams p)
		{
			List<Point> points = getPoints(p);
			if (points != null)
			{
				fillContour(p, points);
				drawContour(p, points, true);
				drawText(p);
			}
		}
		private static void drawText(DrawParams p)
		{
			if (p.Colors.TextBrush != null)
			{
				String text = p.Figure.Caption;
				SizeF size = p.Graphics.MeasureString(text, _font);
				var format = new StringFormat();
				format.LineAlignment = format.Alignment = StringAlignment.Center;
				// Only works for AbstractFigure. Any other type fails the cast, and Draw catches
				// the error.
				Point point = Vertex2Client((p.Figure as AbstractFigure).Center, p.Bounds);
				PointF pf = new PointF(point.X, point.Y);
				// The layout box is twice the measured text size and is centred on the figure's
				// centre, so the centred text sits on that point.
				p.Graphics.DrawString(text, _font, p.Colors.TextBrush, new RectangleF(pf - size, size+size), format);
			}
		}
		private static void drawLine(DrawParams p)
		{
			List<Point> points = getPoints(p);
			if (points != null)
			{
				drawContour(p, points, false);
			}
		}
		private static void drawDirectionFigure(DrawParams p)
		{
			List<Point> points = getPoints(p);
			if (points != null)
			{
				// The first two points form the shaft, and points 1 to 3 form the arrowhead. At
				// least four points are needed, otherwise GetRange throws and Draw catches it.
				drawContour(p, points.GetRange(0, 2), false);
				var arrow = points.GetRange(1, 3);
				fillContour(p, arrow);
				drawContour(p, arrow, true);
			}
		}
		private static void drawPolyLine(DrawParams p)
		{
			List<Point> points = getPoints(p);
			if (points != null)
			{
				// Only a figure in NORMAL edit mode is shown closed and filled. While it is being
				// edited it stays an open line.
				bool closed = (p.Figure.EditMode == EditMode.NORMAL);
				if (closed)
				{
					fillContour(p, points);
				}
				drawContour(p, points, closed);
				drawText(p);
			}
		}
		private static void drawTrapeziumFigure(DrawParams p)
		{
			drawPolyLine(p);
			var figure = p.Figure as Implementation.TrapeziumFigure;
			var dashPen = new Pen(p.Colors.Pen.Color, 1) { DashStyle = System.Drawing.Drawing2D.DashStyle.Dash };
			double rotationRadius = figure.RotationRadius;
			if (rotationRadius != 0)
			{
				Vertex massCenter = figure.MassCenter;
				Point point = Vertex2Client(massCenter, p.Bounds);
				// Converts the radius, given in vertical fractions, to pixels. For example, a
				// radius of 0.1 in a 300 px high area gives a circle of 30 px radius.
				int radius = Vertex2Client(massCenter + new Vertex(0, rotationRadius), p.Bounds).Y - point.Y;
				var size = new Size(radius, radius);
				p.Graphics.DrawEllipse(dashPen, new Rectangle(point - size, size + size));
			}
			var points = getPoints(p, figure.SecondaryContour);
			if (points != null)
			{
				drawContour(p, points, false);
			}
			points = getPoints(p, figure.BoundingContour);
			if (points != null)
			{
				p.Graphics.DrawPolygon(dashPen, points.ToArray());
			}
		}
		private static void drawParallelogramFigure(DrawParams p)
		{
			drawPolyLine(p);
			var figure = p.Figure as Implementation.QuadrilateralFigure;
			var dashPen = new Pen(p.Colors.Pen.Color, 1) { DashStyle = System.Drawing.Drawing2D.DashStyle.Dash };
			var points = getPoints(p, figure.BoundingContour);
			if (points != null)
			{
				p.Graphics.DrawPolygon(dashPen, points.ToArray());
			}
		}
		private static void drawSectoredRectangle(DrawParams p)
		{
			List<Point> points = getPoints(p);
			var sectoredFigure = p.Figure as Implementation.SectoredRectangleFigure;
			if (sectoredFigure != null && points != null)
			{
				drawContour(p, getPoints(p), true);
				for(int sector=0;sector<2;sector++)
				{
					var vertices = sectoredFigure.GetSectorPoints(sector);
					points = vertices.ConvertAll(v => Vertex2Client(v, p.Bounds));
					fillContour(p, points);
					drawContour(p, points, true);
					if (p.Colors.TextBrush != null)
					{
						Point center = Vertex2Client(sectoredFigure.GetSectorCenter(sector), p.Bounds);
						// The fixed offsets of 7 and 9 pixels roughly centre the one-digit sector
						// numbers "1" and "2".
						p.Graphics.DrawString((sector + 1).ToString(), _font, p.Colors.TextBrush, new PointF(center.X - 7, center.Y - 9));
					}
				}
			}
		}
		private static void fillContour(DrawParams p, List<Point> points)
		{
			if (p.Colors.Brush != null)
			{
				if (p.Colors.FillOutside)
				{
					// Copies the list so that the caller's points are not changed.
					points = new List<Point>(points);
					// Closes the contour, travels to the upper-left corner and goes round the
					// bounds. With alternating fill, the area inside the contour is covered twice
					// and left empty, so only the area outside it is painted.
					points.Add(points[0]);
					points.Add(p.Bounds.Location);	// upper left
					points.Add(new Point(p.Bounds.Left, p.Bounds.Bottom));	// lower left
					points.Add(new Point(p.Bounds.Right, p.Bounds.Bottom));	// lower right
					points.Add(new Point(p.Bounds.Right, p.Bounds.Top));	// upper right
					points.Add(p.Bounds.Location);
				}
				p.Graphics.FillPolygon(p.Colors.Brush, points.ToArray());
			}
		}
		private static void drawContour(DrawParams p, List<Point> points, bool closed)
		{
			Pen pen = p.Colors.Pen;
			if (pen != null)
			{
				if (closed)
				{
					p.Graphics.DrawPolygon(pen, points.ToArray());
				}
				else
				{
					p.Graphics.DrawLines(pen, points.ToArray());
				}
				// Vertex markers are drawn only when there is a pen, since drawPoint uses that
				// pen.
				points.ForEach(pt => drawPoint(p, pt));
			}
		}
		private static void drawPoint(DrawParams p, Point point)
		{
			// The marker is a square about as wide as two half pen widths. For example, a width of
			// 3 gives an offset of 2 and a 4x4 square, and a width of 1 gives an offset of 0.
			int offset = Convert.ToInt32(p.Colors.Pen.Width / 2);
			p.Graphics.DrawRectangle(p.Colors.Pen, point.X - offset, point.Y - offset, offset * 2, offset * 2);
		}
	}
}
