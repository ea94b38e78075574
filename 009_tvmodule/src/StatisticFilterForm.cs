/*
 * Defines the filter entries behind the statistic filter dialog. StatisticFilter holds a display
 * name, the value it matches on and the IsCollaps flag inherited from Analytic. StatisticFilters
 * groups these entries into detector, event and vehicle lists. A Json.NET converter writes each
 * filter as an object with name, param and IsCollaps, and when reading it rebuilds the filter's
 * two-column ListViewItem.
 */
using System.Collections.Generic;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Windows.Forms;

namespace tv_module
{
    [JsonConverter(typeof(StatisticFilterConverter))]
    public class StatisticFilter : Analytic
    {
        public string name;
        public string param;

        public StatisticFilter()
        {
            // New filters start collapsed, which the list shows as "+".
            IsCollaps = true;
        }
        
        public object Clone()
        {
            // This is a shallow copy: the copy shares the same ListViewItem object in Item as the
            // original.
            return MemberwiseClone();
        }
    }

    public class StatisticFilters
    {
        public List<StatisticFilter> Tss = new List<StatisticFilter>();
        public List<StatisticFilter> Events = new List<StatisticFilter>();
        public List<StatisticFilter> Vehicles = new List<StatisticFilter>();

        /// <summary>
        /// Each filter is cloned individually, so toggling IsCollaps on the copy leaves the source
        /// lists unchanged.
        /// </summary>
        public object Clone()
        {
            var dst = new StatisticFilters();
            foreach (var filter in Tss)
                dst.Tss.Add((StatisticFilter)filter.Clone());
            foreach (var filter in Events)
                dst.Events.Add((StatisticFilter)filter.Clone());
            foreach (var filter in Vehicles)
                dst.Vehicles.Add((StatisticFilter)filter.Clone());
            return dst;
        }

        public bool IsEmpty()
        {
            return Tss.Count == 0 && Events.Count == 0 && Vehicles.Count == 0 ;
        }
    }

    public class StatisticFilterConverter : JsonConverter
    {
        public override bool CanConvert(System.Type objectType)
        {
            return objectType == typeof (StatisticFilter);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // Item is not written out; ReadJson recreates it from name and IsCollaps.
            var val = (StatisticFilter)value;
            writer.WriteStartObject();
            writer.WritePropertyName("name");
            writer.WriteValue(val.name);
            writer.WritePropertyName("param");
            writer.WriteValue(val.param);
            writer.WritePropertyName("IsCollaps");
            writer.WriteValue(val.IsCollaps);
            writer.WriteEndObject();
        }

        public override object ReadJson(JsonReader reader, System.Type objectType, object existingValue, JsonSerializer serializer)
        {
            JObject jsonObject = JObject.Load(reader);
            var filter = new StatisticFilter();
            // If name or param is missing, the null-conditional operator yields null instead of
            // throwing.
            filter.name = jsonObject["name"]?.ToString();
            filter.param = jsonObject["param"]?.ToString();
            filter.IsCollaps = jsonObject.Value<bool>("IsCollaps");
            // The row holds a "+" or "-" marker followed by the name, the same layout the filter
            // form builds for its rows.
            var items = new List<string> { filter.IsCollaps ? "+" : "-", filter.name };
            filter.Item = new ListViewItem(items.ToArray());
            return filter;
        }
    }
}
