/*
 * Runs one level: Init places the given car at the spawn point, finds its manikin and wires the
 * navigation window's events, and Start sets up the drive camera and subscribes to the goal block.
 * Entering the goal zone switches to the fly camera and fly window; a hit on the goal block
 * launches the manikin, and FixedUpdate then tracks its best height and distance. When the flight
 * ends, a five-second countdown pays money, diamonds and bonuses, updates the level records and
 * opens the results. Init must run before Start, which uses the car and manikin that Init stores.
 */
using UnityEngine;
using DG.Tweening;
using System;
using Dordevel;

public class GameController : MonoBehaviour
{
    /// <summary>
    /// Set in Init, so it is only valid once Init has run for this scene's controller.
    /// </summary>
    public static GameController current;
    [SerializeField]
    private CameraController cameraController;
    [SerializeField]
    PowerBarierController powerBarier;

    [SerializeField]
    private BlockScript goalBlock;
    [SerializeField]
    private Transform SpawnPoint;

    private CarController car;
    private ManikinScript manikin;

    public Action EndRaceEvent;

    /// <summary>
    /// Metres left from the car to the goal block along z, recomputed every frame in Update and
    /// truncated to a whole number.
    /// </summary>
    public int distance;

    /// <summary>
    /// Car-to-goal distance taken at Start, truncated to whole metres before being stored as a
    /// float.
    /// </summary>
    float StartDistance;

    bool TargetIsDone;

    /// <summary>
    /// Countdown to the payout; it stays set after it fires, so later end-of-flight reports do not
    /// pay a second time.
    /// </summary>
    Tween checkEndTimeGame;

    /// <summary>
    /// Holds car.BeatGlass from the goal zone handler until FixedUpdate fires it once and clears
    /// it.
    /// </summary>
    Action ManikinBeatGlassEvent;
    public Action CarBeatedInEndBlockEvent;

    /// <summary>
    /// Running maxima during flight: manikinFlyDistance is the highest y reached and
    /// manikinDistance the furthest z past the goal block, both kept in world units and converted
    /// to metres only for display.
    /// </summary>
    float manikinDistance;
    float manikinFlyDistance;
    int money;
    int diamond;
    /// <summary>
    /// Bonuses collected through AddBonus during the run, credited on top of the earned money and
    /// diamonds at payout.
    /// </summary>
    int BonusCoin;
    int BonusDiamond;
    bool pressGazDown = false;

    /// <summary>
    /// Set when the car enters the goal zone; it turns on flight tracking in FixedUpdate and makes
    /// CarEnterRespawnZone do nothing.
    /// </summary>
    bool checkManikin = false;

    /// <summary>
    /// Pending respawn tween; non-null while a respawn is scheduled, so repeated triggers do not
    /// stack.
    /// </summary>
    Tween respawn;


    public void Init(CarController gameCar)
    {
        current = this;

        // Subscribes through the static UI controller, so GameUIController.Init must have run
        // first, as MainGameController.Awake ensures.
        GameUIController.current.navigationWindow.GazEvent += this.SetGaz;

        GameUIController.current.navigationWindow.SuperButtonEvent += (gameCar.superPowerLogic).ActivateSuperPower;

        GameUIController.current.navigationWindow.RotateEvent += ControlLogic.SetRotateValue;
        GameUIController.current.navigationWindow.RespawnEvent += CarEnterRespawnZone;

        car = gameCar;
        manikin = car.GetComponentInChildren<ManikinScript>(true);

        car.transform.position = SpawnPoint.position;
        car.transform.eulerAngles = SpawnPoint.eulerAngles;

        // Called here only to resolve and cache the level data for this scene; the result is not
        // used.
        MainGameController.current.GetNowLevelData();

        manikin.Init();

        GameUIController.current.manikinFlyWindow.SuperButtonEvent += (manikin.superPowerLogic).ActivateSuperPower;

        powerBarier.Init(manikin.GetWatchFollowTransform());
    }

    void Start()
    {
        Everyplay.SetLowMemoryDevice(true);
        Everyplay.SetMotionFactor(1);
        Time.timeScale = 1f;
        cameraController.Init(car.watchCameraPoint, car.GetCameraPositions, manikin.ragdollManicken.Body.transform);
        cameraController.StartMode(TypeCameraMode.Drive);

        manikin.ManikinGetHitEvent += ManikinGetHitHandler;
        // Paired with CatchControl(false) when the car enters the goal zone.
        ControlLogic.CatchControl(true);

        StartDistance = (int)MagicNumbers.ConvertToRealMetras((goalBlock.transform.position.z - car.transform.position.z));
        goalBlock.SomebodyHitEvent += CollisionHandler;
        goalBlock.ZoneCollisionEnterEvent += CarEnterToZoneCollisionHandler;


        // Car 1 starts from the next camera position instead of the default one.
        if (PlayerData.IdActiveCar == 1)
        {
            cameraController.ChangeNextCameraPosition();
        }
    }

    void FixedUpdate()
    {
        // Fires once: the event is cleared right after the manikin passes 3 units beyond the car's
        // glass along z.
        if (ManikinBeatGlassEvent != null)
        {
            if (manikin.GetPositionManikin().z > car.GetGlassPositionAxisZ + 3)
            {
                ManikinBeatGlassEvent();
                ManikinBeatGlassEvent = null;
            }
        }

        if (checkManikin)
        {
            Vector3 manikinPosition = manikin.GetPositionManikin();
            // Clamping to the range from the current maximum to float.MaxValue keeps a running
            // maximum: with a maximum of 5 and y of 3 it stays 5, with y of 7 it becomes 7.
            manikinFlyDistance = Mathf.Clamp(manikinPosition.y, manikinFlyDistance, float.MaxValue);
            GameUIController.current.manikinFlyWindow.SetHeight(MagicNumbers.ConvertToRealMetras(manikinFlyDistance));

            // Records are compared in world units, the same units the payout stores them in.
            if (manikinFlyDistance > MainGameController.current.GetNowLevelData().AltitudeRecord)
            {
                GameUIController.current.manikinFlyWindow.SetNewRecord(RecordInfo.Height);
            }

            manikinDistance = Mathf.Clamp((manikinPosition - goalBlock.transform.position).z, manikinDistance, float.MaxValue);
            GameUIController.current.manikinFlyWindow.SetDistance(MagicNumbers.ConvertToRealMetras(manikinDistance));
            if (manikinDistance > MainGameController.current.GetNowLevelData().RangeRecord)
            {
                GameUIController.current.manikinFlyWindow.SetNewRecord(RecordInfo.Distance);
            }
        }
        // Re-applies gas pressed on every physics step, passed through
        // ControlLogic.GetGasInputAccess like a press from the button.
        SetGaz(true);
    }

    void Update()
    {
        distance = (int)MagicNumbers.ConvertToRealMetras(goalBlock.transform.position.z - car.transform.position.z);
        GameUIController.current.navigationWindow.SetDistanceAndSpeed(distance, ((int)(car.currentSpeed)));
    }

    public void SetGaz(bool down)
    {
        pressGazDown = down;
        // Recording starts on the first gas input and is stopped inside the payout countdown.
        if (!Everyplay.IsRecording())
        {
            Everyplay.StartRecording();
        }
        car.SetGasDown(ControlLogic.GetGasInputAccess(down));
    }

    /// <summary>
    /// Handles only the first hit reported by the goal block, since it unsubscribes at once; the
    /// tag is not read.
    /// </summary>
    private void CollisionHandler(string tag)
    {
        goalBlock.SomebodyHitEvent -= CollisionHandler;
        // The manikin's launch is driven by the car's speed at the moment of impact.
        manikin.TakeCollision(car.currentSpeed);
        manikin.FlyTimeChangedAction = delegate (float time)
        {
            GameUIController.current.manikinFlyWindow.SetFlyTime(time);
            if (time > MainGameController.current.GetNowLevelData().FlyRecord)
            {
                GameUIController.current.manikinFlyWindow.SetNewRecord(RecordInfo.FlyTime);
            }
        };

        manikin.ManikinEndFlyEvent += ManikinEndFly;

        // One manikin is charged a second after impact, and the loss is shown in the bonus window.
        DOVirtual.DelayedCall(1, delegate
        {
            PlayerData.RemoveMoney(1, TypeGoods.Manikin);
            GameUIController.current.bonusWindow.AddBonus(TypeGoods.Manikin, -1, -250, -150, 3f);
        });

        if (CarBeatedInEndBlockEvent != null)
        {
            CarBeatedInEndBlockEvent();
        }
    }

    /// <summary>
    /// Runs once when the car enters the goal zone: starts flight tracking, arms the glass break,
    /// takes control from the player and opens the fly window.
    /// </summary>
    private void CarEnterToZoneCollisionHandler()
    {
        checkManikin = true;
        ManikinBeatGlassEvent += car.BeatGlass;
        goalBlock.ZoneCollisionEnterEvent -= CarEnterToZoneCollisionHandler;
        cameraController.StartMode(TypeCameraMode.Fly);
        manikin.SwitchTypeManicen();
        GameUIController.current.OpenFlyManikin();
        ControlLogic.CatchControl(false);

        Sequence seq = DOTween.Sequence();
        // The sequence runs on unscaled time through SetUpdate(true), so it would keep zooming
        // while timeScale is 0; this handler pauses and resumes it on PauseEvent instead.
        Action<bool> OnPauseHandler = delegate (bool value)
        {
            if (value)
            {
                seq.Pause();
            }
            else
            {
                seq.Play();
            }
        };

        // The zoom starts from 40 and, after a 4-second delay, widens to 60 over 3 seconds, ending
        // about 7 seconds after zone entry.
        cameraController.GetCameraFlyMode.GetCamera.fieldOfView = 40;

        seq.Append(cameraController.GetCameraFlyMode.GetCamera.DOFieldOfView(60, 3).SetDelay(4));
        // OnKill also runs when the scene is left mid-zoom and the sequence is killed unfinished.
        seq.SetEase(Ease.Linear).SetUpdate(true).OnKill(delegate
        {
            MainGameController.PauseEvent -= OnPauseHandler;
        }
        );
        MainGameController.PauseEvent += OnPauseHandler;
        // Fallback six seconds of scaled time later: when the goal block reports no zone but a
        // hit, CollisionHandler is called directly as if SomebodyHitEvent had fired.
        DOVirtual.DelayedCall(6, delegate ()
        {
            if (!goalBlock.CheckZone() && goalBlock.CheckHit())
            {
                CollisionHandler(string.Empty);
            }
        },
        false);
    }

    private void ManikinGetHitHandler(float nowScore)
    {
        GameUIController.current.manikinFlyWindow.SetNewScore(nowScore);

        if (nowScore > MainGameController.current.GetNowLevelData().ScoreRecord)
        {
            GameUIController.current.manikinFlyWindow.SetNewRecord(RecordInfo.Damage);
        }
    }

    /// <summary>
    /// isEndFly true schedules the payout once; false cancels it while it is still pending.
    /// </summary>
    private void ManikinEndFly(bool isEndFly)
    {
        if (isEndFly)
        {
            if (checkEndTimeGame != null)
            {
                return;
            }
            // Passing false keeps the delay on scaled time, so the countdown freezes while
            // SetPause holds timeScale at 0.
            checkEndTimeGame = DOVirtual.DelayedCall(5, delegate ()
            {
                if (Everyplay.IsRecording())
                {
                    Everyplay.StopRecording();
                }

                float score = manikin.GetScores();
                float time = manikin.GetFlyTime();

                // Fly time multiplies the score: with score 100 and time 4, total is (4 + 1) * 100
                // = 500, and a fly time of zero leaves the score itself.
                float total = (time + 1) * score;
                money = (int)(total / MagicNumbers.TotalScoreToMoney);
                // Each of the two diamond sources is floored on its own before they are added, so
                // only whole multiples of each ratio count.
                diamond = (int)(Mathf.Floor(score / MagicNumbers.HitPointsToDiamonds) + Mathf.Floor(time / MagicNumbers.SecondToDiamonds));

                PlayerData.AddMoney(money, TypeGoods.Money);
                PlayerData.AddMoney(diamond, TypeGoods.Diamond);

                PlayerData.AddMoney(BonusCoin, TypeGoods.Money);
                PlayerData.AddMoney(BonusDiamond, TypeGoods.Diamond);
                PlayerData.LevelData level = MainGameController.current.GetNowLevelData();
                // Each record is only ever raised, never lowered; ScoreRecord keeps the score
                // truncated to an int.
                level.ScoreRecord = score > level.ScoreRecord ? (int)score : level.ScoreRecord;
                level.FlyRecord = time > level.FlyRecord ? time : level.FlyRecord;
                level.AltitudeRecord = manikinFlyDistance > level.AltitudeRecord ? manikinFlyDistance : level.AltitudeRecord;
                level.RangeRecord = manikinDistance > level.RangeRecord ? manikinDistance : level.RangeRecord;
                level.TotalScoreRecord = total > level.TotalScoreRecord ? total : level.TotalScoreRecord;
                // Records are written to storage only outside the first play.
                if (!PlayerData.IsFirstPlay)
                {
                    PlayerData.Save();
                }
                Everyplay.SetMetadata("score", (int)total);
                int id = MainGameController.current.GetNowLevelData().id;
                string levelName = LevelsList.GetLevelInfo(id).description;
                Everyplay.SetMetadata("level_name", levelName);

                GameUIController.current.SetAndOpenResults(score, time, total, money, diamond, Translator.Translate(LevelsList.GetLevelInfo(id).name));
                // Lets the results UI call StartX2Money once the double-reward offer has been
                // taken.
                GameUIController.current.X2MoneyCanStartEvent += StartX2Money;
            },
            false);
        }
        else
        {
            // Only a countdown still pending is cancelled; once it has paid, the run stays paid.
            if (checkEndTimeGame != null && checkEndTimeGame.IsActive())
            {
                checkEndTimeGame.Kill();
                checkEndTimeGame = null;
            }
        }
    }

    /// <summary>
    /// Credits money and diamond a second time, doubling what the payout already gave: 40 coins
    /// paid earlier plus 40 here is shown as 80. Unsubscribing first limits it to one run per
    /// subscription.
    /// </summary>
    public void StartX2Money()
    {
        GameUIController.current.X2MoneyCanStartEvent -= StartX2Money;
        PlayerData.AddMoney(money, TypeGoods.Money);
        PlayerData.AddMoney(diamond, TypeGoods.Diamond);
        GameUIController.current.resultWindow.SetNewValueMoneyAndAnimateIt(money * 2, diamond * 2);
        Analitics.MoneyX2(money, diamond);
    }

    public void ShowEveryPlay()
    {
        Everyplay.PlayLastRecording();
    }

    public float GetStartDistance()
    {
        return StartDistance;
    }

    /// <summary>
    /// Only Money and Diamond are accumulated; any other type is ignored.
    /// </summary>
    public void AddBonus(TypeGoods typeGood, int countGoods)
    {
        switch (typeGood)
        {
            case TypeGoods.Money:
                BonusCoin += countGoods;
                break;
            case TypeGoods.Diamond:
                BonusDiamond += countGoods;
                break;
        }
    }

    /// <summary>
    /// Does nothing once the flight phase has started; otherwise it schedules a single respawn
    /// after 2 seconds, or at once when fastRespawn is set.
    /// </summary>
    public void CarEnterRespawnZone(bool fastRespawn = false)
    {
        if (!checkManikin)
        {
            if (respawn == null)
            {
                // Scaled-time delay, so a pending respawn also waits out a pause.
                respawn = DOVirtual.DelayedCall(fastRespawn ? 0f : 2f, delegate ()
                {
                    car.transform.position = SpawnPoint.position;
                    // Rotation is reset to identity here, not to the spawn point's angles used in
                    // Init.
                    car.transform.rotation = Quaternion.identity;
                    car.SetZeroVelocity();
                    cameraController.cameraDriveMode.ResetState();
                    // Clearing the handle allows the next respawn request to be scheduled.
                    respawn = null;
                },
                false);
            }
        }
    }
}
