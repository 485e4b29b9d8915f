/*
 * The constructor resets Host, points the prefs at one fixed temp file, deletes that file so every
 * test starts as a first launch, and sends console output into log. Dispose resets Host again.
 * Host, SceneManager, GameData.Instance and that shared file are all global, which is why tests
 * run one at a time. Load registers a scene's build and then loads it, Make and Add create
 * objects, and the rest assemble panels, audio, a level and fighters.
 */
using System;
using System.IO;
using System.Linq;
using Game;
using GUI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts a new run of the game on the engine stand-in, with its own save file, and
/// builds its scenes as a scene file would hold them.
/// </summary>
public abstract class Stage : IDisposable
{
    /// <summary>
    /// Holds everything written to Console during the test, which is how analytics messages are
    /// checked.
    /// </summary>
    protected readonly StringWriter log = new StringWriter();

    protected Stage()
    {
        Host.Reset();
        Host.PrefsPath = Path.Combine(Path.GetTempPath(), "stickman-tests-prefs.json");
        File.Delete(Host.PrefsPath);
        // Console output stays redirected to this test's log until another Stage constructor
        // replaces it.
        Console.SetOut(log);
    }

    public void Dispose() => Host.Reset();

    protected static string Scene => SceneManager.GetActiveScene().name;

    /// <summary>A new run of the game: every object gone, the save read again from its file.</summary>
    protected static void Restart() => Host.Reset();

    /// <summary>
    /// The build stays registered under the scene's name, so a later load of the same name in that
    /// run builds it again.
    /// </summary>
    protected static void Load(string scene, Action build)
    {
        Host.Scenes[scene] = build;
        SceneManager.LoadScene(scene);
        Host.Frame();
    }

    protected static GameObject Make(string name, Transform parent, params Type[] components)
    {
        // Every object gets a RectTransform first, so Panel, IsOpen and the tests can cast its
        // transform to RectTransform.
        var go = new GameObject(name, components.Prepend(typeof(RectTransform)).ToArray());
        go.transform.SetParent(parent);
        go.transform.localPosition = Vector3.zero;
        return go;
    }

    protected static T Add<T>(Transform parent = null) where T : Component => Make(typeof(T).Name, parent, typeof(T)).GetComponent<T>();

    /// <summary>
    /// Takes the first Transform with that name; First throws InvalidOperationException if none
    /// exists.
    /// </summary>
    protected static T Find<T>(string name) => UnityEngine.Object.FindObjectsOfType<Transform>().First(t => t.name == name).GetComponent<T>();

    protected static Sprite[] Sprites(int count) => Enumerable.Range(0, count).Select(i => new Sprite()).ToArray();

    /// <summary>
    /// A sliding panel starts at (0, -800) and counts as open at (0, 0). A panel without the effect
    /// starts at zero and counts as open by its active flag.
    /// </summary>
    protected static UIPanel Panel(string name, Transform parent = null, bool effect = true)
    {
        var go = Make(name, parent);
        ((RectTransform)go.transform).anchoredPosition = effect ? new Vector2(0, -800) : Vector2.zero;
        UIPanel panel = go.AddComponent<UIPanel>();
        panel.effect = effect;
        panel.effectTime = 0.25f;
        return panel;
    }

    protected static bool IsOpen(UIPanel panel) =>
        panel.effect ? ((RectTransform)panel.transform).anchoredPosition == Vector2.zero : panel.gameObject.activeSelf;

    protected static MusicManager Music()
    {
        var music = Make("Music", null, typeof(AudioSource), typeof(MusicManager)).GetComponent<MusicManager>();
        // Four clips named clip0 to clip3. The music test expects clip 0 in the menu and one of
        // the others in a level.
        music.musicClip = Enumerable.Range(0, 4).Select(i => new AudioClip { name = "clip" + i }).ToArray();
        return music;
    }

    protected static SoundManager Sound()
    {
        var sound = Make("Sound", null, typeof(AudioSource), typeof(SoundManager)).GetComponent<SoundManager>();
        // One clip is shared by all four sound fields.
        sound.clickClip = sound.hitClip = sound.noDamageClip = sound.explosionClip = new AudioClip();
        return sound;
    }

    /// <summary>A level's fixed parts: camera, timer, level manager with its end text and result panel.</summary>
    protected static LevelManager Arena()
    {
        Sound();
        Make("Camera", null, typeof(Camera), typeof(Camera2DFollow)).transform.position = new Vector3(0, 0, -10);
        Transform canvas = Add<Canvas>().transform;
        // The timer sits on an object under a canvas Text and has a "Value" Text child; the style
        // test checks the colours of both.
        Make("Value", Make("Timer", Add<Text>(canvas).transform, typeof(Timer)).transform, typeof(Text));
        LevelManager level = Add<LevelManager>();
        level.resultPanel = Panel("ResultPanel", canvas, false);
        level.levelEndText = Make("LevelEndText", canvas, typeof(Text), typeof(LevelEndText));
        // The end text starts inactive, so it is shown only when the level manager turns it on.
        level.levelEndText.SetActive(false);
        return level;
    }

    /// <summary>A fighter: a StickMan root with a body, a head and a punching hand.</summary>
    protected static StickMan Fighter(string name, Vector3 at, bool player = true, bool second = false)
    {
        GameObject root = Make(name, null, typeof(StickMan));
        root.transform.position = at;
        // Enemies get EnemyAI, and their parts are tagged "Enemy" instead of "Player". Only
        // players get a PlayerController on the body.
        if (!player)
            root.AddComponent<EnemyAI>();
        string tag = player ? "Player" : "Enemy";
        GameObject body = Part("Body", root, tag, DamageReceiver.elements.torso);
        if (player)
            body.AddComponent<PlayerController>().secondPlayer = second;
        Part("Head", root, tag, DamageReceiver.elements.head);
        DamageDealer hand = Part("Hand", root, tag, DamageReceiver.elements.hand).AddComponent<DamageDealer>();
        hand.damager_type = DamageDealer.elements.hand;
        // Host.Prefab factories supply the blood, sparks and hit-text objects that the hand
        // creates on a hit.
        hand.bloodParticlesPrefab = Host.Prefab(() => new GameObject("Blood"));
        hand.hitParticlesPrefab = Host.Prefab(() => new GameObject("Sparks"));
        hand.hitTextPrefab = Host.Prefab(() => new GameObject("HitText", typeof(RectTransform), typeof(Text), typeof(GUI.Popup)));
        return root.GetComponent<StickMan>();
    }

    protected static GameObject Part(string name, GameObject root, string tag, DamageReceiver.elements part)
    {
        GameObject go = Make(name, root.transform, typeof(Rigidbody2D), typeof(StickPart), typeof(DamageReceiver), typeof(SpriteRenderer));
        go.tag = tag;
        go.GetComponent<DamageReceiver>().body_part = part;
        return go;
    }

    /// <summary>Reports a contact as the physics would: part of one fighter touching part of another.</summary>
    protected static void Hit(Component from, string fromPart, Component to, string toPart)
    {
        // Looks up each named part and falls back to the fighter's root if it is missing. It then
        // sends OnCollisionEnter2D to the hitting part with a collision on the target part at the
        // target's position, with an upward normal.
        Transform target = to.transform.Find(toPart) ?? to.transform;
        (from.transform.Find(fromPart) ?? from.transform).SendMessage("OnCollisionEnter2D", new Collision2D(target, target.position, Vector2.up));
    }
}
