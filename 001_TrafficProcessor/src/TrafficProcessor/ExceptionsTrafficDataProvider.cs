/*
 * Two exception types with no message or data, told apart only by their type, so callers can catch
 * each one separately.
 */
using System;
namespace TrafficProcessor
{

   
    public class NotInQueueCountModeException : Exception
    {
        public NotInQueueCountModeException()
        {

        }
    }

   
    public class WrongDetectorIDException : Exception
    {
        public WrongDetectorIDException()
        {

        }
    }
}
