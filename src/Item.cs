/*
 * Holds per-pickup values set in the Inspector: an ITEMTYPE, numeric amounts, an optional model
 * and timing values, with no behavior.
 */
using UnityEngine;

public class Item : MonoBehaviour
{
    public ITEMTYPE type;
    public int temp;
    public float speed;
    public int gold;
    public int shield;
    public int health;
    public int ray3;
    public int artillery;
    public int rebound;
    public int rocket;
    public int time2End;
    public GameObject Model;
    public bool useModel;
}
