/*
 * Loads the game's images, sprite sheets and fonts from the StreamingAssets folder at run time,
 * wires them into the scene, and switches between main menu, playing and paused states. Start
 * shows only the main menu, then ReloadAssets reads Settings.txt for text colours before building
 * tiles, player frames, UI sprites, fonts and a fresh set of coins. Each image loader decodes a
 * file into a point-filtered texture and cuts sprites from it at 128 pixels per world unit. Update
 * reruns the whole load when R is pressed and toggles pause on Escape once a game has started,
 * while collected coins update the coin label.
 */
using UnityEngine;
using UnityEngine.Tilemaps;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Every loader writes into one of the Inspector references below. An unassigned reference throws
/// when its loader reaches it, and the loaders that come after it in ReloadAssets then do not run.
/// </summary>
public class AssetLoader : MonoBehaviour
{
    [Header("Game World")]
    public Tilemap map;

    [Header("Animated")]
    public Player player;

    [Header("GUI")]
    public Canvas mainMenuCanvas;
    public Image gameLogo;
    public Image startGameButtonImage;
    public TextMeshProUGUI startGameButtonText;
    public Canvas guiCanvas;
    public Image coinGUIIcon;
    public Image coinGUILabelBackground;
    public TextMeshProUGUI coinLabelText;
    public Canvas pauseCanvas;
    public Image pauseCanvasBackground;
    public Image pauseMenuBackground;
    public Image quitButtonImage;
    public TextMeshProUGUI quitButtonText;
    public Image audioSliderBackground;
    public Image audioSliderForeground;
    public Image audioSliderHandle;
    public TextMeshProUGUI audioSliderText;
    public Image headerImageBackground;
    public TextMeshProUGUI headerText;
    /// <summary>
    /// World-space renderer that LoadGameBackground gives its backdrop sprite.
    /// </summary>
    public SpriteRenderer gameBackground;
    
    /// <summary>
    /// Template that LoadCoinAnimation clones once for each entry in its position array. Each clone
    /// gets its own frame lists and a collect listener.
    /// </summary>
    public Coin coinPrefab;
    /// <summary>
    /// Parent of the spawned coins. LoadCoinAnimation destroys its existing children before
    /// spawning, so a reload replaces the coins rather than adding more.
    /// </summary>
    public Transform coinHolder;
    /// <summary>
    /// Coin counter. It is reset after coins are respawned and in StartGame, and OnCollectCoin
    /// increments it.
    /// </summary>
    public CoinLabel coinLabel;

    /// <summary>
    /// Raw colour strings that ReadTextFile takes from Settings.txt and the matching font loader
    /// parses. They stay null until a matching key is read. They keep their last value if a later
    /// reload's file no longer has the key, because ReadTextFile never clears them.
    /// </summary>
    private string startGameButtonFontColour;
    private string coinLabelFontColour;
    private string quitButtonFontColour;
    private string audioSliderFontColour;
    private string headerFontColour;

    /// <summary>
    /// Scratch path shared by the loaders. Each loader overwrites it before reading, so it only
    /// holds the path of the most recent file.
    /// </summary>
    private string url;
    /// <summary>
    /// StartGame sets this and QuitGame clears it. Update ignores Escape while it is false, so the
    /// pause menu cannot open from the main menu.
    /// </summary>
    private bool gameStarted = false;
    /// <summary>
    /// Decides whether Escape calls PauseGame or ResumeGame. StartGame and QuitGame both clear it,
    /// so a new game never begins paused.
    /// </summary>
    private bool gamePaused = false;

    private void Start()
    {
        // SetupGame runs first so only the menu is visible, then ReloadAssets fills the
        // still-inactive map and player with their sprites.
        SetupGame();
        ReloadAssets();
    }

    /// <summary>
    /// Places one Tile per atlas cell at hand-listed grid cells. The atlas is read as a grid of
    /// 128×128 cells. The largest offsets used are 512 on x and 512 on y, so the image must be at
    /// least 640×640 pixels for every rect to lie inside it.
    /// </summary>
    private void ReloadTiles()
    {
        // The file is read synchronously. ReadAllBytes throws if Tiles.png is absent, and that
        // stops the rest of ReloadAssets.
        url = System.IO.Path.Combine(Application.streamingAssetsPath, "Tiles.png");
        // The 2×2 size is only a placeholder, because LoadImage resizes the texture to the decoded
        // image's width and height.
        Texture2D t = new Texture2D(2, 2);
        // Point filtering samples single pixels without blending them, which keeps edges between
        // neighbouring atlas cells hard.
        t.filterMode = FilterMode.Point;

        var tilesData = System.IO.File.ReadAllBytes(url);

        t.LoadImage(tilesData);
	

        // A centre pivot positions each sprite by its middle.
        Vector2 pivot = new Vector2(0.5f, 0.5f);

        // Rect coordinates start at the texture's bottom-left corner, so Rect(0, 0, 128, 128) is
        // the bottom-left cell. At 128 pixels per unit, a 128-pixel cell is exactly one world unit
        // across.
        Sprite s = Sprite.Create(t, new Rect(0, 0, 128, 128), pivot, 128);
        // Each sprite gets a new Tile instance, and every cell in that group then shares this one
        // instance.
        Tile tile = ScriptableObject.CreateInstance(typeof(Tile)) as Tile;
        tile.sprite = s;
        map.SetTile(new Vector3Int(-5, -2, 0), tile);
        map.SetTile(new Vector3Int(-12, -9, 0), tile);
        map.SetTile(new Vector3Int(-12, 2, 0), tile);
        map.SetTile(new Vector3Int(15, 3, 0), tile);
        map.SetTile(new Vector3Int(15, -5, 0), tile);
        map.SetTile(new Vector3Int(15, -12, 0), tile);
        // Offset x 128, y 0 selects column 1 of the bottom row. Every later block follows the same
        // steps: new sprite, new Tile, then its cells.
        s = Sprite.Create(t, new Rect(128, 0, 128, 128), pivot, 128);
        tile = ScriptableObject.CreateInstance(typeof(Tile)) as Tile;
        tile.sprite = s;
        map.SetTile(new Vector3Int(-4, -2, 0), tile);
        map.SetTile(new Vector3Int(-3, -2, 0), tile);
        map.SetTile(new Vector3Int(2, 6, 0), tile);
        map.SetTile(new Vector3Int(3, 6, 0), tile);
        map.SetTile(new Vector3Int(4, 6, 0), tile);
        map.SetTile(new Vector3Int(5, 6, 0), tile);
        map.SetTile(new Vector3Int(6, 6, 0), tile);
        map.SetTile(new Vector3Int(7, 6, 0), tile);
        map.SetTile(new Vector3Int(8, 6, 0), tile);
        map.SetTile(new Vector3Int(9, 6, 0), tile);
        map.SetTile(new Vector3Int(10, 6, 0), tile);
        map.SetTile(new Vector3Int(11, 6, 0), tile);
        // SetTile replaces whatever a cell already holds. When a cell is listed in two groups, as
        // (12, 0) is here and again further down, the later call decides its sprite.
        map.SetTile(new Vector3Int(12, 0, 0), tile);
        map.SetTile(new Vector3Int(13, 0, 0), tile);
        map.SetTile(new Vector3Int(14, 0, 0), tile);
        map.SetTile(new Vector3Int(15, 0, 0), tile);
        s = Sprite.Create(t, new Rect(256, 0, 128, 128), pivot, 128);
        tile = ScriptableObject.CreateInstance(typeof(Tile)) as Tile;
        tile.sprite = s;
        map.SetTile(new Vector3Int(-15, 6, 0), tile);
        map.SetTile(new Vector3Int(12, 6, 0), tile);
        map.SetTile(new Vector3Int(-15, -1, 0), tile);
        map.SetTile(new Vector3Int(-15, -6, 0), tile);
        map.SetTile(new Vector3Int(12, -9, 0), tile);
        map.SetTile(new Vector3Int(-15, -12, 0), tile);
        // Rect(0, 256, …) is column 0 of row 2, counted from the bottom (256 / 128 = 2).
        s = Sprite.Create(t, new Rect(0, 256, 128, 128), pivot, 128);
        tile = ScriptableObject.CreateInstance(typeof(Tile)) as Tile;
        tile.sprite = s;
        map.SetTile(new Vector3Int(-2, 5, 0), tile);
        // Offset (128, 384) is column 1 of row 3. Rows and columns are both multiples of 128.
        s = Sprite.Create(t, new Rect(128, 384, 128, 128), pivot, 128);
        tile = ScriptableObject.CreateInstance(typeof(Tile)) as Tile;
        tile.sprite = s;
        map.SetTile(new Vector3Int(-9, 3, 0), tile);
        map.SetTile(new Vector3Int(-8, 4, 0), tile);
        map.SetTile(new Vector3Int(-7, 5, 0), tile);
        map.SetTile(new Vector3Int(-10, -5, 0), tile);
        map.SetTile(new Vector3Int(-9, -5, 0), tile);
        map.SetTile(new Vector3Int(-10, -6, 0), tile);
        map.SetTile(new Vector3Int(-9, -6, 0), tile);
        map.SetTile(new Vector3Int(-10, -7, 0), tile);
        map.SetTile(new Vector3Int(-9, -7, 0), tile);
        map.SetTile(new Vector3Int(-8, -7, 0), tile);
        map.SetTile(new Vector3Int(-10, -8, 0), tile);
        map.SetTile(new Vector3Int(-9, -8, 0), tile);
        map.SetTile(new Vector3Int(-8, -8, 0), tile);
        map.SetTile(new Vector3Int(-7, -8, 0), tile);
        s = Sprite.Create(t, new Rect(256, 384, 128, 128), pivot, 128);
        tile = ScriptableObject.CreateInstance(typeof(Tile)) as Tile;
        tile.sprite = s;
        // This group fills the x = -16 column but skips rows -12, -6 and -1, row 6 and the end
        // rows -15 and 12. Later groups fill those cells, so removing one of those groups leaves
        // gaps in this column.
        map.SetTile(new Vector3Int(-16, -14, 0), tile);
        map.SetTile(new Vector3Int(-16, -13, 0), tile);
        map.SetTile(new Vector3Int(-16, -11, 0), tile);
        map.SetTile(new Vector3Int(-16, -10, 0), tile);
        map.SetTile(new Vector3Int(-16, -9, 0), tile);
        map.SetTile(new Vector3Int(-16, -8, 0), tile);
        map.SetTile(new Vector3Int(-16, -7, 0), tile);
        map.SetTile(new Vector3Int(-16, -5, 0), tile);
        map.SetTile(new Vector3Int(-16, -4, 0), tile);
        map.SetTile(new Vector3Int(-16, -3, 0), tile);
        map.SetTile(new Vector3Int(-16, -2, 0), tile);
        map.SetTile(new Vector3Int(-16, 0, 0), tile);
        map.SetTile(new Vector3Int(-16, 1, 0), tile);
        map.SetTile(new Vector3Int(-16, 2, 0), tile);
        map.SetTile(new Vector3Int(-16, 3, 0), tile);
        map.SetTile(new Vector3Int(-16, 4, 0), tile);
        map.SetTile(new Vector3Int(-16, 5, 0), tile);
        map.SetTile(new Vector3Int(-16, 7, 0), tile);
        map.SetTile(new Vector3Int(-16, 8, 0), tile);
        map.SetTile(new Vector3Int(-16, 9, 0), tile);
        map.SetTile(new Vector3Int(-16, 10, 0), tile);
        map.SetTile(new Vector3Int(-16, 11, 0), tile);
        map.SetTile(new Vector3Int(-8, -5, 0), tile);
        s = Sprite.Create(t, new Rect(0, 384, 128, 128), pivot, 128);
        tile = ScriptableObject.CreateInstance(typeof(Tile)) as Tile;
        tile.sprite = s;
        // The x = 16 column likewise skips rows -12, -5, 0 and 3, plus its end rows -15 and 12.
        // Other groups fill those cells.
        map.SetTile(new Vector3Int(16, -14, 0), tile);
        map.SetTile(new Vector3Int(16, -13, 0), tile);
        map.SetTile(new Vector3Int(16, -11, 0), tile);
        map.SetTile(new Vector3Int(16, -10, 0), tile);
        map.SetTile(new Vector3Int(16, -9, 0), tile);
        map.SetTile(new Vector3Int(16, -8, 0), tile);
        map.SetTile(new Vector3Int(16, -7, 0), tile);
        map.SetTile(new Vector3Int(16, -6, 0), tile);
        map.SetTile(new Vector3Int(16, -4, 0), tile);
        map.SetTile(new Vector3Int(16, -3, 0), tile);
        map.SetTile(new Vector3Int(16, -2, 0), tile);
        map.SetTile(new Vector3Int(16, -1, 0), tile);
        map.SetTile(new Vector3Int(16, 1, 0), tile);
        map.SetTile(new Vector3Int(16, 2, 0), tile);
        map.SetTile(new Vector3Int(16, 4, 0), tile);
        map.SetTile(new Vector3Int(16, 5, 0), tile);
        map.SetTile(new Vector3Int(16, 6, 0), tile);
        map.SetTile(new Vector3Int(16, 7, 0), tile);
        map.SetTile(new Vector3Int(16, 8, 0), tile);
        map.SetTile(new Vector3Int(16, 9, 0), tile);
        map.SetTile(new Vector3Int(16, 10, 0), tile);
        map.SetTile(new Vector3Int(16, 11, 0), tile);
        map.SetTile(new Vector3Int(11, -1, 0), tile);
        map.SetTile(new Vector3Int(-11, -5, 0), tile);
        map.SetTile(new Vector3Int(-11, -6, 0), tile);
        map.SetTile(new Vector3Int(-11, -7, 0), tile);
        map.SetTile(new Vector3Int(-11, -8, 0), tile);
        s = Sprite.Create(t, new Rect(128, 256, 128, 128), pivot, 128);
        tile = ScriptableObject.CreateInstance(typeof(Tile)) as Tile;
        tile.sprite = s;
        // Unbroken row along y = 12 from x = -15 to 15. Its two ends, (-16, 12) and (16, 12), get
        // their own sprites further down.
        map.SetTile(new Vector3Int(-15, 12, 0), tile);
        map.SetTile(new Vector3Int(-14, 12, 0), tile);
        map.SetTile(new Vector3Int(-13, 12, 0), tile);
        map.SetTile(new Vector3Int(-12, 12, 0), tile);
        map.SetTile(new Vector3Int(-11, 12, 0), tile);
        map.SetTile(new Vector3Int(-10, 12, 0), tile);
        map.SetTile(new Vector3Int(-9, 12, 0), tile);
        map.SetTile(new Vector3Int(-8, 12, 0), tile);
        map.SetTile(new Vector3Int(-7, 12, 0), tile);
        map.SetTile(new Vector3Int(-6, 12, 0), tile);
        map.SetTile(new Vector3Int(-5, 12, 0), tile);
        map.SetTile(new Vector3Int(-4, 12, 0), tile);
        map.SetTile(new Vector3Int(-3, 12, 0), tile);
        map.SetTile(new Vector3Int(-2, 12, 0), tile);
        map.SetTile(new Vector3Int(-1, 12, 0), tile);
        map.SetTile(new Vector3Int(0, 12, 0), tile);
        map.SetTile(new Vector3Int(1, 12, 0), tile);
        map.SetTile(new Vector3Int(2, 12, 0), tile);
        map.SetTile(new Vector3Int(3, 12, 0), tile);
        map.SetTile(new Vector3Int(4, 12, 0), tile);
        map.SetTile(new Vector3Int(5, 12, 0), tile);
        map.SetTile(new Vector3Int(6, 12, 0), tile);
        map.SetTile(new Vector3Int(7, 12, 0), tile);
        map.SetTile(new Vector3Int(8, 12, 0), tile);
        map.SetTile(new Vector3Int(9, 12, 0), tile);
        map.SetTile(new Vector3Int(10, 12, 0), tile);
        map.SetTile(new Vector3Int(11, 12, 0), tile);
        map.SetTile(new Vector3Int(12, 12, 0), tile);
        map.SetTile(new Vector3Int(13, 12, 0), tile);
        map.SetTile(new Vector3Int(14, 12, 0), tile);
        map.SetTile(new Vector3Int(15, 12, 0), tile);
        map.SetTile(new Vector3Int(-1, 5, 0), tile);
        map.SetTile(new Vector3Int(0, 5, 0), tile);
        map.SetTile(new Vector3Int(-11, 2, 0), tile);
        map.SetTile(new Vector3Int(-10, 2, 0), tile);
        map.SetTile(new Vector3Int(-9, 2, 0), tile);
        map.SetTile(new Vector3Int(-2, -2, 0), tile);
        map.SetTile(new Vector3Int(-1, -2, 0), tile);
        map.SetTile(new Vector3Int(0, -2, 0), tile);
        map.SetTile(new Vector3Int(1, -2, 0), tile);
        map.SetTile(new Vector3Int(2, -2, 0), tile);
        map.SetTile(new Vector3Int(3, -2, 0), tile);
        map.SetTile(new Vector3Int(4, -2, 0), tile);
        map.SetTile(new Vector3Int(5, -2, 0), tile);
        map.SetTile(new Vector3Int(6, -2, 0), tile);
        map.SetTile(new Vector3Int(7, -2, 0), tile);
        map.SetTile(new Vector3Int(-11, -9, 0), tile);
        map.SetTile(new Vector3Int(-10, -9, 0), tile);
        map.SetTile(new Vector3Int(-9, -9, 0), tile);
        map.SetTile(new Vector3Int(-8, -9, 0), tile);
        map.SetTile(new Vector3Int(-7, -9, 0), tile);
        map.SetTile(new Vector3Int(-6, -9, 0), tile);
        map.SetTile(new Vector3Int(-5, -9, 0), tile);
        map.SetTile(new Vector3Int(-4, -9, 0), tile);
        map.SetTile(new Vector3Int(-3, -9, 0), tile);
        map.SetTile(new Vector3Int(-2, -9, 0), tile);
        map.SetTile(new Vector3Int(-1, -9, 0), tile);
        map.SetTile(new Vector3Int(0, -9, 0), tile);
        map.SetTile(new Vector3Int(1, -9, 0), tile);
        map.SetTile(new Vector3Int(2, -9, 0), tile);
        map.SetTile(new Vector3Int(3, -9, 0), tile);
        map.SetTile(new Vector3Int(4, -9, 0), tile);
        map.SetTile(new Vector3Int(5, -9, 0), tile);
        map.SetTile(new Vector3Int(6, -9, 0), tile);
        map.SetTile(new Vector3Int(7, -9, 0), tile);
        map.SetTile(new Vector3Int(8, -9, 0), tile);
        map.SetTile(new Vector3Int(9, -9, 0), tile);
        map.SetTile(new Vector3Int(10, -9, 0), tile);
        map.SetTile(new Vector3Int(11, -9, 0), tile);
        // Offset (128, 512) is column 1 of row 4, the highest row this method uses.
        s = Sprite.Create(t, new Rect(128, 512, 128, 128), pivot, 128);
        tile = ScriptableObject.CreateInstance(typeof(Tile)) as Tile;
        tile.sprite = s;
        map.SetTile(new Vector3Int(-7, 6, 0), tile);
        map.SetTile(new Vector3Int(-6, 6, 0), tile);
        map.SetTile(new Vector3Int(-1, 6, 0), tile);
        map.SetTile(new Vector3Int(0, 6, 0), tile);
        map.SetTile(new Vector3Int(1, 6, 0), tile);
        map.SetTile(new Vector3Int(-1, -1, 0), tile);
        map.SetTile(new Vector3Int(0, -1, 0), tile);
        map.SetTile(new Vector3Int(1, -1, 0), tile);
        map.SetTile(new Vector3Int(2, -1, 0), tile);
        map.SetTile(new Vector3Int(3, -1, 0), tile);
        map.SetTile(new Vector3Int(4, -1, 0), tile);
        map.SetTile(new Vector3Int(5, -1, 0), tile);
        map.SetTile(new Vector3Int(6, -1, 0), tile);
        map.SetTile(new Vector3Int(7, -1, 0), tile);
        map.SetTile(new Vector3Int(12, 0, 0), tile);
        map.SetTile(new Vector3Int(-10, -4, 0), tile);
        map.SetTile(new Vector3Int(-9, -4, 0), tile);
        map.SetTile(new Vector3Int(-5, -8, 0), tile);
        map.SetTile(new Vector3Int(-4, -8, 0), tile);
        map.SetTile(new Vector3Int(-3, -8, 0), tile);
        map.SetTile(new Vector3Int(-2, -8, 0), tile);
        map.SetTile(new Vector3Int(-1, -8, 0), tile);
        map.SetTile(new Vector3Int(0, -8, 0), tile);
        map.SetTile(new Vector3Int(1, -8, 0), tile);
        map.SetTile(new Vector3Int(2, -8, 0), tile);
        map.SetTile(new Vector3Int(3, -8, 0), tile);
        map.SetTile(new Vector3Int(4, -8, 0), tile);
        map.SetTile(new Vector3Int(5, -8, 0), tile);
        map.SetTile(new Vector3Int(6, -8, 0), tile);
        map.SetTile(new Vector3Int(7, -8, 0), tile);
        map.SetTile(new Vector3Int(8, -8, 0), tile);
        map.SetTile(new Vector3Int(9, -8, 0), tile);
        map.SetTile(new Vector3Int(10, -8, 0), tile);
        // Row y = -15 leaves gaps at x = -16, -8, -7, -3, -2, 2, 3, 7, 8 and 16. The Rect(0, 128)
        // and Rect(128, 128) groups below fill those gaps.
        map.SetTile(new Vector3Int(-15, -15, 0), tile);
        map.SetTile(new Vector3Int(-14, -15, 0), tile);
        map.SetTile(new Vector3Int(-13, -15, 0), tile);
        map.SetTile(new Vector3Int(-12, -15, 0), tile);
        map.SetTile(new Vector3Int(-11, -15, 0), tile);
        map.SetTile(new Vector3Int(-10, -15, 0), tile);
        map.SetTile(new Vector3Int(-9, -15, 0), tile);
        map.SetTile(new Vector3Int(-6, -15, 0), tile);
        map.SetTile(new Vector3Int(-5, -15, 0), tile);
        map.SetTile(new Vector3Int(-4, -15, 0), tile);
        map.SetTile(new Vector3Int(-1, -15, 0), tile);
        map.SetTile(new Vector3Int(0, -15, 0), tile);
        map.SetTile(new Vector3Int(1, -15, 0), tile);
        map.SetTile(new Vector3Int(4, -15, 0), tile);
        map.SetTile(new Vector3Int(5, -15, 0), tile);
        map.SetTile(new Vector3Int(6, -15, 0), tile);
        map.SetTile(new Vector3Int(9, -15, 0), tile);
        map.SetTile(new Vector3Int(10, -15, 0), tile);
        map.SetTile(new Vector3Int(11, -15, 0), tile);
        map.SetTile(new Vector3Int(12, -15, 0), tile);
        map.SetTile(new Vector3Int(13, -15, 0), tile);
        map.SetTile(new Vector3Int(14, -15, 0), tile);
        map.SetTile(new Vector3Int(15, -15, 0), tile);
        s = Sprite.Create(t, new Rect(256, 256, 128, 128), pivot, 128);
        tile = ScriptableObject.CreateInstance(typeof(Tile)) as Tile;
        tile.sprite = s;
        map.SetTile(new Vector3Int(-5, 5, 0), tile);
        map.SetTile(new Vector3Int(1, 5, 0), tile);
        map.SetTile(new Vector3Int(-6, 4, 0), tile);
        map.SetTile(new Vector3Int(-7, 3, 0), tile);
        map.SetTile(new Vector3Int(-8, 2, 0), tile);
        map.SetTile(new Vector3Int(12, -1, 0), tile);
        map.SetTile(new Vector3Int(8, -2, 0), tile);
        s = Sprite.Create(t, new Rect(0, 512, 128, 128), pivot, 128);
        tile = ScriptableObject.CreateInstance(typeof(Tile)) as Tile;
        tile.sprite = s;
        map.SetTile(new Vector3Int(-8, 6, 0), tile);
        map.SetTile(new Vector3Int(-2, 6, 0), tile);
        map.SetTile(new Vector3Int(-9, 5, 0), tile);
        map.SetTile(new Vector3Int(-10, 4, 0), tile);
        map.SetTile(new Vector3Int(-11, 3, 0), tile);
        map.SetTile(new Vector3Int(11, 0, 0), tile);
        map.SetTile(new Vector3Int(-2, -1, 0), tile);
        map.SetTile(new Vector3Int(-11, -4, 0), tile);
        map.SetTile(new Vector3Int(-8, -14, 0), tile);
        map.SetTile(new Vector3Int(-3, -14, 0), tile);
        map.SetTile(new Vector3Int(2, -14, 0), tile);
        map.SetTile(new Vector3Int(7, -14, 0), tile);
        s = Sprite.Create(t, new Rect(256, 512, 128, 128), pivot, 128);
        tile = ScriptableObject.CreateInstance(typeof(Tile)) as Tile;
        tile.sprite = s;
        map.SetTile(new Vector3Int(-5, 6, 0), tile);
        map.SetTile(new Vector3Int(8, -1, 0), tile);
        map.SetTile(new Vector3Int(-8, -4, 0), tile);
        map.SetTile(new Vector3Int(-7, -6, 0), tile);
        map.SetTile(new Vector3Int(-6, -7, 0), tile);
        map.SetTile(new Vector3Int(11, -8, 0), tile);
        map.SetTile(new Vector3Int(-7, -14, 0), tile);
        map.SetTile(new Vector3Int(-2, -14, 0), tile);
        map.SetTile(new Vector3Int(3, -14, 0), tile);
        map.SetTile(new Vector3Int(8, -14, 0), tile);
        // Fills x = -8, -3, 2, 7 and 16 in row y = -15, along with three cells near the upper
        // left.
        s = Sprite.Create(t, new Rect(0, 128, 128, 128), pivot, 128);
        tile = ScriptableObject.CreateInstance(typeof(Tile)) as Tile;
        tile.sprite = s;
        map.SetTile(new Vector3Int(-8, 5, 0), tile);
        map.SetTile(new Vector3Int(-9, 4, 0), tile);
        map.SetTile(new Vector3Int(-10, 3, 0), tile);
        map.SetTile(new Vector3Int(-8, -15, 0), tile);
        map.SetTile(new Vector3Int(-3, -15, 0), tile);
        map.SetTile(new Vector3Int(2, -15, 0), tile);
        map.SetTile(new Vector3Int(7, -15, 0), tile);
        map.SetTile(new Vector3Int(16, -15, 0), tile);
        // Fills the remaining y = -15 gaps at x = -16, -7, -2, 3 and 8, and a short diagonal near
        // (-7, -7).
        s = Sprite.Create(t, new Rect(128, 128, 128, 128), pivot, 128);
        tile = ScriptableObject.CreateInstance(typeof(Tile)) as Tile;
        tile.sprite = s;
        map.SetTile(new Vector3Int(-8, -6, 0), tile);
        map.SetTile(new Vector3Int(-7, -7, 0), tile);
        map.SetTile(new Vector3Int(-6, -8, 0), tile);
        map.SetTile(new Vector3Int(-16, -15, 0), tile);
        map.SetTile(new Vector3Int(-7, -15, 0), tile);
        map.SetTile(new Vector3Int(-2, -15, 0), tile);
        map.SetTile(new Vector3Int(3, -15, 0), tile);
        map.SetTile(new Vector3Int(8, -15, 0), tile);
        // Sprite used only for the single cell at (16, 12).
        s = Sprite.Create(t, new Rect(256, 128, 128, 128), pivot, 128);
        tile = ScriptableObject.CreateInstance(typeof(Tile)) as Tile;
        tile.sprite = s;
        map.SetTile(new Vector3Int(16, 12, 0), tile);
        s = Sprite.Create(t, new Rect(384, 128, 128, 128), pivot, 128);
        tile = ScriptableObject.CreateInstance(typeof(Tile)) as Tile;
        tile.sprite = s;
        // (-16, 12) is the other end of the y = 12 row.
        map.SetTile(new Vector3Int(-16, 12, 0), tile);
        map.SetTile(new Vector3Int(-6, 5, 0), tile);
        map.SetTile(new Vector3Int(-7, 4, 0), tile);
        map.SetTile(new Vector3Int(-8, 3, 0), tile);
        s = Sprite.Create(t, new Rect(384, 384, 128, 128), pivot, 128);
        tile = ScriptableObject.CreateInstance(typeof(Tile)) as Tile;
        tile.sprite = s;
        map.SetTile(new Vector3Int(11, -2, 0), tile);
        s = Sprite.Create(t, new Rect(384, 256, 128, 128), pivot, 128);
        tile = ScriptableObject.CreateInstance(typeof(Tile)) as Tile;
        tile.sprite = s;
        map.SetTile(new Vector3Int(11, -3, 0), tile);
        // Fills the four cells the x = -16 column skipped: rows 6, -1, -6 and -12.
        s = Sprite.Create(t, new Rect(512, 384, 128, 128), pivot, 128);
        tile = ScriptableObject.CreateInstance(typeof(Tile)) as Tile;
        tile.sprite = s;
        map.SetTile(new Vector3Int(-16, 6, 0), tile);
        map.SetTile(new Vector3Int(-16, -1, 0), tile);
        map.SetTile(new Vector3Int(-16, -6, 0), tile);
        map.SetTile(new Vector3Int(-16, -12, 0), tile);
        // Fills the four cells the x = 16 column skipped: rows 3, 0, -5 and -12.
        s = Sprite.Create(t, new Rect(512, 128, 128, 128), pivot, 128);
        tile = ScriptableObject.CreateInstance(typeof(Tile)) as Tile;
        tile.sprite = s;
        map.SetTile(new Vector3Int(16, 3, 0), tile);
        map.SetTile(new Vector3Int(16, 0, 0), tile);
        map.SetTile(new Vector3Int(16, -5, 0), tile);
        map.SetTile(new Vector3Int(16, -12, 0), tile);
    }

    /// <summary>
    /// Cuts a fixed 3970×3328 rect, so the image must be at least that large. At 128 pixels per
    /// unit the sprite spans about 31.0 × 26.0 world units (3970 / 128 ≈ 31.02, 3328 / 128 = 26).
    /// </summary>
    private void LoadGameBackground()
    {
        url = System.IO.Path.Combine(Application.streamingAssetsPath, "Game_Background.jpg");
        Texture2D t = new Texture2D(2, 2);
        t.filterMode = FilterMode.Point;

        var imageData = System.IO.File.ReadAllBytes(url);

        t.LoadImage(imageData);
	

        Vector2 pivot = new Vector2(0.5f, 0.5f);

        Sprite s = Sprite.Create(t, new Rect(0, 0, 3970, 3328), pivot, 128);
        gameBackground.sprite = s;
    }

    /// <summary>
    /// Loads two horizontal strips, one for the coin's idle animation and one for its collect
    /// animation. It destroys the previous coins, spawns one coin per position, gives each coin its
    /// frames and a collect listener, and then resets the counter.
    /// </summary>
    private void LoadCoinAnimation()
    {
        url = System.IO.Path.Combine(Application.streamingAssetsPath, "Coin_Animation.png");
        string collectUrl = System.IO.Path.Combine(Application.streamingAssetsPath, "Coin_Collect_Animation.png");
        byte[] imageData;
        byte[] collectImageData;
        Texture2D t = new Texture2D(2, 2);
        Texture2D collectT = new Texture2D(2, 2);
        t.filterMode = FilterMode.Point;
        collectT.filterMode = FilterMode.Point;

        imageData = System.IO.File.ReadAllBytes(url);
        collectImageData = System.IO.File.ReadAllBytes(collectUrl);

        t.LoadImage(imageData);
        collectT.LoadImage(collectImageData);
	
        // The frame count is the strip width divided by 128, rounded down. A 1000-pixel strip
        // gives 7 frames and its last 104 pixels are ignored. A strip narrower than 128 pixels
        // gives no frames.
        int columns = t.width / 128;
        int collectColumns = collectT.width / 128;

        Vector2 pivot = new Vector2(0.5f, 0.5f);

        // World positions of the spawned coins. The array length sets how many coins exist after
        // each load: five here.
        Vector3[] coinPositions = new Vector3[]
        {
            new Vector3(1.5f, 4.5f, 0),
            new Vector3(12.5f, 8.5f, 0),
            new Vector3(-4.5f, -13.5f, 0),
            new Vector3(13.5f, -0.5f, 0),
            new Vector3(-14.5f, 0.5f, 0)
        };

        // Destroy takes effect at the end of the frame, so childCount and the GetChild indices
        // stay stable during this loop and every old coin gets queued.
        for (int i = 0; i < coinHolder.childCount; i++)
        {
            Destroy(coinHolder.GetChild(i).gameObject);
        }

        for (int i = 0; i < coinPositions.Length; i++)
        {
            // The coin is parented under coinHolder. The destroy loop has already finished, so
            // these new children are not queued for removal.
            Coin c = Instantiate(coinPrefab, coinPositions[i], Quaternion.identity, coinHolder);
            // Every coin reports collection here, and OnCollectCoin forwards it to
            // coinLabel.UpdateCoins.
            c.onCollect.AddListener(OnCollectCoin);
            // Sprites are created separately for each coin from the shared texture. Five coins
            // with 7 frames each make 35 idle sprites, all referencing t.
            for (int j = 0; j < columns; j++)
            {
                Sprite s = Sprite.Create(t, new Rect(j * 128, 0, 128, 128), pivot, 128);
                c.frames.Add(s);
            }
            for (int j = 0; j < collectColumns; j++)
            {
                Sprite collectS = Sprite.Create(collectT, new Rect(j * 128, 0, 128, 128), pivot, 128);
                c.collectFrames.Add(collectS);
            }
        }
        
        // Resets the counter because every freshly spawned coin is uncollected.
        coinLabel.ResetCoins();
    }

    /// <summary>
    /// Cuts idle frames 128 pixels wide and 196 tall, starting at the bottom row. The texture must
    /// be at least 196 pixels tall. At 128 pixels per unit, each frame is one unit wide and about
    /// 1.53 units tall (196 / 128).
    /// </summary>
    void LoadIdleSpriteSheet()
    {
        url = System.IO.Path.Combine(Application.streamingAssetsPath, "Character_Spritesheet_Idle.png");
        byte[] imageData;
        Texture2D t = new Texture2D(2, 2);
        t.filterMode = FilterMode.Point;

        imageData = System.IO.File.ReadAllBytes(url);

        t.LoadImage(imageData);
	
        int columns = t.width / 128;
        Vector2 pivot = new Vector2(0.5f, 0.5f);
        // Clearing first keeps the list equal to this load's frames. Without it, each press of R
        // would append another full set.
        player.idleFrames.Clear();

        for (int i = 0; i < columns; i++)
        {
            Sprite s = Sprite.Create(t, new Rect(i * 128, 0, 128, 196), pivot, 128);
            player.idleFrames.Add(s);
        }
    }

    /// <summary>
    /// Cuts moveFrames with the same 128×196 slicing as the idle sheet.
    /// </summary>
    void LoadMoveSpriteSheet()
    {
        url = System.IO.Path.Combine(Application.streamingAssetsPath, "Character_Spritesheet_Move.png");
        byte[] imageData;
        Texture2D t = new Texture2D(2, 2);
        t.filterMode = FilterMode.Point;

        imageData = System.IO.File.ReadAllBytes(url);

        t.LoadImage(imageData);
	
        int columns = t.width / 128;
        Vector2 pivot = new Vector2(0.5f, 0.5f);
        // Cleared first for the same reason as idleFrames, so reloads don't stack frames.
        player.moveFrames.Clear();
        for (int i = 0; i < columns; i++)
        {
            Sprite s = Sprite.Create(t, new Rect(i * 128, 0, 128, 196), pivot, 128);
            player.moveFrames.Add(s);
        }
    }

    /// <summary>
    /// Cuts jumpFrames with the same 128×196 slicing. A 768-pixel-wide sheet, for example, gives 6
    /// frames.
    /// </summary>
    void LoadJumpSpriteSheet()
    {
        url = System.IO.Path.Combine(Application.streamingAssetsPath, "Character_Spritesheet_Jump.png");
        byte[] imageData;
        Texture2D t = new Texture2D(2, 2);
        t.filterMode = FilterMode.Point;

        imageData = System.IO.File.ReadAllBytes(url);

        t.LoadImage(imageData);
	
        int columns = t.width / 128;
        Vector2 pivot = new Vector2(0.5f, 0.5f);
        player.jumpFrames.Clear();
        for (int i = 0; i < columns; i++)
        {
            Sprite s = Sprite.Create(t, new Rect(i * 128, 0, 128, 196), pivot, 128);
            player.jumpFrames.Add(s);
        }
    }

    /// <summary>
    /// Cuts a fixed 1280×720 rect from the bottom-left corner. An image larger than that loses its
    /// top and right edges, and a smaller one cannot hold the rect.
    /// </summary>
    private void LoadGameLogoSprite()
    {
        url = System.IO.Path.Combine(Application.streamingAssetsPath, "Game_Logo.jpg");
        Texture2D t = new Texture2D(2, 2);
        t.filterMode = FilterMode.Point;

        var imageData = System.IO.File.ReadAllBytes(url);

        t.LoadImage(imageData);
	

        Vector2 pivot = new Vector2(0.5f, 0.5f);

        Sprite s = Sprite.Create(t, new Rect(0, 0, 1280, 720), pivot, 128);
        gameLogo.sprite = s;
    }

    /// <summary>
    /// Start button sprite. The source image must cover the fixed 382×106 rect.
    /// </summary>
    private void LoadStartGameButtonImage()
    {
        url = System.IO.Path.Combine(Application.streamingAssetsPath, "Start_Game_Button_Image.png");
        Texture2D t = new Texture2D(2, 2);
        t.filterMode = FilterMode.Point;

        var imageData = System.IO.File.ReadAllBytes(url);

        t.LoadImage(imageData);
	

        Vector2 pivot = new Vector2(0.5f, 0.5f);

        Sprite s = Sprite.Create(t, new Rect(0, 0, 382, 106), pivot, 128);
        startGameButtonImage.sprite = s;
    }

    /// <summary>
    /// Builds a TextMeshPro font asset from the Font created with the .ttf path, then applies the
    /// colour from Settings.txt. ReadTextFile must have run first, or the colour string is still
    /// null.
    /// </summary>
    private void LoadStartGameButtonFont()
    {
        url = System.IO.Path.Combine(Application.streamingAssetsPath, "Start_Game_Button_Font.ttf");
        var fontData = System.IO.File.ReadAllBytes(url);
        System.IO.File.WriteAllBytes(url, fontData);
        TMP_FontAsset font = TMP_FontAsset.CreateFontAsset(new Font(url));
        Color fontColour;
        // TryParseHtmlString accepts forms such as "#RGB", "#RRGGBB", "#RRGGBBAA" and colour names
        // like "red". When parsing fails, the text keeps its current colour and only the font
        // changes.
        if (ColorUtility.TryParseHtmlString(startGameButtonFontColour, out fontColour))
        {
            startGameButtonText.color = fontColour;
        }
        startGameButtonText.font = font;
    }

    /// <summary>
    /// Coin icon sprite cut from a fixed 64×64 rect at the image's bottom-left.
    /// </summary>
    private void LoadCoinGUIIconImage()
    {
        url = System.IO.Path.Combine(Application.streamingAssetsPath, "Coin_GUI_Icon.png");
        Texture2D t = new Texture2D(2, 2);
        t.filterMode = FilterMode.Point;

        var imageData = System.IO.File.ReadAllBytes(url);

        t.LoadImage(imageData);
	

        Vector2 pivot = new Vector2(0.5f, 0.5f);

        Sprite s = Sprite.Create(t, new Rect(0, 0, 64, 64), pivot, 128);
        coinGUIIcon.sprite = s;
    }

    /// <summary>
    /// Same font-and-colour steps as the start button, applied to the coin label with
    /// coinLabelFontColour.
    /// </summary>
    private void LoadCoinLabelFont()
    {
        url = System.IO.Path.Combine(Application.streamingAssetsPath, "Coin_Label_Font.ttf");
        var fontData = System.IO.File.ReadAllBytes(url);
        System.IO.File.WriteAllBytes(url, fontData);
        TMP_FontAsset font = TMP_FontAsset.CreateFontAsset(new Font(url));
        Color fontColour;
        if (ColorUtility.TryParseHtmlString(coinLabelFontColour, out fontColour))
        {
            coinLabelText.color = fontColour;
        }
        coinLabelText.font = font;
    }

    /// <summary>
    /// Label backdrop cut from a fixed 100×50 rect.
    /// </summary>
    private void LoadCoinGUILabelBackground()
    {
        url = System.IO.Path.Combine(Application.streamingAssetsPath, "Coin_GUI_Label_Background.png");
        Texture2D t = new Texture2D(2, 2);
        t.filterMode = FilterMode.Point;

        var imageData = System.IO.File.ReadAllBytes(url);

        t.LoadImage(imageData);
	

        Vector2 pivot = new Vector2(0.5f, 0.5f);

        Sprite s = Sprite.Create(t, new Rect(0, 0, 100, 50), pivot, 128);
        coinGUILabelBackground.sprite = s;
    }

    /// <summary>
    /// Full pause-screen backdrop cut from a fixed 1280×720 rect, like the logo.
    /// </summary>
    private void LoadPauseMenuBackground()
    {
        url = System.IO.Path.Combine(Application.streamingAssetsPath, "Pause_Menu_Background.jpg");
        Texture2D t = new Texture2D(2, 2);
        t.filterMode = FilterMode.Point;

        var imageData = System.IO.File.ReadAllBytes(url);

        t.LoadImage(imageData);
	

        Vector2 pivot = new Vector2(0.5f, 0.5f);

        Sprite s = Sprite.Create(t, new Rect(0, 0, 1280, 720), pivot, 128);
        pauseCanvasBackground.sprite = s;
    }

    /// <summary>
    /// Pause popup panel cut from a fixed 512×432 rect.
    /// </summary>
    private void LoadPausePopupBackground()
    {
        url = System.IO.Path.Combine(Application.streamingAssetsPath, "Pause_Popup_Background.png");
        Texture2D t = new Texture2D(2, 2);
        t.filterMode = FilterMode.Point;

        var imageData = System.IO.File.ReadAllBytes(url);

        t.LoadImage(imageData);
	

        Vector2 pivot = new Vector2(0.5f, 0.5f);

        Sprite s = Sprite.Create(t, new Rect(0, 0, 512, 432), pivot, 128);
        pauseMenuBackground.sprite = s;
    }

    /// <summary>
    /// Same font-and-colour steps, applied to the quit button with quitButtonFontColour.
    /// </summary>
    private void LoadQuitButtonFont()
    {
        url = System.IO.Path.Combine(Application.streamingAssetsPath, "Quit_Button_Font.ttf");
        var fontData = System.IO.File.ReadAllBytes(url);
        System.IO.File.WriteAllBytes(url, fontData);
        TMP_FontAsset font = TMP_FontAsset.CreateFontAsset(new Font(url));
        Color fontColour;
        if (ColorUtility.TryParseHtmlString(quitButtonFontColour, out fontColour))
        {
            quitButtonText.color = fontColour;
        }
        quitButtonText.font = font;
    }

    /// <summary>
    /// Quit button sprite cut from a fixed 306×85 rect.
    /// </summary>
    private void LoadQuitButtonImage()
    {
        url = System.IO.Path.Combine(Application.streamingAssetsPath, "Quit_Button_Image.png");
        Texture2D t = new Texture2D(2, 2);
        t.filterMode = FilterMode.Point;

        var imageData = System.IO.File.ReadAllBytes(url);

        t.LoadImage(imageData);
	

        Vector2 pivot = new Vector2(0.5f, 0.5f);

        Sprite s = Sprite.Create(t, new Rect(0, 0, 306, 85), pivot, 128);
        quitButtonImage.sprite = s;
    }

    /// <summary>
    /// Slider track cut from a 276×26 rect. The foreground below uses the same size, so both images
    /// should match.
    /// </summary>
    private void LoadAudioSliderBackgroundImage()
    {
        url = System.IO.Path.Combine(Application.streamingAssetsPath, "Audio_Slider_Background.png");
        Texture2D t = new Texture2D(2, 2);
        t.filterMode = FilterMode.Point;

        var imageData = System.IO.File.ReadAllBytes(url);

        t.LoadImage(imageData);
	

        Vector2 pivot = new Vector2(0.5f, 0.5f);

        Sprite s = Sprite.Create(t, new Rect(0, 0, 276, 26), pivot, 128);
        audioSliderBackground.sprite = s;
    }

    private void LoadAudioSliderForegroundImage()
    {
        url = System.IO.Path.Combine(Application.streamingAssetsPath, "Audio_Slider_Foreground.png");
        Texture2D t = new Texture2D(2, 2);
        t.filterMode = FilterMode.Point;

        var imageData = System.IO.File.ReadAllBytes(url);

        t.LoadImage(imageData);
	

        Vector2 pivot = new Vector2(0.5f, 0.5f);

        Sprite s = Sprite.Create(t, new Rect(0, 0, 276, 26), pivot, 128);
        audioSliderForeground.sprite = s;
    }

    /// <summary>
    /// Slider handle cut from a fixed 48×48 rect.
    /// </summary>
    private void LoadAudioSliderHandleImage()
    {
        url = System.IO.Path.Combine(Application.streamingAssetsPath, "Slider_Handle_Image.png");
        Texture2D t = new Texture2D(2, 2);
        t.filterMode = FilterMode.Point;

        var imageData = System.IO.File.ReadAllBytes(url);

        t.LoadImage(imageData);
	

        Vector2 pivot = new Vector2(0.5f, 0.5f);

        Sprite s = Sprite.Create(t, new Rect(0, 0, 48, 48), pivot, 128);
        audioSliderHandle.sprite = s;
    }

    /// <summary>
    /// Same font-and-colour steps, applied to the slider label with audioSliderFontColour.
    /// </summary>
    private void LoadAudioSliderFont()
    {
        url = System.IO.Path.Combine(Application.streamingAssetsPath, "Audio_Slider_Font.ttf");
        var fontData = System.IO.File.ReadAllBytes(url);
        System.IO.File.WriteAllBytes(url, fontData);
        TMP_FontAsset font = TMP_FontAsset.CreateFontAsset(new Font(url));
        Color fontColour;
        if (ColorUtility.TryParseHtmlString(audioSliderFontColour, out fontColour))
        {
            audioSliderText.color = fontColour;
        }
        audioSliderText.font = font;
    }

    /// <summary>
    /// Header strip cut from a fixed 512×87 rect.
    /// </summary>
    private void LoadHeaderImage()
    {
        url = System.IO.Path.Combine(Application.streamingAssetsPath, "Menu_Header_Image.png");
        Texture2D t = new Texture2D(2, 2);
        t.filterMode = FilterMode.Point;

        var imageData = System.IO.File.ReadAllBytes(url);

        t.LoadImage(imageData);
	

        Vector2 pivot = new Vector2(0.5f, 0.5f);

        Sprite s = Sprite.Create(t, new Rect(0, 0, 512, 87), pivot, 128);
        headerImageBackground.sprite = s;
    }

    /// <summary>
    /// Same font-and-colour steps, applied to the header with headerFontColour.
    /// </summary>
    private void LoadHeaderFont()
    {
        url = System.IO.Path.Combine(Application.streamingAssetsPath, "Header_Font.ttf");
        var fontData = System.IO.File.ReadAllBytes(url);
        System.IO.File.WriteAllBytes(url, fontData);
        TMP_FontAsset font = TMP_FontAsset.CreateFontAsset(new Font(url));
        Color fontColour;
        if (ColorUtility.TryParseHtmlString(headerFontColour, out fontColour))
        {
            headerText.color = fontColour;
        }
        headerText.font = font;
    }

    /// <summary>
    /// Reads Settings.txt line by line and stores recognised colour values in the five colour
    /// fields. The font loaders read those fields later. A missing file makes the StreamReader
    /// constructor throw.
    /// </summary>
    void ReadTextFile()
    {
        System.IO.StreamReader reader = new System.IO.StreamReader(System.IO.Path.Combine(Application.streamingAssetsPath, "Settings.txt"));
        while (!reader.EndOfStream)
        {
            var data = reader.ReadLine();
            // Only lines containing '=' are considered, so blank lines and free text are skipped.
            if (data.Contains('='))
            {
                // Split cuts at every '='. The key is the text before the first one, and the value
                // is the text between the first and second. "Header_Font_Colour = #336699" gives
                // the key "Header_Font_Colour" and the value "#336699". Anything after a second
                // '=' is dropped.
                string key = data.Split('=')[0].Trim();
                string value = data.Split('=')[1].Trim();
                // Keys are matched exactly after trimming, including case. Unknown keys fall
                // through, and when a key repeats, its last line wins.
                switch (key)
                {
                    case "Start_Game_Button_Font_Colour":
                        startGameButtonFontColour = value;
                        break;
                    case "Coin_Label_Font_Colour":
                        coinLabelFontColour = value;
                        break;
                    case "Quit_Button_Font_Colour":
                        quitButtonFontColour = value;
                        break;
                    case "Audio_Slider_Font_Colour":
                        audioSliderFontColour = value;
                        break;
                    case "Header_Font_Colour":
                        headerFontColour = value;
                        break;
                }
            }
        }

        // Releases the file once every line has been read.
        reader.Close();
    }

    /// <summary>
    /// Menu-only state: both in-game canvases are hidden, and the player and map objects are
    /// inactive.
    /// </summary>
    private void SetupGame()
    {
        mainMenuCanvas.enabled = true;
        guiCanvas.enabled = false;
        pauseCanvas.enabled = false;
        player.gameObject.SetActive(false);
        map.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows the player, map and coin GUI, and resets the counter. It does not respawn coins: only
    /// LoadCoinAnimation does that, through ReloadAssets.
    /// </summary>
    public void StartGame()
    {
        player.gameObject.SetActive(true);
        map.gameObject.SetActive(true);
        guiCanvas.enabled = true;
        pauseCanvas.enabled = false;
        mainMenuCanvas.enabled = false;
        coinLabel.ResetCoins();
        gameStarted = true;
        gamePaused = false;
    }

    /// <summary>
    /// Swaps the coin GUI for the pause canvas and sets the flag. Nothing else changes here.
    /// </summary>
    private void PauseGame()
    {
        gamePaused = true;
        guiCanvas.enabled = false;
        pauseCanvas.enabled = true;
    }

    /// <summary>
    /// Reverses PauseGame: the coin GUI comes back and the pause canvas hides.
    /// </summary>
    private void ResumeGame()
    {
        gamePaused = false;
        guiCanvas.enabled = true;
        pauseCanvas.enabled = false;
    }

    /// <summary>
    /// Returns to the main menu state and clears both flags so Escape is ignored again. The
    /// application keeps running.
    /// </summary>
    public void QuitGame()
    {
        gameStarted = false;
        gamePaused = false;
        guiCanvas.enabled = false;
        pauseCanvas.enabled = false;
        player.gameObject.SetActive(false);
        map.gameObject.SetActive(false);
        mainMenuCanvas.enabled = true;
    }

    /// <summary>
    /// The order matters. ReadTextFile comes first because the font loaders read the colour fields
    /// it sets. LoadCoinAnimation comes last and resets the counter. An exception in any loader
    /// skips all the loaders after it.
    /// </summary>
    private void ReloadAssets()
    {
        ReadTextFile();
        ReloadTiles();
        LoadIdleSpriteSheet();
        LoadMoveSpriteSheet();
        LoadJumpSpriteSheet();
        LoadGameLogoSprite();
        LoadStartGameButtonImage();
        LoadStartGameButtonFont();
        LoadCoinGUIIconImage();
        LoadCoinLabelFont();
        LoadCoinGUILabelBackground();
        LoadPauseMenuBackground();
        LoadPausePopupBackground();
        LoadQuitButtonFont();
        LoadQuitButtonImage();
        LoadAudioSliderBackgroundImage();
        LoadAudioSliderForegroundImage();
        LoadAudioSliderHandleImage();
        LoadAudioSliderFont();
        LoadHeaderImage();
        LoadHeaderFont();
        LoadGameBackground();
        LoadCoinAnimation();
    }

    /// <summary>
    /// Listener added to every spawned coin's onCollect, which forwards to the counter.
    /// </summary>
    private void OnCollectCoin()
    {
        coinLabel.UpdateCoins();
    }

    void Update()
    {
        // R reloads in any state, including the menu and the pause screen. Because the reload
        // respawns coins and resets the counter, pressing it mid-game restores all coins.
        if (Input.GetKeyDown(KeyCode.R))
            ReloadAssets();
        // Escape works only after StartGame. Each press flips between paused and resumed.
        if (Input.GetKeyDown(KeyCode.Escape) && gameStarted)
        {
            if (gamePaused)
                ResumeGame();
            else
                PauseGame();
        }
    }
}
