/*
 * Boot scene: Awake lowers quality settings, keeps the screen awake and initializes player data,
 * the loading window and translations; Start initializes ads and analytics, then picks the next
 * scene and shows loading progress for it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class InitSceneScript : MonoBehaviour
{
    public LoadingWindow loadingWindow;

    void Awake()
    {
        QualitySettings.vSyncCount = 0;
        QualitySettings.softVegetation = false;
        QualitySettings.pixelLightCount = 0;
        QualitySettings.realtimeReflectionProbes = false;
        QualitySettings.anisotropicFiltering = AnisotropicFiltering.Disable;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        PlayerData.Init();

        loadingWindow.Init();
        Translator.Init(Languages.MULTI);
    }

    void Start()
    {
        AdData.Init();
        Analitics.Init();

        AsyncOperation async = null;
        if (PlayerData.IsFirstPlay)
        {
            // First play gives car 0 its top level in each stat, since countLevels - 1 is the last
            // index, then starts in Game-1.
            PlayerData.CarData car0 = PlayerData.GetBoughtCar(0);
            CarsList.CarItem info = CarsList.GetCarInfo(0);
            car0.nowMobilityLevel = info.mobility.countLevels - 1;
            car0.nowPowerLevel = info.power.countLevels - 1;
            car0.nowSpeedLevel = info.speed.countLevels - 1;

            PlayerData.IdActiveCar = 0;

            info.PrefabPlatformCar.GetComponent<SkinCarController>().ShowSkin(1);
            async = SceneManager.LoadSceneAsync("Game-1");
        }
        else
        {
            // Later runs go to the Start scene if the intro was seen, otherwise to the comic.
            if(PlayerData.IntroCome)
            {
                async = SceneManager.LoadSceneAsync("Start");
            }
            else
            {
                async = SceneManager.LoadSceneAsync("Comics");
            }
        }
        loadingWindow.OpenWindow(0);
        loadingWindow.StartLoadingLevel(async);
    }
}
