/*
 * Mirrors this object's own Text into CopyToText, in edit mode too. Each LateUpdate compares the
 * text with lastValue, and on a change OnValidate pushes it through SetText and records it again.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
[RequireComponent(typeof(ContentSizeFitter))]
[RequireComponent(typeof(Text))]
public class CopyTextScript : MonoBehaviour
{
    [SerializeField]
    Text mytext;

    public Text CopyToText;
    string lastValue;
    /// <summary>
    /// Reads and writes only CopyToText's colour, never mytext's.
    /// </summary>
    public Color color {get {return CopyToText.color;} set {CopyToText.color = value;} }
    public void SetText(string value)
    {
        CopyToText.text = mytext.text = (value);
    }
    public string GetNowText()
    {
        return mytext.text;
    }
    void LateUpdate()
    {
        if (lastValue != GetNowText()) {
            OnValidate();
        }
    }
    void OnValidate()
    {
        SetText(mytext.text);
        lastValue = GetNowText();
    }

}
