using System;
using System.Collections.Generic;

namespace Figures
{
	/// <summary>
	/// Геометрический примитив
	/// </summary>
	public interface IFigure : IChangeableGeometry
	{
		string Id { get; set; }

		string Caption { get; set; }

		Guid Guid { get; set; }

		/// <summary>
		/// Контур примитива
		/// </summary>
		List<Vertex> Contour { get; }

		/// <summary>
		/// Режим редактирования фигуры
		/// </summary>
		EditMode EditMode { get; }

		/// <summary>
		/// Коррекция точки во время изменения
		/// </summary>
		event EventHandler<CorrectPointArgs> OnCorrectPoint;
	}
}
