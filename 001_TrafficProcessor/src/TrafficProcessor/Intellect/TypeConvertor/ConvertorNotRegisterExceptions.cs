/*
 * Records the type for which a converter was requested, exposed as QueryType. No message is set.
 */
using System;

namespace TrafficProcessor.Intellect.TypeConvertor
{
    public class ConvertorNotRegisterExceptions : Exception
    {
        private Type m_queryType;
        public ConvertorNotRegisterExceptions(Type qType)
        {
            m_queryType = qType;
        }

        public Type QueryType { get { return m_queryType; } }
    }
}
