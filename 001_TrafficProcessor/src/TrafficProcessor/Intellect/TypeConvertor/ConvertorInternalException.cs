/*
 * Keeps the original failure in its Exception property. InnerException is not set, so Message and
 * InnerException do not show that failure.
 */
using System;

namespace TrafficProcessor.Intellect.TypeConvertor
{
    public class ConvertorInternalException : Exception
    {
        private Exception m_ExceptionInfo;
        public ConvertorInternalException(Exception exc)
        {
            m_ExceptionInfo = exc;
        }

        public Exception Exception { get { return m_ExceptionInfo; } }
    }
}
