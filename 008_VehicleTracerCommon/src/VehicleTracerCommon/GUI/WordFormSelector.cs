/*
 * Chooses one of three word forms for a count, using its last one or two digits.
 */
namespace VehicleTracerCommon.GUI
{
  class WordFormSelector
  {
    public static string Case(int number, string one, string two, string five)
    {
      if (number < 0)
      {
        number *= -1;
      }
      // Teens keep two digits: 12 stays 12, giving five, while 22 becomes 2, giving two.
      number %= (number % 100 < 20 ? 20 : 10);
      if (number == 1)
      {
        return one;
      }
      if (number > 1 && number < 5)
      {
        return two;
      }
      return five;
    }
  }
}
