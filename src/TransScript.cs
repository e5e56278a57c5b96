/*
 * Translates a UI Text's initial string once at Start, and translates every string later assigned
 * through Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class TransScript : MonoBehaviour
{
    private Text text;

	// Use this for initialization
	void Start ()
	{
	    text = GetComponent<Text>();
	    if (text != null)
	    {
            text.text = Translator.Translate(this.text.text);
	    }
	}

    public string Text
    {
        get { return text.text; }
        set { text.text = Translator.Translate(value); }
    }
}
