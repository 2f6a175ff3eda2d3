/*
 * Base class for bars that follow a tank. Start finds the 3D camera and parents the bar under
 * "HpBar" in "UI Root", then calls the subclass Reload, which sets up the UI camera and plane.
 * Subclasses call ChangePosition from LateUpdate. Change queues an amount and starts the subclass
 * UpdateProgress.
 */
using UnityEngine;
using System.Collections;

public abstract class ProgressBar : MonoBehaviour {

    [HideInInspector]
    public TankController tankController; 
    [HideInInspector]
    public Tank Ttank;
    [HideInInspector]
    public Camera camera;
    [HideInInspector]
    private GameObject _anchor;

    public UILabel lbl_Progress;
    public UITexture UIProgressBar;

    [HideInInspector]
    public float ftime2Change = 0;
    [HideInInspector]
    public bool isUpdate = false;
    /// <summary>
    /// fcurr is the value the bar shows now. fneed2Change is the amount still to animate.
    /// fchangeSpeed is the size of one step, with its sign.
    /// </summary>
    [HideInInspector]
    public float fcurr;
    [HideInInspector]
    private Transform TprogressBar;
    [HideInInspector]
    public float fneed2Change = 0;
    [HideInInspector]
    public float fchangeSpeed;

    [HideInInspector]
    public Camera CcameraUI;
    [HideInInspector]
    public Plane PplaneUI;

    public abstract void LateUpdate();
    public abstract void Reload();
    public abstract IEnumerator UpdateProgress();

    public void Start()
    {
        camera = GameObject.Find("Camera 3D").GetComponent<Camera>();
        _anchor = GameObject.Find("UI Root");

        TprogressBar = _anchor.transform.FindChild("HpBar");
        transform.parent = TprogressBar;
        this.transform.localScale = new Vector3(1, 1, 1);
        this.Reload();
    }
    public void ChangePosition(Vector3 distance)
    {
        // The tank point goes to screen space through the 3D camera, and then from the UI camera
        // onto the plane set in Reload. If the ray misses, the bar goes to the world origin.
        Vector3 screenPoint = camera.WorldToScreenPoint(tankController.transform.position + distance);

        Ray ray = CcameraUI.ScreenPointToRay(screenPoint);
        float dist;
        Vector3 barPosition = Vector3.zero;
        if (PplaneUI.Raycast(ray, out dist))
        {
            barPosition = ray.GetPoint(dist);
        }

        transform.position = barPosition;
    }

    public void Change(int change)
    {
        // Changes add up. The speed is a fifth of the pending total and is worked out again on
        // each call. For example, Change(-50) from 0 gives steps of -10. A total of zero returns
        // with the speed unchanged.
        fneed2Change += change;
        if (fneed2Change == 0) {
            return;
        }
        fchangeSpeed = (fneed2Change) / 5;
        // isUpdate stops a second coroutine from starting while one is running. The running one
        // picks up the new speed.
        if (isUpdate == false)
        {
            isUpdate = true;
            if (fneed2Change != 0) StartCoroutine(UpdateProgress());
        }
    }
}
