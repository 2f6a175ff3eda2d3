/*
 * Enumerates two height lookup kinds: Dictionary is 0, QuadTree is 1.
 */
namespace Apex.DataStructures
{
	public enum HeightLookupType
	{
		Dictionary,
		QuadTree
	}
}
