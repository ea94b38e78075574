namespace Figures
{
	/// <summary>
	/// Направление смещения вершин при изменении примитива
	/// </summary>
	public enum MoveDirection
	{
		NONE,
		ALL,
		LEFT_RIGHT,
		UP_DOWN,
		UP_LEFT,
		UP_RIGHT,
		ROTATE
	}
}
