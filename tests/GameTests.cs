/*
 * Tests that play the game through Scene.Play, one frame per call, and then check the objects that
 * scene.loader holds. The constructor finds src/Assets/StreamingAssets by walking up from the
 * build folder, copies its files into a fresh temp project and makes that the current directory.
 * Dispose restores the directory and deletes the copy, so a test can rewrite copied files before
 * launching or reloading without touching the originals. Launch must run before Loader, TileRect
 * or PlayerSprite are used, because they read the scene it creates.
 */
using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Tilemaps;
using UnityEngine.UI;
using Xunit;

// Each test plays the game as example/ builds it, on its own copy of StreamingAssets.
public class GameTests : IDisposable
{
    /// <summary>
    /// Kept for Dispose, because SetCurrentDirectory changes the working directory for the whole
    /// process.
    /// </summary>
    private readonly string previousDirectory = Directory.GetCurrentDirectory();
    /// <summary>
    /// A random folder name under the temp path, so each test instance gets its own copy.
    /// </summary>
    private readonly string project = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
    private Scene scene;

    public GameTests()
    {
        // Climbs one parent folder at a time; if no ancestor has the folder, GetDirectoryName ends
        // at null and Path.Combine throws.
        string source = AppContext.BaseDirectory;
        while (!Directory.Exists(Path.Combine(source, "src", "Assets", "StreamingAssets")))
            source = Path.GetDirectoryName(source);
        // StreamingAsset("") is the folder itself, and CreateDirectory also makes the project and
        // Assets folders above it.
        Directory.CreateDirectory(StreamingAsset(""));
        // Only top-level files are copied; subfolders are not.
        foreach (string file in Directory.GetFiles(Path.Combine(source, "src", "Assets", "StreamingAssets")))
            File.Copy(file, StreamingAsset(Path.GetFileName(file)));
        // From here on, relative paths resolve inside the copy.
        Directory.SetCurrentDirectory(project);
    }

    public void Dispose()
    {
        Directory.SetCurrentDirectory(previousDirectory);
        // Recursive, so any files a test rewrote go with the copy.
        Directory.Delete(project, true);
    }

    /// <summary>
    /// Null until Launch assigns scene.
    /// </summary>
    private AssetLoader Loader => scene.loader;

    private string StreamingAsset(string name)
    {
        return Path.Combine(project, "Assets", "StreamingAssets", name);
    }

    /// <summary>
    /// Plays one first frame with an empty line, as Program does, and returns what that frame
    /// reports.
    /// </summary>
    private string Launch()
    {
        scene = new Scene();
        return scene.Play("");
    }

    /// <summary>
    /// Scales 0 to 255 channels to Color's 0 to 1 range with full alpha; for example, 255, 215, 0
    /// becomes about (1, 0.843, 0, 1).
    /// </summary>
    private static Color Rgb(int r, int g, int b)
    {
        return new Color(r / 255f, g / 255f, b / 255f, 1f);
    }

    /// <summary>
    /// Throws on an empty cell, since GetTile returns null there; empty cells are checked directly
    /// with GetTile.
    /// </summary>
    private Rect TileRect(int x, int y)
    {
        return Loader.map.GetTile(new Vector3Int(x, y, 0)).sprite.rect;
    }

    private Sprite PlayerSprite => Loader.player.GetComponent<SpriteRenderer>().sprite;

    [Fact]
    public void LaunchShowsOnlyTheMainMenuWithEveryAssetLoaded()
    {
        string shown = Launch();

        Assert.Contains("loaded: 277 tiles", shown);
        Assert.True(Loader.mainMenuCanvas.enabled);
        Assert.False(Loader.guiCanvas.enabled || Loader.pauseCanvas.enabled);
        Assert.False(Loader.player.gameObject.activeInHierarchy || Loader.map.gameObject.activeInHierarchy);
        Assert.Equal(Rgb(255, 255, 255), Loader.startGameButtonText.color);
        Assert.Equal(Rgb(255, 215, 0), Loader.coinLabelText.color);
        Assert.Equal(Rgb(255, 255, 255), Loader.quitButtonText.color);
        Assert.Equal(Rgb(224, 224, 224), Loader.audioSliderText.color);
        Assert.Equal(Rgb(255, 255, 255), Loader.headerText.color);
        Assert.EndsWith("Header_Font.ttf", Loader.headerText.font.sourceFontFile.name);
        Assert.EndsWith("Quit_Button_Font.ttf", Loader.quitButtonText.font.sourceFontFile.name);
        // Rects are in texture pixels on a 128-pixel grid, so (128, 512) is column 1, row 4.
        Assert.Equal(new Rect(0, 0, 128, 128), TileRect(-5, -2));
        Assert.Equal(new Rect(128, 512, 128, 128), TileRect(12, 0));
        Assert.Equal(new Rect(384, 256, 128, 128), TileRect(11, -3));
        Assert.Equal(new Rect(512, 128, 128, 128), TileRect(16, -12));
        Assert.Null(Loader.map.GetTile(new Vector3Int(0, 0, 0)));
        Assert.Equal(new[] { 4, 6, 2 }, new[] { Loader.player.idleFrames.Count, Loader.player.moveFrames.Count, Loader.player.jumpFrames.Count });
        // The second move frame starts 128 pixels in and is 196 pixels tall.
        Assert.Equal(new Rect(128, 0, 128, 196), Loader.player.moveFrames[1].rect);
        Image[] images =
        {
            Loader.gameLogo, Loader.startGameButtonImage, Loader.coinGUIIcon, Loader.coinGUILabelBackground, Loader.pauseCanvasBackground,
            Loader.pauseMenuBackground, Loader.quitButtonImage, Loader.audioSliderBackground, Loader.audioSliderForeground,
            Loader.audioSliderHandle, Loader.headerImageBackground
        };
        Assert.All(images, image => Assert.NotNull(image.sprite));
        Assert.Equal(3970, Loader.gameBackground.sprite.rect.width);
        Coin[] coins = Enumerable.Range(0, Loader.coinHolder.childCount).Select(i => Loader.coinHolder.GetChild(i).GetComponent<Coin>()).ToArray();
        Assert.Equal(new Vector3(-14.5f, 0.5f, 0), coins[4].transform.position);
        Assert.All(coins, coin => Assert.Equal((6, 4), (coin.frames.Count, coin.collectFrames.Count)));
        Assert.Equal(5, coins.Length);
    }

    [Fact]
    public void StartGameShowsTheWorldThePlayerAndTheCounter()
    {
        Launch();
        scene.Play("start");

        Assert.True(Loader.guiCanvas.enabled && Loader.player.gameObject.activeInHierarchy && Loader.map.gameObject.activeInHierarchy);
        Assert.False(Loader.mainMenuCanvas.enabled || Loader.pauseCanvas.enabled);
        Assert.Equal("0", Loader.coinLabelText.text);
        Assert.True(Loader.coinHolder.GetChild(0).gameObject.activeInHierarchy);
    }

    [Fact]
    public void EscapePausesAndResumesOnlyInGame()
    {
        Launch();
        scene.Play("escape");
        Assert.False(Loader.pauseCanvas.enabled);

        scene.Play("start");
        scene.Play("escape");
        Assert.True(Loader.pauseCanvas.enabled);
        Assert.False(Loader.guiCanvas.enabled);
        scene.Play("escape");
        Assert.False(Loader.pauseCanvas.enabled);
        Assert.True(Loader.guiCanvas.enabled);

        scene.Play("escape");
        scene.Play("quit");
        scene.Play("escape");
        Assert.False(Loader.pauseCanvas.enabled || Loader.guiCanvas.enabled);
    }

    [Fact]
    public void QuitGoesBackToTheMainMenu()
    {
        Launch();
        scene.Play("start");
        scene.Play("escape");
        string shown = scene.Play("quit");

        Assert.StartsWith("on: menu |", shown);
        Assert.False(Loader.player.gameObject.activeInHierarchy || Loader.map.gameObject.activeInHierarchy);
    }

    [Fact]
    public void AColourThatIsNotOneLeavesThatTextAsItWas()
    {
        // The coin label's hex colour is swapped for text that is not a colour, so only that text
        // should keep its default colour while every other asset still loads.
        File.WriteAllText(StreamingAsset("Settings.txt"), File.ReadAllText(StreamingAsset("Settings.txt")).Replace("#FFD700", "gold!"));
        Launch();

        Assert.Equal(default(Color), Loader.coinLabelText.color);
        Assert.NotNull(Loader.coinLabelText.font);
        Assert.Equal(Rgb(224, 224, 224), Loader.audioSliderText.color);
        Assert.NotNull(Loader.headerImageBackground.sprite);
    }

    [Fact]
    public void TouchingCoinsCountsEachOnceThenItIsGone()
    {
        Launch();
        scene.Play("start");
        Coin first = Loader.coinHolder.GetChild(0).GetComponent<Coin>();

        // A second "coin 1" on the same coin must not raise the count.
        scene.Play("coin 1");
        Assert.Equal("1", Loader.coinLabelText.text);
        Assert.Same(first.collectFrames[0], first.GetComponent<SpriteRenderer>().sprite);
        scene.Play("coin 1");
        Assert.Equal("1", Loader.coinLabelText.text);
        scene.Play("");
        scene.Play("");
        // After two more frames the coin shows its last collect frame but is still a child; it
        // leaves coinHolder on the next frame, when Host.RunFrame removes destroyed objects and
        // clears their parent.
        Assert.Same(first.collectFrames[3], first.GetComponent<SpriteRenderer>().sprite);
        Assert.Equal(5, Loader.coinHolder.childCount);
        scene.Play("");
        Assert.Equal(4, Loader.coinHolder.childCount);
        Assert.Null(first.transform.parent);

        // A trigger from the coin prefab's collider, not the player's, must leave the count at 1.
        Loader.coinHolder.GetChild(0).gameObject.SendMessage("OnTriggerEnter2D", Loader.coinPrefab.GetComponent<Collider2D>());
        Assert.Equal("1", Loader.coinLabelText.text);
        scene.Play("coin 1");
        Assert.Equal("2", Loader.coinLabelText.text);
    }

    [Fact]
    public void ThePlayerMovesFacesItsWayAndJumpsBackToTheFloor()
    {
        Launch();
        scene.Play("start");
        Assert.Contains(PlayerSprite, Loader.player.idleFrames);

        scene.Play("right");
        scene.Play("right");
        Assert.Contains(PlayerSprite, Loader.player.moveFrames);
        Assert.False(Loader.player.GetComponent<SpriteRenderer>().flipX);
        // Two frames of Right carry the player past x = 0.9 and keep it facing right.
        Assert.True(Loader.player.transform.position.x > 0.9f);
        scene.Play("left");
        Assert.True(Loader.player.GetComponent<SpriteRenderer>().flipX);

        scene.Play("space");
        scene.Play("space");
        // By the second Space frame, Rigidbody2D.Fall has already taken gravity times deltaTime
        // off the rise, so velocity is positive but below jumpSpeed minus 1.
        float rise = Loader.player.GetComponent<Rigidbody2D>().velocity.y;
        Assert.True(rise > 0f && rise < Loader.player.jumpSpeed - 1f);
        // Capped at 20 frames, so a body that never lands fails the next assertion instead of
        // looping forever.
        for (int frame = 0; frame < 20 && Loader.player.transform.position.y > 0f; frame++)
        {
            Assert.Contains(PlayerSprite, Loader.player.jumpFrames);
            scene.Play("");
        }
        // Fall clamps y to the height where the body started, which is 0 here.
        Assert.Equal(0f, Loader.player.transform.position.y);
        // The landing frame still shows a jump sprite; only the frame after it switches to idle,
        // and facing stays left.
        Assert.Contains(PlayerSprite, Loader.player.jumpFrames);
        scene.Play("");
        Assert.Contains(PlayerSprite, Loader.player.idleFrames);
        Assert.True(Loader.player.GetComponent<SpriteRenderer>().flipX);
    }

    [Fact]
    public void ReloadShowsTheChangedFilesAndFreshCoins()
    {
        Launch();
        scene.Play("start");
        scene.Play("coin 1");
        string settings = File.ReadAllText(StreamingAsset("Settings.txt"));
        // Shorthand #00F must parse as pure blue, 0, 0, 255.
        File.WriteAllText(StreamingAsset("Settings.txt"), settings.Replace("Start_Game_Button_Font_Colour = #FFFFFF", "Start_Game_Button_Font_Colour = #00F"));
        // The idle sheet is overwritten with the jump sheet, so after reload idle should have the
        // jump sheet's 2 frames.
        File.Copy(StreamingAsset("Character_Spritesheet_Jump.png"), StreamingAsset("Character_Spritesheet_Idle.png"), true);

        // R reloads from the changed files; the counter goes back to "0" and coinHolder has 5
        // fresh coins.
        string shown = scene.Play("R");

        Assert.Contains("idle 2,", shown);
        Assert.Equal(Rgb(0, 0, 255), Loader.startGameButtonText.color);
        Assert.Equal(2, Loader.player.idleFrames.Count);
        Assert.Equal(6, Loader.player.moveFrames.Count);
        Assert.Equal(5, Loader.coinHolder.childCount);
        Assert.Equal(6, Loader.coinHolder.GetChild(0).GetComponent<Coin>().frames.Count);
        Assert.Equal("0", Loader.coinLabelText.text);
    }
}
