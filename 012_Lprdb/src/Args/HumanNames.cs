/*
 * Keeps display names for database fields, keyed by field name, and XmlSerializer reads and writes
 * them through the Names array. SetDefaultNames builds the set from a field list. Merge overlays
 * another set on the fields already present, and Pairs hands out the enabled field/name pairs.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using DRAREREX.Misc;

namespace Lprdb.Args
{
    public class FieldName
    {
        [XmlAttribute]
        public string Field;
        [XmlAttribute]
        public string Name;
        [XmlAttribute]
        public bool Enabled = true;
        /// <summary>
        /// XmlSerializer needs this parameterless constructor; Enabled then stays true unless the
        /// XML sets it.
        /// </summary>
        public FieldName() { }
        public FieldName(string field, string name, bool enabled)
        {
            Field = field;
            Name = name;
            Enabled = enabled;
        }
    }

    public class HumanNames
    {
        private Dictionary<string, FieldName> _params = new Dictionary<string, FieldName>();
        public FieldName[] Names
        {
            get
            {
                // Returns a new array, so changing the array leaves the dictionary alone, though
                // it holds the same FieldName objects.
                var retVal = new FieldName[_params.Count];
                _params.Values.CopyTo(retVal, 0);
                return retVal;
            }
            set
            {
                // Clearing first makes an assignment replace the whole set. Entries go through
                // AddName, so one with an empty Field is dropped and, for a repeated Field, the
                // last one wins.
                _params.Clear();
                foreach (var o in value)
                    AddName(o);
            }
        }

        public IEnumerable<KeyValuePair<string, string>> Pairs
        {
            get
            {
                var pairs = new List<KeyValuePair<string, string>>();
                foreach (var v in _params.Values)
                {
                    if (v.Enabled)
                        pairs.Add(new KeyValuePair<string, string>(v.Field, v.Name));
                }
                return pairs;
            }
        }

        public void SetDefaultNames(IEnumerable<string> fields, Dictionary<string, string> mappingValues)
        {
            _params.Clear();
            if (fields != null)
            {
                foreach (var fName in fields)
                {
                    string name;
                    // A field missing from mappingValues, or a null map, keeps its own name:
                    // fields plate and date with the map {plate: Plate No} give Plate No and date.
                    name = (mappingValues != null) && mappingValues.TryGetValue(fName, out name) ? name : fName;
                    AddName(new FieldName(fName, name, true));
                }
            }
        }

        public void Merge(HumanNames names)
        {
            if (names != null)
            {
                foreach (var o in names._params.Values)
                {
                    // Only fields already present are replaced, so a merged set cannot add fields
                    // the current list lacks.
                    if (_params.ContainsKey(o.Field))
                        _params[o.Field] = o;
                }
            }
        }

        public void AddName(FieldName name)
        {
            if (name != null &&
                !string.IsNullOrEmpty(name.Field))
                _params[name.Field] = name;
        }
    }
}
