// The start: plays the engine's part. It gives the Splash, MainMenu and Level0 scenes as a scene
// file would hold them (blank placeholder sprites and clips), then plays through them: the menu,
// the one-player panel, Continue, and Level0 won by the player's hits on the enemy.
using System;
using System.IO;
using Game;
using GUI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    static string shownScene = "";

    public static void Main()
    {
        Host.PrefsPath = Path.Combine(Path.GetTempPath(), "stickman-example-prefs.json");
        File.Delete(Host.PrefsPath);
        Host.Scenes["Splash"] = BuildSplash;
        Host.Scenes["MainMenu"] = BuildMainMenu;
        Host.Scenes["Level0"] = BuildLevel;

        SceneManager.LoadScene(0);
        Run(5);
        UnityEngine.Object.FindObjectOfType<MainMenu>()._1PlayerClick();
        Run(30);
        UnityEngine.Object.FindObjectOfType<StartGamePanel>().OnContinueClick();
        Run(5);

        Host.Axes["P1Horizontal"] = 0.5f;
        Transform hand = GameObject("Hand").transform, head = GameObject("Head").transform;
        Text endText = UnityEngine.Object.FindObjectOfType<LevelManager>().levelEndText.GetComponent<Text>();
        for (int hits = 0; !LevelManager.Instance.completed && hits < 20; hits++)
        {
            Console.WriteLine("Hit on the enemy's head");
            hand.SendMessage("OnCollisionEnter2D", new Collision2D(head, head.position, Vector2.right));
            Run(60);
        }
        Run(120);
        Console.WriteLine("Timer: " + GameObject("Value").GetComponent<Text>().text);
        Console.WriteLine("Level end: " + endText.text);
        Console.WriteLine("Result panel open: " + LevelManager.Instance.resultPanel.gameObject.activeSelf);
    }

    static void Run(int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            Host.Frame();
            if (SceneManager.GetActiveScene().name != shownScene)
            {
                shownScene = SceneManager.GetActiveScene().name;
                Console.WriteLine("Scene loaded: " + shownScene);
            }
        }
    }

    static GameObject GameObject(string name) => Array.Find(UnityEngine.Object.FindObjectsOfType<Transform>(), t => t.name == name).gameObject;

    static GameObject Make(string name, Transform parent, params Type[] components)
    {
        var go = new GameObject(name, components);
        go.transform.SetParent(parent);
        go.transform.localPosition = Vector3.zero;
        return go;
    }

    static T Add<T>(string name, Transform parent = null) where T : Component =>
        Make(name, parent, typeof(RectTransform), typeof(T)).GetComponent<T>();

    static AudioClip[] Clips(int count)
    {
        var clips = new AudioClip[count];
        for (int i = 0; i < count; i++)
            clips[i] = new AudioClip { name = "blank" + i };
        return clips;
    }

    static void BuildSplash()
    {
        Add<GameData>("DataHolder");
        var music = Make("Music", null, typeof(AudioSource), typeof(MusicManager)).GetComponent<MusicManager>();
        music.musicClip = Clips(4);
        var sound = Make("Sound", null, typeof(AudioSource), typeof(SoundManager)).GetComponent<SoundManager>();
        AudioClip[] clips = Clips(4);
        sound.clickClip = clips[0];
        sound.hitClip = clips[1];
        sound.noDamageClip = clips[2];
        sound.explosionClip = clips[3];
        Add<Splash>("Splash");
    }

    static UIPanel Panel(string name, Transform parent, bool effect)
    {
        var go = Make(name, parent, typeof(RectTransform));
        ((RectTransform)go.transform).anchoredPosition = effect ? new Vector2(0, -800) : Vector2.zero;
        UIPanel panel = go.AddComponent<UIPanel>();
        panel.effect = effect;
        panel.effectTime = 0.3f;
        return panel;
    }

    static void BuildMainMenu()
    {
        Add<GoogleAnalyticsV4>("GoogleAnalytics");
        Add<Analytics>("Analytics").sceneName = "MainMenu";
        Transform canvas = Add<Canvas>("Canvas").transform;
        MainMenu menu = Add<MainMenu>("Menu", canvas);
        menu._1PlayerPanel = Panel("1PlayerPanel", canvas, true);
        menu.levelSelectPanel = Panel("LevelSelectPanel", canvas, true);
        menu.exitPanel = Panel("ExitPanel", canvas, false);
        StartGamePanel start = menu._1PlayerPanel.gameObject.AddComponent<StartGamePanel>();
        start.LevelSelectPanel = menu.levelSelectPanel;
    }

    static GameObject Part(string name, Transform root, string tag, DamageReceiver.elements part)
    {
        GameObject go = Make(name, root, typeof(Rigidbody2D), typeof(StickPart), typeof(DamageReceiver), typeof(SpriteRenderer));
        go.tag = tag;
        go.GetComponent<DamageReceiver>().body_part = part;
        return go;
    }

    static void BuildLevel()
    {
        GameObject cam = Make("Camera", null, typeof(Camera), typeof(Camera2DFollow));
        cam.transform.position = new Vector3(0, 0, -10);
        Transform canvas = Add<Canvas>("Canvas").transform;
        Text label = Add<Text>("TimeLabel", canvas);
        label.text = "Time";
        Add<Text>("Value", Add<Timer>("Timer", label.transform).transform);
        LevelManager level = Add<LevelManager>("LevelManager");
        level.resultPanel = Panel("ResultPanel", canvas, false);
        level.levelEndText = Make("LevelEndText", canvas, typeof(RectTransform), typeof(Text), typeof(LevelEndText));
        level.levelEndText.SetActive(false);

        GameObject player = Make("Player", null, typeof(StickMan));
        player.transform.position = new Vector3(-3, 0, 0);
        Part("Body", player.transform, "Player", DamageReceiver.elements.torso).AddComponent<PlayerController>();
        DamageDealer fist = Part("Hand", player.transform, "Player", DamageReceiver.elements.hand).AddComponent<DamageDealer>();
        fist.damager_type = DamageDealer.elements.hand;
        fist.bloodParticlesPrefab = Host.Prefab(() => new GameObject("Blood"));
        fist.hitParticlesPrefab = Host.Prefab(() => new GameObject("Sparks"));
        fist.hitTextPrefab = Host.Prefab(() => new GameObject("HitText", typeof(RectTransform), typeof(Text), typeof(Popup)));

        GameObject enemy = Make("Enemy", null, typeof(StickMan), typeof(EnemyAI));
        enemy.transform.position = new Vector3(3, 0, 0);
        Part("Head", enemy.transform, "Enemy", DamageReceiver.elements.head);
    }
}
