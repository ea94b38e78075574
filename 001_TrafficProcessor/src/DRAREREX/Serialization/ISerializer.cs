/*
 * Declares storing a value with a success flag, and reading one back.
 */
namespace DRAREREX.Serialization
{
	public interface ISerializer<T>
	{
		bool Serialize( T value );

		T Deserialize();
	}
}
