/*
 * Runs the end-of-run results panel. Init hides and offsets every element, OpenWindow slides the
 * content in, and OnOpenWindowComplete builds one DOTween sequence. That sequence reveals the
 * title, counts up hit points, fly time and total score while turning them into diamond and money
 * counts, shows a photo, then brings in the buttons. SetResults must store the numbers before the
 * open completes, because the sequence reads those fields when it is built. Every tween here uses
 * SetUpdate(true), so the animations ignore Time.timeScale.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using DG.Tweening;

public class ResultWindow : BaseWindow
{
    [SerializeField] private RectTransform Content;
	[SerializeField] private Text Title;
	[SerializeField] private Text hitPoints;
	[SerializeField] private Text flyTime;
    [SerializeField] private Transform line;
    [SerializeField] private Text totalLabel;
    [SerializeField] private Text totalScore;
    [SerializeField] private MoneyVisual money;
    [SerializeField] private MoneyVisual diamond;
    [SerializeField] private CanvasGroup buttons;
    private RectTransform rectButtons;
    [SerializeField] private GameObject bEverPlay;
    [SerializeField] private PhotoScript photo;

    [SerializeField] private GameObject bSkip;
    [SerializeField] private GameObject TapSkip;

    [Header("Звуки")]
    [SerializeField] private SoundName OpenResultsSound;
    [SerializeField] private SoundName AddScoreSound;




    /// <summary>
    /// score, time and total are the targets the counters run to. countMoney and countDiamond are
    /// only applied when the sequence ends, replacing whatever the counters reached.
    /// </summary>
    private float score;
    private float time;
    private float total;
    private float countMoney;
    private float countDiamond;
    private Vector2 defaultPositionTitle;
    private Vector2 defaultPositionButtons;

    /// <summary>
    /// Localized labels, cached once by Init and reused by the SetText methods.
    /// </summary>
    private string sec;
    private string hitpoints;
    private string flytime;

    /// <summary>
    /// The running slide-in or slide-out; each completion handler sets it back to null.
    /// </summary>
    private Sequence animOpenClose;

    /// <summary>
    /// Its first thumbnail texture becomes the photo. Init looks it up, so Init must run before
    /// OpenWindow.
    /// </summary>
    private EveryplayThumbnailPool pool;


    /// <summary>
    /// Capitalizes only the first character; Init lowercases first, so "HIT POINTS" would become
    /// "Hit points".
    /// </summary>
    private string UppercaseFirst(string s)
    {
        if (string.IsNullOrEmpty(s))
            return string.Empty;

        return char.ToUpper(s[0]) + s.Substring(1);
    }


    /// <summary>
    /// Puts every animated element into the hidden starting state that OnOpenWindowComplete
    /// animates back to defaults. The default positions are saved before the offsets are applied,
    /// so they remain the targets.
    /// </summary>
    public override void Init()
    {
        base.Init();
        pool = FindObjectOfType<EveryplayThumbnailPool>();
        sec = Translator.Translate("sec");
        hitpoints = Translator.Translate("HIT POINTS");
        hitpoints = UppercaseFirst(hitpoints.ToLower());
        flytime = Translator.Translate("FLY TIME");
        flytime = UppercaseFirst(flytime.ToLower());
        rectButtons = buttons.GetComponent<RectTransform>();
        // SetValue needs this colour; before Init it is Color's default, which is transparent
        // black.
        white = Color.white;

        Title.color = Title.color.SetAlpha(0);
        defaultPositionTitle = Title.rectTransform.anchoredPosition;
        // The title starts 200 units higher and 1.6 times larger, and the buttons start 200 lower,
        // so both slide and shrink into place.
        Title.rectTransform.anchoredPosition = Title.rectTransform.anchoredPosition.SetY(Title.rectTransform.anchoredPosition.y + 200);
        Title.transform.localScale *= 1.6f;

        buttons.alpha = 0;
        buttons.blocksRaycasts = false;

        defaultPositionButtons = rectButtons.anchoredPosition;
        rectButtons.anchoredPosition = rectButtons.anchoredPosition.SetY(rectButtons.anchoredPosition.y - 200);
        rectButtons.localScale *= 1.6f;

        hitPoints.color = flyTime.color = totalScore.color = totalLabel.color = flyTime.color = hitPoints.color = flyTime.color.SetAlpha(0);

        money.SetAlpha(0);
        diamond.SetAlpha(0);

        SetTextHitPoints(0);
        SetTextFlyTime(0);
        SetTextTotalScore(0);

        money.SetValue(0, white);
        diamond.SetValue(0, white);
        line.localScale = line.localScale.SetX(0);
    }


    /// <summary>
    /// Only if the base class accepts the close, the content slides linearly from y 0 to −800 over
    /// 0.3 s; the return value passes on the base result.
    /// </summary>
    public override bool CloseWindow(float sec)
    {
        if (base.CloseWindow(sec))
        {
            animOpenClose = DOTween.Sequence();
            animOpenClose.SetUpdate(true);
            animOpenClose.Append(DOVirtual.Float(0, -800, .3f, value =>
            {
                Content.anchoredPosition = new Vector2(Content.anchoredPosition.x, value);
            }).SetEase(Ease.Linear));


            animOpenClose.OnComplete(() =>
            {
                animOpenClose = null;
            });
            return true;
        }
        return false;
    }


    /// <summary>
    /// Mirrors CloseWindow: the content moves from −800 back to 0 with OutBack, which overshoots
    /// slightly before settling.
    /// </summary>
    public override bool OpenWindow(float sec)
    {
        if (base.OpenWindow(sec))
        {
            // The snapshot sprite is made at the first open that finds a thumbnail in the pool and
            // reused by later opens (it shows the pool's texture); until then screen is null.
            if (screen == null && pool.thumbnailCount > 0)
            {
                Texture2D t = pool.thumbnailTextures[0];
                Rect r = new Rect(0, 0, t.width, t.height);
                screen = Sprite.Create(t, r, Vector2.zero);
            }

            Sounder.Play2D(OpenResultsSound);
            animOpenClose = DOTween.Sequence();
            animOpenClose.SetUpdate(true);
            animOpenClose.Append(DOVirtual.Float(-800, 0, .3f, value =>
            {
                Content.anchoredPosition = new Vector2(Content.anchoredPosition.x, value);
            }).SetEase(Ease.OutBack));

            animOpenClose.OnComplete(() =>
            {
                animOpenClose = null;
            });
            return true;
        }
        return false;
    }

    /// <summary>
    /// Kept so SkipResults can complete it early; null once the result animation has finished.
    /// </summary>
    Sequence resultSequence;




    /// <summary>
    /// Raised from the result sequence's completion, whether the sequence ends normally or
    /// SkipResults completes it.
    /// </summary>
    public Action FirstOpenResults;

    public Action ShowedEvent;

    private Sprite screen;

    /// <summary>
    /// Steps run in order: title, labels, the joined hit-point and fly-time counters, the total
    /// line, the total counter, the photo, then the buttons. Appended tweens with SetDelay leave a
    /// 0.4 s gap before their group.
    /// </summary>
    public override void OnOpenWindowComplete()
    {
        base.OnOpenWindowComplete();
        if (!PlayerData.IsFirstPlay)
            DOVirtual.DelayedCall(.3f, () => AdData.ShowAdPaid()).SetUpdate(true);

        resultSequence = DOTween.Sequence();
        resultSequence.Append(Title.rectTransform.DOAnchorPos(defaultPositionTitle, .2f).SetEase(Ease.Linear));
        resultSequence.Join(Title.DOFade(1, .2f).SetEase(Ease.Linear));
        resultSequence.Join(Title.transform.DOScale(1, .2f).SetEase(Ease.Linear));

        resultSequence.Append(hitPoints.DOFade(1, .2f).SetDelay(.4f));
        resultSequence.Join(DOVirtual.Float(0, 1, .2f, value =>
        {
            money.SetAlpha(value);
            diamond.SetAlpha(value);
        }));

        resultSequence.Join(flyTime.DOFade(1, .2f));


        // These locals are captured by several callbacks. countSound is shared by the hit-point
        // and total counters, and countDiamonds is shared by both diamond sources, so the diamond
        // display shows their sum.
        int countSound = 0;
        int countHit = 0;
        int countDiamonds = 0;
        int countTime = 0; 

        // A click plays on updates 0, 10, 20 and so on. When floor(value / HitPointsToDiamonds)
        // differs from countHit, countHit moves up by one and one diamond is added. For example,
        // with a divisor of 100, a value of 250 reaches floor 2.
        resultSequence.Append(DOVirtual.Float(0, score, 3, value =>
        {
            if (countSound % 10 == 0)
                Sounder.Play2D(AddScoreSound);
            countSound++;

            SetTextHitPoints(value);
            if (countHit != Mathf.FloorToInt(value / MagicNumbers.HitPointsToDiamonds))
            {
                countHit++;
                diamond.SetValue(++countDiamonds, white);
            }

        }));

        // Fly time earns diamonds the same way, using SecondToDiamonds. This tween plays no sound
        // of its own.
        resultSequence.Join(DOVirtual.Float(0, time, 3, value =>
        {
            SetTextFlyTime(value);
            if (countTime != Mathf.FloorToInt(value / MagicNumbers.SecondToDiamonds))
            {
                countTime++;
                diamond.SetValue(++countDiamonds, white);
            }
        }));



        resultSequence.Append(line.DOScaleX(1, .7f).SetDelay(.4f));
		resultSequence.Join (totalLabel.DOFade(1, .7f));
		resultSequence.Join (totalScore.DOFade(1, .7f));

        // Money is recomputed on each update as floor(value / TotalScoreToMoney). With a divisor
        // of 10, a total value of 57.8 shows 5.
        resultSequence.Append(DOVirtual.Float(0, total, 2, value =>
        {
            SetTextTotalScore(value);
            if (countSound % 10 == 0)
                Sounder.Play2D(AddScoreSound);
            countSound++;
            money.SetValue(Mathf.FloorToInt(value / MagicNumbers.TotalScoreToMoney), white);


        }).SetDelay(.4f));




        #region первые показы screen (__first)

        // On the first play the photo is hidden. Otherwise it is shown only if OpenWindow built a
        // sprite from a thumbnail.
        resultSequence.Append(DOVirtual.DelayedCall(.1f, () =>
        {
            if (PlayerData.IsFirstPlay)
            {
                photo.gameObject.SetActive(false);
            }
            else if (screen != null)
            {
                photo.ShowPhoto(screen, pool.thumbnailTextures[0]);
            }
        }));

        #endregion

        resultSequence.Append(rectButtons.DOAnchorPos(defaultPositionButtons, .2f).SetDelay(.4f).SetEase(Ease.Linear));
        resultSequence.Join(buttons.DOFade(1, .2f).SetEase(Ease.Linear));
        resultSequence.Join(rectButtons.DOScale(1, .2f).SetEase(Ease.Linear));

        // Snaps every element to its final state, so a skipped sequence ends up looking exactly
        // like a finished one. Money and diamonds take the SetResults values, truncated to int.
        resultSequence.SetUpdate(true).OnComplete(() =>
        {
            TapSkip.SetActive(false);
            bSkip.SetActive(false);

            Title.color = Title.color.SetAlpha(1);
            Title.rectTransform.anchoredPosition = defaultPositionTitle;
            Title.transform.localScale = Vector3.one;

            buttons.alpha = 1;
            buttons.blocksRaycasts = true;
            rectButtons.anchoredPosition = defaultPositionButtons;
            rectButtons.localScale = Vector3.one;

            hitPoints.color = flyTime.color = totalScore.color = totalLabel.color = flyTime.color = hitPoints.color = flyTime.color.SetAlpha(1);

            money.SetAlpha(1);
            diamond.SetAlpha(1);

            SetTextHitPoints(this.score);
            SetTextFlyTime(this.time);
            SetTextTotalScore(this.total);
            money.SetValue((int)this.countMoney, white);
            diamond.SetValue((int)this.countDiamond, white);
            line.localScale = line.localScale.SetX(1);
            
            resultSequence = null;
            if (FirstOpenResults != null)
                FirstOpenResults();
        });
    }

    Color white;

    /// <summary>
    /// Counts each value up from half to full over 1.5 s. Integer division means that for 7
    /// diamonds the count starts at 3. Only the diamond counter plays sounds, on every tenth
    /// update.
    /// </summary>
    public void SetNewValueMoneyAndAnimateIt(int money, int diamond)
    {
        Debug.Log(money + " " + diamond);
        // This local hides the field, so SkipResults cannot reach or complete this animation.
        Sequence resultSequence = DOTween.Sequence().SetUpdate(true);
        int countSound = 0;
        resultSequence.Append(DOVirtual.Float(diamond / 2, diamond, 1.5f, value =>
        {
            if (countSound % 10 == 0)
                Sounder.Play2D(AddScoreSound);
            countSound++;
            this.diamond.SetValue((int)value, white);
        }));
        resultSequence.Join(DOVirtual.Float(money / 2, money, 1.5f, value =>
        {
            this.money.SetValue((int)value, white);
        }));
    }

    /// <summary>
    /// Kill(true) completes the sequence, which runs its OnComplete snap and raises
    /// FirstOpenResults. The photo is then shown without animation, even if no sequence was
    /// running.
    /// </summary>
    public void SkipResults()
    {
        if (resultSequence != null)
            resultSequence.Kill(true);

        if (PlayerData.IsFirstPlay)
        {
            photo.gameObject.SetActive(false);
        }
        else if (screen != null)
        {
            photo.HardShowPhoto(screen, pool.thumbnailTextures[0]);
        }
    }

    private void SetTextHitPoints(float value)
    {
        // The cast truncates, and the pattern groups the last three digits: 1234.9 becomes "1
        // 234".
        hitPoints.text = string.Format("{0}: {1:# ##0}", hitpoints, (int)value);
    }

    private void SetTextFlyTime(float value)
    {
        // Two decimals are always shown, so 3.5 seconds prints as "3.50" followed by the unit
        // label.
        flyTime.text = string.Format("{0}: {1:0.00} {2}", flytime, value, sec);
    }

    private void SetTextTotalScore(float value)
    {
        // The pattern groups digits by three, so 123456 becomes "123 456".
        totalScore.text = string.Format("{0:### ##0}", (int)value);
    }

    /// <summary>
    /// Stores the values that OnOpenWindowComplete animates and later snaps to. The share text uses
    /// the total truncated to an int.
    /// </summary>
    public void SetResults(float score, float time, float total, float countMoney, float countDiamond, string lvlName)
    {
        this.score = score;
        this.time = time;
        this.total = total;
        this.countMoney = countMoney;
        this.countDiamond = countDiamond;

        photo.SetShareText (Translator.TranslateWithValue("shareText", (int)total, lvlName));
    }





    public void ClosePhoto()
    {
        photo.ClosePhoto();
    }





    /// <summary>
    /// Input is switched off before the half-second fade begins, so taps are ignored while the
    /// panel fades out.
    /// </summary>
    public void Hide()
    {
        cg.blocksRaycasts = false;
        cg.DOFade(0, .5f).SetUpdate(true);
    }

    /// <summary>
    /// Input returns only after the fade finishes. ShowedEvent fires once and is then cleared, so a
    /// listener has to be attached again before each Show.
    /// </summary>
    public void Show()
    {
        cg.DOFade(1, .5f).SetUpdate(true).OnComplete(() =>
        {
            cg.blocksRaycasts = true;

            if (ShowedEvent != null)
                ShowedEvent();
            ShowedEvent = null;

        });
    }
}
