/*
 * GoToUrl opens url through Application.OpenURL. On Start, an exception is logged if url still
 * equals one of the listed default strings.
 */
using UnityEngine;

public class URLButton : MonoBehaviour {
    [Multiline]
    public string url;
    public void GoToUrl() {
        Application.OpenURL(url);
    }
    string[] defaultUrls = new string[] {
        "market://search?q=pub:",
        "market://details?id=com.comp.NONAME",
        "",
        " "
    };
    private void Start() {
        if(System.Linq.Enumerable.Contains(defaultUrls, url)) {
            Debug.LogException(new System.Exception("Не верная строка url! "), this);
        }
    }
}
