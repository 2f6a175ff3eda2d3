/*
 * Enumerates two queue kinds: Min is 0 and Max is 1.
 */
namespace Apex.DataStructures
{
	public enum QueueType
	{
		Min,
		Max
	}
}
