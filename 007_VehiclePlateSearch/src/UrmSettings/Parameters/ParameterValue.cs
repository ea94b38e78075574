namespace UrmSettings.Parameters;

/// <summary>
/// One named setting of a detector: its value and whether it is in use.
/// </summary>
public class ParameterValue
{
    public string Name { get; set; }
    public bool Enabled { get; set; }
    public string Value { get; set; }
}
