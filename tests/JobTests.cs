/*
 * Drives the whole game through a Host, one test per feature, with the same text commands a player
 * would send ("press start", "tap", "wait 1", "drag 500 0"). Each test first calls Play.Start with
 * its own saved data, which rebuilds the engine and every GameData member and fixes the random
 * seed. It then checks the printed screen, the scene objects and GameData. Play.Land times each
 * tap from the next box's distance and speed, so the stacking tests rest on frame timing and that
 * seed. GameData.Statistics.Round holds the counters of the current round, while
 * GameData.Persistent and the prefs file hold what outlives it.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One test a job of ../shared/JOBS.md, each started as the host starts the game.
public class JobTests
{
    /// <summary>
    /// Read anew on each use, because Play.Start replaces GameData.Statistics; a Round kept from an
    /// earlier start would point at statistics the game no longer updates.
    /// </summary>
    static GameStatistics.RoundData Round => GameData.Statistics.Round;

    [Fact]
    public void StartRoundStartsSpawningAndShowsTheGame()
    {
        var host = Play.Start();
        var game = Play.Find<Game>();
        // Set before the press, so the check below shows that starting a round puts the round
        // score back to zero.
        game.RoundScore = 4;
        string screen = host.Run("press start");
        Assert.Equal(GameState.game, game.CurrentGameState);
        Assert.Equal(0, game.RoundScore);
        Assert.Contains("shows: GameCanvas\n", screen);
        Assert.Contains("music: game on", screen);
        Assert.Equal("Idle", GameObject.FindWithTag("Player").GetComponent<Animator>().state);
        // One second into the round the first box is already moving towards the player.
        Assert.Contains("box in flight", host.Run("wait 1"));
        Assert.Equal(new Vector3(0, -0.65f, 0), GameObject.Find("StartCube").transform.position);
        // Registers a build of the scene with MusicHandler switched off, loads it and calls
        // MenuController.StartGame inside a frame, to show a round still starts when that object
        // is inactive.
        Engine.AddScene(Scene.Name, () => { Scene.Build(); GameObject.Find("MusicHandler").SetActive(false); });
        UnityEngine.SceneManagement.SceneManager.LoadScene(Scene.Name);
        // LoadScene only records the scene name; the wait lets a frame end and swap the scene in,
        // so Find returns the new MenuController and not the old one.
        Host.Wait(0.1f);
        Host.Frame(Play.Find<MenuController>().StartGame);
        Assert.Equal(GameState.game, Play.Find<Game>().CurrentGameState);
    }

    [Fact]
    public void StackingScoresOnePointOffCentreAndTheComboForPerfectLandings()
    {
        var host = Play.Start();
        host.Run("press start");
        // An offset of 1.0 lands off centre, which scores one point and blinks Ok rather than
        // Perfect.
        var box = Play.Land(host, 1.0f);
        Assert.Equal(1, Round.Score);
        Assert.Equal(MaterialBlink.State.Ok, box.GetComponent<MaterialBlink>().state);
        Assert.Contains("ScoreAdd \"+1\"", Host.Screen());
        // Each perfect landing in a row scores one more than the one before, up to five, so the
        // sixth still gives 5; with the first landing the score is 1+1+2+3+4+5+5 = 21.
        int[] points = { 1, 2, 3, 4, 5, 5 };
        foreach (int p in points)
        {
            int before = Round.Score;
            box = Play.Land(host, -0.3f);
            Assert.Equal(p, Round.Score - before);
            Assert.Equal(MaterialBlink.State.Perfect, box.GetComponent<MaterialBlink>().state);
        }
        string screen = Host.Screen();
        Assert.Contains("Combo \"COMBO 6\"", screen);
        Assert.Contains("StackLeft \"5\"", screen);
        // One off-centre box and six perfect ones make a stack of 7.
        Assert.Equal(7, Round.Stack);
        Assert.NotNull(GameObject.Find("ParticleBigSquare(Clone)"));
        // The camera climbs with the stack, so after seven boxes it sits above 20.
        Assert.True(Camera.main.transform.position.y > 20);
    }

    [Fact]
    public void CoinsInReachAreCollectedAndOthersPopOff()
    {
        // Ten saved credits, so the menu coin count must read 10 plus the coins of this round.
        var host = Play.Start("credits=10");
        host.Run("press start");
        GameObject collected = null, missed = null;
        // Lands boxes until one coin has been collected and another missed. Coins are landed on
        // dead centre until one is collected, and after that 1.55 off centre so that the next one
        // is missed.
        while (collected == null || missed == null)
        {
            while (Play.Next() == null) Host.Frame();
            // The box nearest the player is the one about to be landed; its coin, if any, is a
            // child of it.
            var coin = Play.Next().GetComponentInChildren<CoinCollect>()?.gameObject;
            int credits = Round.Credits;
            // Example: before any coin is collected, collected is null, so the offset is -0.3 even
            // when the box has a coin.
            Play.Land(host, coin && collected ? 1.55f : -0.3f);
            // A coin still parented to its box has not been dealt with yet, so only a coin taken
            // off its box counts.
            if (coin == null || coin.transform.parent != null) continue;
            // A credit gained on this landing means the coin was collected; a coin taken off
            // without one was missed.
            if (Round.Credits == credits + 1) collected = coin;
            else missed = coin;
        }
        Assert.Contains($"MenuCoin \"{10 + Round.Credits}\"", Host.Screen());
        // A missed coin pops off with its particle system playing.
        Assert.True(missed.GetComponent<ParticleSystem>().isPlaying);
        host.Run("wait 1");
        // One second later both coins are gone; the == null check, as in Unity, is true for
        // destroyed objects.
        Assert.True(collected == null && missed == null);
    }

    [Fact]
    public void ABoxFromTheSideKnocksThePlayerOffAndEndsTheRoundTwoSecondsLater()
    {
        var host = Play.Start();
        host.Run("press start");
        // With no tap, the first box reaches the player within 2.5 seconds and knocks it off: the
        // death sound plays, the animator stops and gravity takes over.
        string output = Play.Output(() => host.Run("wait 2.5"));
        Assert.Contains("sound: death2", output);
        Assert.False(GameObject.FindWithTag("Player").GetComponent<Animator>().enabled);
        Assert.True(GameObject.FindWithTag("Player").GetComponent<Rigidbody>().useGravity);
        // Right after the hit, the retry button is not yet on screen.
        Assert.DoesNotContain("Retry", Host.Screen());
        int boxes = GameObject.FindGameObjectsWithTag("box").Length;
        // Two seconds later Retry shows, and the box count is the same as before, so no box
        // spawned while the player fell.
        Assert.Contains("shows: GameCanvas, Retry", host.Run("wait 2"));
        Assert.Equal(boxes, GameObject.FindGameObjectsWithTag("box").Length);
        // The game is back in its menu state while Retry waits.
        Assert.Equal(GameState.menu, Play.Find<Game>().CurrentGameState);
    }

    [Fact]
    public void RetryShowsTheAdAndResumesOnTheStackOncePerRound()
    {
        var host = Play.Start();
        host.Run("press start");
        // Two perfect landings give a stack of 2 to resume on.
        Play.Land(host, -0.3f);
        Play.Land(host, -0.3f);
        // Four seconds with no tap let the next box knock the player off and bring up Retry.
        host.Run("wait 4");
        // Retry shows the rewarded ad, which the ad stub reports as watched, and puts the player
        // back on its stack at height 2.60 with a countdown from 3.
        string output = Play.Output(() => host.Run("press retry"));
        Assert.Contains("ad: rewardedVideo", output);
        Assert.Contains("Countdown \"3\"", output);
        Assert.Contains("player: height 2.60", output);
        Assert.True(GameObject.FindWithTag("Player").GetComponent<Animator>().enabled);
        // No box spawns while the countdown runs.
        Assert.DoesNotContain("box in flight", output);
        Assert.Equal(1, GameData.Statistics.TimesWatchedAd);
        // GO shows 1.4 seconds after retry, and the next box is in flight 0.6 seconds after that.
        Assert.Contains("Countdown \"GO\"", host.Run("wait 1.4"));
        Assert.Contains("box in flight", host.Run("wait 0.6"));
        Play.Land(host, -0.3f);
        // The stack goes on from 2 to 3 instead of starting over.
        Assert.Equal(3, Round.Stack);
        // After the next knock-off no second retry is offered: within six seconds the round ends
        // and the menu buttons return.
        Assert.Contains("shows: MenuButtons", host.Run("wait 6"));
    }

    [Fact]
    public void SkipEndsTheRoundSavesTheStatisticsAndReloadsTheMenu()
    {
        // Saved totals to add the round to, so each statistic below can be checked as old value
        // plus round value.
        var host = Play.Start("credits=10 highscore=100 timesPlayed=3 lifetimeCredits=7 jumps=5");
        host.Run("press start");
        while (Round.Credits == 0) Play.Land(host, -0.3f);
        int coins = Round.Credits, stack = Round.Stack;
        // Five seconds with no tap let a box knock the player off and bring up Retry.
        host.Run("wait 5");
        var oldGame = Play.Find<Game>();
        // Skip ends the round and reloads the menu scene, so the old Game object is destroyed.
        string screen = host.Run("press skip");
        Assert.True(oldGame == null);
        // This round's score stays below the saved 100, so the high score is unchanged.
        Assert.Contains("HighScore \"100\"", screen);
        Assert.Contains("shows: MenuButtons, NewAchievement\n", screen);
        // Read before pressing start again, so the text is exactly what skip saved.
        string saved = File.ReadAllText(Play.PrefsFile);
        Assert.Contains("shows: GameCanvas", host.Run("press start"));
        host = Play.Start(saved);
        Assert.Equal(100, GameData.Statistics.HighScore);
        // One round played on top of the saved 3.
        Assert.Equal(4, GameData.Statistics.TimesPlayed);
        // Every landing was at -0.3, so each jump was perfect and one combo ran for the whole
        // round: jumps, perfect jumps, best combo and highest stack all equal the stack.
        Assert.Equal(5 + stack, GameData.Statistics.Jumps);
        Assert.Equal(stack, GameData.Statistics.PerfectJumps);
        Assert.Equal(stack, GameData.Statistics.BestCombo);
        Assert.Equal(stack, GameData.Statistics.HighestStack);
        // The coins of the round go into both the lifetime total and the spendable credits.
        Assert.Equal(7 + coins, GameData.Statistics.LifetimeCredits);
        Assert.Equal(10 + coins, GameData.Statistics.Credits);
    }

    [Fact]
    public void PassingTheHighScoreSwapsTheScoreForParticlesAndGrowsTheMenuHighScore()
    {
        // A saved high score of 1, so the second landing passes it.
        var host = Play.Start("highscore=1");
        host.Run("press start");
        // The first perfect landing scores 1, which only equals the high score, so the score still
        // shows.
        Play.Land(host, -0.3f);
        Assert.Contains("Score \"1\"", Host.Screen());
        // The second perfect landing adds 2, making 3, which passes the high score of 1.
        string output = Play.Output(() => Play.Land(host, -0.3f));
        Assert.Contains("sound: highscore2", output);
        string screen = host.Run("wait 0.5");
        // Removing "HighScore" first leaves only the round score label to match, which must now be
        // hidden.
        Assert.DoesNotContain("Score \"", screen.Replace("HighScore", ""));
        Assert.Contains("HighScore \"3\"", screen);
        Assert.True(GameObject.Find("Sparks").GetComponent<ParticleSystem>().isPlaying);
        // The menu high score reads 3 and is drawn at 1.25 times its size.
        Assert.Equal(1.25f, GameObject.Find("HighScore").transform.localScale.x);
    }

    [Fact]
    public void TheCharacterPageBuysWithEnoughCoinsOnlyAndSelectsOwnedSkins()
    {
        // With 60 credits the 50-credit character can be bought but not a second one.
        var host = Play.Start("credits=60");
        // A drag of 500 to the right goes from the main page to the character page, which lists
        // character 0 as owned and the prices of the others.
        Assert.Contains("characters: 0:owned 1:25 2:25 3:50", host.Run("drag 500 0"));
        // Buying character 3 costs 50 of the 60 credits, leaving 10, and selects it.
        string output = Play.Output(() => host.Run("press character 3"));
        Assert.Contains("sound: purchase1", output);
        Assert.Contains("skin c_pig", host.Run("wait 0.5"));
        Assert.Equal(10, GameData.Persistent.Credits);
        Assert.Equal(3, GameData.Skins.Current());
        Assert.Contains("3:owned", Host.Screen());
        // With 10 credits left, pressing character 6 neither spends nor unlocks anything.
        host.Run("press character 6");
        Assert.Equal(10, GameData.Persistent.Credits);
        Assert.False(GameData.Skins.Unlocked(6));
        // Selecting an owned character costs nothing, and the choice is written to the prefs file.
        Assert.Contains("skin c_ninja", host.Run("press character 0"));
        Assert.Contains("skin=0", File.ReadAllText(Play.PrefsFile));
    }

    [Fact]
    public void AchievementSkinsShowTheirRequirementAndUnlockOnceAchieved()
    {
        // Ten games played meets the first play-count achievement.
        var host = Play.Start("timesPlayed=10");
        Assert.Contains("NewAchievement", host.Run("drag 500 0"));
        // Progress is games played over the requirement: 10 of 10 is 100% and 10 of 100 is 10%.
        Assert.Contains("24:100% 25:10%", Host.Screen());
        string screen = host.Run("press character 25");
        Assert.Contains("Requirement \"Play 100 times\"", screen);
        // Pressing unlock on a skin whose requirement is not met only opens the requirement
        // window, and a tap closes it.
        Assert.Contains("RequirementWindow", host.Run("press unlock"));
        Assert.False(GameData.Skins.Unlocked(25));
        Assert.DoesNotContain("RequirementWindow", host.Run("tap"));
        // Pressing a skin whose requirement is met unlocks it, and it is worn half a second later.
        screen = host.Run("press character 24");
        Assert.Contains("Requirement \"Play 10 times\"", screen);
        Assert.True(GameData.Skins.Unlocked(24));
        Assert.Contains("skin c_skull", host.Run("wait 0.5"));
    }

    [Fact]
    public void AchievementsTakeTheirProgressFromTheStatistics()
    {
        // Statistics that give round progress values below.
        Play.Start("highscore=50 timesWatchedAd=25 lifetimeCredits=1000");
        Assert.Equal(21, GameData.AchievementData.Count);
        // Progress is the statistic over the goal and is not capped: 50/100 = 0.5, 25/50 = 0.5 and
        // 1000/500 = 2.
        Assert.Equal(0.5f, GameData.Achievements.Data("points100").Progress());
        Assert.Equal(0.5f, GameData.Achievements.Data("ads50").Progress());
        Assert.Equal(2f, GameData.Achievements.Data("collect500").Progress());
        Assert.Equal("Achieve 100 point high score", GameData.Achievements.Data("points100").Desc());
        // Looking up points1000 gives an entry named error.
        Assert.Equal("error", GameData.Achievements.Data("points1000").Name);
    }

    [Fact]
    public void MusicAndSoundTogglesSilenceTheGameAndPersist()
    {
        var host = Play.Start();
        Assert.Contains("MusicText \"MUSIC OFF\"", host.Run("press music"));
        Assert.Contains("SoundText \"SOUND OFF\"", host.Run("press sound"));
        // With music off, starting a round prints the game music as off.
        Assert.Contains("music: game off", host.Run("press start"));
        // No sound is printed for a landing, nor for the knock-off within the three seconds after.
        string output = Play.Output(() => { Play.Land(host, -0.3f); return host.Run("wait 3"); });
        Assert.DoesNotContain("sound:", output);
        // A new start from the saved prefs, with wait 0, shows both toggles read back as off.
        string screen = Play.Start(File.ReadAllText(Play.PrefsFile)).Run("wait 0");
        Assert.Contains("MusicText \"MUSIC OFF\" | SoundText \"SOUND OFF\"", screen);
        Assert.Contains("music: menu off", screen);
    }

    [Fact]
    public void SwipesMoveBetweenTheOptionsMainAndCharacterPages()
    {
        var host = Play.Start();
        var list = GameObject.Find("CharacterList").transform;
        float cameraX = Camera.main.transform.position.x;
        // A left drag goes to the options page; a second one stays there, as there is no page
        // beyond it.
        Assert.Contains("page: OPTIONS", host.Run("drag -500 0"));
        Assert.Contains("page: OPTIONS", host.Run("drag -500 0"));
        Assert.Contains("page: MAIN", host.Run("drag 500 0"));
        host.Run("wait 1");
        // On the main page, once settled, the page indicator is fully opaque.
        Assert.Equal(1, GameObject.Find("PageIndicator").GetComponent<Image>().color.a, 2);
        Assert.Contains("page: CHARACTER", host.Run("drag 500 0"));
        Assert.Contains("page: CHARACTER", host.Run("drag 500 0"));
        host.Run("wait 1");
        // The camera moves more than 5 units left to the character page, and the page indicator
        // fades out.
        Assert.True(Camera.main.transform.position.x < cameraX - 5);
        Assert.Equal(0, GameObject.Find("PageIndicator").GetComponent<Image>().color.a, 2);
        // A downward drag on the character page scrolls the character list.
        host.Run("drag 0 -300");
        Assert.True(list.localPosition.y < -100);
    }

    [Fact]
    public void TheStoreCarouselSnapsToTheNearestPreviewAndSelectsIt()
    {
        var host = Play.Start();
        Assert.Contains("Store", host.Run("press store"));
        host.Run("wait 0.5");
        // The store holds six character previews, and the first is outlined at the start.
        Assert.Equal(6, Object.FindObjectsOfType<CharacterPreview>().Count(p => p.name == "CharPreview(Clone)"));
        Assert.True(GameObject.Find("StorePreview0").transform.Find("outline").gameObject.activeSelf);
        // A drag of 640 to the left, then a second of snapping, leaves the content at -750, where
        // the third preview is outlined and the first is not.
        host.Run("drag -640 0");
        host.Run("wait 1");
        Assert.Equal(-750, ((RectTransform)GameObject.Find("Content").transform).anchoredPosition.x, 0);
        Assert.True(GameObject.Find("StorePreview2").transform.Find("outline").gameObject.activeSelf);
        Assert.False(GameObject.Find("StorePreview0").transform.Find("outline").gameObject.activeSelf);
        // Pressing store again closes it.
        Assert.DoesNotContain("Store", host.Run("press store"));
    }

    [Fact]
    public void TheColourSchemeMovesOnWithEachRoundPlayed()
    {
        // Three saved games, so the scheme comes from TimeToHue(3).
        var host = Play.Start("timesPlayed=3");
        host.Run("press start");
        host.Run("wait 1");
        var scheme = ColorHelper.GetColorScheme(ColorHelper.TimeToHue(3));
        Assert.Equal(scheme.color1, GameObject.Find("Background").GetComponent<Image>().color);
        Assert.Equal(scheme.color1, GameObject.Find("Background").GetComponent<Image>().material.GetColor("_Color1"));
        Assert.Equal(scheme.color4, RenderSettings.ambientLight);
        Assert.Equal(scheme.color7, Play.Next().GetComponentInChildren<MeshRenderer>().material.color);
        // Waiting for the knock-off and then skipping ends the round, so the games played count
        // goes to 4 and the scheme moves on to TimeToHue(4).
        host.Run("wait 5");
        host.Run("press skip");
        host.Run("wait 1");
        scheme = ColorHelper.GetColorScheme(ColorHelper.TimeToHue(4));
        Assert.Equal(scheme.color1, GameObject.Find("Background").GetComponent<Image>().color);
    }

    [Fact]
    public void RateUsOpensTheStorePage()
    {
        var host = Play.Start();
        Assert.Contains("open url: market://details?id=com.mirarel.stackjumpers", Play.Output(() => host.Run("press rate")));
    }

    [Fact]
    public void TheBackKeyOffAndroidLeavesTheMenuAsItIs()
    {
        var host = Play.Start();
        string before = Host.Screen();
        // The back command leaves the screen exactly as it was.
        Assert.Equal(before, host.Run("back"));
    }

    [Fact]
    public void TheScreenStaysAwakeTheMenuPopsInAndLandingsBounce()
    {
        var host = Play.Start();
        var buttons = GameObject.Find("MenuButtons").transform;
        // The menu buttons start at under half size and reach full size within half a second.
        Assert.True(buttons.localScale.x < 0.5f);
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
        host.Run("wait 0.5");
        Assert.Equal(1, buttons.localScale.x);
        host.Run("press start");
        Play.Land(host, -0.3f);
        // One frame after a landing, the Bounce object is squashed below its normal height.
        Host.Frame();
        Assert.True(GameObject.Find("Bounce").transform.localScale.y < 1);
    }

    [Fact]
    public void SavedDataIsCappedAndPurchasesNeedThePriceAndAnUnownedItem()
    {
        Play.Start("credits=99990");
        var prefs = new PersistentDataPrefs();
        // 99990 + 20 would pass the cap, so credits stop at 99999.
        prefs.AddCredits(20);
        Assert.Equal(99999, prefs.Credits);
        // Buying item 5 for 999 leaves 99000; buying it again fails because it is already owned.
        Assert.True(prefs.PurchaseItem("5", 999));
        Assert.Equal(99000, prefs.Credits);
        Assert.False(prefs.PurchaseItem("5", 1));
        // Item 6 at 99001 costs one more than the 99000 left, so the purchase fails.
        Assert.False(prefs.PurchaseItem("6", 99001));
        // An achievement is added only once; the second add returns false.
        Assert.True(prefs.AddAchievement("games10"));
        Assert.False(prefs.AddAchievement("games10"));
        Assert.True(prefs.HasAchievement("games10"));
        prefs.Save();
        Assert.Contains("credits=99000", File.ReadAllText(Play.PrefsFile));

        // The debug data starts at 99999 credits, owns items "1" and "100" but not "0", and
        // refuses a purchase even at price 0.
        var debug = new PersistentDataDebug();
        Assert.Equal(99999, debug.Credits);
        Assert.True(debug.HasItem("1") && debug.HasItem("100") && !debug.HasItem("0"));
        Assert.False(debug.PurchaseItem("7", 0));
    }

    [Fact]
    public void SwipeTellsALeftOrRightSwipeOfOverAHundredPixels()
    {
        // Presses at fromX on one call of the check and releases at toX on the next, giving what
        // the check returns on release.
        bool Release(float fromX, float toX, System.Func<bool> swipe)
        {
            Input.mouseDown = true;
            Input.mousePosition = new Vector3(fromX, 0, 0);
            swipe();
            Input.mouseDown = false;
            Input.mouseUp = true;
            Input.mousePosition = new Vector3(toX, 0, 0);
            bool result = swipe();
            Input.mouseUp = false;
            return result;
        }
        // A move of 150 to the left counts as a left swipe, 50 does not, and the direction must
        // match the check.
        Assert.True(Release(500, 350, Swipe.swipeLeft));
        Assert.False(Release(500, 450, Swipe.swipeLeft));
        Assert.False(Release(500, 350, Swipe.swipeRight));
        Assert.True(Release(350, 500, Swipe.swipeRight));
    }
}
