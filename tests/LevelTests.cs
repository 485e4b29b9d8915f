/*
 * Level tests set GameData.Instance's mode flags before Load and build an arena with players,
 * enemies and UI pieces. They then step frames and assert on shown texts, level state, scene
 * names, time scale and unlocked levels. Button tests call the button methods directly and check
 * the loaded Scene one frame later.
 */
using Game;
using GUI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : Stage
{
    [Fact]
    public void WavesComeWhenNoneIsAliveGrowEveryTenWavesAndBringABoss()
    {
        // Set before Load so the endless level reads it as it is built.
        GameData.Instance.EndlessMode = true;
        EnemiesSpawner spawner = null;
        Load("EndlessModeLevelSolo", () =>
        {
            Arena();
            Fighter("P1", new Vector3(0, -20, 0));
            spawner = Add<EnemiesSpawner>();
            spawner.enemyNumText = Add<Text>(spawner.transform);
            spawner.enemiesPrefabs = new[] { Host.Prefab(() => Fighter("Enemy", Vector3.zero, false).gameObject) };
            spawner.bossesPrefabs = new[] { Host.Prefab(() => Fighter("Boss", Vector3.zero, false).gameObject) };
        });
        // Wave 1 is expected on screen after 31 frames.
        Host.Frame(31);
        for (int wave = 1; wave <= 11; wave++)
        {
            Assert.Equal("Wave " + wave, spawner.enemyNumText.text);
            EnemyAI[] alive = Object.FindObjectsOfType<EnemyAI>();
            // One enemy per wave through wave 10, whose single enemy is the boss, then two at wave
            // 11, so the count grows every ten waves.
            Assert.Equal(wave < 11 ? 1 : 2, alive.Length);
            Assert.Equal(wave == 10 ? "Boss(Clone)" : "Enemy(Clone)", alive[0].name);
            foreach (EnemyAI enemy in alive)
                enemy.GetComponent<StickMan>().Hit(1);
            Host.Frame();
            Assert.All(alive, enemy => Assert.True(enemy == null));
            // Jumping curWave to 200 should make the next wave shown Wave 201.
            if (wave == 11) spawner.curWave = 200;
            Host.Frame(120);
        }
        Assert.Equal("Wave 201", spawner.enemyNumText.text);
    }

    [Fact]
    public void ALevelIsTimedWonShownAndUnlocksTheNext()
    {
        LevelManager level = null;
        StickMan enemy = null;
        Load("Level0", () =>
        {
            level = Arena();
            Fighter("P1", new Vector3(-3, 0, 0));
            enemy = Fighter("Enemy", new Vector3(3, 0, 0), false);
        });
        Assert.True(level.active);
        Host.Frame(60);
        // After 60 frames the timer text reads 1.0.
        Assert.Equal("1.0", Find<Text>("Value").text);

        enemy.Hit(100);
        Host.Frame();
        // Killing the only enemy ends and wins the level within a frame. 120 frames later the
        // white Win! text and the result panel are shown, and the timer still reads 1.0.
        Assert.True(level.completed && level.isWin && !level.active);
        Text end = level.levelEndText.GetComponent<Text>();
        Host.Frame(120);
        Assert.Equal("Win!", end.text);
        Assert.Equal(Color.white, end.color);
        Assert.True(IsOpen(level.resultPanel));
        Assert.Equal("1.0", Find<Text>("Value").text);
        // Winning sets curSoloLevel to 1, and after Restart level 1 is unlocked while level 2
        // stays locked.
        Assert.Equal(1, GameData.Instance.curSoloLevel);
        Restart();
        Assert.False(GameData.Instance.Levels[1].locked);
        Assert.True(GameData.Instance.Levels[2].locked);
    }

    [Theory]
    [InlineData("solo", false, "Lose!", false)]
    [InlineData("pvp", true, "Player 1 wins!", true)]
    [InlineData("pvp", false, "Player 2 wins!", false)]
    [InlineData("endless", false, "You died!", false)]
    public void TheLevelEndsWithTheResultOfItsMode(string mode, bool secondDies, string result, bool isWin)
    {
        // Each case sets the mode flags, and P2 is a player only in pvp. In pvp the surviving
        // player wins and isWin follows whether P2 died; solo and endless deaths give their own
        // texts. Level 1 stays locked in every case.
        GameData.Instance.TwoPlayersMode = mode == "pvp";
        GameData.Instance.EndlessMode = mode == "endless";
        LevelManager level = null;
        StickMan p1 = null, p2 = null;
        Load("Level0", () =>
        {
            level = Arena();
            p1 = Fighter("P1", new Vector3(-3, 0, 0));
            p2 = Fighter("P2", new Vector3(3, 0, 0), mode == "pvp", true);
        });
        (secondDies ? p2 : p1).Hit(100);
        Host.Frame(2);
        Assert.True(level.completed);
        Assert.Equal(isWin, level.isWin);
        Assert.Equal(result, level.levelEndText.GetComponent<Text>().text);
        Assert.True(GameData.Instance.Levels[1].locked);
    }

    [Fact]
    public void EscapePausesTheLevelAndLeavingItRestartsTime()
    {
        Load("Level0", () =>
        {
            Arena();
            Add<PauseButton>();
            Fighter("P1", new Vector3(-3, 0, 0));
            Fighter("Enemy", new Vector3(3, 0, 0), false);
        });
        Host.Frame(10);
        // Escape pauses within two frames and stops time, and the timer text must stay the same
        // over 30 frames.
        Host.Press(KeyCode.Escape);
        Host.Frame(2);
        Assert.True(LevelManager.Instance.paused);
        Assert.Equal(0, Time.timeScale);
        string time = Find<Text>("Value").text;
        Host.Frame(30);
        Assert.Equal(time, Find<Text>("Value").text);

        // Leaving to the menu must load MainMenu and put timeScale back to 1.
        Add<MenuButton>().BackToMenu();
        Host.Frame();
        Assert.Equal("MainMenu", Scene);
        Assert.Equal(1, Time.timeScale);
    }

    [Theory]
    [InlineData("Level0", "Level1")]
    [InlineData("Level2", "Level0")]
    public void NextLoadsTheFollowingLevelAndWrapsAfterTheLast(string from, string to)
    {
        Load(from, () => Add<NextButton>());
        Find<NextButton>("NextButton").LoadNextLevel();
        Host.Frame();
        Assert.Equal(to, Scene);
    }

    [Fact]
    public void RestartLoadsTheLevelAnew()
    {
        Load("Level1", () => Add<Restart>());
        Restart restart = Find<Restart>("Restart");
        // A slowed timeScale checks that restarting resets it; the old Restart must be destroyed
        // and a new one found in the reloaded scene.
        Time.timeScale = 0.35f;
        restart.RestartLevel();
        Host.Frame();
        Assert.Equal("Level1", Scene);
        Assert.True(restart == null && Find<Restart>("Restart") != null);
        Assert.Equal(1, Time.timeScale);
    }
}
