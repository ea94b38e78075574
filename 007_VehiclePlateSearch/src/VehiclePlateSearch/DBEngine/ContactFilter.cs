/*
 * Carries two integer settings, Delta and MinCount, with no behavior of its own.
 */
namespace VehiclePlateSearch.DBEngine
{
  public class ContactFilter
  {
    public int Delta { get; set; }
    public int MinCount { get; set; }
  }
}
