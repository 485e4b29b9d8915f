/*
 * Checks saving: a first launch through Splash reaches MainMenu with three levels (only Level0
 * unlocked), one of each booster, a prefs file and a "Saved" key. SaveGame stores GameData as
 * encrypted JSON under "GameData", and Restart loads it back. A save holding fewer levels is
 * padded with locked ones when read.
 */
using System.IO;
using Assets.Scripts.Common;
using Game;
using GUI;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SaveTests : Stage
{
    [Fact]
    public void FirstRunOpensTheMenuAndSavesANewGame()
    {
        Host.Scenes["Splash"] = () => Add<Splash>();
        // Index 0 is expected to load Splash, whose component moves on to MainMenu within two
        // frames.
        SceneManager.LoadScene(0);
        Host.Frame(2);

        Assert.Equal("MainMenu", Scene);
        GameData data = GameData.Instance;
        Assert.Equal(new[] { "Level0", "Level1", "Level2" }, System.Array.ConvertAll(data.Levels, l => l.name));
        Assert.Equal(new[] { false, true, true }, System.Array.ConvertAll(data.Levels, l => l.locked));
        Assert.Equal(new[] { 1, 1, 1 }, new[] { data.healBoosters, data.weaponBoosters, data.powerBoosters });
        Assert.True(File.Exists(Host.PrefsPath));
        Assert.True(PlayerPrefs.HasKey("Saved"));
    }

    [Fact]
    public void TheSaveIsEncryptedAndLoadedByTheNextRun()
    {
        GameData data = GameData.Instance;
        data.Levels[1].locked = false;
        data.curSoloLevel = 1;
        data.Music = false;
        data.SaveGame();
        string saved = PlayerPrefs.GetString("GameData");
        // The stored string has no field names in it. Decrypting it with the same parameters gives
        // JSON containing the field.
        Assert.DoesNotContain("curSoloLevel", saved);
        Assert.Contains("\"curSoloLevel\":1", Crypto.Decrypt(saved, "YOUR_PASSPHRASE", "YOUR_SALT", "SHA1", 2, "YOUR_INIT_VECTOR", 256));

        // After Restart the unlocked level, the current level and the music flag come back, and
        // Level2 stays locked.
        Restart();
        data = GameData.Instance;
        Assert.Equal(1, data.curSoloLevel);
        Assert.False(data.Music);
        Assert.False(data.Levels[1].locked);
        Assert.True(data.Levels[2].locked);
    }

    [Fact]
    public void ASaveWithFewerLevelsGrowsWithLockedOnes()
    {
        GameData data = GameData.Instance;
        // A one-level save is read back as three levels. Level0 keeps its twoPlayers flag and
        // stays unlocked, while the added levels come in locked and one-player only. healBoosters
        // reads back as 1, not the saved 5.
        data.Levels = new[] { new GameData.Level { name = "Level0", twoPlayers = true } };
        data.healBoosters = 5;
        data.SaveGame();

        Restart();
        data = GameData.Instance;
        Assert.Equal(3, data.Levels.Length);
        Assert.True(data.Levels[0].twoPlayers && !data.Levels[0].locked);
        Assert.True(data.Levels[2].locked && data.Levels[2].onePlayer && !data.Levels[2].twoPlayers);
        Assert.Equal(1, data.healBoosters);
    }
}
