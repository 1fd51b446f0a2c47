/*
 * Drives one run of an endless scrolling game and its menus in a Unity scene. Update spawns pooled
 * track sectors on a timer, raises the score with each one and adds a wildcard sector every
 * eleventh spawn. It also shakes the camera while play is stopped. Menu buttons change the shared
 * Staticchecks flags and Time.timeScale, and several of them reload the scene. Before a reload,
 * Staticchecks.fromRetryBt or fromWatchAd is set, and Start reads and clears that flag, so the new
 * scene either skips the main menu or restores the score saved in PlayerPrefs after a rewarded ad.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;


public class GameController : MonoBehaviour {
    public static GameController Instance
    {
        get
        {
            // Unity's overloaded == also reports a destroyed object as null, so after a scene
            // reload the cached static is looked up again with FindObjectOfType instead of
            // pointing at the old scene's controller.
            if (gameController == null)
            {
                gameController = FindObjectOfType<GameController>();

            }
            return gameController;
        }
    }
    /// <summary>
    /// Prefabs picked at random for each spawn through SimplePool.
    /// </summary>
    public GameObject[] Sectors;
    public GameObject WildCardSector;

    GameObject[] localSectors;
    public GameObject SectorParent;
    GameObject Camera;
    public GameObject SpawnPoint;
    int j = 0;
    float spawntimer;
    float sectorTimeInterval;
    public int score;
    public float shake;
    //Obstacle Prefabs
    [Header("Easy Obstcles")]
    public GameObject Easy1;
    public GameObject Easy2;
    public GameObject Easy3;
    [Header("Medium Obstcles")]
    public GameObject Medium1;
    public GameObject Medium2;
    public GameObject Medium3;
    [Header("Hard Obstcles")]
    public GameObject Hard1;
    public GameObject Hard2;
    public GameObject Hard3;
    //UI Things
    public GameObject RestartBt;
    public GameObject currentObstcle;
    int wildcardSpawnCount;

    [Header("Texts")]
    public Text scoreTxt;
    public Text scoreTxtAtGameOver1;
    public Text scoreTxtAtGameOver0;

    public Text bestScoreTxtAtGameOver1;
    [Header("Parent GameObjects")]
    public GameObject mainMenuParent;

    public GameObject gameOver1MenuParent;
    public GameObject gameOver0MenuParent;
    public GameObject pauseMenuParent;
    public GameObject pauseAndScoreParent;
    public GameObject parentAllOptionBtn;
    public GameObject creditsMenuParent;
    public GameObject tutorialMenuParent;
    public GameObject NoInternetPopUpParent;
    public GameObject shareMenuParent;
    public GameObject ExitMenuParent;
    public GameObject HelpScreenFirsttime;

    [Header("Single GameObjects")]
    public GameObject playBtn;

    public GameObject soundOnBtn;
    public GameObject soundOffBtn;
    public GameObject sfxOnBtn;
    public GameObject sfxOffBtn;
    public GameObject optionBtn;
    public Sprite optionBtnSp1;
    public Sprite optionBtnSp2;
    public GameObject Player;
    public GameObject MainCam;
    public Animator PlayerAnim;
    public Animator optionExploreAnimator;
    private bool optionExploreBtnTogglebool;
    private bool soundBtnToggleBool;
    private bool sfxBtnToggleBool;
    public static int isfirsttime;
    public static GameController gameController;
    static System.Action<bool> pb;
    /// <summary>
    /// Radius of the random camera offset; with shake starting at 1 and decreaseFactor 4, the shake
    /// lasts about 0.25 seconds of scaled time.
    /// </summary>
    public float shakeAmount = 0.05f;
    public float decreaseFactor = 4f;
    private Vector3 cameraStartPos;
    private int previousNumber = 5;
    private static bool soundBtnOnCheck = true;
    private static bool sfxBtnOnCheck = true;

    void Start()
    {
        this.Camera = GameObject.FindGameObjectWithTag("MainCamera");
        cameraStartPos = Camera.transform.localPosition;
        Staticchecks.isGameOver = false;
        this.optionExploreBtnTogglebool = true;
        this.soundBtnToggleBool = true;
        this.sfxBtnToggleBool = true;
        // The first sector appears after 2 seconds and each later one every 8 seconds.
        spawntimer = 2.0f;
        sectorTimeInterval = 8f;
        shake = 1.0f;
        localSectors = new GameObject[Sectors.Length];
        j = 0;
        // A retry reload skips the main menu and help screen; the flag is cleared so the next
        // plain load shows the menu again.
        if (Staticchecks.fromRetryBt == true)
        {
            mainMenuParent.SetActive(false);
            Staticchecks.fromRetryBt = false;
            HelpScreenFirsttime.SetActive(false);
        }
        if (Staticchecks.fromWatchAd == true)
        {
            mainMenuParent.SetActive(false);
            // Restores the score that HandleShowResult saved under "score" before reloading after
            // a finished ad.
            score = PlayerPrefs.GetInt("score");
            Staticchecks.fromWatchAd = false;
            HelpScreenFirsttime.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // While Time.timeScale is 0, deltaTime is 0, so the timer holds its value during a pause.
        spawntimer -= Time.deltaTime;
        // Each score point is shown as ten meters: a score of 7 displays as "70m".
        scoreTxt.text = score.ToString() + "0m";
        // Stopped means paused or in a menu. Spawning runs only when not stopped and the game is
        // not over.
        if (Staticchecks.isStopped == false)
        {
            if (Staticchecks.isGameOver == false)
            {
                if (spawntimer <= 0)
                {
                    int i = Random.Range(0, Sectors.Length);
                    GameObject go = SimplePool.Spawn(Sectors[i], this.SpawnPoint.transform.position, Quaternion.identity);
                    go.transform.SetParent(SectorParent.transform);
                    spawntimer = sectorTimeInterval;
                    score++;
                    wildcardSpawnCount++;
                    // The counter resets to 0 after a wildcard spawn, so one wildcard follows
                    // every eleventh regular sector.
                    if (wildcardSpawnCount > 10)
                    {
                        GameObject go2 = SimplePool.Spawn(WildCardSector, this.SpawnPoint.transform.position, Quaternion.identity);
                        go2.transform.SetParent(SectorParent.transform);
                        wildcardSpawnCount = 0;
                    }
                }
            }
        }
        else
        {
            // Shake is set to 1 only in Start, so the camera shakes once per scene load, for the
            // first stop after play.
            if (shake > 0)
            {
                Camera.transform.localPosition = cameraStartPos + Random.insideUnitSphere * shakeAmount;
                shake -= Time.deltaTime * decreaseFactor;
            }
        }
    }

    public void RetryBtnFn()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
    /// <summary>
    /// Toggles the options panel. The first press shows it and slides it up; the next press slides
    /// it down but leaves it active.
    /// </summary>
    public void OptionExploreFunc()
    {
        SoundManager.PlaySFX("ButtonClick", loops:false, volume: 1);
        if (optionExploreBtnTogglebool==true)
        {
            parentAllOptionBtn.SetActive(optionExploreBtnTogglebool);
            optionBtn.GetComponent<Image>().sprite = optionBtnSp1;
            optionExploreAnimator.Play("SlideUp");

        }
        else
        {
            optionExploreAnimator.Play("SlideDown");
            optionBtn.GetComponent<Image>().sprite = optionBtnSp2;
        }
        optionExploreBtnTogglebool = !optionExploreBtnTogglebool;
    }
    public void CreditsBtnOnFunc()
    {
        // Toggles the options panel once more, which slides it shut after it has been opened to
        // reach this button.
        OptionExploreFunc();
        creditsMenuParent.SetActive(true);
    }
    public void CreditsBtnOffFunc()
    {
        creditsMenuParent.SetActive(false);
    }

    public void TuturialBtnOnFunc()
    {
        OptionExploreFunc();
        tutorialMenuParent.SetActive(true);
    }
    public void TuturialBtnOffFunc()
    {
        tutorialMenuParent.SetActive(false);
    }
    public void PlayBtnFunc()
    {
        SoundManager.PlaySFX("ButtonClick", loops: false, volume: 1);
        mainMenuParent.SetActive(false);
        // Shows the help screen only while "FirstTime" is not 2 and then stores 2. Later plays
        // call HelpScreenFirsttimeBt directly, which starts play at once.
        if (PlayerPrefs.GetInt("FirstTime") != 2)
        {
            HelpScreenFirsttime.SetActive(true);
            PlayerPrefs.SetInt("FirstTime", 2);
        }
        else
        {
            HelpScreenFirsttimeBt();
        }
    }
    public void PauseBtnFunc()
    {
        SoundManager.PlaySFX("ButtonClick", loops: false, volume: 1);
        SoundManager.SetVolumeMusic(0.1f);
        Staticchecks.isStopped = true;
        // Setting timeScale to 0 freezes deltaTime, which halts the spawn timer and time-based
        // motion.
        Time.timeScale = 0;

        pauseMenuParent.SetActive(true);
    }
    public void ResumeBtnFunc()
    {
        SoundManager.PlaySFX("ButtonClick", loops: false, volume: 1);
        SoundManager.SetVolumeMusic(1f);
        Staticchecks.isStopped = false;
        pauseMenuParent.SetActive(false);
        Time.timeScale = 1;
    }
    public void MainMenuBtnFunc()
    {
        SoundManager.PlaySFX("ButtonClick", loops: false, volume: 1);
        // Time.timeScale is global and persists across scene loads, so it is restored before the
        // reload. fromRetryBt stays false, so the reloaded scene shows the main menu.
        Time.timeScale = 1;
        Staticchecks.isStopped = true;
        SoundManager.SetVolumeMusic(1f);
        pauseMenuParent.SetActive(false);
        gameOver1MenuParent.SetActive(false);
        mainMenuParent.SetActive(true);
        score = 0;
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);

    }
    public void RetryBtnFunc()
    {
        SoundManager.PlaySFX("ButtonClick", loops: false, volume: 1);
        // Read by Start in the reloaded scene to skip the menu. isStopped is set false so spawning
        // starts right away.
        Staticchecks.fromRetryBt = true;
        Staticchecks.isStopped = false;
        score = 0;
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
    /// <summary>
    /// Closes the help screen and starts play by clearing isStopped and restoring normal time.
    /// </summary>
    public void HelpScreenFirsttimeBt()
    {
        Time.timeScale = 1f;
        Staticchecks.isStopped = false;
        HelpScreenFirsttime.SetActive(false);
    }
    public void ShareMenuOnFunc()
    {
        shareMenuParent.SetActive(true);
        OptionExploreFunc();
    }
    public void ShareMenuOffFunc()
    {
        shareMenuParent.SetActive(false);
    }
    public void GameOver1Func()
    {
        scoreTxtAtGameOver1.text = "Score - " + score.ToString() + "0m";
        // The stored best only ever rises, and the best text reads it back after the update.
        if (score > PlayerPrefs.GetInt("highScore"))
        {
            PlayerPrefs.SetInt("highScore", score);

        }
        bestScoreTxtAtGameOver1.text = "Best - "+ PlayerPrefs.GetInt("highScore").ToString()+"0m";
        // Reports meters (score × 10, so 7 becomes 70) to the leaderboard; the callback ignores
        // whether the report succeeded.
        Social.ReportScore(score * 10, SpikescapeGPGSIds.leaderboard_spikescape_leaderboard, (bool success) => {
        });
        gameOver0MenuParent.SetActive(false);
        gameOver1MenuParent.SetActive(true);
    }
    /// <summary>
    /// First game-over screen, which offers a continue through ShowRewardedAd or a refusal through
    /// NoThanksBtnFunc.
    /// </summary>
    public void GameOver0Func()
    {
        scoreTxtAtGameOver0.text = "Score - " + score.ToString() + "0m";
        PlayerPrefs.SetInt("Score", score);
        gameOver0MenuParent.SetActive(true);
    }
    IEnumerator Delay()
    {
        yield return new WaitForSeconds(0.3f);
        gameOver0MenuParent.SetActive(true);
    }
    public void NoThanksBtnFunc()
    {
        SoundManager.PlaySFX("ButtonClick", loops: false, volume: 1);
        GameOver1Func();
    }
    public void SoundFunc()
    {
        // The click plays before muting, so it is still heard when music is turned off. The static
        // soundBtnOnCheck records the new on/off state.
        if (soundBtnToggleBool)
        {
            SoundManager.PlaySFX("ButtonClick", loops: false, volume: 1);
            SoundManager.MuteMusic(true);
            soundOnBtn.SetActive(!soundBtnToggleBool);
            soundBtnOnCheck = false;
            soundOffBtn.SetActive(soundBtnToggleBool);

        }
        else
        {
            SoundManager.PlaySFX("ButtonClick", loops: false, volume: 1);
            SoundManager.MuteMusic(false);
            soundOffBtn.SetActive(soundBtnToggleBool);
            soundOnBtn.SetActive(!soundBtnToggleBool);
            soundBtnOnCheck = true;

        }
        soundBtnToggleBool = !soundBtnToggleBool;
    }
    public void SfxFunc()
    {
        // Muting plays the click first and unmuting plays it last, so the click is heard in both
        // directions.
        if (sfxBtnToggleBool)
        {
            SoundManager.PlaySFX("ButtonClick", loops: false, volume: 1);
            sfxOnBtn.SetActive(!sfxBtnToggleBool);
            sfxBtnOnCheck = false;
            sfxOffBtn.SetActive(sfxBtnToggleBool);
            SoundManager.MuteSFX(true);
        }
        else
        {
            SoundManager.MuteSFX(false);
            SoundManager.PlaySFX("ButtonClick", loops: false, volume: 1);
            sfxOffBtn.SetActive(sfxBtnToggleBool);
            sfxOnBtn.SetActive(!sfxBtnToggleBool);
            sfxBtnOnCheck = true;
        }
        sfxBtnToggleBool = !sfxBtnToggleBool;
    }
    public void ApplicationQuit()
    {
        // On the main menu this asks to confirm exit; during play it pauses like PauseBtnFunc but
        // leaves music volume unchanged.
        if (mainMenuParent.activeInHierarchy)
        {
            ExitMenuParent.SetActive(true);
        }
        else
        {
            Staticchecks.isStopped = true;
            Time.timeScale = 0;
            pauseMenuParent.SetActive(true);
        }
    }
    public void QuitYesBt()
    {
        Application.Quit();
    }
    public void QuitNoBt()
    {
        ExitMenuParent.SetActive(false);
    }
    /// <summary>
    /// The continue screen is hidden first, so the player sees either the ad or, if no ad is ready,
    /// the final game-over screen.
    /// </summary>
    public void ShowRewardedAd()
    {
        gameOver0MenuParent.SetActive(false);
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
        else
        {
            GameOver1Func();
        }
    }
    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            // A finished ad saves the score and sets fromWatchAd, so the reloaded scene resumes
            // with the same score and no menu.
            case ShowResult.Finished:
                PlayerPrefs.SetInt("score", score);
                Staticchecks.fromWatchAd = true;
                SceneManager.LoadScene(SceneManager.GetActiveScene().name);
                break;
            // A skipped or failed ad grants no continue and goes straight to the final game-over
            // screen.
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                GameOver1Func();
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                GameOver1Func();
                break;
        }
    }
}
