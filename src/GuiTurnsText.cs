using UnityEngine;

/// <summary>
/// On the GuiTurns prefab: shows the text that ContadorVueltas sends ("Turn N/3").
/// </summary>
[System.Serializable]
public class GuiTurnsText : MonoBehaviour
{
    public virtual void SetText(string text)
    {
        ((TextMesh)GetComponent(typeof(TextMesh))).text = text;
    }
}
