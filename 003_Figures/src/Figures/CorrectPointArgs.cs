using System;

namespace Figures
{
	/// <summary>
	/// Аргумент события коррекции точки
	/// </summary>
	public class CorrectPointArgs : EventArgs
	{
		/// <summary>
		/// Корректируемая точка
		/// </summary>
		public Vertex Point;

		/// <summary>
		/// Ограничения для коррекции точки
		/// </summary>
		public CorrectionInfo CorrectionInfo;
	}
}
