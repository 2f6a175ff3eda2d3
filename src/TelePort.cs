/*
 * Inspector data for a teleporter: pass flags, a target transform and a delay.
 */
using UnityEngine;

public class TelePort : MonoBehaviour {
    public bool isPlayerPass = false;
    public bool isEnemyPass = false;
    public bool isBulletPass = false;
    public Transform Ttarget;
    public float time2Tele = 0f;
}
