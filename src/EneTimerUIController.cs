/*
 * Tracks regenerating energy points and draws them as sprite digits, a fill bar and a countdown to
 * the next recovery. Points and the tick of the last recovery are stored in PrefsManager. The
 * running clock (baseTimeTick), lastRecoveryTick and the blGettedTimeStamp and blCharging flags
 * live on GameManager, so they outlast this component. On first start or resume,
 * StartFromTimestamp seeds the clock from the device time and credits every full interval missed
 * while away. After that, Update advances the clock by frame time and grants one recovery per
 * interval, and startCharge must follow any change to the points so the timer restarts or MAX
 * shows.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// エネルギータイマーUIのコントローラクラス
/// </summary>
/// 

public class EneTimerUIController : MonoBehaviour
{

    /// <summary>
    /// Four digit objects: current points tens and ones, then max points tens and ones, all filled
    /// by eneCurrentImage.
    /// </summary>
    public GameObject[] eneImage;
    /// <summary>
    /// Countdown digits; Update writes indices 1 to 3 (minutes, tens of seconds, ones of seconds)
    /// and leaves index 0 alone.
    /// </summary>
    public GameObject[] timeImage;
    public Image eneBar;

    [SerializeField]
    private GameObject eneTimeView;
    
    [SerializeField]
    private GameObject eneTextView;

    [SerializeField]
    private Image eneTitle;
    [SerializeField]
    private Image atoTitle;

    private long timeStart;
    private long doneTime;
    private float timeElapsed;

    /// <summary>
    /// Both point values are replaced from PrefsManager in Start and again on resume.
    /// </summary>
    private int eneMaxPoint = 30;
    private int eneCurrentPoint = 10;
    private bool blGetTimeStamp = false;
    /// <summary>
    /// Points added per recovery; startCharge rounds the number of recoveries up by this step.
    /// </summary>
    private int addEne = 5;
    /// <summary>
    /// DateTime ticks per second (one tick is 100 ns), used to turn frame seconds into ticks and
    /// ticks back into seconds.
    /// </summary>
    private long secToTick = 10000000;

    private long chargeSecTicks = 1800000000;   //１８０秒

    /// <summary>
    /// Seconds since the countdown digits were last redrawn, so the sprites reload about once per
    /// second rather than every frame.
    /// </summary>
    private float wkTimeDelta = 0.0f;

    void Start()
    {
        if (GameManager.instance.isJapanese())
        {
            eneTitle.sprite = Resources.Load<Sprite>("Images/miniNum/mini_num_ene");
            atoTitle.sprite = Resources.Load<Sprite>("Images/miniNum/mini_num_ato");
        }
        else
        {
            eneTitle.sprite = Resources.Load<Sprite>("Images/miniNum/mini_num_eneEn");
            atoTitle.sprite = Resources.Load<Sprite>("Images/miniNum/mini_num_atoEn");
        }
        eneMaxPoint = PrefsManager.Instance.EnergyMaxPoint();
        eneCurrentPoint = PrefsManager.Instance.EnergyPoint();
        eneCurrentImage();

        StartForGetTimestamp();

    }

    /// <summary>
    /// Returns whole seconds since the Unix epoch in UTC, dropping the fractional part.
    /// </summary>
    long MyTimestamp()
    {

        TimeSpan timeSpan = (DateTime.Now.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc));
        return (long)timeSpan.TotalSeconds;
    }

    public int currentEnergyPoint()
    {
        return eneCurrentPoint;
    }
    //=====================================================

    void StartForGetTimestamp()
    {
        // When GameManager already holds a clock from an earlier scene, only the view is restored
        // and the running timer continues; otherwise the clock is seeded and missed time is
        // credited.
        if (GameManager.instance.blGettedTimeStamp)
        {
            if (eneCurrentPoint >= eneMaxPoint)
            {
                EneMax();
            }
            else
            {
                eneTextView.SetActive(false);
                eneTimeView.SetActive(true);
            }
        }
        else
        {
            StartFromTimestamp();
        }
    }

    /// <summary>
    /// On return from the background the saved points are reloaded, and StartFromTimestamp credits
    /// the time spent paused because it resets the clock to the device time.
    /// </summary>
    private void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus == false)
        {
            eneMaxPoint = PrefsManager.Instance.EnergyMaxPoint();
            eneCurrentPoint = PrefsManager.Instance.EnergyPoint();
            StartFromTimestamp();
        }
    }


    public void StartFromTimestamp()
    {

        {   //タイマーの取得成功
            // Starting point for the catch-up below; 0 or less means no recovery time has been
            // saved yet.
            GameManager.instance.lastRecoveryTick = PrefsManager.Instance.LastRecoveryTime();

            eneTextView.SetActive(true);
            eneTextView.GetComponentInChildren<Text>().text = "waiting...";
            eneTimeView.SetActive(false);


            GameManager.instance.blGettedTimeStamp = false;
            GameManager.instance.baseTimeTick = 0;

            // From here on only Update moves this clock, by frame time.
            GameManager.instance.baseTimeTick = DateTime.Now.Ticks;
            GameManager.instance.blGettedTimeStamp = true;

            // Cleared so the startCharge call at the end recomputes the target instead of skipping
            // as already charging.
            GameManager.instance.blCharging = false;

            if (GameManager.instance.lastRecoveryTick > 0)
            {
                Debug.Log("GameManager.instance.baseTimeTick:" + GameManager.instance.baseTimeTick);
                Debug.Log("GameManager.instance.lastRecoveryTick:" + GameManager.instance.lastRecoveryTick);

                // Example: 400 seconds since the last recovery gives two passes (400 to 220 to
                // 40), adds 10 points and moves lastRecoveryTick forward 360 seconds, so the
                // remaining 40 seconds count toward the next recovery. Because the test is strict,
                // elapsed time exactly equal to one interval is not credited here.
                long addingTick = GameManager.instance.baseTimeTick - GameManager.instance.lastRecoveryTick;
                while (addingTick > chargeSecTicks)
                {
                    addingTick -= chargeSecTicks;
                    GameManager.instance.lastRecoveryTick += chargeSecTicks;
                    // Stops once a recovery had to be clamped at the max; lastRecoveryTick has
                    // already been advanced for that pass.
                    if (chargeEnegy(false))
                    {
                        break;
                    }
                }
                eneCurrentImage();
                PrefsManager.Instance.saveEnergyPoint(eneCurrentPoint);
                // Prefs get the last recovery, so the partial interval is kept across restarts.
                PrefsManager.Instance.saveLastRecoveryTime(GameManager.instance.lastRecoveryTick);
            }
            else
            {
                // With no saved time, the first interval starts now.
                GameManager.instance.lastRecoveryTick = GameManager.instance.baseTimeTick;
                PrefsManager.Instance.saveLastRecoveryTime(GameManager.instance.lastRecoveryTick);
            }
            eneTextView.SetActive(false);
            eneTimeView.SetActive(true);

            startCharge();

        }
    }

    //Time.deltaTime(前回フレームからの時間)を積算していく
    void Update()
    {
        if (GameManager.instance.blGettedTimeStamp &&
            GameManager.instance.blCharging)
        {
            // Frame seconds converted to ticks, e.g. 0.016 s becomes 160,000 ticks.
            GameManager.instance.baseTimeTick += (long)(Time.deltaTime * secToTick);

            wkTimeDelta += Time.deltaTime;

            long timePastTick = GameManager.instance.baseTimeTick - GameManager.instance.lastRecoveryTick;
            // The last recovery is set to the current clock, so any overshoot within the frame is
            // not carried over; blCharging is cleared so startCharge restarts the timer or shows
            // MAX.
            if (timePastTick >= chargeSecTicks)
            {
                GameManager.instance.lastRecoveryTick = GameManager.instance.baseTimeTick;
                chargeEnegy(true);
                GameManager.instance.blCharging = false;
                startCharge();
            }
            else
            {

                if (wkTimeDelta >= 1.0f)
                {

                    wkTimeDelta = 0.0f;
                    //残り時間表示
                    int timeLeftSecs = (int)((chargeSecTicks - timePastTick) / secToTick);
                    // Example: 125 s left gives mins 2, secsL 0, secsR 5. Minutes use one sprite,
                    // and with the 180-second interval mins never exceeds 3.
                    int mins = timeLeftSecs / 60;
                    int secs = timeLeftSecs - (mins * 60);
                    int secsL = secs / 10;
                    int secsR = secs % 10;

                    timeImage[1].GetComponent<Image>().sprite = Resources.Load<Sprite>("Images/miniNum/mini_num_" + mins);
                    timeImage[2].GetComponent<Image>().sprite = Resources.Load<Sprite>("Images/miniNum/mini_num_" + secsL);
                    timeImage[3].GetComponent<Image>().sprite = Resources.Load<Sprite>("Images/miniNum/mini_num_" + secsR);

                }
            }
        }
    }

    /// <summary>
    /// Does nothing while a charge is running. Otherwise it shows MAX or sets doneTime from
    /// lastRecoveryTick, e.g. max 30 and current 12 leave 18 points, 18 / 5 is 3 remainder 3, so 4
    /// recoveries and 720 seconds of ticks.
    /// </summary>
    public void startCharge()
    {
        if (!GameManager.instance.blCharging)
        {
            if (eneCurrentPoint < eneMaxPoint)
            {
                int wkFullPoint = eneMaxPoint - eneCurrentPoint;
                //必要な回復回数を算出
                int wkCeilCount = wkFullPoint / addEne;
                if (wkFullPoint % addEne != 0)
                {
                    wkCeilCount++;  //余りは回復し切るには１回分必要
                }
                //回復回数から必要な時間を算出
                long wkNeedTimeTicks = chargeSecTicks * wkCeilCount;
                //必要時間が経過したときを確定
                doneTime = GameManager.instance.lastRecoveryTick + wkNeedTimeTicks;

                GameManager.instance.blCharging = true;
            }
            else
            {
                EneMax();
            }
        }
    }

    //============================================================

    void EneMax()
    {
        // Shows the MAX label in place of the countdown and stops Update from charging.
        eneTextView.SetActive(true);
        eneTextView.GetComponentInChildren<Text>().text = "MAX !";
        eneTimeView.SetActive(false);
        GameManager.instance.blCharging = false;
    }

    /// <summary>
    /// Spends ene points and returns true, or returns false and changes nothing when fewer than ene
    /// points are left.
    /// </summary>
    public bool useEnergy(int ene)
    {
        bool blResult = false;
        // Captured before subtracting: a full bar had no timer running, so it needs a fresh
        // interval.
        bool blFull = (eneCurrentPoint == eneMaxPoint);
        if (eneCurrentPoint >= ene)
        {
            eneCurrentPoint -= ene;
            PrefsManager.Instance.saveEnergyPoint(eneCurrentPoint);
            eneCurrentImage();

            if (blFull)
            {
                // Zeroing the stored time sends StartFromTimestamp down its no-saved-time branch,
                // so the interval starts now rather than crediting time spent at max.
                GameManager.instance.lastRecoveryTick = 0;
                PrefsManager.Instance.saveLastRecoveryTime(GameManager.instance.lastRecoveryTick);
                StartFromTimestamp();
            }
            else
            {
                eneTextView.SetActive(false);
                eneTimeView.SetActive(true);
                // When a charge is already running this call changes nothing, so the current
                // interval keeps its progress.
                startCharge();
            }
            blResult = true;
        }
        return blResult;
    }

    /// <summary>
    /// Adds ene points capped at the max and saves the current clock as the last recovery in
    /// PrefsManager; GameManager.lastRecoveryTick and the running countdown are not changed here.
    /// </summary>
    public void chargeEnegyFromAds(int ene)
    {
        eneCurrentPoint += ene;
        if (eneCurrentPoint > eneMaxPoint)
        {
            eneCurrentPoint = eneMaxPoint;
        }
        eneCurrentImage();
        PrefsManager.Instance.saveEnergyPoint(eneCurrentPoint);
        PrefsManager.Instance.saveLastRecoveryTime(GameManager.instance.baseTimeTick);
    }

    //============================================================

    private bool chargeEnegy(bool blUpdateImage)
    {
        // Returns true only when the sum went past the max and was clamped; landing exactly on the
        // max returns false. The catch-up loop passes false and saves once after the loop.
        bool blResult = false;
        eneCurrentPoint += addEne;
        if (eneCurrentPoint > eneMaxPoint)
        {
            eneCurrentPoint = eneMaxPoint;
            blResult = true;
        }
        if (blUpdateImage)
        {
            eneCurrentImage();
            PrefsManager.Instance.saveEnergyPoint(eneCurrentPoint);
            PrefsManager.Instance.saveLastRecoveryTime(GameManager.instance.baseTimeTick);
        }
        return blResult;
    }

    /// <summary>
    /// Example: 25 of 30 picks sprites b2, b5, b3, b0 and sets the bar to 25/30, about 0.83; the
    /// float cast avoids integer division.
    /// </summary>
    private void eneCurrentImage()
    {

        int eneImg1 = eneCurrentPoint / 10;
        int eneImg0 = eneCurrentPoint % 10;

        int eneMax1 = eneMaxPoint / 10;
        int eneMax0 = eneMaxPoint % 10;

        eneImage[0].GetComponent<Image>().sprite = Resources.Load<Sprite>("Images/miniNum/mini_num_b" + eneImg1);
        eneImage[1].GetComponent<Image>().sprite = Resources.Load<Sprite>("Images/miniNum/mini_num_b" + eneImg0);
        eneImage[2].GetComponent<Image>().sprite = Resources.Load<Sprite>("Images/miniNum/mini_num_b" + eneMax1);
        eneImage[3].GetComponent<Image>().sprite = Resources.Load<Sprite>("Images/miniNum/mini_num_b" + eneMax0);
        eneBar.fillAmount = (float)eneCurrentPoint / eneMaxPoint;

    }
}
