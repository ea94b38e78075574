/*
 * Holds one plate detection: the plate and the parameters are required (a null for either throws
 * ArgumentNullException), and the time is parsed from a fixed format with the current time as
 * fallback.
 */
using System;
using System.Collections.Generic;
using Lprdb.InterfaceClient;
using System.Globalization;

namespace Lprdb.ImplementClient
{
    internal class NumberDetectedLprCommand : INumberDetectedLprCommand
    {
        public NumberDetectedLprCommand(
            string plate,
            string datetime,
            IEnumerable<KeyValuePair<string, string>> parameters)
        {
            if (plate == null || parameters == null)
                throw new ArgumentNullException();
            Time = parsingDateTime(datetime);
            Plate = plate;
            Parameters = parameters;
        }

        /// <summary>
        /// A null, empty or unparseable string, or one not in exactly this format with
        /// milliseconds, yields DateTime.Now rather than an error.
        /// </summary>
        private static DateTime parsingDateTime(string datetime)
        {
            DateTime time = DateTime.Now;
            try
            {
                if (!string.IsNullOrEmpty(datetime))
                    time = DateTime.ParseExact(datetime, "yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture);
                
            }
            catch (Exception)
            {
            }
            return time;
        }

        /// <summary>
        /// Not set by the constructor, so it stays Guid.Empty unless assigned.
        /// </summary>
        public Guid Id { get; set; }
        public string Plate { get; private set; }
        public DateTime Time { get; private set; }
        public IEnumerable<KeyValuePair<string, string>> Parameters { get; private set; }
    }
}
