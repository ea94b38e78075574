/*
 * Two stores of filters keyed by user id: one in a process dictionary, one as serialized XML in
 * registry values of the current user. Both treat a null id as the empty string, so those two ids
 * share one entry, and both return null from Load when nothing is stored.
 */
namespace VehicleTracer
{
    using System;
    using System.Collections.Generic;
    using DRAREREX.Serialization;
    using Microsoft.Win32;
    using VehicleTracerCommon;
    using VehicleTracerCommon.Entities;

    /// <summary>
    /// Filters kept for the life of the process, one per user id.
    /// </summary>
    internal class MemoryFilterSaver : IFilterSaver
    {
        private readonly Dictionary<string, Filter<ITracerMessage>> _filters = new Dictionary<string, Filter<ITracerMessage>>();

        public Boolean Save(String id, Filter<ITracerMessage> filter)
        {
            // Dictionary keys cannot be null, hence the mapping; a later Save for the same id
            // overwrites, and the result is always true.
            _filters[id ?? string.Empty] = filter;
            return true;
        }

        public Filter<ITracerMessage> Load(String id)
        {
            Filter<ITracerMessage> filter;
            return _filters.TryGetValue(id ?? string.Empty, out filter) ? filter : null;
        }
    }

    /// <summary>
    /// Filters kept as XML in the current user's registry, a value per user id under
    /// SOFTWARE\NorviVio\PSIM\VehicleTracer\Filters. A loaded filter gets its comparers again.
    /// </summary>
    internal class RegistryFilterSaver : IFilterSaver
    {
        private const string KEY = OEM.OemInfo.SOFTWARE_DRAREREX_INTELLECT + @"\VehicleTracer\Filters";

        public Boolean Save(String id, Filter<ITracerMessage> filter)
        {
            var serializer = new XmlStringSerializer<Filter<ITracerMessage>>();
            // Nothing is written when the filter is null or does not serialize, and false tells
            // the caller.
            if (filter == null || !serializer.Serialize(filter))
                return false;
            using (var key = Registry.CurrentUser.CreateSubKey(KEY))
                key.SetValue(id ?? string.Empty, serializer.XML);
            return true;
        }

        public Filter<ITracerMessage> Load(String id)
        {
            string xml;
            using (var key = Registry.CurrentUser.OpenSubKey(KEY))
                xml = key == null ? null : key.GetValue(id ?? string.Empty) as string;
            if (string.IsNullOrEmpty(xml))
                return null;
            var filter = new XmlStringSerializer<Filter<ITracerMessage>>(xml).Deserialize();
            if (filter != null)
                filter.AttachCriteriesFactory(new RepositoryCriteries());
            return filter;
        }
    }
}
