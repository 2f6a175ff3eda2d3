/*
 * Holds trap stats. GetDMG uses Unity's int Random.Range, which excludes the max, so 5 and 10 give
 * 5 to 9.
 */
using UnityEngine;

public class Trap : MonoBehaviour
{
    public int temp;
    public float speed;
    public int maxDMG, minDMG;
    public float rps;
    public float time2EndEffect = 5;

    public Trap(ModelTrap trap) {
        minDMG = trap.minDMG;
        maxDMG = trap.maxDMG;
        rps = trap.rps;
    }

    public int GetDMG() {
        return Random.Range(minDMG, maxDMG);
    }
}
