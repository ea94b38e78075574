using System;

namespace Figures.GUI
{
	/// <summary>
	/// Аргумент события рисования фигуры: обработчик задаёт цвета
	/// </summary>
	public class DrawFigureEventArgs : EventArgs
	{
		public IFigure Figure { get; set; }

		public PenBrush Colors { get; set; }
	}
}
