/*
 * Contract for writing one value of T and reading one back; Serialize reports through its bool
 * return.
 */
namespace DRAREREX.Serialization
{
    public interface ISerializer<T>
    {
        bool Serialize(T value);
        T Deserialize();
    }
}
