/*
 * Drives the main menu, settings, style, level-select, hero selector, word table, music,
 * analytics, nickname and panel-slide code by building each scene's objects in code and then
 * calling their handlers. Menu, Tumbler, Settings and Selectors put together the component sets
 * that a scene's build lambda registers through Stage.Load. Each test then clicks handlers,
 * presses keys or runs Host frames so slides and waits can finish. It checks panel positions,
 * active flags, the active scene's name and the shared GameData.Instance. Two tests call Restart
 * mid-way, so what the first run saved is read back by a second run of the game.
 */
using System.Linq;
using Game;
using GUI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Stage
{
    /// <summary>
    /// Puts a MainMenu under a canvas and gives it seven panels. Six use the slide effect and start
    /// off-screen at (0, -800). The exit panel has no effect, so IsOpen judges it by its active
    /// flag rather than by its position.
    /// </summary>
    static MainMenu Menu()
    {
        Transform canvas = Add<Canvas>().transform;
        MainMenu menu = Add<MainMenu>(canvas);
        menu._1PlayerPanel = Panel("1Player", canvas);
        menu._2PlayersPanel = Panel("2Players", canvas);
        menu.multiplayerPanel = Panel("Multiplayer", canvas);
        menu.optionsPanel = Panel("Options", canvas);
        menu.stylePanel = Panel("Style", canvas);
        menu.levelSelectPanel = Panel("Levels", canvas);
        menu.exitPanel = Panel("Exit", canvas, false);
        return menu;
    }

    /// <summary>
    /// The child Text is what the tests read to see which option string the tumbler shows.
    /// </summary>
    static Tumbler Tumbler(Transform parent, Tumbler.TumblerTypes type, params string[] options)
    {
        Tumbler tumbler = Add<Tumbler>(parent);
        tumbler.tumblerType = type;
        tumbler.localeStrings = options;
        tumbler.text = Add<Text>(tumbler.transform);
        return tumbler;
    }

    /// <summary>
    /// Music and sound offer "On" then "Off", and the joystick offers "Right" then "Left". Option 1
    /// is therefore the second string in each list.
    /// </summary>
    static SettingsPanel Settings()
    {
        SettingsPanel settings = Panel("Options").gameObject.AddComponent<SettingsPanel>();
        settings.musicTumbler = Tumbler(settings.transform, GUI.Tumbler.TumblerTypes.musicTumbler, "On", "Off");
        settings.soundTumbler = Tumbler(settings.transform, GUI.Tumbler.TumblerTypes.soundTumbler, "On", "Off");
        settings.joystickTumbler = Tumbler(settings.transform, GUI.Tumbler.TumblerTypes.joystickTumbler, "Right", "Left");
        return settings;
    }

    [Fact]
    public void MenuButtonsOpenTheirPanelsAndEscapeTheExitPanel()
    {
        MainMenu menu = null;
        // menu is set only inside the build lambda, so it is non-null only after Load has loaded
        // the scene and run its frame.
        Load("MainMenu", () => menu = Menu());
        menu.optionsPanelClick();
        // Twenty frames give the options panel's 0.25 s slide time to reach (0, 0), the position
        // IsOpen treats as open.
        Host.Frame(20);
        Assert.True(IsOpen(menu.optionsPanel));
        Assert.False(IsOpen(menu.stylePanel));

        menu.optionsPanel.Close();
        Host.Frame(20);
        // Close slides the panel back to the (0, -800) start that Panel gave it.
        Assert.Equal(new Vector2(0, -800), ((RectTransform)menu.optionsPanel.transform).anchoredPosition);
        Assert.False(IsOpen(menu.exitPanel));
        // With the options panel closed again, one Escape press and one frame are enough to bring
        // up the exit panel.
        Host.Press(KeyCode.Escape);
        Host.Frame();
        Assert.True(IsOpen(menu.exitPanel));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void BackFromALevelReopensItsMenuPanels(bool multiplayer)
    {
        // The flag is set before BackToMenu, so the MainMenu built by the reload reads the mode
        // when it picks which panels to reopen.
        GameData.Instance.MultiplayerMode = multiplayer;
        MainMenu menu = null;
        // The build is only registered here, because BackToMenu itself triggers the load and the
        // lambda captures the menu it builds.
        Host.Scenes["MainMenu"] = () => menu = Menu();
        Add<MenuButton>().BackToMenu();
        Host.Frame(20);
        Assert.Equal("MainMenu", Scene);
        // In solo mode both the 1Player and level-select panels must be open. In multiplayer at
        // least one of them is closed and the multiplayer panel is open instead.
        Assert.Equal(!multiplayer, IsOpen(menu._1PlayerPanel) && IsOpen(menu.levelSelectPanel));
        Assert.Equal(multiplayer, IsOpen(menu.multiplayerPanel));
    }

    [Fact]
    public void OptionsTakeEffectAtOnceAndTheSavedOnesShowOnTheNextRun()
    {
        SettingsPanel settings = null;
        MusicManager music = null;
        Load("MainMenu", () => { music = Music(); settings = Settings(); });
        Host.Frame();
        // With two options the tumbler wraps, so two right clicks mute the music and then unmute
        // it.
        settings.musicTumbler.OnRightClick();
        Assert.True(music.GetComponent<AudioSource>().mute);
        settings.musicTumbler.OnRightClick();
        Assert.False(music.GetComponent<AudioSource>().mute);
        // Starting from option 0, a left click wraps music and sound to option 1 and a right click
        // moves the joystick to 1. That is why option 1 is expected for all three after the
        // restart.
        settings.musicTumbler.OnLeftClick();
        settings.soundTumbler.OnLeftClick();
        settings.joystickTumbler.OnRightClick();
        Assert.Equal("Off", settings.soundTumbler.text.text);
        // Back stores the options, and Restart drops every object so the next run reads them from
        // the save.
        settings.OnBackClick();

        Restart();
        // The rebuilt menu includes a SoundManager so that the saved sound-off setting can be seen
        // taking effect.
        Host.Scenes["MainMenu"] = () => { Sound(); settings = Settings(); };
        SceneManager.LoadScene("Splash");
        Host.Frame();
        SceneManager.LoadScene("MainMenu");
        Host.Frame();
        Assert.Equal(new[] { 1, 1, 1 }, new[] { settings.musicTumbler.curOption, settings.soundTumbler.curOption, settings.joystickTumbler.curOption });
        Assert.Equal("Left", settings.joystickTumbler.text.text);
        // With sound saved as off, a click sound does not start the source playing.
        SoundManager.Instance.PlayClick();
        Assert.False(SoundManager.Instance.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void AStyleMovesThePointerIsLoggedSavedAndColoursTheTexts()
    {
        StylePanel style = null;
        Load("MainMenu", () =>
        {
            // The analytics object gives the style click somewhere to log its event, and the test
            // reads that event through the captured console output.
            Add<GoogleAnalyticsV4>();
            style = Panel("Style").gameObject.AddComponent<StylePanel>();
            style.buttons = Enumerable.Range(0, 3).Select(i => Add<Button>(style.transform)).ToArray();
            for (int i = 0; i < 3; i++)
            {
                ((RectTransform)style.buttons[i].transform).anchoredPosition = new Vector2(200 * i, 0);
                Add<Text>(style.buttons[i].transform);
            }
            style.Selector = Add<Image>(style.transform);
        });
        style.OnWhiteThemeClick();
        Assert.Equal(200, style.Selector.rectTransform.anchoredPosition.x);
        Assert.Contains("WhiteStyleSelected", log.ToString());
        style.OnColorThemeClick();
        // The colour theme is style 2, as the check after the restart shows. Back is the click
        // that stores it.
        style.OnBackClick();

        Restart();
        Assert.Equal(2, GameData.Instance.backgroundStyle);
        StickMan player = null;
        Load("Level0", () =>
        {
            Arena();
            player = Fighter("P1", Vector3.zero);
            // Under style 2, the label, the nickname, the timer's Text and Value, and the
            // level-end text are all expected to be black once the fighter has been hit and two
            // frames have run.
            Make("Label", null, typeof(Text), typeof(TextColor));
            Make("Nick", null, typeof(Text), typeof(PlayerNickname));
        });
        player.Hit(100);
        Host.Frame(2);
        foreach (string text in new[] { "Label", "Nick", "Text", "Value", "LevelEndText" })
            Assert.Equal(Color.black, Find<Text>(text).color);
    }

    [Fact]
    public void ContinueLoadsTheCurrentLevelOfThePanel()
    {
        // Solo and two-player levels are given different values, so the loaded scene shows which
        // field the panel read.
        GameData.Instance.curSoloLevel = 1;
        GameData.Instance.curTwoPlayersLevel = 2;
        Add<StartGamePanel>().OnContinueClick();
        Host.Frame();
        Assert.Equal("Level1", Scene);
        StartGamePanel twoPlayers = Add<StartGamePanel>();
        twoPlayers.TwoPlayersPanel = true;
        twoPlayers.OnContinueClick();
        Host.Frame();
        Assert.Equal("Level2", Scene);
    }

    [Fact]
    public void ALevelButtonLoadsItsLevelAndIsCoveredWhileLocked()
    {
        var buttons = new lvlButton[3];
        Load("MainMenu", () =>
        {
            Transform list = Panel("Levels").transform;
            for (int i = 0; i < 3; i++)
            {
                buttons[i] = Add<lvlButton>(list);
                buttons[i].lockedImage = Add<Image>(buttons[i].transform);
            }
        });
        // On a new save only the first level is unlocked, so the locked images on buttons 1 and 2
        // are enabled.
        Assert.Equal(new[] { false, true, true }, buttons.Select(b => b.lockedImage.enabled));
        buttons[2].LoadLevel();
        Host.Frame();
        Assert.Equal("Level2", Scene);
    }

    /// <summary>
    /// Builds the selector panel: a caption whose word table key is PvP, four selectors with 8
    /// sprites each, each with a CurItem image for the current sprite, plus loading text,
    /// no-connection text, a name field and a start button.
    /// </summary>
    static SelectorPanel Selectors()
    {
        UIPanel panel = Panel("Selectors");
        SelectorPanel selectors = panel.gameObject.AddComponent<SelectorPanel>();
        selectors.caption = Make("Caption", panel.transform, typeof(Text), typeof(LocaleString)).GetComponent<Text>();
        selectors.caption.GetComponent<LocaleString>().Key = "PvP";
        Selector[] four = Enumerable.Range(0, 4).Select(i => Add<Selector>(panel.transform)).ToArray();
        foreach (Selector selector in four)
        {
            selector.sprites = Sprites(8);
            Make("CurItem", selector.transform, typeof(Image));
        }
        selectors.P1HeroSelector = four[0];
        selectors.P1WeaponSelector = four[1];
        selectors.P2HeroSelector = four[2];
        selectors.P2WeaponSelector = four[3];
        selectors.loadingText = Add<Text>(panel.transform);
        selectors.noConnectionText = Add<Text>(panel.transform);
        selectors.inputText = Add<InputField>(panel.transform);
        selectors.startButton = Add<Button>(panel.transform);
        return selectors;
    }

    [Fact]
    public void SelectorsWrapAndPlayerTwoSkipsPlayerOnesHero()
    {
        SelectorPanel p = null;
        Load("MainMenu", () => p = Selectors());
        // With 8 sprites, PrevItem from item 0 wraps to 7, and after the frames CurItem shows
        // sprite 7.
        p.P1HeroSelector.PrevItem();
        Host.Frame(20);
        Assert.Equal(7, p.P1HeroSelector.curItem);
        Assert.Same(p.P1HeroSelector.sprites[7], p.P1HeroSelector.transform.Find("CurItem").GetComponent<Image>().sprite);
        p.P2HeroSelector.PrevItem();
        Assert.Equal(0, p.P2HeroSelector.curItem);
        p.P1HeroSelector.NextItem();
        Assert.Equal(0, p.P1HeroSelector.curItem);
        Assert.Equal(0, p.P2HeroSelector.curItem);
    }

    [Theory]
    [InlineData(false, true, "Player vs Player", "PlayerVsPlayer")]
    [InlineData(true, false, "Endless", "EndlessModeLevelSolo")]
    [InlineData(true, true, "Endless", "EndlessModeLevelTwoPlayers")]
    [InlineData(false, false, "Player vs Player", "MainMenu")]
    public void StartOpensTheMatchOfTheModeWithThePicks(bool endless, bool twoPlayers, string caption, string scene)
    {
        SelectorPanel p = null;
        Load("MainMenu", () => p = Selectors());
        GameData.Instance.EndlessMode = endless;
        GameData.Instance.TwoPlayersMode = twoPlayers;
        // Show sets the caption from the mode: "Endless" in endless mode, otherwise the PvP entry
        // "Player vs Player".
        p.GetComponent<UIPanel>().Show();
        Assert.Equal(caption, p.caption.text);
        // NextItem moves player one's hero from 0 to 1. Starting a match stores 1 in p1Hero; with
        // neither endless nor two players the game stays on MainMenu and p1Hero remains 0.
        p.P1HeroSelector.NextItem();
        p.OnStartClick();
        Host.Frame();
        Assert.Equal(scene, Scene);
        Assert.Equal(scene == "MainMenu" ? 0 : 1, GameData.Instance.p1Hero);
    }

    [Fact]
    public void MultiplayerNeedsANicknameAndANetworkThenWaitsForAnOpponent()
    {
        SelectorPanel p = null;
        Load("MainMenu", () => p = Selectors());
        GameData.Instance.MultiplayerMode = true;
        p.GetComponent<UIPanel>().Show();
        Assert.Equal("Multiplayer", p.caption.text);
        // A two-letter nickname does not start the wait, so the loading text stays hidden.
        p.inputText.text = "Al";
        p.OnStartClick();
        Assert.False(p.loadingText.gameObject.activeSelf);

        p.inputText.text = "Alice";
        // Host.Reachability sets the network state the game reads. Without a network the
        // no-connection text appears instead of the wait.
        Host.Reachability = NetworkReachability.NotReachable;
        p.OnStartClick();
        Assert.True(p.noConnectionText.gameObject.activeSelf);
        Host.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        p.OnStartClick();
        Assert.True(p.loadingText.gameObject.activeSelf);
        // After 110 frames the game is still waiting on MainMenu. By 610 frames one of the scenes
        // Multiplayer1 to Multiplayer9 is loaded and the nickname has been stored.
        Host.Frame(110);
        Assert.Equal("MainMenu", Scene);
        Host.Frame(500);
        Assert.Matches("^Multiplayer[1-9]$", Scene);
        Assert.Equal("Alice", GameData.Instance.p1nick);
    }

    [Fact]
    public void BackCancelsTheWaitForAnOpponent()
    {
        SelectorPanel p = null;
        Load("MainMenu", () => p = Selectors());
        GameData.Instance.MultiplayerMode = true;
        p.inputText.text = "Alice";
        p.OnStartClick();
        p.OnBackClick();
        // 620 frames is more than the 610 the previous test needed to reach a match, so still
        // being on MainMenu shows that Back ended the wait.
        Host.Frame(620);
        Assert.Equal("MainMenu", Scene);
    }

    [Fact]
    public void WordsComeFromTheTableOrStayTheirKeys()
    {
        Load("MainMenu", () =>
        {
            // PvP is in the word table and Shop is not, so the second Text keeps its key as its
            // words.
            Make("Known", null, typeof(Text), typeof(LocaleString)).GetComponent<LocaleString>().Key = "PvP";
            Make("Unknown", null, typeof(Text), typeof(LocaleString)).GetComponent<LocaleString>().Key = "Shop";
        });
        Assert.Equal("Player vs Player", Find<Text>("Known").text);
        Assert.Equal("Shop", Find<Text>("Unknown").text);
    }

    [Fact]
    public void MusicPlaysALevelClipThenTheMenuClipMutedWhileOff()
    {
        MusicManager music = null;
        Load("Splash", () => music = Music());
        AudioSource source = music.GetComponent<AudioSource>();
        // Music is turned off before Level0 loads. The level takes one of clips 1 to 3 and leaves
        // the source muted, while MainMenu takes clip 0 and plays it unmuted.
        GameData.Instance.Music = false;
        SceneManager.LoadScene("Level0");
        Host.Frame();
        Assert.Contains(source.clip, music.musicClip.Skip(1));
        Assert.True(source.mute);

        GameData.Instance.Music = true;
        SceneManager.LoadScene("MainMenu");
        Host.Frame();
        Assert.Same(music.musicClip[0], source.clip);
        Assert.True(source.isPlaying && !source.mute);
    }

    [Fact]
    public void AScenesAnalyticsStartsAndStopsASession()
    {
        // One scene load with Analytics present is expected to log both a session start and a
        // session stop through the GoogleAnalyticsV4 object.
        Load("MainMenu", () => { Add<GoogleAnalyticsV4>(); Add<Analytics>(); });
        Assert.Contains("session started", log.ToString());
        Assert.Contains("session stopped", log.ToString());
    }

    [Fact]
    public void NicknamesShowPlayerOnesOrDrawTheOpponents()
    {
        // p1nick is set before the load. The plain nickname shows it in white, while the random
        // one draws from oppNicks and stores its pick in p2nick.
        GameData.Instance.p1nick = "Alice";
        PlayerNickname theirs = null;
        Load("Multiplayer1", () =>
        {
            Make("Mine", null, typeof(Text), typeof(PlayerNickname));
            theirs = Make("Theirs", null, typeof(Text), typeof(PlayerNickname)).GetComponent<PlayerNickname>();
            theirs.randomNick = true;
            theirs.oppNicks = new[] { "Bob", "Eve" };
        });
        Assert.Equal("Alice", Find<Text>("Mine").text);
        Assert.Equal(Color.white, Find<Text>("Mine").color);
        Assert.Contains(Find<Text>("Theirs").text, theirs.oppNicks);
        Assert.Equal(GameData.Instance.p2nick, Find<Text>("Theirs").text);
    }

    [Fact]
    public void APanelEffectSlidesThePanelToTheTarget()
    {
        PanelEffect effect = Add<PanelEffect>();
        // With moveSpeed 0.5 and 60 frames the panel is expected to arrive. Vector3's == allows a
        // tiny tolerance, so the check passes even if the final position is not exact.
        effect.moveSpeed = 0.5f;
        effect.ActivateEffect(new Vector3(100, 50, 5));
        Host.Frame(60);
        Assert.True(effect.transform.position == new Vector3(100, 50, 5));
    }
}
