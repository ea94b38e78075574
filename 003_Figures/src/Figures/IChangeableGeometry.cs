namespace Figures
{
	/// <summary>
	/// Геометрия, изменяемая перетаскиванием: захват точки, перемещение, завершение
	/// </summary>
	public interface IChangeableGeometry
	{
		/// <summary>
		/// Идёт ли изменение
		/// </summary>
		bool IsChanging { get; }

		/// <summary>
		/// Направление смещения вершин при захвате точки с допуском
		/// </summary>
		MoveDirection GetMoveDirection(Vertex point, Vertex threshold);

		/// <summary>
		/// Приступает к изменению с захватом точки
		/// </summary>
		void BeginChange(Vertex point, Vertex threshold);

		/// <summary>
		/// Перемещает захваченную точку
		/// </summary>
		void Change(Vertex point, bool modified);

		/// <summary>
		/// Заканчивает изменение, принимая или отменяя его
		/// </summary>
		bool EndChange(bool accept);
	}
}
