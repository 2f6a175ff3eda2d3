using UnityEngine;

namespace ProGrids
{
	/**
	 *	\brief Extra C# style functionality for add-on understanding and readability.
     *
	 *	See MSDN for details on extension methods
	 *	http://msdn.microsoft.com/en-us/library/bb383977.aspx
	 */
	public static class PGExtensions
	{
		/** \brief Returns true if a Transform[] array contains a reference to the submitted Transform.
		 */
		public static bool Contains(this Transform[] t_arr, Transform t)
		{
			for(int i = 0; i < t_arr.Length; i++)
				if(t_arr[i] == t)
					return true;

			return false;
		}

		public static float Sum(this Vector3 v)
		{
			return v[0] + v[1] + v[2];
		}

		public static bool InFrustum(this Camera cam, Vector3 point)
		{
			// Viewport x and y run from 0 to 1 across the visible area, and z is depth along the
			// view, so a negative z means the point is behind the camera.
			Vector3 v = cam.WorldToViewportPoint(point);

			return
			(
				v.x >= 0f &&
				v.x <= 1f &&
				v.y >= 0f &&
				v.y <= 1f &&
				v.z >= 0f
			);
		}
	}
}
