// Stands in for the Unity editor's scene: builds the scene's objects, wires AssetLoader's public fields as
// the scene would, and turns one typed line into one frame's input, then tells what the screen shows.
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Tilemaps;
using UnityEngine.UI;

public class Scene
{
    /// <summary>
    /// At the default 10 frames per second of Player and Coin, each 0.1 s frame reaches 1/10
    /// exactly, so each typed line steps their animations by one sprite.
    /// </summary>
    private const float FrameTime = 0.1f;

    public readonly AssetLoader loader;
    private readonly Button startGameButton;
    private readonly Button quitButton;
    /// <summary>
    /// False until the first Play returns, so that call's output starts with the load report.
    /// </summary>
    private bool loaded = false;

    public Scene()
    {
        // Empties Host's static object lists, so a Scene built after another neither runs nor
        // counts the earlier objects.
        Host.ClearScene();
        // AddComponent runs Awake at once, so any Awake of the loader sees none of the fields set
        // below; Start and Update come later, from Host.RunFrame.
        loader = new GameObject("AssetLoader").AddComponent<AssetLoader>();

        loader.gameBackground = Add<SpriteRenderer>("Background", null);
        loader.map = Add<Tilemap>("Tilemap", null);
        loader.coinHolder = new GameObject("Coins").transform;
        // Coins sit under the map, so they go inactive with it, since activeInHierarchy checks
        // each parent; Touch counts coins as this holder's children.
        loader.coinHolder.parent = loader.map.transform;
        loader.player = AddPlayer();
        loader.coinPrefab = AddCoinPrefab();

        loader.mainMenuCanvas = Add<Canvas>("Main Menu", null);
        Transform menu = loader.mainMenuCanvas.transform;
        loader.gameLogo = Add<Image>("Game Logo", menu);
        loader.startGameButtonImage = Add<Image>("Start Game Button", menu);
        startGameButton = loader.startGameButtonImage.gameObject.AddComponent<Button>();
        startGameButton.onClick.AddListener(loader.StartGame);
        loader.startGameButtonText = Add<TextMeshProUGUI>("Text", loader.startGameButtonImage.transform);

        loader.guiCanvas = Add<Canvas>("GUI", null);
        Transform gui = loader.guiCanvas.transform;
        loader.coinGUIIcon = Add<Image>("Coin Icon", gui);
        loader.coinGUILabelBackground = Add<Image>("Coin Label Background", gui);
        loader.coinLabelText = Add<TextMeshProUGUI>("Coin Label", loader.coinGUILabelBackground.transform);
        // CoinLabel's Awake takes the TextMeshProUGUI on its own object, so the text is added
        // before it.
        loader.coinLabel = loader.coinLabelText.gameObject.AddComponent<CoinLabel>();

        loader.pauseCanvas = Add<Canvas>("Pause Menu", null);
        Transform pause = loader.pauseCanvas.transform;
        loader.pauseCanvasBackground = Add<Image>("Background", pause);
        loader.pauseMenuBackground = Add<Image>("Popup", pause);
        loader.headerImageBackground = Add<Image>("Header", loader.pauseMenuBackground.transform);
        loader.headerText = Add<TextMeshProUGUI>("Text", loader.headerImageBackground.transform);
        loader.quitButtonImage = Add<Image>("Quit Button", loader.pauseMenuBackground.transform);
        quitButton = loader.quitButtonImage.gameObject.AddComponent<Button>();
        quitButton.onClick.AddListener(loader.QuitGame);
        loader.quitButtonText = Add<TextMeshProUGUI>("Text", loader.quitButtonImage.transform);
        loader.audioSliderBackground = Add<Image>("Audio Slider", loader.pauseMenuBackground.transform);
        Transform slider = loader.audioSliderBackground.transform;
        loader.audioSliderForeground = Add<Image>("Fill", slider);
        loader.audioSliderHandle = Add<Image>("Handle", slider);
        loader.audioSliderText = Add<TextMeshProUGUI>("Text", slider);
    }

    private static T Add<T>(string name, Transform parent) where T : Component
    {
        GameObject gameObject = new GameObject(name);
        gameObject.transform.parent = parent;
        return gameObject.AddComponent<T>();
    }

    /// <summary>
    /// Player's Awake fetches Rigidbody2D and SpriteRenderer, and Awake runs inside AddComponent,
    /// so both come first; Touch hands the Collider2D to coins.
    /// </summary>
    private static Player AddPlayer()
    {
        GameObject gameObject = new GameObject("Player");
        gameObject.AddComponent<SpriteRenderer>();
        gameObject.AddComponent<Rigidbody2D>();
        gameObject.AddComponent<Collider2D>();
        return gameObject.AddComponent<Player>();
    }

    // A prefab is an asset, not a part of the scene: inactive here, so that it gets no frames.
    private static Coin AddCoinPrefab()
    {
        GameObject gameObject = new GameObject("Coin");
        // Added before Coin, whose Awake fetches it; Object.Instantiate does not copy the inactive
        // flag, so copies it makes start active.
        gameObject.AddComponent<SpriteRenderer>();
        gameObject.AddComponent<Collider2D>();
        gameObject.SetActive(false);
        return gameObject.AddComponent<Coin>();
    }

    // One frame: clicks and touches as the player makes them on what is shown, the keys pressed, then the frame.
    public string Play(string line)
    {
        List<KeyCode> keys = new List<KeyCode>();
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < words.Length; i++)
        {
            string word = words[i].ToLowerInvariant();
            // The words start and quit click only while their canvas is enabled; otherwise the
            // word matches no KeyCode and is dropped.
            if (word == "start" && loader.mainMenuCanvas.enabled)
                startGameButton.onClick.Invoke();
            else if (word == "quit" && loader.pauseCanvas.enabled)
                quitButton.onClick.Invoke();
            else if (word == "coin" && i + 1 < words.Length && int.TryParse(words[++i], out int n))
                Touch(n);
            else if (Enum.TryParse(word, true, out KeyCode key) || Enum.TryParse(word + "Arrow", true, out key))
                keys.Add(key);
        }
        Host.RunFrame(FrameTime, keys.ToArray());
        string shown = Shown();
        // Any line holding R repeats the load report.
        if (!loaded || keys.Contains(KeyCode.R))
            shown = Loaded() + "\n" + shown;
        loaded = true;
        return shown;
    }

    // The host's stand-in for the physics' trigger contact between the player and coin n (from 1).
    private void Touch(int n)
    {
        // An out-of-range n or an inactive player does nothing; with 3 coins, coin 1 is child 0
        // and coin 4 is ignored. A coin whose Destroy has run leaves the holder at the end of that
        // frame, so later coins then renumber down.
        if (loader.player.gameObject.activeInHierarchy && n >= 1 && n <= loader.coinHolder.childCount)
            loader.coinHolder.GetChild(n - 1).gameObject.SendMessage("OnTriggerEnter2D", loader.player.GetComponent<Collider2D>());
    }

    private string Shown()
    {
        string on = string.Join(" ", new[]
        {
            loader.mainMenuCanvas.enabled ? "menu" : "",
            loader.guiCanvas.enabled ? "gui" : "",
            loader.pauseCanvas.enabled ? "pause" : "",
            loader.map.gameObject.activeInHierarchy ? "world" : "",
            loader.player.gameObject.activeInHierarchy ? "player" : ""
        }.Where(s => s != ""));
        Player player = loader.player;
        SpriteRenderer renderer = player.GetComponent<SpriteRenderer>();
        // The animation is named by the list holding the current sprite; with no match the default
        // pair prints none and an empty index.
        KeyValuePair<string, List<Sprite>> frames = new Dictionary<string, List<Sprite>>
        {
            { "idle", player.idleFrames }, { "move", player.moveFrames }, { "jump", player.jumpFrames }
        }.FirstOrDefault(f => f.Value.Contains(renderer.sprite));
        Vector3 position = player.transform.position;
        // The 0.## format keeps up to two decimals: 1.234 prints as 1.23, 2 as 2.
        return $"on: {on} | coins: {loader.coinLabelText.text} | coins left: {loader.coinHolder.childCount} | "
            + $"player: {frames.Key ?? "none"} {frames.Value?.IndexOf(renderer.sprite)} "
            + $"facing {(renderer.flipX ? "left" : "right")} at ({position.x:0.##}, {position.y:0.##})";
    }

    private string Loaded()
    {
        int tiles = 0;
        // Counts only the 201 by 201 cells from -100 to 100 on each axis; tiles outside are not
        // seen.
        for (int x = -100; x <= 100; x++)
        {
            for (int y = -100; y <= 100; y++)
            {
                if (loader.map.GetTile(new Vector3Int(x, y, 0)) != null)
                    tiles++;
            }
        }
        Player player = loader.player;
        Coin coin = loader.coinHolder.GetChild(loader.coinHolder.childCount - 1).GetComponent<Coin>();
        return $"loaded: {tiles} tiles | frames: idle {player.idleFrames.Count}, move {player.moveFrames.Count}, jump {player.jumpFrames.Count}, "
            + $"coin {coin.frames.Count}, collect {coin.collectFrames.Count} | colours: start {Hex(loader.startGameButtonText)}, coins {Hex(loader.coinLabelText)}, "
            + $"quit {Hex(loader.quitButtonText)}, audio {Hex(loader.audioSliderText)}, header {Hex(loader.headerText)}";
    }

    private static string Hex(TextMeshProUGUI text)
    {
        Color c = text.color;
        // Each channel times 255, rounded half to even, as two hex digits in RGBA order: (1, 0.5,
        // 0, 1) gives #FF8000FF.
        return $"#{(int)Math.Round(c.r * 255):X2}{(int)Math.Round(c.g * 255):X2}{(int)Math.Round(c.b * 255):X2}{(int)Math.Round(c.a * 255):X2}";
    }
}
