/*
 * Draws a tank's temperature bar the same way as the health bar. It shows the magnitude of
 * currTemp and sits 1.5 units back. Reload reads the starting value, and UpdateProgress steps
 * toward Mathf.Abs(currTemp) until a stopping branch clears isUpdate.
 */
using UnityEngine;
using System.Collections;

public class TempProgress : ProgressBar {
    public override void LateUpdate()
    {
        ChangePosition(1.5f * Vector3.back);
    }
    public override void Reload()
    {
        Ttank = tankController.tank;
        // Negative temperatures are shown by their size, so -30 is drawn as 30.
        this.fcurr = Mathf.Abs(Ttank.currTemp);
        this.fneed2Change = 0;
        UIProgressBar.fillAmount = fcurr / Ttank.maxTemp;
        lbl_Progress.text = fcurr + "/" + Ttank.maxTemp;
        ftime2Change = Time.deltaTime;

        PplaneUI = new Plane(Vector3.forward, Vector3.zero);
        GameObject cameraUI = GameObject.Find("CameraUI");
        if (cameraUI != null)
        {
            CcameraUI = cameraUI.GetComponent<Camera>();
        }
        else Debug.LogError("Null cameraUI");
    }

    public override IEnumerator UpdateProgress()
    {
        yield return new WaitForSeconds(ftime2Change);
        if (fcurr > Ttank.maxTemp)
        {
            fneed2Change = 0;
            fcurr = Ttank.maxTemp;
            UIProgressBar.fillAmount = 1;
            lbl_Progress.text = Mathf.Abs((Ttank.currTemp)) + "/" + Ttank.maxTemp;
            isUpdate = false;
        }
        else
        {
            // An empty bar stops only when nothing is pending. A rise from 0 with fneed2Change
            // still pending falls through to the stepping branches.
            if (fcurr <= 0 && fneed2Change == 0)
            {
                fneed2Change = 0;
                fcurr = 0;
                UIProgressBar.fillAmount = 0;
                lbl_Progress.text = Mathf.Abs((Ttank.currTemp)) + "/" + Ttank.maxTemp;
                isUpdate = false;
            }
            else
            {
                // Example: fcurr 0, currTemp 40, step 8 gives 8, 16, 24, 32, then 40. When the
                // remaining gap is below one step, fcurr is set to the real value and the
                // animation ends.
                if (Mathf.Abs((Ttank.currTemp)) - fcurr < Mathf.Abs(fchangeSpeed))
                {
                    fneed2Change = 0;
                    fcurr = Mathf.Abs((Ttank.currTemp));
                    UIProgressBar.fillAmount = Mathf.Abs((1f * (Ttank.currTemp))) / Ttank.maxTemp;
                    lbl_Progress.text = Mathf.Abs((Ttank.currTemp)) + "/" + Ttank.maxTemp;
                    isUpdate = false;
                }
                else
                {
                    fcurr += fchangeSpeed;
                    fneed2Change -= fchangeSpeed;
                    UIProgressBar.fillAmount = fcurr / Ttank.maxTemp;
                    lbl_Progress.text = ((int)fcurr) + "/" + Ttank.maxTemp;
                    // Each step starts a new coroutine, so the next step waits again for
                    // ftime2Change.
                    StartCoroutine(UpdateProgress());
                }
            }
        }
    }
}
