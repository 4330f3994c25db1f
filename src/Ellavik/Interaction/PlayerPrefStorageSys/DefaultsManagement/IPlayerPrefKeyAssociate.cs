/*
 * Contract for objects that expose a single PlayerPrefKey through a read-only Key property.
 */
namespace Ellavik.Interaction.PlayerPrefStorageSys.DefaultsManagement
{
	public interface IPlayerPrefKeyAssociate
	{
		PlayerPrefKey Key { get; }
	}
}
