/*
 * Shows one level's card in the level menu and handles its button. Init reads the level's info
 * from LevelsList and the player's purchase record from PlayerData. It then switches between a
 * bought layout with play, score and replays and a locked layout with a price button. LoadLevel
 * either starts a bought level or tries to pay for it, then redraws the card through Init.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelButon : MonoBehaviour {

    [SerializeField]
    private int level;

    [SerializeField]
    private Text LevelName;

    [SerializeField]
    private Image LevelIco;

    [SerializeField]
    private GameObject LockImage;

    [SerializeField]
    private MoneyVisual bBuy;

    [SerializeField]
    private GameObject bPlay;

    [SerializeField]
    private GameObject TitleScore;

    [SerializeField]
    private Text TextScore;

    [SerializeField]
    private GameObject bReplays;

    [Header("Звуки")]
    [SerializeField]
    private SoundName FineStartLevelSound;
    [SerializeField]
    private SoundName FineBuyLevelSound;

    void Start()
    {
        OnValidate();
    }

    public void Init(int id)
    {
        level = id;
        var levelInfo = LevelsList.GetLevelInfo(level);
        // A null record means the level is not bought, and that alone picks the layout.
        PlayerData.LevelData playerInfo = PlayerData.GetBoughtLevel(level);
        LevelName.text = Translator.Translate(levelInfo.name).ToUpper();
        LevelIco.sprite = levelInfo.LevelImage;
        if (playerInfo != null)
        {
            bBuy.gameObject.SetActive(false);
            bPlay.SetActive(true);
            TitleScore.SetActive(true);
            TextScore.gameObject.SetActive(true);
            bReplays.SetActive(true);
            // The score record is cast to int for display, so 1234.9 shows as 1234.
            TextScore.text = ((int)playerInfo.TotalScoreRecord).ToString();
            LevelIco.rectTransform.sizeDelta = new Vector2(224f, 149f);

            LockImage.SetActive(false);
        }
        else
        {
            bBuy.gameObject.SetActive(true);
            LockImage.SetActive(true);

            LevelIco.rectTransform.sizeDelta = new Vector2(269f, 179f);
            bPlay.SetActive(false);
            TitleScore.SetActive(false);
            TextScore.gameObject.SetActive(false);
            bReplays.SetActive(false);
            bBuy.SetValue(levelInfo.price, Color.black);
            bBuy.SetMoneyType(levelInfo.isDiamondPrice ? TypeGoods.DIAMOND : TypeGoods.MONEY, true);
        }
    }

    public void LoadLevel()
    {
        var isBought = PlayerData.GetBoughtLevel(level) != null;
        if (isBought)
        {
            Sounder.Play2D(FineStartLevelSound);

            Analitics.StartLevel(level, PlayerData.IdActiveCar);
            MainMenuController.current.LoadLevel(level);

            // Tutorial step 7 is logged only when exactly one race has been passed.
            if (PlayerData.GetCountPassRaces == 1)
            {
                Analitics.TutorialStep(7);
            }
        }
        else
        {
            var info = LevelsList.GetLevelInfo(level);
            // RemoveMoney decides whether the purchase goes ahead. On false, BuyLevel is not
            // called and the no-money popup opens for the needed currency. Either way, Init then
            // redraws the card, so a successful purchase switches it to the bought layout.
            if(PlayerData.RemoveMoney(info.price, info.isDiamondPrice ? TypeGoods.DIAMOND : TypeGoods.MONEY))
            {
                Sounder.Play2D(FineBuyLevelSound);

                PlayerData.BuyLevel(level);
                Analitics.BuyLevel(level);
            }
            else
            {
                MainMenuController.current.OpenNoMoneyPopup(info.isDiamondPrice ? TypeGoods.DIAMOND : TypeGoods.MONEY);
            }

            Init(level);
        }
    }

    /// <summary>
    /// Names the object Level-N with N counted from one, so level 0 becomes Level-1. Start also
    /// calls it so that objects at runtime get the name.
    /// </summary>
    void OnValidate()
    {
        gameObject.name = "Level-" + (level+1);
    }

    /// <summary>
    /// Opens an external replay search filtered by the level's description. Only spaces are
    /// encoded, as %20; other characters pass through as they are.
    /// </summary>
    public void OpenReplays()
    {
        var levelInfo = LevelsList.GetLevelInfo(level);
        var url = "https://everyplay.com/search?type=video&game_id=32939&filter=metadata.level_name%3A" + levelInfo.description.Replace(" ", "%20") + "&sort=metadata.score%3Adesc";
        Application.OpenURL(url);
    }
}
