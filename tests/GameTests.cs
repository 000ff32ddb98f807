/*
 * Drives the whole game through text commands sent to Host and checks what comes back in three
 * places: console output, PlayerPrefs, and the objects in the scene. The constructor and Run share
 * one StringWriter, so each Run result holds only the text printed by that batch of commands.
 * Tests that seed PlayerPrefs call Host.Launch again after setting them, so the fresh game reads
 * the seeded values. Tests that depend on random placement launch 40 times and then require both
 * signs of Side to have appeared.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Math = System.Math;
using Object = UnityEngine.Object;

/// <summary>
/// Each test launches the game afresh with empty PlayerPrefs and plays it through the typed
/// commands, as the host joins the game's own classes. The tests of one class run one at a time,
/// since the engine's state is static.
/// </summary>
public class GameTests {
    /// <summary>
    /// Every Console write from the game and its host lands here, because the constructor redirects
    /// standard output to this writer before the first launch.
    /// </summary>
    StringWriter output = new StringWriter();

    /// <summary>
    /// The order matters. Prefs are deleted before the launch so the game starts from nothing.
    /// Output is redirected before the launch so the launch's own messages are captured.
    /// </summary>
    public GameTests()
    {
        PlayerPrefs.DeleteAll();
        System.Console.SetOut(output);
        Host.Launch();
    }

    /// <summary>
    /// Runs the commands and returns what they printed.
    /// </summary>
    string Run(params string[] commands)
    {
        // Clearing the buffer drops earlier output, including any printed by an explicit
        // Host.Launch inside a test, so the returned text belongs to these commands only.
        output.GetStringBuilder().Clear();
        foreach (string command in commands)
        {
            Host.Command(command);
        }
        return output.ToString();
    }

    /// <summary>
    /// Returns the first live component of type T in the scene, so it assumes the game holds one
    /// such object.
    /// </summary>
    static T Find<T>() where T : Component
    {
        return Object.FindObjectOfType<T>();
    }

    /// <summary>
    /// Gives -1 for an object left of centre, 1 for right, and 0 only when x is exactly zero.
    /// </summary>
    static int Side(GameObject gameObject)
    {
        return Math.Sign(gameObject.transform.position.x);
    }

    [Fact]
    public void StartPicksAThemePlacesTheFirstPostAndShowsStoredCoins()
    {
        PlayerPrefs.SetInt("COIN1", 40);
        Host.Launch();
        Assert.Contains("analytics: screen Game play", output.ToString());
        Assert.Contains("interstitial ad loaded: ca-app-pub-", output.ToString());
        GameManager game = Find<GameManager>();
        // Any randomColorPile value other than 0 expects the red and yellow set; the newest post's
        // sprite must match the same theme as the sky and ground.
        string[] theme = game.randomColorPile == 0 ? new[] { "BlueSky", "greenGround", "greenPile" } : new[] { "RedSky", "yellowGround", "yellowPile" };
        Assert.Equal(theme, new[] {
            game.BackGround.GetComponent<SpriteRenderer>().sprite.name,
            game.Ground.GetComponent<SpriteRenderer>().sprite.name,
            Host.NewestPost().GetComponent<SpriteRenderer>().sprite.name });
        Assert.Equal(Side(Host.NewestPost()), Side(game.ball));
        Assert.Equal("40", ScoreManager.Instance.coinText.text);
        // The fade overlay is still up 0.3 seconds in and gone by 0.4 seconds.
        Run("wait 0.3");
        Assert.True(game.fadeScence.gameObject.activeSelf);
        Run("wait 0.1");
        Assert.False(game.fadeScence.gameObject.activeSelf);
    }

    [Fact]
    public void TapJumpsWithSoundOnlyOnTheGroundAndTheFirstStartsTheRun()
    {
        Player player = Find<Player>();
        Assert.Contains("sound: jump", Run("tap"));
        // The player is airborne after the first tap, so the second tap is ignored; the land
        // command restores ground contact so the next tap jumps again.
        Assert.DoesNotContain("sound: jump", Run("tap"));
        Assert.Contains("sound: jump", Run("land", "tap"));
        Assert.Equal("Jump", player.Player1.GetComponent<Animator>().state);
        Assert.Equal(player.jumpForce, player.GetComponent<Rigidbody2D>().velocity.y);
        Assert.NotEqual(0, player.ball.GetComponent<Rigidbody2D>().velocity.x);
        Run("wait 0.5");
        // The third argument is a decimal precision, so the positions only need to match to three
        // places.
        Assert.Equal(-3, player.gameManager.TapImage.transform.position.y, 3);
        Assert.Equal(3, player.gameManager.PongHeroTitle.transform.position.y, 3);
        Assert.True(player.gameManager.CurrScore.activeSelf);
    }

    [Fact]
    public void PostHitsScoreSinkThePostsAndPlaceEachNextOnTheOtherSide()
    {
        GameObject first = Host.NewestPost();
        // Each hit spawns a new newest post. Three posts in a row must alternate sides while
        // keeping the first post's sprite.
        Assert.Contains("sound: pong", Run("tap", "hit"));
        GameObject second = Host.NewestPost();
        Run("hit");
        GameObject third = Host.NewestPost();
        Assert.Equal("2", ScoreManager.Instance.scoreText.text);
        Assert.Equal(-Side(first), Side(second));
        Assert.Equal(-Side(second), Side(third));
        Assert.Equal(first.GetComponent<SpriteRenderer>().sprite, second.GetComponent<SpriteRenderer>().sprite);
        Assert.Equal(first.GetComponent<SpriteRenderer>().sprite, third.GetComponent<SpriteRenderer>().sprite);
        // Half a second after their hits, the first two posts have sunk to y = -1 but still exist;
        // one second later both are gone.
        Run("wait 0.5");
        Assert.Equal(-1, first.transform.position.y, 3);
        Assert.Equal(-1, second.transform.position.y, 3);
        Assert.True(first != null);
        Run("wait 1");
        Assert.True(first == null && second == null);
    }

    [Fact]
    public void CoinCountsForTheRunAndTheLabelShowsStoredPlusRunCoins()
    {
        PlayerPrefs.SetInt("COIN1", 10);
        Host.Launch();
        GameObject post = Host.NewestPost();
        Run("tap", "coin");
        // The label shows stored plus run coins, 10 + 1 = 11. The post losing its only child shows
        // the coin was taken from it.
        Assert.Equal("11", ScoreManager.Instance.coinText.text);
        Assert.Equal(0, post.transform.childCount);
        Run("hit", "coin");
        Assert.Equal("12", ScoreManager.Instance.coinText.text);
        // Stored coins stay at 10 while the run is live, since coins are saved only when the run
        // ends.
        Assert.Equal(10, PlayerPrefs.GetInt("COIN1"));
    }

    [Fact]
    public void GameOverSavesTheRunAndSlidesInThePanels()
    {
        Player player = Find<Player>();
        GameManager game = player.gameManager;
        // Two hits and one coin, so the score is 2, which beats the empty best of 0 and shows the
        // banner; the stored coins become 0 + 1 = 1.
        string died = Run("tap", "hit", "coin", "hit", "die");
        Assert.Contains("banner ad loaded", died);
        Assert.Contains("sound: gameOver", died);
        Assert.Equal(-15f, Physics2D.gravity.y);
        Assert.NotNull(player.mainCamera.GetComponent<iTween>());
        Assert.Equal("2", game.scoreTxt.text);
        Assert.Equal("2", game.BestScoreTxt.text);
        Assert.True(game.newBanner.activeSelf);
        Assert.Equal(2, PlayerPrefs.GetInt("BEST_SCORE"));
        Assert.Equal(1, PlayerPrefs.GetInt("COIN1"));
        float spin = player.ball.transform.eulerAngles.z;

        // The first whoosh falls between 0.9 and 1.8 seconds after death. At 1.8 the score panel
        // is in place but the buttons are still off screen at -6. A second whoosh comes by 2.5
        // seconds with the buttons at -1.1, which is why menu tests wait 2.5 before pressing
        // buttons.
        Assert.DoesNotContain("whoosh", Run("wait 0.9"));
        Assert.Contains("whoosh", Run("wait 0.9"));
        Assert.Equal(0.2, game.ScorePanel.transform.position.y, 3);
        Assert.Equal(-6, game.AllButtons.transform.position.y, 3);
        Assert.Contains("whoosh", Run("wait 0.7"));
        Assert.Equal(-1.1, game.AllButtons.transform.position.y, 3);
        // The ball's spin must not change during the panel slide-in.
        Assert.Equal(spin, player.ball.transform.eulerAngles.z);
    }

    [Fact]
    public void RestartReloadsTheGameKeepingCoinsBestAndTheLastingManagers()
    {
        GameManager game = Find<GameManager>();
        ScoreManager oldScoreManager = ScoreManager.Instance;
        CoinManager coinManager = CoinManager.instance;
        // The restart goes through an interstitial ad and the fade-out; the GameManager survives
        // 0.3 seconds and is gone after 0.4 seconds, when the scene reloads.
        string restarted = Run("tap", "coin", "hit", "die", "wait 2.5", "restart");
        Assert.Contains("interstitial ad shown", restarted);
        Assert.Contains("banner ad destroyed", restarted);
        Assert.Equal("FadeOutAnim", game.fadeScence.GetComponent<Animator>().state);
        Run("wait 0.3");
        Assert.True(game != null);

        string shown = Run("wait 0.1", "show");
        Assert.True(game == null);
        foreach (string name in new[] { "CoinManager", "SkinManager", "BGMusicManager", "GPGManager" })
        {
            // Each lasting manager must be listed exactly once after the reload, so none is
            // duplicated. ScoreManager is instead rebuilt and re-registered as the singleton.
            Assert.Single(shown.Split('\n'), line => line.StartsWith(name + " at"));
        }
        Assert.Same(coinManager, CoinManager.instance);
        Assert.NotSame(oldScoreManager, ScoreManager.Instance);
        Assert.Same(Find<ScoreManager>(), ScoreManager.Instance);
        Assert.Same(Find<SoundManager>(), SoundManager.Instance);
        Assert.Equal("0", ScoreManager.Instance.scoreText.text);
        Assert.Equal("1", ScoreManager.Instance.coinText.text);
        // The run scored 1, so best becomes 1 and the saved coin shows as 1 in the fresh game.
        Assert.Equal(1, PlayerPrefs.GetInt("BEST_SCORE"));
        Assert.Contains("sound: pong", Run("tap", "hit"));
        Assert.Equal("1", ScoreManager.Instance.scoreText.text);
    }

    [Fact]
    public void ShopPricesEachSkinInNameOrderAndMarksTheCurrentOne()
    {
        PlayerPrefs.SetInt("Player3A", 1);
        PlayerPrefs.SetString(SkinManager.CURRENT_SKIN, "Player3A");
        Host.Launch();
        Run("die", "wait 2.5", "shop");
        ShopManager shop = Find<ShopManager>();
        Transform panel = shop.ContentPanel.transform;
        string[] skins = { "Player2A", "Player3A", "Player4A", "Player5A", "Player6A", "Player7A", "Player8A", "Player9A", "Player9E" };
        Assert.Equal(skins.Length, panel.childCount);
        for (int i = 0; i < skins.Length; i++)
        {
            // Prices rise by 50 from 100: the first skin costs 100 and the ninth 100 + 50 * 8 =
            // 500. Only the second entry, the owned current skin, hides its price.
            Assert.Equal("" + (100 + 50 * i), panel.GetChild(i).GetChild(0).GetComponent<Text>().text);
            Assert.Equal(skins[i], panel.GetChild(i).GetChild(1).GetComponent<Image>().sprite.name);
            Assert.Equal(i != 1, panel.GetChild(i).GetChild(0).gameObject.activeSelf);
        }
        Assert.Same(panel.GetChild(1), shop.ChosenImage.transform.parent);
    }

    [Fact]
    public void BuyingASkinPaysOwnsAndChoosesItOnlyWithEnoughCoins()
    {
        PlayerPrefs.SetInt("COIN1", 300);
        Host.Launch();
        Run("die", "wait 2.5", "shop");
        ShopManager shop = Find<ShopManager>();
        Transform bought = shop.ContentPanel.transform.GetChild(1);
        // Skin commands count from one, so skin 2 is child 1, priced 150, leaving 300 - 150 = 150
        // coins.
        Assert.Contains("sound: Cash", Run("skin 2"));
        Assert.Equal(150, PlayerPrefs.GetInt("COIN1"));
        Assert.Equal("150", shop.coinText.text);
        Assert.True(PlayerPrefs.HasKey("Player3A"));
        Assert.Equal("Player3A", SkinManager.Instance.getCurrentSkin());
        Assert.Same(bought, shop.ChosenImage.transform.parent);
        Assert.False(bought.GetChild(0).gameObject.activeSelf);

        // Skin 9 costs 500, more than the 150 left, so nothing is paid, owned or chosen.
        Assert.DoesNotContain("Cash", Run("skin 9"));
        Assert.Equal(150, PlayerPrefs.GetInt("COIN1"));
        Assert.False(PlayerPrefs.HasKey("Player9E"));
        Assert.Equal("Player3A", SkinManager.Instance.getCurrentSkin());
        Assert.Same(bought, shop.ChosenImage.transform.parent);
    }

    [Fact]
    public void ChosenSkinIsWornBackInTheGameAndTheDefaultReturns()
    {
        PlayerPrefs.SetInt("COIN1", 100);
        PlayerPrefs.SetInt("Player4A", 1);
        Host.Launch();
        // Skin 3 is Player4A, which is already owned, so choosing it costs nothing.
        Run("die", "wait 2.5", "shop", "skin 3");
        Assert.Equal(100, PlayerPrefs.GetInt("COIN1"));
        Assert.Equal("Player4A", SkinManager.Instance.getCurrentSkin());
        Run("back", "wait 0.5", "tap");
        Player player = Find<Player>();
        Assert.False(player.Player1.activeSelf);
        // The chosen skin replaces Player1 in the game and plays its own jump state.
        Assert.Equal("Player4Jump", player.Player4.GetComponent<Animator>().state);

        // The default command brings back Player1A, with the chosen marker on its own button.
        Run("die", "wait 2.5", "shop", "default");
        ShopManager shop = Find<ShopManager>();
        Assert.Equal("Player1A", SkinManager.Instance.getCurrentSkin());
        Assert.Same(shop.ButtonPlayer1.transform, shop.ChosenImage.transform.parent);
        Run("back", "wait 0.5");
        Assert.True(Find<Player>().Player1.activeSelf);
        Assert.False(Find<Player>().Player4.activeSelf);
    }

    [Fact]
    public void SoundAndMusicChoicesMuteUnmuteAndHoldAfterAReload()
    {
        GameManager game = Find<GameManager>();
        Run("die", "wait 2.5", "settings");
        Assert.True(game.SettingCanvas.activeSelf);
        // Both toggles start unmuted, so one press each mutes sound, which is on the SkinManager
        // audio, and music.
        Run("sound", "music", "back");
        Assert.False(game.SettingCanvas.activeSelf);
        Assert.True(SkinManager.Instance.audio.mute);
        Assert.True(BGMusicManager.Instance.audio.mute);

        // The mute choices hold across a scene reload: a full run prints no sound line. A second
        // press of each toggle unmutes both.
        Assert.DoesNotContain("sound:", Run("restart", "wait 0.5", "tap", "die", "wait 2.5"));
        Assert.True(BGMusicManager.Instance.audio.mute);
        Run("settings", "sound", "music", "back");
        Assert.False(SkinManager.Instance.audio.mute);
        Assert.False(BGMusicManager.Instance.audio.mute);
        Assert.Contains("sound: jump", Run("restart", "wait 0.5", "tap"));
        Assert.False(BGMusicManager.Instance.audio.mute);
    }

    [Fact]
    public void LeaderboardSignsInShowsAgainAndGetsTheBestOnlyOnceSignedIn()
    {
        // Dying before sign-in reports no score.
        Assert.DoesNotContain("score reported", Run("tap", "hit", "die", "wait 2.5"));
        string first = Run("leaderboard");
        Assert.Contains("signed in", first);
        Assert.Contains("leaderboard:", first);
        Assert.Contains("leaderboard:", Run("leaderboard"));
        // After the first leaderboard press signs in, a later death reports the best score, 1 from
        // the first run, even though this run scored 0.
        Assert.Contains("score reported: 1", Run("restart", "wait 0.5", "die"));
        Assert.Contains("leaderboard: YOUR_LEADERBOARD_ID 1", Run("wait 2.5", "leaderboard"));
    }

    [Fact]
    public void RewardedVideoAdds25CoinsAndPlaysTheCoinAnimation()
    {
        PlayerPrefs.SetInt("COIN1", 40);
        Host.Launch();
        Run("die", "wait 2.5", "reward");
        // The reward adds 25 to the stored 40, giving 65.
        Assert.Equal(65, PlayerPrefs.GetInt("COIN1"));
        Assert.Equal("65", ScoreManager.Instance.coinText.text);
        Assert.Equal("Add25CoinAnim", AdManager.Instance.Add25CoinImage.GetComponent<Animator>().state);
    }

    [Fact]
    public void RateOpensTheStorePage()
    {
        // The rate button hands a store page link to the host to open.
        Assert.Contains("open https://play.google.com/store/apps/details?id=", Run("die", "wait 2.5", "rate"));
    }

    [Fact]
    public void ExitQuitsTheApplication()
    {
        Assert.Contains("application quit", Run("die", "wait 2.5", "exit"));
        // Besides the printed line, the host records the quit in a flag.
        Assert.True(Application.hasQuit);
    }

    [Fact]
    public void TyingTheBestScoreShowsNoNewBestBanner()
    {
        PlayerPrefs.SetInt("BEST_SCORE", 1);
        Host.Launch();
        // A run score of 1 only ties the seeded best, so no banner shows and the best stays 1.
        Run("tap", "hit", "die");
        Assert.False(Find<GameManager>().newBanner.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("BEST_SCORE"));
    }

    [Fact]
    public void PostHitsAndCoinsAfterDeathScoreNothingOnEitherSide()
    {
        HashSet<int> sides = new HashSet<int>();
        for (int i = 0; i < 40; i++)
        {
            Host.Launch();
            Ball ball = Find<Ball>();
            GameObject post = Host.NewestPost();
            // Once dead, hits and coins change nothing: no score, no coin, no new post, and the
            // coin stays on the post. The test fails unless posts on both sides were seen.
            Run("tap", "die", "hit", "coin");
            Assert.Equal(0, ball.score);
            Assert.Equal(0, ball.coinScore);
            Assert.Same(post, Host.NewestPost());
            Assert.Equal(1, post.transform.childCount);
            sides.Add(Side(post));
        }
        Assert.Equal(2, sides.Count);
    }

    [Fact]
    public void EveryLaunchSendsTheBallTowardTheFirstPost()
    {
        HashSet<int> sides = new HashSet<int>();
        for (int i = 0; i < 40; i++)
        {
            Host.Launch();
            int side = Side(Host.NewestPost());
            Run("tap");
            Ball ball = Find<Ball>();
            // After the first tap the ball sits on the first post's side and moves toward it.
            Assert.Equal(side, Side(ball.gameObject));
            Assert.Equal(side, Math.Sign(ball.GetComponent<Rigidbody2D>().velocity.x));
            sides.Add(side);
        }
        Assert.Equal(2, sides.Count);
    }

    [Fact]
    public void KnockbackGoesAwayFromTheLastPostHit()
    {
        HashSet<int> directions = new HashSet<int>();
        for (int i = 0; i < 40; i++)
        {
            Host.Launch();
            Run("tap");
            int side = 0;
            // Runs alternate one and two hits, so the last post hit changes side. side keeps the
            // post that was newest just before the final hit.
            for (int hits = 0; hits <= i % 2; hits++)
            {
                side = Side(Host.NewestPost());
                Run("hit");
            }
            Run("die", "wait 0.5");
            Player player = Find<Player>();
            int direction = Math.Sign(player.GetComponent<Rigidbody2D>().velocity.x);
            Assert.Equal(-side, direction);
            // The player flies away from that post, tilted 160 degrees in the same sign as its
            // motion.
            Assert.Equal(direction * 160, player.transform.eulerAngles.z, 3);
            directions.Add(direction);
        }
        Assert.Equal(2, directions.Count);
    }
}
