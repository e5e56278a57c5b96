/*
 * Runs the main menu. On load it sets up player and ad data, wires money events to the top and
 * bottom bars, and either plays the intro camera sequence or goes straight to a menu screen. Each
 * screen's Open method closes whatever LastOpenWindowMethod names and pushes itself on BackStack.
 * After a 0.5 s delay that matches the close animation, it opens its windows and records itself as
 * the last opened. BackPress unwinds the stack by popping the current screen and invoking the one
 * beneath it. Camera moves and window timings are DOTween tweens, most set to ignore
 * Time.timeScale.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Advertisements;
using DG.Tweening;
using System.Collections.Generic;
using System;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class MainMenuController : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake; other code reaches the menu through it.
    /// </summary>
    public static MainMenuController current;

    public StartWindow startWindow;
    public TopWindow topWindow;
    public DownWindow downWindow;
    public GarageWindow garageWindow;
    public LeftWindow leftWindow;
    public StoreWindow storeWindow;
    public BaseWindow settingsWindow;
    public BaseWindow chooseLevelWindow;
    public LoadingWindow loadingWindow;
    public NoMoneyPopupWindow noMoneyPopupWindow;
    public NoRewardPopupWindow noRewardPopupWindow;
    public RateUsWindow rateUsWindow;

    [SerializeField]
    private CameraMove cameraMove;
    [SerializeField]
    private Image SwipeImage;
    [SerializeField]
    private Transform pointLookCamera;

    /// <summary>
    /// Names the screen now shown, and CloseLastOpenedWindow matches it against the Open methods to
    /// pick the Close method. It is null between a close and the delayed open, so a second close in
    /// that gap does nothing.
    /// </summary>
    private System.Action LastOpenWindowMethod;
    /// <summary>
    /// Each screen's Open pushes itself, so the top is the current screen and the entry below it is
    /// where Back goes.
    /// </summary>
    private Stack<System.Action> BackStack;

    private Tweener watchingCameraLoop;
    /// <summary>
    /// Non-null only while the intro sequence runs; FastOpenStart checks it.
    /// </summary>
    private Sequence open;
    private Tween openStartWindowCall;

    private void Awake()
    {
        // Initialised before its events are subscribed to and before any window's Init runs.
        PlayerData.Init();

        AdData.Init();
        // Time.timeScale outlives scenes, so this clears any leftover value, such as the 3 set by
        // FastOpenStart.
        Time.timeScale = 1;

        // These PlayerData events are static, so OnDestroy removes these same handlers to drop
        // references to this scene's windows.
        PlayerData.AddMoneyEvent += topWindow.AddMoneyHandler;
        PlayerData.RemoveMoneyEvent += topWindow.RemoveMoneyHandler;

        PlayerData.AddMoneyEvent += downWindow.AddMoneyHandler;
        PlayerData.RemoveMoneyEvent += downWindow.RemoveMoneyHandler;

        BackStack = new Stack<Action>();
        current = this;

        startWindow.Init();
        topWindow.Init();
        downWindow.Init();
        garageWindow.Init(cameraMove);
        leftWindow.Init();
        storeWindow.Init();
        settingsWindow.Init();
        chooseLevelWindow.Init();
        loadingWindow.Init();
        noMoneyPopupWindow.Init();
        rateUsWindow.Init();
        noRewardPopupWindow.Init();
    }

    private void Start()
    {
        AdData.LoadInterstitional();
        AdData.LoadBanner();
        // After WasStart is set, later loads of this scene skip the intro and snap the camera to
        // the pose that CloseStart animates to: offset (0, 9, 0) and z 30.
        if (!PlayerData.WasStart)
        {
            OpenStart();
            PlayerData.WasStart = true;
        }
        else
        {
            cameraMove.cameraRotationFollow.Offset = new Vector3(0, 9, 0);
            cameraMove.transform.localPosition = cameraMove.transform.localPosition.SetZ(30);
            cameraMove.transform.localEulerAngles = new Vector3(-15, -180, 0);

            if (PlayerData.WillOpenShop)
            {
                PlayerData.WillOpenShop = false;
                // Pushed first so that Back from the store lands on the main menu rather than on
                // an empty stack.
                BackStack.Push(OpenMainMenu);
                OpenStore(2);
            }
            else
            {
                OpenMainMenu();
            }
        }
    }

    public void OpenStart()
    {
        if(PlayerData.GetCountPassRaces == 1)
        {
            Analitics.TutorialStep(6);
        }
        PlayerData.NewSession();
        Analitics.SessionStart(PlayerData.GetNowSession());
        SwipeImage.gameObject.SetActive(false);
        cameraMove.enabled = false;
        CloseLastOpenedWindow();
        BackStack.Push(OpenStart);

        // The offset is captured now, so the lerp starts from wherever the camera is looking at
        // call time.
        Vector3 nowRotationTarget = cameraMove.cameraRotationFollow.Offset;
        Vector3 endRotationTarget = new Vector3(-0.6f, 3, 0);

        // Over 2 s the camera dollies to z 36 while the look offset eases to (-0.6, 3, 0). Then
        // 0.5 s later the start window opens and the time scale returns to 1, undoing
        // FastOpenStart. From 2.5 s the follow speed drops to 0.3 over 0.3 s. When every part has
        // ended, the look point shakes in an endless 30 s loop until CloseStart kills it.
        open = DOTween.Sequence()
            .Append(cameraMove.transform.DOLocalMoveZ(36, 2))
            .Join(DOVirtual.Float(0, 1, 2, value =>
            {
                cameraMove.cameraRotationFollow.Offset = Vector3.Lerp(nowRotationTarget, endRotationTarget, value);
            }).OnComplete(() =>
            {
                openStartWindowCall = 
                DOVirtual.DelayedCall(0.5f, () =>
                {
                    LastOpenWindowMethod = OpenStart;
                     startWindow.OpenWindow(0.5f);
                    Time.timeScale = 1;
                });
            }))
            .Join(DOVirtual.Float(cameraMove.cameraRotationFollow.speed, 0.3f, 0.3f, speedValue =>
            {
                cameraMove.cameraRotationFollow.speed = speedValue;
            }).SetDelay(2.5f))
            .SetEase(Ease.InQuad).OnComplete(()=> 
            {
                watchingCameraLoop = pointLookCamera.DOShakePosition(30f, 2f, 1, 180f, false, false).SetLoops(-1);

                // Clearing it closes the period in which FastOpenStart can speed time up.
                open = null;
            });
    }

    public void CloseStart() 
    {

        // Stops the idle shake and re-centres the look point at its local origin.
        if (watchingCameraLoop != null)
        {
            watchingCameraLoop.Kill();
        }
        pointLookCamera.localPosition = Vector3.zero;

        Sequence s = DOTween.Sequence();

        Vector3 nowRotationTarget = cameraMove.cameraRotationFollow.Offset;
        Vector3 endRotationTarget = new Vector3(0, 9, 0);


        // The follow speed first rises to 5 in 0.1 s, and only then does the start window close.
        // Swipe input and camera control return once that close finishes. Alongside, the offset
        // eases to (0, 9, 0) over the first 0.5 s, and the camera moves back to z 30 over the next
        // 0.5 s.
        s.Append(DOVirtual.Float(cameraMove.cameraRotationFollow.speed, 5f, 0.1f, speedValue =>
        {
            cameraMove.cameraRotationFollow.speed = speedValue;
        }).OnComplete(() =>
        {
                        startWindow.CloseWindow(0.5f);

            startWindow.CloseWindowCompleteEvent += () =>
            {

                SwipeImage.gameObject.SetActive(true);
                cameraMove.enabled = true;
            };

        }))

            .Join(cameraMove.transform.DOLocalMoveZ(30, 0.5f).SetDelay(0.5f))
            .Join(DOVirtual.Float(0, 1, 0.5f, value =>
            {
                cameraMove.cameraRotationFollow.Offset = Vector3.Lerp(nowRotationTarget, endRotationTarget, value);
            })).SetEase(Ease.Linear).SetUpdate(true);
    }

    public void FastOpenStart() 
    {
        // Triples game speed only during the intro. The delayed call that opens the start window
        // puts the scale back to 1.
        if (open != null)
        {
            Time.timeScale = 3;
        }
    }

    public void OpenMainMenu()
    {
        CloseLastOpenedWindow();
        BackStack.Push(OpenMainMenu);

        // The 0.5 s wait lets the previous screen finish closing; SetUpdate(true) keeps it on
        // unscaled time.
        DOVirtual.DelayedCall(0.5f, () =>
        {
            // Rate-us opens over the menu when the user hasn't rated and passed races have reached
            // NextRateUsRacing. For example, with a threshold of 3 it shows from the third passed
            // race on.
            if(PlayerData.RateUs == false)
            {
                if (PlayerData.NextRateUsRacing <= PlayerData.GetCountPassRaces)
                {
                    rateUsWindow.OpenWindow(0.5f);
                }
            }

            LastOpenWindowMethod = OpenMainMenu;

            topWindow.OpenWindow(0.5f, true, true, true);
            leftWindow.OpenWindow(0.5f, true, false);
            downWindow.OpenWindow(0.5f, true, true);
        }).SetUpdate(true);
    }

    public void CloseMainMenu()
    {
        leftWindow.CloseWindow(0.5f);
        topWindow.CloseWindow(0.5f);
        downWindow.CloseWindow(0.5f);
    }

    public void ReopenGarage() 
    {
        garageWindow.SetCameraFreeze();

        // With this null, CloseGarage skips lifting the look target and OpenGarage the ad; the
        // garage is still on show, so OpenGarage doesn't lower it again.
        LastOpenWindowMethod = null;

        // Passed explicitly because the field was just nulled; this routes to CloseGarage.
        CloseLastOpenedWindow(OpenGarage);

        // Removes the garage entry already on the stack, since OpenGarage pushes it again.
        BackStack.Pop();

        garageWindow.SetCameraFreeze();

        OpenGarage();

        
    }

    public void OpenGarage()
    {


        // This is null after ReopenGarage or a BackPress close, and then the ad is skipped.
        if (LastOpenWindowMethod != null)
        {
            AdData.ShowAdFree();
            Debug.Log("show");
        }

        // Lowered unless the garage is still on show (ReopenGarage), so also on Back to it. Starts
        // after the previous window's 0.5 s close. CloseGarage lifts the target back to 0.
        if (!garageWindow.gameObject.activeSelf)
        {
            DOVirtual.Float(0, -2.66f, 0.5f, value =>
            {
                pointLookCamera.localPosition = new Vector3(0, value, 0);
            }).SetDelay(0.5f);
        }

        CloseLastOpenedWindow();
        BackStack.Push(OpenGarage);

        DOVirtual.DelayedCall(0.5f, () =>
        {
            LastOpenWindowMethod = OpenGarage;

            topWindow.OpenWindow(0.5f, true, true, true);

            garageWindow.OpenWindow(0.5f);

            leftWindow.OpenWindow(0.5f, false, true);


            
        }).SetUpdate(true);
    }

    public void CloseGarage()
    {


        // When reached through CloseLastOpenedWindow(), the field still holds OpenGarage here,
        // because it is cleared only after this returns.
        if (LastOpenWindowMethod != null)
        {

            Debug.Log("show");

            DOVirtual.Float(-2.66f, 0, 0.5f, value =>
            {
                pointLookCamera.localPosition = new Vector3(0, value, 0);
            });
        }

        topWindow.CloseWindow(0.5f);
        garageWindow.CloseWindow(0.5f);
        leftWindow.CloseWindow(0.5f);
    }

    /// <summary>
    /// This overload gives the store an Action identity for BackStack and LastOpenWindowMethod. A
    /// Back to the store therefore reopens it with type 0, not the type first requested.
    /// </summary>
    private void OpenStore()
    {
        OpenStore(0);
    }
    public void OpenStore(int typeGoods)
    {
        CloseLastOpenedWindow();
        BackStack.Push(OpenStore);

        // Set at once, unlike the other screens, so a close during the 0.5 s delay still routes to
        // CloseStore.
        LastOpenWindowMethod = OpenStore;
        

        DOVirtual.DelayedCall(0.5f, () =>
        {


            AdData.ShowAdFree();

            topWindow.OpenWindow(0.5f, false, true, false);

            storeWindow.OpenWindow(0.5f, typeGoods);

            leftWindow.OpenWindow(0.5f, false, true);

            

        }).SetUpdate(true);
        
    }

    public void CloseStore()
    {
        topWindow.CloseWindow(0.5f);
        storeWindow.CloseWindow(0.5f);

        leftWindow.CloseWindow(0.5f);

    }

    public void OpenSettings()
    {
        CloseLastOpenedWindow();
        BackStack.Push(OpenSettings);
        DOVirtual.DelayedCall(0.5f, () =>
        {
            LastOpenWindowMethod = OpenSettings;

            leftWindow.OpenWindow(0.5f, false, true);
            settingsWindow.OpenWindow(0.5f);
        }).SetUpdate(true);
    }

    public void CloseSettings()
    {
        leftWindow.CloseWindow(0.5f);
        settingsWindow.CloseWindow(0.5f);
    }

    public void OpenChooseLevel()
    {
        CloseLastOpenedWindow();
        BackStack.Push(OpenChooseLevel);

        DOVirtual.DelayedCall(0.5f, () =>
        {


            LastOpenWindowMethod = OpenChooseLevel;
            topWindow.OpenWindow(0.5f, true, true, true);
            leftWindow.OpenWindow(0.5f, false, true);
            chooseLevelWindow.OpenWindow(0.5f);
        }).SetUpdate(true);
    }

    public void CloseChooseLevel()
    {
        topWindow.CloseWindow(0.5f);
        leftWindow.CloseWindow(0.5f);
        chooseLevelWindow.CloseWindow(0.5f);
    }

    /// <summary>
    /// Exists only so the popup has an Action identity that LastOpenWindowMethod and
    /// CloseLastOpenedWindow can compare.
    /// </summary>
    public void OpenNoMoneyPopup()
    {
    }

    public void OpenNoMoneyPopup(TypeGoods typeGoods)
    {
        // Does not push onto BackStack, so the screen beneath stays on top and BackPress reopens
        // it.
        CloseLastOpenedWindow();
        // Assigned before the delayed open, so the window already has the goods type when it
        // appears.
        noMoneyPopupWindow.typeGoods = typeGoods;

        DOVirtual.DelayedCall(0.5f, () =>
        {

            LastOpenWindowMethod = OpenNoMoneyPopup;
            leftWindow.OpenWindow(0.5f, false, true);
            noMoneyPopupWindow.OpenWindow(0.5f);
        }).SetUpdate(true);
    }

    public void CloseNoMoneyPopup()
    {
        leftWindow.CloseWindow(0.5f);
        noMoneyPopupWindow.CloseWindow(0.5f);
    }

    public void OpenNoRewardPopup()
    {
        // Opens over the current screen without closing it or touching LastOpenWindowMethod or
        // BackStack.
        DOVirtual.DelayedCall(0.5f, () =>
        {
            noRewardPopupWindow.OpenWindow(0.5f);
        }).SetUpdate(true);
    }

    public void BackPress()
    {
        // With stack [Start, MainMenu, Garage] and the garage shown, the garage closes, Garage is
        // popped, and MainMenu is popped and invoked, which pushes itself back. The no-money popup
        // has no entry of its own, so only one pop happens and the screen under it reopens.
        bool isSkipFirstAction = LastOpenWindowMethod != OpenNoMoneyPopup;
        if (BackStack.Count > 1) CloseLastOpenedWindow();
        if (isSkipFirstAction) BackStack.Pop();
        BackStack.Pop().Invoke();
    }

    public void LoadLevel(int level)
    {
        Action<int> loadlevel = id =>
        {
            // Scene names are "Game" plus the level, so level 3 loads Game3.
            AsyncOperation async = SceneManager.LoadSceneAsync("Game" + id);
            loadingWindow.StartLoadingLevel(async);
        };

        // Loading starts only once the loading window has finished opening.
        loadingWindow.OpenWindowCompleteEvent += () =>
        {
            // Kills every running tween, including the menu's camera loops, before the scene is
            // replaced.
            DOTween.KillAll();
            loadlevel(level);
        };

        CloseLastOpenedWindow();
        DOVirtual.DelayedCall(0.5f, () =>
        {
            loadingWindow.OpenWindow(0.3f);
        });
    }

    /// <summary>
    /// Method-group delegates are equal when they wrap the same method on the same instance, so
    /// each branch matches the Action an Open method stored. For OpenStore and OpenNoMoneyPopup
    /// that is the parameterless overload. Null or any other Action closes nothing.
    /// </summary>
    private void CloseLastOpenedWindow(System.Action method)
    {
        if (method == OpenMainMenu)
        {
            CloseMainMenu();
        }
        else if (method == OpenGarage)
        {
            CloseGarage();
        }
        else if (method == OpenSettings)
        {
            CloseSettings();
        }
        else if (method == OpenStore)
        {
            CloseStore();
        }
        else if (method == OpenChooseLevel)
        {
            CloseChooseLevel();
        }
        else if (method == OpenNoMoneyPopup)
        {
            CloseNoMoneyPopup();
        }
        else if (method == OpenStart)
        {
            CloseStart();
        }
    }

    private void CloseLastOpenedWindow()
    {
        CloseLastOpenedWindow(LastOpenWindowMethod);

        // Cleared so that a repeated close before the next screen records itself does nothing.
        LastOpenWindowMethod = null;
    }

    private void OnDestroy()
    {
        PlayerData.AddMoneyEvent -= topWindow.AddMoneyHandler;
        PlayerData.RemoveMoneyEvent -= topWindow.RemoveMoneyHandler;

        PlayerData.AddMoneyEvent -= downWindow.AddMoneyHandler;
        PlayerData.RemoveMoneyEvent -= downWindow.RemoveMoneyHandler;
    }

    private void OnApplicationFocus(bool focus)
    {
        // On losing focus, a ready notification is scheduled and data saved; on regaining it,
        // timers reload from saved data and pending notifications are cancelled.
        if (!focus)
        {
            NotificationsMethod.SendNotificationManikinReady();
            PlayerData.Save();
        }
        else
        {
            TimerBase.LoadFromPlayerSaveData();
            NotificationsMethod.CancelNotifications();
        }
    }

    private void OnApplicationQuit()
    {
        Analitics.SessionEnd(PlayerData.GetNowSession());

        // Ends the analytics session first, then takes the same save-and-notify path as losing
        // focus.
        OnApplicationFocus(false);
    }

    public void OpenRepeateWindow()
    {
        Everyplay.ShowWithPath("/feed/game");
    }

    //Debug
    public void Test()
    {
        PlayerData.AddMoney(100, TypeGoods.Diamond);
        PlayerData.AddMoney(1000, TypeGoods.Money);
    }

}
