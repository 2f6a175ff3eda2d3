/*
 * Draws a tank's health bar that follows the tank on screen and eases its fill and "current/max"
 * label toward the tank's HP. Reload reads the starting HP when the base Start runs.
 * ProgressBar.Change queues an amount and starts UpdateProgress, which moves one step per wait and
 * restarts itself until a stopping branch clears isUpdate.
 */
using UnityEngine;
using System.Collections;

public class HPProgress : ProgressBar {
    public void SetDeath() {
        // Jumps straight to an empty bar with no animation, keeping max HP in the label.
        lbl_Progress.text = "0/" + Ttank.maxHP;
        UIProgressBar.fillAmount = 0;
    }
    public override void LateUpdate()
    {
        // The bar is placed at a point one unit back along world Z from the tank.
        ChangePosition(Vector3.back);
    }
    public override void Reload()
    {
        Ttank = tankController.tank;
        fcurr = Ttank.currHP;
        fneed2Change = 0;
        lbl_Progress.text = fcurr + "/" + Ttank.maxHP;
        UIProgressBar.fillAmount = fcurr / Ttank.maxHP;
        // The wait between animation steps is one frame's delta, taken when Reload runs.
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
        // Example: fcurr 100, currHP 50, fchangeSpeed -10 steps to 90, 80, 70, 60, 50; on the next
        // run the gap is 0, below 10, so the bar settles on 50/maxHP and stops.
        if (fcurr > Ttank.maxHP)
        {
            fneed2Change = 0;
            fcurr = Ttank.maxHP;
            UIProgressBar.fillAmount = 1;
            lbl_Progress.text = Ttank.currHP + "/" + Ttank.maxHP;
            isUpdate = false;
        }
        else
        {
            if (fcurr <= 0)
            {
                fneed2Change = 0;
                fcurr = 0;
                UIProgressBar.fillAmount = 0;
                lbl_Progress.text = Ttank.currHP + "/" + Ttank.maxHP;
                isUpdate = false;
            }
            else
            {
                // When the gap left is smaller than one step, the fill and label take the real HP
                // and the animation ends.
                if (Mathf.Abs((fcurr - Ttank.currHP)) < Mathf.Abs(fchangeSpeed))
                {
                    fneed2Change = 0;
                    UIProgressBar.fillAmount = 1f * Ttank.currHP / Ttank.maxHP;
                    lbl_Progress.text = Ttank.currHP + "/" + Ttank.maxHP;
                    isUpdate = false;
                }
                else
                {
                    fcurr += fchangeSpeed;
                    fneed2Change -= fchangeSpeed;

                    UIProgressBar.fillAmount = fcurr / Ttank.maxHP;
                    lbl_Progress.text = ((int)fcurr) + "/" + Ttank.maxHP;
                    // Each step starts a fresh coroutine, and so one more wait, rather than
                    // looping.
                    StartCoroutine(UpdateProgress());
                }
            }
        }
    }
}
