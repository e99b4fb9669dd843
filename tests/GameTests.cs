/*
 * Drives the game's Home and GamePlay scenes through the static engine and checks what a player
 * meets: coins, purchase and ad flags, shooting, snapping, bursting, falling rows and the losing
 * screen. The constructor gives each test its own empty prefs file, registers the scenes, loads
 * Home and runs one frame. Tests advance time only with Frames, find objects with All and pick
 * grid balls by local position with Ball. Paint recolours the grid so a test decides which balls
 * match, and Shoot fires a chosen colour at a tapped point and returns the last shot found.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in is static: tests run one at a time, each from a fresh Home scene and its own
// PlayerPrefs file, with what the scripts log captured.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// Everything the scripts print ends up here once the constructor redirects the console, and
    /// tests search it for log lines.
    /// </summary>
    readonly StringWriter log = new StringWriter();
    /// <summary>
    /// A new empty temp file, so each test starts with nothing stored; one test reads it back to
    /// check that nothing was written.
    /// </summary>
    readonly string prefs = Path.GetTempFileName();

    public GameTests()
    {
        // Redirected before Home loads, so the sign-in message written while loading is captured.
        Console.SetOut(log);
        PlayerPrefs.path = prefs;
        // Must come before LoadScene, since an unregistered name only logs that the scene is not
        // in the build and loads nothing.
        Scenes.Register();
        Engine.Reset();
        SceneManager.LoadScene("Home");
        Engine.Frame();
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.Frame();
        }
    }

    static T[] All<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
    }

    /// <summary>
    /// Index 0 throws when no home controller is found.
    /// </summary>
    static C_HomeScreenController Home { get { return All<C_HomeScreenController>()[0]; } }
    static C_GamePlayController Round { get { return C_GamePlayController.instance; } }

    static void Play()
    {
        Home.playButton();
        Frames(2);
    }

    static Enemy Ball(float x, float y)
    {
        // Single throws unless exactly one enemy sits at that place, so a wrong coordinate fails
        // at once; the == here uses the vector tolerance, not exact floats.
        return All<Enemy>().Single(e => e.transform.localPosition == new Vector3(x, y, 0));
    }

    /// <summary>Gives every grid ball a colour: Red at the given places, Blue elsewhere.</summary>
    static void Paint(params float[] redPlaces)
    {
        foreach (Enemy enemy in All<Enemy>())
        {
            Vector3 at = enemy.transform.localPosition;
            // Reads the arguments as x, y pairs: Paint(-100, -360, 0, -360) makes two red balls,
            // and an odd trailing number is dropped because Length / 2 rounds down.
            bool red = Enumerable.Range(0, redPlaces.Length / 2).Any(i => at == new Vector3(redPlaces[2 * i], redPlaces[2 * i + 1], 0));
            enemy.tag = red ? "Red" : "Blue";
            // The scan trigger gets the same tag and a list holding only the ball itself, so it
            // matches the new colour.
            C_Scan scan = enemy.scan_Trigger.GetComponent<C_Scan>();
            scan.parentTag = enemy.tag;
            scan.scanchild.Clear();
            scan.scanchild.Add(enemy.gameObject);
        }
    }

    static CloneBall Shoot(int kind, float x, float y, int frames)
    {
        // Set before the tap, so the shot takes this colour instead of the one the round picked.
        C_Player.instance.kindOfBall = kind;
        Engine.Tap(x, y);
        Frames(frames);
        // Null when no clone exists, as after a tap that fires nothing.
        return All<CloneBall>().LastOrDefault();
    }

    // Home scene

    [Fact]
    public void OpeningHomeShowsStoredCoinsTheNoAdsButtonOptionZeroAndSignsIn()
    {
        PlayerPrefs.SetInt("Coin", 7);
        SceneManager.LoadScene("Home");
        Frames(1);
        Assert.Equal("7", Home.coin_Text.text);
        Assert.True(Home.InAppBtn.activeSelf);
        Assert.True(Home.selectionBtn1.activeSelf && Home.img1.enabled);
        Assert.False(Home.selectionBtn2.activeSelf || Home.img2.enabled);
        Assert.Contains("Leaderboard login succeeded", log.ToString());
    }

    [Fact]
    public void SelectOptionHighlightsOnlyTheChosenOneAndAnotherValueNeither()
    {
        Home.SelectOption(1);
        Assert.True(Home.selectionBtn2.activeSelf && Home.img2.enabled);
        Assert.False(Home.selectionBtn1.activeSelf || Home.img1.enabled);
        Home.SelectOption(2);
        Assert.False(Home.selectionBtn1.activeSelf || Home.selectionBtn2.activeSelf || Home.img1.enabled || Home.img2.enabled);
    }

    [Fact]
    public void AnUnpaidPurchaseIsLoggedAndStoresNothing()
    {
        Home.PurchaseNoAds();
        Assert.Contains("com.bubble.premiumsubscription failed: PaymentDeclined", log.ToString());
        Assert.False(PrefsManager.IsIgnoreAds);
        // The file is still empty, so the declined payment saved nothing.
        Assert.Equal("", File.ReadAllText(prefs));
    }

    [Fact]
    public void APaidPurchaseStoresNoAdsHidesTheButtonAndSkipsTheAdOnGameOver()
    {
        Home.SelectOption(1);
        UnityPurchasing.payNext = true;
        Home.PurchaseNoAds();
        // Setting the path again stands for a restart, so the flag below is read back from the
        // file.
        PlayerPrefs.path = prefs;
        Assert.True(PrefsManager.IsIgnoreAds);
        SceneManager.LoadScene("Home");
        Frames(1);
        Assert.False(Home.InAppBtn.activeSelf);
        Play();
        Round.Lose();
        Assert.DoesNotContain("Ad shown", log.ToString());
    }

    [Fact]
    public void PlayLoadsTheGamePlayScene()
    {
        Play();
        Assert.Equal("GamePlay", SceneManager.GetActiveScene().name);
        Assert.NotNull(Round);
    }

    [Fact]
    public void TheLeaderboardButtonOpensTheLeaderboard()
    {
        Home.leaderBoardIOSButton();
        Assert.Contains("Leaderboard opened", log.ToString());
    }

    [Fact]
    public void TheLinksOpen()
    {
        Home.openMoreAppsURL();
        Home.openAppURL();
        Assert.Contains("Open URL: " + GameInfo.Android.URL_MoreApp, log.ToString());
        Assert.Contains("Open URL: market://details?id=com.examplestudio.bubbleshooter", log.ToString());
    }

    // GamePlay scene

    [Fact]
    public void ARoundStartsWithTheGridAScoreOfZeroAndABallToShoot()
    {
        Play();
        Enemy[] grid = All<Enemy>();
        Assert.Equal(53, grid.Length);
        Assert.All(grid, e => Assert.Contains(e.tag, new[] { "White", "Red", "Yellow", "Pink", "Green", "Blue" }));
        // Of these two, only the ball at the left edge, x = -500, has its left-neighbour trigger
        // off.
        Assert.False(Ball(-500, 0).besideLeft_Trigger.activeSelf);
        Assert.True(Ball(-400, 0).besideLeft_Trigger.activeSelf);
        Assert.Equal("0", Round.score_Text.text);
        Assert.InRange(C_Player.instance.kindOfBall, 1, 6);
    }

    [Fact]
    public void AShotFliesAndSnapsIntoTheFirstFreeSlotAndIsCounted()
    {
        Play();
        Paint();
        CloneBall ball = Shoot(2, 540, 1500, 20);
        Assert.True(ball.transform.position.y > 500);
        Frames(40);
        // With no slot held, the shot comes to rest at (-50, -450) after 60 frames in all.
        Assert.Equal(new Vector3(-50, -450, 0), ball.transform.localPosition);
        Assert.Equal(1, C_Player.instance.countShot);
        Assert.False(Round.Run);
    }

    [Fact]
    public void AHeldSlotIsPassedOver()
    {
        Play();
        Paint();
        Ball(0, -360).bottomLeft_Trigger.GetComponent<C_AvoidBottomLR>().isTouchBall = true;
        Ball(-100, -360).bottomRight_Trigger.GetComponent<C_AvoidBottomLR>().isTouchBall = true;
        // With the two triggers above (-50, -450) marked as touching, the shot settles one slot to
        // the right.
        Assert.Equal(new Vector3(50, -450, 0), Shoot(2, 540, 1500, 60).transform.localPosition);
    }

    [Fact]
    public void AShotBouncesOffAWallAndATapAtOrBelowThePlayerFiresNothing()
    {
        Play();
        // A tap at y = 150 is at or below the player, so no clone appears and Shoot returns null.
        Shoot(2, 540, 150, 5);
        Assert.Empty(All<CloneBall>());
        // A tap far to the left sends the ball into the left wall, and after the bounce it moves
        // right.
        CloneBall ball = Shoot(2, 100, 600, 70);
        Assert.True(ball.direction.x > 0);
    }

    [Fact]
    public void ALandedBallJoiningTwoOfItsColourBurstsTheGroup()
    {
        Play();
        Paint(-100, -360, 0, -360, 100, -360);
        Shoot(2, 540, 1500, 100);
        // 53 grid balls plus the shot make 54; the three reds and the red shot burst, leaving 50,
        // scoring 4 and leaving one explosion each.
        Assert.Equal(50, All<Enemy>().Length + All<CloneBall>().Length);
        Assert.Equal("4", Round.score_Text.text);
        Assert.Equal(4, All<ParticleSystem>().Length);
    }

    [Fact]
    public void AGroupOfTwoDoesNotBurst()
    {
        Play();
        Paint(-100, -360);
        Shoot(2, 540, 1500, 100);
        // One red ball and the red shot make only two, so all 54 remain and nothing scores.
        Assert.Equal(54, All<Enemy>().Length + All<CloneBall>().Length);
        Assert.Equal(0, Round.score_int);
    }

    [Fact]
    public void ABallLeftHangingBurstsAfterAThirdOfASecond()
    {
        Play();
        Paint();
        // The shot lands at (-50, -450), below the two balls that go first.
        CloneBall shot = Shoot(2, 540, 1500, 100);
        // These five are flagged to burst, after which the ball at (100, -360) is expected to
        // burst without being flagged.
        Ball(-100, -360).isDestroy = true;
        Ball(0, -360).isDestroy = true;
        Ball(50, -270).isDestroy = true;
        Ball(150, -270).isDestroy = true;
        Ball(250, -270).isDestroy = true;
        Frames(5);
        Enemy hanging = Ball(100, -360);
        Enemy flagged = Ball(200, -360);
        Frames(11);
        // A burst flags these two on the frame their own timers run out: each still bursts once.
        flagged.isDestroy = true;
        shot.isDestroy = true;
        Frames(1);
        Assert.True(hanging == null && flagged == null && shot == null);
        // One point each for the five flagged balls, the hanging one, the late-flagged one and the
        // shot: 8.
        Assert.Equal(8, Round.score_int);
    }

    [Fact]
    public void RowsComeDownEveryFifthShotAndTheDeadLineEndsTheRoundOnce()
    {
        Play();
        C_Player.instance.countShot = 4;
        Shoot(2, 540, 1500, 60);
        // countShot starts at 4, so this fifth shot brings the rows down to y = 1710, and the
        // sixth leaves them there.
        Assert.Equal(1710, Round.enemies_Group.position.y);
        Shoot(2, 540, 1500, 60);
        Assert.Equal(1710, Round.enemies_Group.position.y);
        for (int i = 0; i < 11; i++)
        {
            Round.moveRowsDown();
        }
        Frames(1);
        Assert.True(Round.losePanel.activeSelf);
        Assert.Equal(0, Time.timeScale);
        // The video ad appears on exactly one log line, so the round ended only once although
        // frames kept running.
        Assert.Single(log.ToString().Split('\n'), line => line.Contains("Ad shown: video"));
    }

    [Fact]
    public void AFinishedRewardedVideoContinuesTheRoundAndASkippedOneGivesNothing()
    {
        Play();
        Round.Lose();
        // Only the next show is skipped: the panel and stopped time remain, and the second call
        // finishes and resumes the round.
        Advertisement.nextResult = ShowResult.Skipped;
        UnityAds.instance.ShowRewardedVideo();
        Assert.True(Round.losePanel.activeSelf);
        Assert.Equal(0, Time.timeScale);
        UnityAds.instance.ShowRewardedVideo();
        Assert.False(Round.losePanel.activeSelf);
        Assert.Equal(1, Time.timeScale);
    }

    // Everywhere

    [Fact]
    public void UnityAdsKeepsOneInstanceAcrossScenesAndShowsTheVideoPlacement()
    {
        // Taken in Home before GamePlay loads, so Assert.Same shows that the same object survived
        // two scene loads.
        UnityAds ads = UnityAds.instance;
        Play();
        SceneManager.LoadScene("Home");
        Frames(2);
        Assert.Same(ads, UnityAds.instance);
        Assert.Single(All<UnityAds>());
        ads.ShowVideoAds();
        Assert.Contains("Ad shown: video", log.ToString());
    }

    [Fact]
    public void StoredFlagsSurviveARestart()
    {
        PrefsManager.IsIgnoreAds = true;
        PrefsManager.IsOfferGiven = true;
        PrefsManager.IsTrialExpired = true;
        PrefsManager.PurchasesRestored = true;
        PrefsManager.TrialStartDate = "2026-12-01";
        PrefsManager.TrialFinishDate = "2026-12-08";
        PlayerPrefs.Save();
        PlayerPrefs.path = prefs;
        Assert.True(PrefsManager.IsIgnoreAds && PrefsManager.IsOfferGiven && PrefsManager.IsTrialExpired && PrefsManager.PurchasesRestored);
        Assert.Equal("2026-12-01", PrefsManager.TrialStartDate);
        Assert.Equal("2026-12-08", PrefsManager.TrialFinishDate);
    }

    [Fact]
    public void HexToColorReadsSixOrEightDigitsAndThrowsOnFewer()
    {
        Assert.Equal(new Color(1, 128 / 255f, 0, 1), Enemy.hexToColor("#FF8000"));
        // A 0x prefix with eight digits also sets alpha, while "#FFF" with three digits throws.
        Assert.Equal(new Color(0x11 / 255f, 0x22 / 255f, 0x33 / 255f, 0x44 / 255f), Enemy.hexToColor("0x11223344"));
        Assert.Throws<ArgumentOutOfRangeException>(() => Enemy.hexToColor("#FFF"));
    }

    [Fact]
    public void TheDeadLineKeepsItsXAndFollowsThePlayersY()
    {
        Play();
        Transform deadLine = GameObject.Find("DeadLine").transform;
        deadLine.position = new Vector3(600, 350, 0);
        C_Player.instance.transform.position = new Vector3(540, 300, 0);
        Frames(1);
        // The line keeps x = 600 and moves to the player's y plus 200: 300 + 200 = 500.
        Assert.Equal(new Vector3(600, 500, 0), deadLine.position);
    }

    [Fact]
    public void AnExplosionKeepsPlayingWhileTimeIsStopped()
    {
        Play();
        Ball(0, 0).isDestroy = true;
        Frames(1);
        Time.timeScale = 0;
        Frames(10);
        // Ten frames at a time scale of zero still carry the explosion past 0.1 seconds.
        Assert.True(All<ParticleSystem>().Single().time > 0.1f);
    }
}
