/*
 * Drives the level's windows as a stack of screens. Each full-screen Open* method closes the
 * window named by LastOpenWindowMethod, pushes itself on BackStack and, after baseTimeOpen seconds
 * of unscaled time, records itself as last opened and opens its windows; the overlay methods for
 * more money, photo and the no-manikin popups instead hide the results and open at once. BackPress
 * goes back by calling the previous Open* again. Init must run first, since it creates the stack,
 * sets current and opens navigation.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.SceneManagement;
using System;
using System.Collections.Generic;

public class GameUIController : MonoBehaviour
{
    /// <summary>
    /// Set in Init and cleared in OnDestroy, so other scripts reach the UI through it only while
    /// this scene is loaded.
    /// </summary>
    public static GameUIController current;

    public BaseWindow backWindow;
    public BaseWindow defaultWindow;
    public NavigationWindow navigationWindow;
    public ManikinFlyWindow manikinFlyWindow;
    public ResultWindow resultWindow;
    public LoadingWindow loadingWindow;
    public SettingsWindow pauseWindow;
    public LeftWindow leftWindow;
    public GetPriceWindow getPriceWindow;
    public BonusWindow bonusWindow;
    public MoreMoneyWindow moreMoneyWindow;
    public MoreMoneyWindow noManikinRewardWindow;
    public MoreMoneyWindow noManikinShopWindow;
    public NoRewardPopupWindow noRewardPopupWindow;
    public NitroEffect nitroEffect;

    /// <summary>
    /// Seconds used both as the delay before a window opens and as its open and close duration.
    /// </summary>
    public float baseTimeOpen = 0.3f;

    /// <summary>
    /// Remembers which Open* ran last so CloseLastOpenedWindow can pick the matching Close*; while
    /// it is null nothing is closed.
    /// </summary>
    Action LastOpenWindowMethod = null;
    /// <summary>
    /// Raised when the results show again after the more-money video; GameController subscribes
    /// StartX2Money to it.
    /// </summary>
    public Action X2MoneyCanStartEvent;

    /// <summary>
    /// Each entry is an Open* method, which BackPress calls again to return to that screen.
    /// </summary>
    Stack<Action> BackStack;

    public void Init()
    {
        current = this;
        BackStack = new Stack<Action>();

        defaultWindow.Init();
        navigationWindow.Init();
        manikinFlyWindow.Init();
        resultWindow.Init();
        loadingWindow.Init();
        pauseWindow.Init();
        leftWindow.Init();
        backWindow.Init();
        bonusWindow.Init();
        getPriceWindow.Init();
        moreMoneyWindow.Init();
        noManikinRewardWindow.Init();
        noManikinShopWindow.Init();
        noRewardPopupWindow.Init();

        // After the no-manikin video, the reward of 5 manikins is granted only when the results
        // window shows again, which BackPress brings about by returning to the results.
        noManikinRewardWindow.FinishWatchVideoEvent += delegate ()
        {
            resultWindow.ShowedEvent += delegate ()
            {
                PlayerData.noManikinAdsShowed = true;
                PlayerData.AddMoney(5, TypeGoods.Manikin);
                bonusWindow.AddBonus(TypeGoods.Manikin, 5, -150, 0, 3f);
            };
            BackPress();
        };

        // Navigation opens first and becomes the bottom entry of the stack.
        OpenNavigation();


        bonusWindow.OpenWindow(0);
    }

    public void OpenNavigation()
    {
        CloseLastOpenedWindow();
        BackStack.Push(OpenNavigation);
        // Unpauses the game once the default window has finished opening.
        defaultWindow.OpenWindowCompleteEvent += delegate ()
        {
            MainGameController.current.SetPause(false);
        };
        // SetUpdate(true) runs the delay on unscaled time, so the window still opens while
        // timeScale is 0.
        DOVirtual.DelayedCall(baseTimeOpen, delegate ()
        {
            // Set inside the delay, so until it fires the previous window is still the one
            // recorded as open.
            LastOpenWindowMethod = OpenNavigation;

            navigationWindow.OpenWindow(baseTimeOpen);
            defaultWindow.OpenWindow(baseTimeOpen);
        }).SetUpdate(true);

    }

    public void CloseNavigation()
    {
        navigationWindow.CloseWindow(baseTimeOpen);
        defaultWindow.CloseWindow(baseTimeOpen);
    }

    public void OpenFlyManikin()
    {
        CloseLastOpenedWindow();
        BackStack.Push(OpenFlyManikin);
        defaultWindow.OpenWindowCompleteEvent += delegate ()
        {
            MainGameController.current.SetPause(false);
        };
        DOVirtual.DelayedCall(baseTimeOpen, delegate ()
        {
            LastOpenWindowMethod = OpenFlyManikin;
            manikinFlyWindow.OpenWindow(baseTimeOpen);
            defaultWindow.OpenWindow(baseTimeOpen);
        }).SetUpdate(true);
    }

    public void CloseFlyManikin()
    {
        manikinFlyWindow.CloseWindow(baseTimeOpen);
        defaultWindow.CloseWindow(baseTimeOpen);
    }

    /// <summary>
    /// Fills and opens the results; if the score beats the level's HitPointsForMoreMoney, the
    /// more-money offer opens the first time the results show, and finishing its video returns to
    /// the results and raises X2MoneyCanStartEvent.
    /// </summary>
    public void SetAndOpenResults(float score, float time, float total, float countMoney, float countDiamond, string lvlName)
    {


        resultWindow.SetResults(score, time, total, countMoney, countDiamond, lvlName);
        Analitics.EndLevel(MainGameController.current.GetNowLevelData().id, PlayerData.IdActiveCar, (int)countMoney, (int)countDiamond);
        OpenResults();

        if (LevelsList.GetLevelInfo(MainGameController.current.GetNowLevelData().id).HitPointsForMoreMoney < score)
        { 
            resultWindow.FirstOpenResults += OpenMoreMoney;
            moreMoneyWindow.SetMoney((int)countMoney, (int)countDiamond);
            moreMoneyWindow.FinishWatchVideoEvent += delegate ()
            {
                resultWindow.ShowedEvent += delegate ()
                {
                    if (X2MoneyCanStartEvent != null)
                    {
                        X2MoneyCanStartEvent();
                    }
                };
                BackPress();
            };
        }
    }

    public void OpenResults()
    {
        CloseLastOpenedWindow();
        BackStack.Push(OpenResults);
        // Pauses at once, before the delayed open, so play stops as the results come up.
        MainGameController.current.SetPause(true);
        DOVirtual.DelayedCall(baseTimeOpen, delegate ()
        {
            LastOpenWindowMethod = OpenResults;
            resultWindow.OpenWindow(baseTimeOpen);
            backWindow.OpenWindow(baseTimeOpen);
        }).SetUpdate(true);
    }

    public void CloseResults()
    {
        resultWindow.CloseWindow(baseTimeOpen);
    }

    /// <summary>
    /// An overlay: it keeps the results on the stack, only hiding them, and opens immediately
    /// instead of after a delay.
    /// </summary>
    public void OpenMoreMoney()
    {
        BackStack.Push(OpenMoreMoney);
        LastOpenWindowMethod = OpenMoreMoney;
        // Unsubscribing makes the offer appear only on the first opening of the results.
        resultWindow.FirstOpenResults -= OpenMoreMoney;
        resultWindow.Hide();
        leftWindow.OpenWindow(baseTimeOpen, false, true);
        moreMoneyWindow.OpenWindow(baseTimeOpen);
    }

    public void CloseMoreMoney()
    {
        resultWindow.Show();
        moreMoneyWindow.CloseWindow(baseTimeOpen);
        leftWindow.CloseWindow(baseTimeOpen);
    }

    public void OpenPause()
    {
        CloseLastOpenedWindow();
        BackStack.Push(OpenPause);
        MainGameController.current.SetPause(true);
        DOVirtual.DelayedCall(baseTimeOpen, delegate ()
        {
            LastOpenWindowMethod = OpenPause;
            leftWindow.OpenWindow(baseTimeOpen, false, true);
            pauseWindow.OpenWindow(baseTimeOpen);
            backWindow.OpenWindow(baseTimeOpen);
        }).SetUpdate(true);
    }

    public void ClosePause()
    {
        leftWindow.CloseWindow(baseTimeOpen);
        pauseWindow.CloseWindow(baseTimeOpen);
        backWindow.CloseWindow(baseTimeOpen);
    }

    /// <summary>
    /// The photo overlay only adds the left window; its close also calls resultWindow.ClosePhoto.
    /// </summary>
    public void OpenPhoto()
    {
        BackStack.Push(OpenPhoto);
        LastOpenWindowMethod = OpenPhoto;
        leftWindow.OpenWindow(baseTimeOpen, false, true);
    }

    public void ClosePhoto()
    {
        leftWindow.CloseWindow(baseTimeOpen);
        resultWindow.ClosePhoto();
    }

    public void OpenNoManikinPopupAds()
    {
        BackStack.Push(OpenNoManikinPopupAds);
        LastOpenWindowMethod = OpenNoManikinPopupAds;
        resultWindow.Hide();
        leftWindow.OpenWindow(baseTimeOpen, false, true);
        noManikinRewardWindow.OpenWindow(baseTimeOpen);
    }

    public void CloseNoManikinPopupAds()
    {
        resultWindow.Show();
        noManikinRewardWindow.CloseWindow(baseTimeOpen);
        leftWindow.CloseWindow(baseTimeOpen);
    }

    public void OpenNoManikinPopupShop()
    {
        BackStack.Push(OpenNoManikinPopupShop);
        LastOpenWindowMethod = OpenNoManikinPopupShop;
        resultWindow.Hide();
        leftWindow.OpenWindow(baseTimeOpen, false, true);
        noManikinShopWindow.OpenWindow(baseTimeOpen);
    }

    public void CloseNoManikinPopupShop()
    {
        resultWindow.Show();
        noManikinShopWindow.CloseWindow(baseTimeOpen);
        leftWindow.CloseWindow(baseTimeOpen);
    }

    /// <summary>
    /// Sets the shop flag before loading scene 0, so the next scene can read it.
    /// </summary>
    public void GoToShop()
    {
        PlayerData.WillOpenShop = true;
        LoadLevel(0);
    }

    public void OpenNoRewardPopup()
    {
        DOVirtual.DelayedCall(0.5f, delegate ()
        {
            noRewardPopupWindow.OpenWindow(0.5f);
        }).SetUpdate(true);
    }

    /// <summary>
    /// Delegate equality matches the stored method against each Open* method group, so the
    /// comparison holds even though a new delegate is created for every call.
    /// </summary>
    private void CloseLastOpenedWindow()
    {
        if (LastOpenWindowMethod == OpenNavigation)
        {
            CloseNavigation();
        }
        else if (LastOpenWindowMethod == OpenFlyManikin)
        {
            CloseFlyManikin();
        }
        else if (LastOpenWindowMethod == OpenPause)
        {
            ClosePause();
        }
        else if (LastOpenWindowMethod == OpenResults)
        {
            CloseResults();
        }
        else if (LastOpenWindowMethod == OpenPhoto)
        {
            ClosePhoto();
        }
        else if (LastOpenWindowMethod == OpenMoreMoney)
        {
            CloseMoreMoney();
        }
        else if (LastOpenWindowMethod == OpenNoManikinPopupAds)
        {
            CloseNoManikinPopupAds();
        }
        else if (LastOpenWindowMethod == OpenNoManikinPopupShop)
        {
            CloseNoManikinPopupShop();
        }
    }

    /// <summary>
    /// Pops the current entry, then pops the previous Open* and calls it, which pushes that entry
    /// again. For example, [Navigation, Pause] ends as [Navigation]. Results stay on the stack
    /// without reopening, because the overlays only hid them, and are again the window the next
    /// close closes. Peek needs at least two entries on entry.
    /// </summary>
    public void BackPress()
    {
        if (BackStack.Count > 1)
        {
            CloseLastOpenedWindow();
        }
        BackStack.Pop();
        if (BackStack.Peek() != OpenResults)
        {
            BackStack.Pop()();
        }
        else
        {
            LastOpenWindowMethod = OpenResults;
        }
    }

    /// <summary>
    /// Counts a passed race, closes the current window, opens the loading window after 0.5 seconds
    /// of unscaled time and, once it has opened, kills all tweens and starts loading.
    /// </summary>
    public void LoadLevel(int level)
    {
        PlayerData.AddPassRaces();
        Action<int> loadlevel = delegate (int id)
        {
            // During the first play the comic scene loads instead of the requested index.
            AsyncOperation loadLv = (PlayerData.IsFirstPlay) ? SceneManager.LoadSceneAsync("Comics") : SceneManager.LoadSceneAsync(id);
            loadingWindow.StartLoadingLevel(loadLv);
        };

        loadingWindow.OpenWindowCompleteEvent += delegate ()
        {
            // Killing all tweens without completing them keeps delayed calls from this scene from
            // firing after it is left.
            DOTween.KillAll(false);
            loadlevel(level);
        };
        CloseLastOpenedWindow();
        DOVirtual.DelayedCall(0.5f, delegate ()
        {
            loadingWindow.OpenWindow(0.3f);
        }).SetUpdate(true);
    }

    public void ShowEverPlay()
    {
        if (Everyplay.IsSupported())
        { 
            Everyplay.PlayLastRecording();
        }
    }
    /// <summary>
    /// With no manikins left, the ad popup is offered until its reward has been granted, then the
    /// shop popup; otherwise the current scene reloads.
    /// </summary>
    public void Replay()
    {
        Debug.Log(PlayerData.GetNowManikin());
        if (PlayerData.GetNowManikin() <= 0)
        {
            if (!PlayerData.noManikinAdsShowed)
            {
                OpenNoManikinPopupAds();
            }
            else
            {
                OpenNoManikinPopupShop();
            }
        }
        else
        {
            LoadLevel(SceneManager.GetActiveScene().buildIndex);
        }
    }

    void OnDestroy()
    {
        current = null;
    }
}
