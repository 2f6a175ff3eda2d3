using UnityEngine;

public class PointShot : MonoBehaviour
{
    /// <summary>
    /// Holds a target and a firing point, assigned in the Inspector.
    /// </summary>
    public Transform target, firePos;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update() {
    }
}
