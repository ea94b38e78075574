/*
 * Describes one database by id, name and active flag, and holds its content as an XML string that
 * may be base64 encoded.
 */
using System.Data;

using DRAREREX.Serialization;
using DRAREREX.Misc;

namespace VehicleTracerCommon
{
    public class DatabaseInfo
    {        
        public string Id;

        public string Name;

        public bool IsActive;

        string _data;
        bool _base64;
        
        public DatabaseInfo()
        {
        }

        public DatabaseInfo(string id, string name, string data, bool base64encoded)
        {
            Id = id;
            Name = name;
            _data = data;
            _base64 = base64encoded;
        }

        /// <summary>
        /// Each read rebuilds the DataSet from the stored XML string, decoding it from base64 first
        /// when the constructor flag said it was encoded.
        /// </summary>
        public DataSet Data
        {
            get 
            {
                return new XmlStringSerializer<DataSet>(_base64 ? 
                    StringEncoder.DecodeBase64(_data) 
                                                        : _data).Deserialize();
            }
        }
    }
}
