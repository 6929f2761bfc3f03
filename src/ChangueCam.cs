/*
 * Toggles the main camera between a lower and a higher height whenever a touch begins on this
 * object's GUI texture. Each LateUpdate eases the height on CamScriptCH toward the chosen target,
 * and each toggle sets one Z limit for the new mode.
 */
using System;
using UnityEngine;

[Serializable]
public class ChangueCam : MonoBehaviour
{
    private bool changueCam;

    private GameObject cam;

    private Vector3 rotation;

    private float valtoBeLerped;

    private float actualVal;

    private float velocityLerp = 10;

    public virtual void Start()
    {
        cam = GameObject.Find("Main Camera");
        actualVal = ((CamScriptCH)cam.GetComponent(typeof(CamScriptCH))).altura;
        // Starts in the lower mode because changueCam begins false, so the first touch switches
        // the target to 26.
        valtoBeLerped = 22;
    }

    public virtual void Update()
    {
        if (Input.touchCount > 0)
            if (Input.GetTouch(0).phase == TouchPhase.Began)
                if (guiTexture.HitTest(Input.GetTouch(0).position))
                    Changue();
    }

    public virtual void LateUpdate()
    {
        LerpChangueHeight();
    }

    public virtual void Changue()
    {
        changueCam = !changueCam;
        if (changueCam)
        {
            actualVal = ((CamScriptCH)cam.GetComponent(typeof(CamScriptCH))).altura;
            valtoBeLerped = 26;
        }
        else
        {
            actualVal = ((CamScriptCH)cam.GetComponent(typeof(CamScriptCH))).altura;
            valtoBeLerped = 22;
        }

        SetTops();
    }

    /// <summary>
    /// Mathf.Lerp clamps its factor to 0..1, so at 60 fps each frame closes about a sixth of the
    /// remaining gap (10 * 1/60). A frame longer than 0.1 s snaps straight to the target.
    /// </summary>
    public virtual void LerpChangueHeight()
    {
        ((CamScriptCH)cam.GetComponent(typeof(CamScriptCH))).altura = Mathf.Lerp(((CamScriptCH)cam.GetComponent(typeof(CamScriptCH))).altura, valtoBeLerped, velocityLerp * Time.deltaTime);
    }

    public virtual void SetTops()
    {
        // Only one limit changes per call. A rotation y of exactly 180 sets minZ, and anything
        // else sets maxZ, with rotations other than 0 falling to 38.
        if (((CamScriptCH)cam.GetComponent(typeof(CamScriptCH))).rotacion.y == 180 && changueCam)
            ((CamScriptCH)cam.GetComponent(typeof(CamScriptCH))).minZ = -38;
        else if (((CamScriptCH)cam.GetComponent(typeof(CamScriptCH))).rotacion.y == 180 && !changueCam)
            ((CamScriptCH)cam.GetComponent(typeof(CamScriptCH))).minZ = -35;
        else if (((CamScriptCH)cam.GetComponent(typeof(CamScriptCH))).rotacion.y == 0 && changueCam)
            ((CamScriptCH)cam.GetComponent(typeof(CamScriptCH))).maxZ = 40;
        else
            ((CamScriptCH)cam.GetComponent(typeof(CamScriptCH))).maxZ = 38;
    }
}
