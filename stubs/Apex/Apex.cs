// Stand-in for the Apex Path plug-in: the attribute types, vector helper, patrol route and grid the game uses.
using System;
using UnityEngine;

namespace Apex
{
	public static class UnityExtensions
	{
		/// <summary>True when the two points lie within allowedDifference of each other.</summary>
		public static bool Approximately(this Vector3 me, Vector3 other, float allowedDifference)
		{
			return (me - other).sqrMagnitude <= allowedDifference * allowedDifference;
		}
	}
}

namespace Apex.Common
{
	/// <summary>Marks the enum whose members name the entity attributes.</summary>
	[AttributeUsage(AttributeTargets.Enum)]
	public class EntityAttributesEnumAttribute : Attribute
	{
	}

	/// <summary>A set of entity attributes, one bit each.</summary>
	public struct AttributeMask
	{
	}
}

namespace Apex.Steering.Props
{
	public class PatrolRoute : MonoBehaviour
	{
		public Transform[] points;
	}
}

namespace Apex.WorldGeometry
{
	/// <summary>Baked grid data, loaded from an asset bundle.</summary>
	public class CellMatrixData : ScriptableObject
	{
	}

	public class GridComponent : MonoBehaviour
	{
		public CellMatrixData bakedData;

		/// <summary>The data the grid was initialized with.</summary>
		public CellMatrixData grid { get; private set; }

		public void InitGrid()
		{
			grid = bakedData;
			Debug.Log("Grid " + name + " initialized with " + (grid != null ? "baked data " + grid.name : "no baked data"));
		}
	}
}
