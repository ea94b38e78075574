using System;
using System.Drawing;
using System.Windows.Forms;
using AreaSelector.Plugin;
using DRAREREX.Misc;

namespace Figures.GUI
{
	/// <summary>
	/// Видео с фигурами поверх кадра: фигуры рисуются в области кадра и редактируются мышью
	/// </summary>
	public class AreaVideoControl : VideoControl
	{
		/// <summary>
		/// Допуск захвата вершины или ребра в пикселях
		/// </summary>
		private const int PIXELS_THRESHOLD = 5;

		/// <summary>
		/// Тип источника видео в сообщении START_VIDEO
		/// </summary>
		private const string CAMERA_SOURCE_TYPE = "CAM";

		private readonly FigureSystem _figures = new FigureSystem();

		/// <summary>
		/// Перед рисованием каждой фигуры обработчик задаёт её цвета.
		/// </summary>
		public event EventHandler<DrawFigureEventArgs> OnDrawFigure;

		public FigureSystem Figures
		{
			get { return _figures; }
		}

		public void Setup(string ip, string camera, NextGateSettings nextSettings)
		{
			Setup(ip, camera, CAMERA_SOURCE_TYPE, string.Empty, nextSettings);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (e.Button == MouseButtons.Left)
			{
				_figures.BeginChange(toVertex(e.Location), threshold);
				Invalidate();
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (_figures.IsChanging)
			{
				_figures.Change(toVertex(e.Location), true);
				Invalidate();
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			// A polygon being drawn stays open between clicks; its next click goes on with it.
			var figure = _figures.ChangingFigure;
			if (e.Button == MouseButtons.Left && figure != null && figure.EditMode != EditMode.POLYLINE)
			{
				_figures.EndChange(true);
				Invalidate();
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			foreach (IFigure figure in _figures)
			{
				var args = new DrawFigureEventArgs { Figure = figure, Colors = new PenBrush { Pen = Pens.Red, TextBrush = Brushes.White } };
				this.Call(OnDrawFigure, args);
				FigureGuiHelper.Draw(figure, e.Graphics, FrameRectangle, args.Colors);
			}
		}

		private Vertex threshold
		{
			get { return FigureGuiHelper.GetThreshold(PIXELS_THRESHOLD, FrameRectangle); }
		}

		private Vertex toVertex(Point point)
		{
			return FigureGuiHelper.Client2Vertex(point, FrameRectangle);
		}
	}
}
