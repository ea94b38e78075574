using System;

namespace Figures.GUI
{
	/// <summary>
	/// Ячейка выбора фигуры: её заголовок и идентификатор переходят к фигуре, выделение ячейки
	/// выделяет фигуру, отключение ячейки удаляет фигуру
	/// </summary>
	public interface ICell
	{
		string Caption { get; }

		Guid Guid { get; }

		bool IsSelected { get; set; }

		event EventHandler OnSelectionChanged;

		event EventHandler OnDisabled;
	}
}
