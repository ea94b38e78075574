namespace AreaSelector.Plugin
{
	/// <summary>
	/// Учётная запись видеосервера NextGate
	/// </summary>
	public class NextGateSettings
	{
		public string Login { get; set; }

		public string Pwd { get; set; }
	}
}
