namespace Figures
{
	/// <summary>
	/// Ограничения для коррекции точки
	/// </summary>
	public class CorrectionInfo
	{
	}
}
