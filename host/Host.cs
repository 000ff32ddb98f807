// The host: does the engine's part and no more. It builds in code the objects that Unity would load
// from the GamePlay and Shop scene files, runs the player loop and turns typed commands into taps,
// button presses and collisions.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Console = System.Console;
using Math = System.Math;
using Object = UnityEngine.Object;

public static class Host {
    // Each command's buttons, first the one of a pair that shows; the scene builders fill it.
    static Dictionary<string, GameObject[]> buttons = new Dictionary<string, GameObject[]>();

    static void Main()
    {
        Launch();
        string line;
        while (!Application.hasQuit && (line = Console.ReadLine()) != null)
        {
            Command(line);
        }
    }

    public static void Launch()
    {
        Engine.Reset();
        Engine.scenes["GamePlay"] = GamePlay;
        Engine.scenes["Shop"] = Shop;
        SceneManager.LoadScene("GamePlay");
        Engine.Frame();
    }

    /// <summary>
    /// Runs one typed command, then one frame.
    /// </summary>
    public static void Command(string line)
    {
        string[] words = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        Player player = Object.FindObjectOfType<Player>();
        Ball ball = Object.FindObjectOfType<Ball>();
        ShopManager shop = Object.FindObjectOfType<ShopManager>();
        try
        {
            switch (words[0])
            {
                case "wait":
                    for (int frames = (int)(float.Parse(words[1], CultureInfo.InvariantCulture) * 60); frames > 0; frames--)
                    {
                        Engine.Frame();
                    }
                    break;
                case "show":
                    Show();
                    break;
                case "skin" when shop != null:
                    shop.ContentPanel.transform.GetChild(int.Parse(words[1]) - 1).GetComponent<Button>().onClick.Invoke();
                    break;
                case "tap" when player != null:
                    player.Jump();
                    Engine.Frame();
                    player.gameObject.SendMessage("OnCollisionExit2D", Touch(player.gameManager.Ground));
                    break;
                case "land" when player != null:
                    player.gameObject.SendMessage("OnCollisionEnter2D", Touch(player.gameManager.Ground));
                    break;
                case "hit" when ball != null:
                    ball.gameObject.SendMessage("OnCollisionEnter2D", Touch(NewestPost()));
                    break;
                case "coin" when ball != null:
                    Transform post = NewestPost().transform;
                    if (post.childCount == 0)
                    {
                        Console.WriteLine("the newest post has no coin left");
                        break;
                    }
                    ball.gameObject.SendMessage("OnTriggerEnter2D", post.GetChild(0).GetComponent<Collider2D>());
                    break;
                case "die" when player != null:
                    player.gameObject.SendMessage("OnCollisionEnter2D", Touch(ball.gameObject));
                    break;
                default:
                    Press(words[0]);
                    break;
            }
        }
        catch (System.Exception e)
        {
            Console.WriteLine(e.Message);
        }
        Engine.Frame();
    }

    /// <summary>
    /// The post placed last: a clone of the LeftPile or RightPile template.
    /// </summary>
    public static GameObject NewestPost()
    {
        return Engine.objects.Last(o => !o.destroyed && o.name.EndsWith("Pile(Clone)"));
    }

    static Collision2D Touch(GameObject other)
    {
        return new Collision2D { gameObject = other };
    }

    static void Press(string command)
    {
        if (!buttons.ContainsKey(command))
        {
            Console.WriteLine("no " + command + " here");
            return;
        }
        GameObject shown = buttons[command].FirstOrDefault(OnScreen);
        if (shown == null)
        {
            Console.WriteLine(command + " is not on screen");
            return;
        }
        shown.GetComponent<Button>().onClick.Invoke();
    }

    /// <summary>
    /// Shown while it and its parents are active and inside the camera's view, y from -5 to 5.
    /// </summary>
    static bool OnScreen(GameObject button)
    {
        for (Transform t = button.transform; t != null; t = t.parent)
        {
            if (Math.Abs(t.position.y) >= 5)
            {
                return false;
            }
        }
        return button.activeInHierarchy;
    }

    /// <summary>
    /// Each live object with its position and turn, and its components' values.
    /// </summary>
    static void Show()
    {
        foreach (GameObject gameObject in Engine.objects.Where(o => !o.destroyed))
        {
            Transform t = gameObject.transform;
            Console.WriteLine(gameObject.name + " at " + t.position + " turned " + t.eulerAngles.z + (gameObject.activeInHierarchy ? "" : " (inactive)"));
            foreach (Component component in gameObject.GetComponents<Component>().Skip(1))
            {
                IEnumerable<FieldInfo> state = component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)
                    .Where(f => f.DeclaringType != typeof(Object) && (f.FieldType.IsValueType || f.FieldType == typeof(string) || f.FieldType == typeof(Sprite) || f.FieldType == typeof(AudioClip)));
                Console.WriteLine("  " + component.GetType().Name + " " + string.Join(" ", state.Select(f => f.Name + "=" + f.GetValue(component))));
            }
        }
        foreach (KeyValuePair<string, object> pref in PlayerPrefs.values)
        {
            Console.WriteLine("PlayerPrefs " + pref.Key + "=" + pref.Value);
        }
    }

    static GameObject Make(string name, GameObject parent = null, float y = 0)
    {
        GameObject gameObject = new GameObject(name);
        gameObject.transform.position = new Vector3(0, y, 0);
        if (parent != null)
        {
            gameObject.transform.SetParent(parent.transform);
        }
        return gameObject;
    }

    static T Make<T>(string name, GameObject parent = null) where T : Component, new()
    {
        return Make(name, parent).AddComponent<T>();
    }

    static Text Label(string name, GameObject parent, string text = "")
    {
        Text label = Make<Text>(name, parent);
        label.text = text;
        return label;
    }

    static GameObject Button(string name, GameObject parent, UnityAction onClick)
    {
        Button button = Make<Button>(name, parent);
        button.onClick.AddListener(onClick);
        return button.gameObject;
    }

    static Sprite Art(string name)
    {
        return new Sprite { name = name };
    }

    static FadeScence Fade()
    {
        GameObject fade = Make("Fade");
        fade.AddComponent<Animator>();
        return fade.AddComponent<FadeScence>();
    }

    /// <summary>
    /// A post template, standing for a prefab asset: only its clones are in play.
    /// </summary>
    static GameObject Pile(string tag)
    {
        GameObject pile = Make(tag, null, -10);
        pile.tag = tag;
        pile.AddComponent<SpriteRenderer>();
        pile.AddComponent<Collider2D>();
        GameObject coin = Make("Coin", pile, -10);
        coin.tag = "Coin";
        coin.AddComponent<Collider2D>();
        return pile;
    }

    static void GamePlay()
    {
        buttons.Clear();
        GameObject camera = Make("Main Camera");
        Make<GoogleAnalyticsV4>("GoogleAnalyticsV4");
        Make<CoinManager>("CoinManager");
        SkinManager skinManager = Make<SkinManager>("SkinManager");
        skinManager.audio = skinManager.gameObject.AddComponent<AudioSource>();
        BGMusicManager musicManager = Make<BGMusicManager>("BGMusicManager");
        musicManager.audio = musicManager.gameObject.AddComponent<AudioSource>();
        Make<GPGManager>("GPGManager");

        GameObject backGround = Make<SpriteRenderer>("BackGround").gameObject;
        GameObject ground = Make<SpriteRenderer>("Ground").gameObject;
        GameObject leftPile = Pile("LeftPile");
        GameObject rightPile = Pile("RightPile");
        Sprite greenPile = Art("greenPile");
        Sprite yellowPile = Art("yellowPile");

        GameObject currScore = Make("CurrScore");
        Text scoreText = Label("Score", currScore, "0");
        currScore.SetActive(false);
        Text coinText = Label("Coins", null);
        GameObject scorePanel = Make("ScorePanel", null, 6);
        Text scoreTxt = Label("scoreTxt", scorePanel);
        Text bestScoreTxt = Label("BestScoreTxt", scorePanel);
        GameObject newBanner = Make("newBanner", scorePanel);
        newBanner.SetActive(false);
        GameObject allButtons = Make("AllButtons", null, -6);
        GameObject title = Make("Title", null, 2);
        GameObject tapImage = Make("TapImage", null, -2);
        GameObject settingCanvas = Make("SettingCanvas");
        settingCanvas.SetActive(false);
        GameObject add25CoinImage = Make<Animator>("Add25CoinImage").gameObject;

        ScoreManager scoreManager = Make<ScoreManager>("ScoreManager");
        scoreManager.scoreText = scoreText;
        scoreManager.coinText = coinText;

        GameManager gameManager = Make<GameManager>("GameManager");
        gameManager.scoreTxt = scoreTxt;
        gameManager.BestScoreTxt = bestScoreTxt;
        gameManager.SettingCanvas = settingCanvas;
        gameManager.scoreManager = scoreManager;
        gameManager.LeftPile = leftPile;
        gameManager.RightPile = rightPile;
        gameManager.greenPile = greenPile;
        gameManager.yellowPile = yellowPile;
        gameManager.BlueSky = Art("BlueSky");
        gameManager.RedSky = Art("RedSky");
        gameManager.greenGround = Art("greenGround");
        gameManager.yellowGround = Art("yellowGround");
        gameManager.AllButtons = allButtons;
        gameManager.ScorePanel = scorePanel;
        gameManager.CurrScore = currScore;
        gameManager.PongHeroTitle = title;
        gameManager.TapImage = tapImage;
        gameManager.newBanner = newBanner;
        gameManager.BackGround = backGround;
        gameManager.Ground = ground;

        SoundManager soundManager = Make<SoundManager>("SoundManager");
        soundManager.gameObject.AddComponent<AudioSource>();
        soundManager.whoosh = new AudioClip { name = "whoosh" };
        soundManager.jump = new AudioClip { name = "jump" };
        soundManager.pong = new AudioClip { name = "pong" };
        soundManager.gameOver = new AudioClip { name = "gameOver" };

        Make<AdManager>("AdManager").Add25CoinImage = add25CoinImage;
        gameManager.fadeScence = Fade();

        GameObject ballObject = Make("Ball");
        ballObject.tag = "Ball";
        ballObject.AddComponent<Rigidbody2D>();
        Ball ball = ballObject.AddComponent<Ball>();
        gameManager.ball = ballObject;

        GameObject playerObject = Make("Player");
        playerObject.AddComponent<Rigidbody2D>();
        Player player = playerObject.AddComponent<Player>();
        for (int i = 1; i <= 10; i++)
        {
            GameObject body = Make<Animator>("Player" + i, playerObject).gameObject;
            body.SetActive(i == 1);
            typeof(Player).GetField("Player" + i).SetValue(player, body);
        }
        player.mainCamera = camera;
        player.ball = ballObject;
        player.gameManager = gameManager;
        player.ballScript = ball;
        player.jumpForce = 8;
        player.ballForce = 3;

        ball.scoreManager = scoreManager;
        ball.LeftPile = leftPile;
        ball.RightPile = rightPile;
        ball.greenPile = greenPile;
        ball.yellowPile = yellowPile;
        ball.gameManager = gameManager;
        ball.player = player;

        // The buttons, each calling what the scene file wires it to.
        buttons["restart"] = new[] { Button("Restart", allButtons, gameManager.Restart) };
        buttons["shop"] = new[] { Button("Shop", allButtons, gameManager.Shop) };
        buttons["settings"] = new[] { Button("Setting", allButtons, gameManager.Setting) };
        buttons["leaderboard"] = new[] { Button("LeaderBoard", allButtons, gameManager.showLeaderBoard) };
        buttons["reward"] = new[] { Button("Reward", allButtons, gameManager.PlayRewardAds) };
        buttons["rate"] = new[] { Button("Rate", allButtons, gameManager.Rate) };
        buttons["exit"] = new[] { Button("Exit", allButtons, gameManager.Exit) };
        buttons["sound"] = new[] {
            soundManager.soundBtn = Button("soundBtn", settingCanvas, soundManager.Sound),
            soundManager.soundOffBtn = Button("soundOffBtn", settingCanvas, soundManager.SoundOff) };
        buttons["music"] = new[] {
            soundManager.MusicBtn = Button("MusicBtn", settingCanvas, soundManager.Music),
            soundManager.MusicOffBtn = Button("MusicOffBtn", settingCanvas, soundManager.MusicOff) };
        buttons["back"] = new[] { Button("Back", settingCanvas, gameManager.Back) };
    }

    static void Shop()
    {
        buttons.Clear();
        ShopManager shop = Make<ShopManager>("ShopManager");
        shop.coinText = Label("Coins", null);
        shop.fadeScence = Fade();
        shop.Cash = new AudioClip { name = "Cash" };
        shop.SkinButtonPrefab = Make<Button>("SkinButton").gameObject;
        shop.SkinButtonPrefab.AddComponent<Image>();
        Label("Price", shop.SkinButtonPrefab);
        Make<Image>("Skin", shop.SkinButtonPrefab);
        shop.ContentPanel = Make("ContentPanel");
        shop.ButtonPlayer1 = Button("ButtonPlayer1", null, shop.ChoseDefaultPlayer);
        shop.ChosenImage = Make("ChosenImage", shop.ButtonPlayer1);
        shop.NullImage = Art("NullImage");
        buttons["default"] = new[] { shop.ButtonPlayer1 };
        buttons["back"] = new[] { Button("Back", null, shop.Back) };
    }
}
