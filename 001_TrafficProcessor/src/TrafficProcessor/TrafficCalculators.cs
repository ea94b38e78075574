namespace TrafficProcessor
{
    /// <summary>
    /// Keys of ProcessingModule's calculators.
    /// </summary>
    public enum TrafficCalculators
    {
        Data
    }
}
