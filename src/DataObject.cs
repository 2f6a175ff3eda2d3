/*
 * Holds an object kind, position and scale on a Unity component.
 */
using UnityEngine;

public class DataObject : MonoBehaviour
{
	public OBJECT_TYPE type;
	public Vector3 pos;
	public Vector3 scal;
}
