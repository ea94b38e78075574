using System.Xml.Serialization;

namespace DRAREREX.Serialization
{
    /// <typeparam name="T">Type of object to serialize.</typeparam>
    public interface ISerializer<T>
    {
        /// <summary> Serialize object. </summary>
        /// <param name="value"> The object of type T to be serialized. </param>
        /// <returns> Result of operation. True if succeeded, False if not. </returns>
        bool Serialize(T value);

        /// <summary> Deserialize object of type T. </summary>
        /// <returns> T. The deserialized object. </returns>
        T Deserialize();
    }
}
