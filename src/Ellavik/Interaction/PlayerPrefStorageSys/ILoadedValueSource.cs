/*
 * Generic contract exposing one read-only LoadedValue of type T.
 */
namespace Ellavik.Interaction.PlayerPrefStorageSys
{
	public interface ILoadedValueSource<T>
	{
		T LoadedValue { get; }
	}
}
