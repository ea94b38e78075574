using System.Collections.Generic;

namespace Figures
{
	/// <summary>
	/// Ограничение точки прямоугольником: AllowedArea[0] - минимум, AllowedArea[1] - максимум
	/// </summary>
	public class StandartCorrectionInfo : CorrectionInfo
	{
		public List<Vertex> AllowedArea { get; set; }
	}
}
