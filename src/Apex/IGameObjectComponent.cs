/*
 * Interface for objects that expose a Unity GameObject through a read-only property.
 */
namespace Apex
{
	public interface IGameObjectComponent
	{
		UnityEngine.GameObject gameObject { get; }
	}
}
