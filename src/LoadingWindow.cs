/*
 * Drives a loading screen: dots loop in a text label and a bar fills from the progress of an
 * AsyncOperation handed in through StartLoadingLevel.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LoadingWindow : BaseWindow
{
    AsyncOperation ao;
    [SerializeField]
    Text loadingPoints;

    [SerializeField]
    Image loadingBar;

    private void Start()
    {
        // DOText types out three dots over one second and loops forever; timeScale 2 halves that
        // to half a second per cycle.
        loadingPoints.DOText("...", 1).SetLoops(-1).SetUpdate(UpdateType.Normal).timeScale = 2;
    }

    private void Update()
    {
        // Zeroing first keeps the bar empty on every frame until an operation has been supplied.
        loadingBar.fillAmount = 0;
        if (ao == null) return;
        loadingBar.fillAmount = ao.progress;
    }

    public void StartLoadingLevel(AsyncOperation ao)
    {
        this.ao = ao;
    }
}
