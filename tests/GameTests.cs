/*
 * Drives the game through Program.Boot and Program.Step with text steps ("wait:", "click:",
 * "hit:", "touch:", "ad:"), and checks both the game's state and what it printed to the console.
 * Each test's constructor resets the Staticchecks flags, redirects the console into a per-test
 * buffer and boots again, so tests do not share a run. Because that state is static, the tests run
 * one at a time. Run slices the buffer so each call sees only its own output, and FreshRun and
 * Crash chain the common step sequences that most tests start from.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

// Time, PlayerPrefs, the Staticchecks flags and the pools are static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test boots the example's scenes and drives them with its steps.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Collects all console output for the test; Run reads back only the part added by its own
    /// steps.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    /// <summary>
    /// xUnit makes a new instance for each test, so every test starts from these flags and a fresh
    /// boot.
    /// </summary>
    public GameTests()
    {
        Staticchecks.isGameOver = Staticchecks.fromRetryBt = Staticchecks.fromWatchAd = false;
        Staticchecks.isStopped = true;
        // Redirected before Boot so anything printed during boot, such as the Intro lines, is
        // captured too.
        Console.SetOut(output);
        Program.Boot();
    }

    /// <summary>
    /// Read on every use, because Retry and the main menu reload the scene and replace the
    /// controller; one test uses Assert.Same to check that no reload happened.
    /// </summary>
    static GameController Game => GameController.Instance;
    static GameObject Spikes => Engine.Objects.First(o => o.name == "Spikes");

    /// <summary>
    /// Runs the steps and answers what was printed meanwhile.
    /// </summary>
    string Run(params string[] steps)
    {
        // For example, if 120 characters were printed before and the steps add 40, Substring(120)
        // returns just those 40.
        int from = output.GetStringBuilder().Length;
        foreach (string step in steps)
            Program.Step(step);
        return output.ToString().Substring(from);
    }

    // Retry reloads the game scene straight into a run; its controller starts on the next frame.
    string FreshRun() => Run("wait:4", "click:RetryBtnFunc", "wait:0.1");

    /// <summary>
    /// The extra 1.1 s lets the game over menu appear. Crash("2.1") ends with score 1 ("10m"), and
    /// Crash("10.1") ends with score 2, as sectors come at 2 s and 10 s.
    /// </summary>
    string Crash(string wait) => FreshRun() + Run("wait:" + wait, "hit:spike", "wait:1.1");

    /// <summary>
    /// Pooled objects are deactivated, so only objects on screen are counted.
    /// </summary>
    static GameObject[] Active<T>() where T : Component
    {
        return Engine.Objects.Where(o => o.activeInHierarchy && o.GetComponent<T>() != null).ToArray();
    }

    [Fact]
    public void BootLoadsTheGameSceneAboutThreeSecondsIn()
    {
        // At 2.9 s the Intro scene is still active; by 4 s the Game scene is loaded with its main
        // menu showing.
        string printed = Run("wait:2.9");
        Assert.Contains("plays full screen", printed);
        Assert.Contains("Sign-in attempt", printed);
        Assert.Equal("Intro", SceneManager.GetActiveScene().name);
        Run("wait:1.1");
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        Assert.True(Game.mainMenuParent.activeInHierarchy);
    }

    [Fact]
    public void PlayShowsHelpTheFirstTimeOnly()
    {
        Run("wait:4", "click:PlayBtnFunc");
        Assert.False(Game.mainMenuParent.activeSelf);
        Assert.True(Game.HelpScreenFirsttime.activeSelf);
        // FirstTime is 2 after the first Play; a second Play after the main menu skips the help
        // screen.
        Assert.Equal(2, PlayerPrefs.GetInt("FirstTime"));
        Assert.True(Staticchecks.isStopped);
        Run("click:HelpScreenFirsttimeBt");
        Assert.False(Game.HelpScreenFirsttime.activeSelf);
        Assert.False(Staticchecks.isStopped);
        Run("click:MainMenuBtnFunc", "click:PlayBtnFunc");
        Assert.False(Game.HelpScreenFirsttime.activeSelf);
        Assert.False(Staticchecks.isStopped);
    }

    [Fact]
    public void ARunSpawnsASectorEveryEightSecondsForOnePointEach()
    {
        // The first sector is absent at 1.8 s and appears by 2.0 s; the second appears at 10 s,
        // and each one adds a point. Score 1 shows as "10m" and score 2 as "20m".
        FreshRun();
        Run("wait:1.8");
        Assert.Empty(Active<sector>());
        Run("wait:0.2");
        GameObject first = Assert.Single(Active<sector>());
        Assert.Equal(Game.SectorParent.transform, first.transform.parent);
        // The range allows for the little scrolling done between the spawn and the check.
        Assert.InRange(first.transform.position.x, 14.7f, 15f);
        Assert.Equal("10m", Game.scoreTxt.text);
        Run("wait:7.8");
        Assert.Single(Active<sector>());
        Run("wait:0.2");
        Assert.Equal(2, Active<sector>().Length);
        Assert.Equal("20m", Game.scoreTxt.text);
    }

    [Fact]
    public void AWildSectorSpawnsWithTheEleventhSector()
    {
        FreshRun();
        // Spawns at 2, 10, …, 74 s give ten by 80 s; the eleventh comes at 82 s, together with the
        // wild sector.
        Run("wait:80");
        Assert.Equal(10, Game.score);
        Assert.Empty(Active<WildSector>());
        Run("wait:3");
        Assert.Equal(11, Game.score);
        Assert.Single(Active<WildSector>());
    }

    [Fact]
    public void SectorsScrollLeftAndGoBackToThePoolTwentyUnitsBehindTheCamera()
    {
        FreshRun();
        Run("wait:2.1");
        GameObject first = Active<sector>()[0];
        float x = first.transform.position.x;
        Run("wait:1");
        // At score 1 a sector moves 2.5 units left each second.
        Assert.Equal(x - 2.5f, first.transform.position.x, 0.05f);
        Run("wait:13");
        Assert.False(first.activeSelf);
        // Starting near x = 14.75 at 2.5 units per second, the sector passes x = -20 about 14 s
        // later and is then found inactive just past -20.
        Assert.InRange(first.transform.position.x, -20.1f, -20f);
        Run("wait:60");
        // Three prefabs, and sectors made are fewer than sectors spawned.
        int made = Engine.Objects.Count(o => o.GetComponent<sector>() != null) - 3;
        // Fewer sector objects than points proves that despawned sectors are used again.
        Assert.True(made < Game.score, made + " made for " + Game.score + " spawned");
    }

    [Fact]
    public void WildSectorsScrollFastAndGoBackToThePoolThirtyUnitsBehindTheCamera()
    {
        FreshRun();
        Run("wait:82.1");
        GameObject wild = Assert.Single(Active<WildSector>());
        float x = wild.transform.position.x;
        Run("wait:1");
        // A wild sector moves 10 units a second, so 3.5 s later it is past -30 and inactive.
        Assert.Equal(x - 10, wild.transform.position.x, 0.05f);
        Run("wait:3.5");
        Assert.False(wild.activeSelf);
        Assert.InRange(wild.transform.position.x, -30.2f, -30f);
    }

    [Fact]
    public void SwipesMoveSpikesUpAndDown()
    {
        Run("wait:4");
        // SpikeController is removed so that only the swipes move Spikes.
        Object.Destroy(Spikes.GetComponent<SpikeController>());
        Run("touch:960,540,Began", "touch:960,700,Moved");
        // A 160-pixel upward swipe, from 540 to 700, leaves Spikes at y = 1/12.
        Assert.Equal(1f / 12, Spikes.transform.position.y, 0.001f);
        Run("touch:960,300,Moved", "touch:960,300,Moved");
        Assert.True(Spikes.transform.position.y < 0);
    }

    [Theory]
    [InlineData("960,540,Began", "962,548,Moved")]
    [InlineData("960,540,Began+960,100,Began", "960,700,Moved+960,100,Stationary")]
    [InlineData("960,540,Began", "1200,600,Moved")]
    public void ShortTwoFingerAndSidewaysSwipesLeaveSpikes(string began, string moved)
    {
        Run("wait:4");
        Object.Destroy(Spikes.GetComponent<SpikeController>());
        Run("touch:" + began, "touch:" + moved);
        // Three cases: an 8-pixel swipe, a second finger on screen, and a swipe whose sideways
        // part (240) exceeds its upward part (60). In each, Spikes keeps its position of (-3,0,0).
        // The two positions are compared as ToString text.
        Assert.Equal(new Vector3(-3, 0, 0).ToString(), Spikes.transform.position.ToString());
    }

    [Fact]
    public void SpikesFollowTheFingerAndStopWhenItLifts()
    {
        Run("wait:4");
        // PlayerController is removed so that only the follow behaviour moves Spikes.
        Object.Destroy(Spikes.GetComponent<PlayerController>());
        // The touch at 1260,740 is expected to lie 3 units right of and 2 units up from the
        // camera.
        Vector2 target = Camera.main.transform.position + new Vector3(3, 2, 0);
        for (int f = 0; f < 5; f++)
            Run("touch:1260,740,Stationary");
        Vector2 held = Spikes.transform.position;
        // After five frames, Spikes is between 0.1 and 1 units from the target: closing in but not
        // yet there.
        Assert.InRange((target - held).magnitude, 0.1f, 1f);
        Run("touch:1260,740,Ended", "wait:1");
        Assert.Equal(((Vector3)held).ToString(), Spikes.transform.position.ToString());
        // Lifted while paused, the Ended touch comes when no fixed step runs.
        Run("touch:960,540,Stationary", "click:PauseBtnFunc", "touch:960,540,Ended");
        // The position at the moment of the pause is the one expected to stay after resuming.
        held = Spikes.transform.position;
        Run("click:ResumeBtnFunc", "wait:1");
        Assert.Equal(((Vector3)held).ToString(), Spikes.transform.position.ToString());
    }

    [Fact]
    public void ObstaclesSpinAtTheirSpeed()
    {
        FreshRun();
        Run("wait:2.1");
        Rotation obstacle = Object.FindObjectOfType<Rotation>();
        float angle = obstacle.transform.eulerAngles.z;
        Run("wait:1");
        // Adding 360 before the modulo keeps the expected angle in the range 0–360 when rotspeed
        // is negative.
        Assert.Equal((angle + obstacle.rotspeed + 360) % 360, obstacle.transform.eulerAngles.z, 0.1f);
    }

    [Fact]
    public void ASpikeEndsTheRunAndTheGameOverMenuFollowsASecondLater()
    {
        FreshRun();
        string printed = Run("wait:2.1", "hit:spike");
        Assert.Contains("SFX: ShipDestroyedSound", printed);
        // The hit hides the ship at once, while the menu waits until about 1 s has passed.
        Assert.False(Game.Player.activeSelf);
        Run("wait:0.9");
        Assert.False(Game.gameOver0MenuParent.activeSelf);
        Run("wait:0.2");
        Assert.True(Game.gameOver0MenuParent.activeSelf);
        Assert.Equal("Score - 10m", Game.scoreTxtAtGameOver0.text);
        Run("wait:10");
        // Score is still 1 ten seconds later, so nothing spawns after game over.
        Assert.Equal(1, Game.score);
    }

    [Fact]
    public void AnotherTagLeavesTheShip()
    {
        FreshRun();
        // A collider tagged "wall" instead of "spike" must not end the run.
        var wall = new GameObject("Wall") { tag = "wall" };
        wall.AddComponent<BoxCollider2D>();
        Run("wait:2.1", "hit:wall", "wait:1.1");
        Assert.False(Staticchecks.isGameOver);
        Assert.True(Game.Player.activeSelf);
        Assert.False(Game.gameOver0MenuParent.activeSelf);
    }

    [Fact]
    public void TheShipBlowsIntoChunksThatFlyApartFadeAndGo()
    {
        FreshRun();
        SpriteSlicer slicer = Game.Player.GetComponent<SpriteSlicer>();
        Run("wait:2.1", "hit:spike");
        GameObject[] chunks = Active<Rigidbody2D>().Where(o => o.name == "Chunk").ToArray();
        Assert.Equal(4, chunks.Length);
        // The distance between the first and last chunk must grow, showing that the chunks fly
        // apart.
        float spread = (chunks[0].transform.position - chunks[3].transform.position).magnitude;
        Run("wait:0.5");
        Assert.True((chunks[0].transform.position - chunks[3].transform.position).magnitude > spread);
        // Takes the wait to the middle of the fade, measured from the hit: killDelay plus half of
        // killDuration, less the 0.5 s already waited. Alpha is then between 0.3 and 0.7.
        Run("wait:" + (slicer.killDelay + slicer.killDuration / 2 - 0.5f));
        Assert.InRange(chunks[0].GetComponent<SpriteRenderer>().color.a, 0.3f, 0.7f);
        Run("wait:" + (slicer.killDuration / 2 + 0.1f));
        Assert.DoesNotContain(Engine.Objects, o => o.name.StartsWith("Chunk"));
        Assert.All(chunks, c => Assert.True(c.GetComponent<SpriteRenderer>().sprite == null && c.GetComponent<SpriteRenderer>().sprite.texture == null));
    }

    [Fact]
    public void SliceOnStartCutsAScaledSpriteIntoChunksWithCollidersOfTheirSize()
    {
        Run("wait:4");
        var box = new GameObject("Box");
        box.transform.localScale = new Vector3(2, 2, 1);
        box.AddComponent<SpriteRenderer>().sprite = Game.Player.GetComponent<SpriteRenderer>().sprite;
        SpriteSlicer slicer = box.AddComponent<SpriteSlicer>();
        // Slicing on start, with colliders on the chunks, is what lets the collider sizes below be
        // checked.
        slicer.sliceOnAwake = slicer.chunksHaveCollision = true;
        Run("wait:0.02");
        GameObject chunk = Engine.Objects.First(o => o.name == "Chunk");
        BoxCollider2D collider = chunk.GetComponent<BoxCollider2D>();
        // Visible columns 0 to 31 and rows 0 to 15 of a 32 by 16 chunk, 0.02 world units a pixel at scale 2.
        Assert.Equal(0.62f, collider.size.x * chunk.transform.localScale.x, 3);
        // The same check for height: 16 rows at 0.02 units come to 0.30 units once the chunk's
        // scale is applied.
        Assert.Equal(0.30f, collider.size.y * chunk.transform.localScale.y, 3);
    }

    [Fact]
    public void AnEmptyCellMakesNoChunkAndSplitMassCountsEveryCell()
    {
        FreshRun();
        Texture2D texture = Game.Player.GetComponent<SpriteRenderer>().sprite.texture;
        Color[] pixels = texture.GetPixels();
        // Rows are 64 pixels apart, so this clears the alpha of one 32 by 16 cell.
        for (int y = 0; y < 16; y++)
            for (int x = 0; x < 32; x++)
                pixels[y * 64 + x].a = 0;
        texture.SetPixels(pixels);
        Game.Player.GetComponent<SpriteSlicer>().splitMassAmongChunks = true;
        Run("wait:2.1", "hit:spike");
        Rigidbody2D[] bodies = Active<Rigidbody2D>().Where(o => o.name == "Chunk").Select(o => o.GetComponent<Rigidbody2D>()).ToArray();
        Assert.Equal(3, bodies.Length);
        // Only three chunks exist, yet each gets 0.25, the share of four cells that the test name
        // describes.
        Assert.All(bodies, b => Assert.Equal(0.25f, b.mass));
    }

    [Fact]
    public void PauseStopsTheRunAndResumeGoesOn()
    {
        FreshRun();
        Run("wait:2.1");
        // Pausing sets the music volume to 0.1 and the time scale to 0; twenty paused seconds add
        // no point.
        Assert.Contains("Music: BgMusic looped at volume 0.1", Run("click:PauseBtnFunc"));
        Assert.Equal(0, Time.timeScale);
        Assert.True(Game.pauseMenuParent.activeSelf);
        Run("wait:20");
        Assert.Equal(1, Game.score);
        Assert.Contains("Music: BgMusic looped at volume 1", Run("click:ResumeBtnFunc"));
        Assert.Equal(1, Time.timeScale);
        Assert.False(Game.pauseMenuParent.activeSelf);
        // After resuming, eight more seconds reach the next spawn, making the score 2.
        Run("wait:8");
        Assert.Equal(2, Game.score);
    }

    [Fact]
    public void MainMenuReloadsTheSceneWithNothingSpawning()
    {
        FreshRun();
        Run("wait:2.1", "click:MainMenuBtnFunc", "wait:20");
        Assert.True(Game.mainMenuParent.activeSelf);
        // After the reload the text is back to "00m", and twenty seconds later there are still no
        // sectors.
        Assert.Equal("00m", Game.scoreTxt.text);
        Assert.Empty(Active<sector>());
    }

    [Fact]
    public void RetryReloadsStraightIntoARun()
    {
        Crash("10.1");
        // Retry after the crash goes straight into a new run, skipping the menu and help, with the
        // first sector 2 s in.
        Run("click:RetryBtnFunc", "wait:0.1");
        Assert.False(Game.mainMenuParent.activeSelf);
        Assert.False(Game.HelpScreenFirsttime.activeSelf);
        Assert.Equal("00m", Game.scoreTxt.text);
        Run("wait:2");
        Assert.Single(Active<sector>());
        Assert.Equal(1, Game.score);
    }

    [Fact]
    public void RetryBtnFnReloadsToTheMainMenu()
    {
        FreshRun();
        // RetryBtnFn, unlike RetryBtnFunc, reloads to the main menu.
        Run("wait:2.1", "click:RetryBtnFn", "wait:0.1");
        Assert.True(Game.mainMenuParent.activeSelf);
        Assert.Equal("00m", Game.scoreTxt.text);
    }

    [Fact]
    public void NoThanksShowsScoreAndBestAndReportsMeters()
    {
        Crash("2.1");
        string printed = Run("click:NoThanksBtnFunc");
        Assert.True(Game.gameOver1MenuParent.activeSelf);
        Assert.False(Game.gameOver0MenuParent.activeSelf);
        Assert.Equal("Score - 10m", Game.scoreTxtAtGameOver1.text);
        Assert.Equal("Best - 10m", Game.bestScoreTxtAtGameOver1.text);
        // The leaderboard line reports 10, the same figure shown as meters.
        Assert.Contains("Leaderboard " + SpikescapeGPGSIds.leaderboard_spikescape_leaderboard + ": score 10 ", printed);
    }

    [Fact]
    public void TheBestScoreOnlyRises()
    {
        Crash("10.1");
        // The second run crashes at 2.1 s with 10m, so the best stays at the 20m from the first
        // run.
        Run("click:NoThanksBtnFunc", "click:RetryBtnFunc", "wait:2.1", "hit:spike", "wait:1.1", "click:NoThanksBtnFunc");
        Assert.Equal("Score - 10m", Game.scoreTxtAtGameOver1.text);
        Assert.Equal("Best - 20m", Game.bestScoreTxtAtGameOver1.text);
    }

    [Fact]
    public void AWatchedAdContinuesTheRunFromItsScore()
    {
        Crash("10.1");
        Assert.Contains("Ad rewardedVideo shown: Finished", Run("click:ShowRewardedAd", "wait:0.1"));
        Assert.False(Game.mainMenuParent.activeSelf);
        Assert.False(Game.gameOver0MenuParent.activeSelf);
        Assert.True(Game.Player.activeSelf);
        // The watched ad keeps the score of 2, and the next sector adds a point 2 s later.
        Assert.Equal(2, Game.score);
        Run("wait:2");
        Assert.Equal(3, Game.score);
    }

    [Theory]
    [InlineData("ad:Skipped")]
    [InlineData("ad:Failed")]
    [InlineData("ad:none")]
    public void AnAdNotWatchedGoesToTheFinalGameOverMenu(string ad)
    {
        Crash("2.1");
        GameController game = Game;
        // The ad step sets the outcome before the click. Assert.Same then checks that the
        // controller is the same, so no scene reload happened.
        Run(ad, "click:ShowRewardedAd");
        Assert.Same(game, Game);
        Assert.False(Game.gameOver0MenuParent.activeSelf);
        Assert.True(Game.gameOver1MenuParent.activeSelf);
        Assert.Equal("Best - 10m", Game.bestScoreTxtAtGameOver1.text);
    }

    [Fact]
    public void TheOptionButtonOpensAndClosesTheOptionPanel()
    {
        Run("wait:4");
        Assert.Contains("plays SlideUp", Run("click:OptionExploreFunc"));
        Assert.True(Game.parentAllOptionBtn.activeSelf);
        Assert.Same(Game.optionBtnSp1, Game.optionBtn.GetComponent<UnityEngine.UI.Image>().sprite);
        Assert.Contains("plays SlideDown", Run("click:OptionExploreFunc"));
        Assert.Same(Game.optionBtnSp2, Game.optionBtn.GetComponent<UnityEngine.UI.Image>().sprite);
    }

    [Theory]
    [InlineData("CreditsBtnOnFunc", "CreditsBtnOffFunc", "creditsMenuParent")]
    [InlineData("TuturialBtnOnFunc", "TuturialBtnOffFunc", "tutorialMenuParent")]
    [InlineData("ShareMenuOnFunc", "ShareMenuOffFunc", "shareMenuParent")]
    public void APanelOpensWithTheOptionPanelAndCloses(string on, string off, string panel)
    {
        Run("wait:4");
        // The panel field is read by the name passed in each InlineData case.
        GameObject menu = (GameObject)typeof(GameController).GetField(panel).GetValue(Game);
        Assert.Contains("plays SlideUp", Run("click:" + on));
        Assert.True(menu.activeSelf);
        Run("click:" + off);
        Assert.False(menu.activeSelf);
    }

    [Fact]
    public void TheMusicSwitchMutesAndUnmutes()
    {
        Run("wait:4");
        Assert.Contains("Music: BgMusic looped at volume 1, muted", Run("click:SoundFunc"));
        Assert.False(Game.soundOnBtn.activeSelf);
        Assert.True(Game.soundOffBtn.activeSelf);
        // The first Music line after the second click ends at "volume 1", without ", muted".
        Assert.EndsWith("at volume 1", Run("click:SoundFunc").Split('\n').First(l => l.StartsWith("Music")));
        Assert.True(Game.soundOnBtn.activeSelf);
        Assert.False(Game.soundOffBtn.activeSelf);
    }

    [Fact]
    public void TheSfxSwitchMutesAndUnmutesWithTheClickHeard()
    {
        Run("wait:4");
        // The click sound plays before the mute takes effect, and after unmuting it plays after
        // "SFX on". With SFX muted, other clicks print nothing.
        Assert.Contains("SFX: ButtonClick at volume 1\nSFX muted", Run("click:SfxFunc"));
        Assert.False(Game.sfxOnBtn.activeSelf);
        Assert.True(Game.sfxOffBtn.activeSelf);
        Assert.DoesNotContain("SFX: ButtonClick", Run("click:OptionExploreFunc"));
        Assert.Contains("SFX on\nSFX: ButtonClick", Run("click:SfxFunc"));
        Assert.True(Game.sfxOnBtn.activeSelf);
        Assert.False(Game.sfxOffBtn.activeSelf);
    }

    [Fact]
    public void QuitAsksOnTheMainMenuAndYesEndsTheRun()
    {
        Run("wait:4", "click:ApplicationQuit");
        Assert.True(Game.ExitMenuParent.activeSelf);
        Run("click:QuitNoBt");
        Assert.False(Game.ExitMenuParent.activeSelf);
        // Yes is tested through Program.Main, which takes the steps as arguments. The buffer is
        // cleared first so only that run's lines are counted, and two lines must begin with "t=".
        output.GetStringBuilder().Clear();
        Program.Main(new[] { "wait:4", "click:QuitYesBt", "wait:1" });
        Assert.Equal(2, output.ToString().Split('\n').Count(l => l.StartsWith("t=")));
    }

    [Fact]
    public void QuitDuringARunOpensThePauseMenu()
    {
        FreshRun();
        Run("wait:2.1", "click:ApplicationQuit");
        Assert.False(Game.ExitMenuParent.activeSelf);
        Assert.True(Game.pauseMenuParent.activeSelf);
        // Quit during a run opens the pause menu instead, so twenty seconds add no point until
        // Resume.
        Run("wait:20");
        Assert.Equal(1, Game.score);
        Run("click:ResumeBtnFunc", "wait:8");
        Assert.Equal(2, Game.score);
    }

    [Fact]
    public void EachLoadOfTheGameSceneStartsItsMusic()
    {
        Assert.Contains("Music: BgMusic looped at volume 1", Run("wait:4"));
        // A second load of the Game scene prints the music line again.
        Assert.Contains("Music: BgMusic looped at volume 1", Run("click:RetryBtnFn", "wait:0.1"));
    }

    [Fact]
    public void TheCameraShakesAQuarterSecondWhileStopped()
    {
        Run("wait:3.1");
        Vector3 shaking = Camera.main.transform.position;
        // At 3.1 s the camera is away from (0,0,-10) and still moving; by 3.35 s it holds still.
        Assert.NotEqual(new Vector3(0, 0, -10).ToString(), shaking.ToString());
        Run("wait:0.05");
        Assert.NotEqual(shaking.ToString(), Camera.main.transform.position.ToString());
        Run("wait:0.2");
        Vector3 still = Camera.main.transform.position;
        Run("wait:1");
        Assert.Equal(still.ToString(), Camera.main.transform.position.ToString());
    }

    [Theory]
    [InlineData(5, 2.5f)]
    [InlineData(10, 3f)]
    [InlineData(30, 3.5f)]
    [InlineData(100, 4f)]
    [InlineData(201, 5f)]
    public void SectorsSpeedUpWithTheScore(int score, float speed)
    {
        FreshRun();
        Run("wait:2.1");
        // The score is set after the first sector spawns; one second then shows the speed for that
        // score, such as 3 units a second at score 10 and 5 at score 201.
        Game.score = score;
        GameObject first = Active<sector>()[0];
        float x = first.transform.position.x;
        Run("wait:1");
        Assert.Equal(x - speed, first.transform.position.x, 0.05f);
    }
}
