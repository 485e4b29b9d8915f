/*
 * Fight tests load a scene through Load, mostly via Duel, then drive it with Host's input axes,
 * Hit calls and Host.Frame steps, and assert on health, time scale, spawned clones and camera
 * state. Duel and the bomb test keep their fighters in the shared p1 and enemy fields. These
 * fields are set inside the Load callback and read as soon as Load returns. Count finds spawned
 * effects by their clone name, so a test can check how many a step added.
 */
using System;
using System.Linq;
using Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FightTests : Stage
{
    StickMan p1, enemy;

    /// <summary>
    /// The default puts the fighters symmetrically at -3 and 3; the camera tests pass other values
    /// to set the spread.
    /// </summary>
    void Duel(float enemyX = 3)
    {
        Load("Level0", () =>
        {
            Arena();
            p1 = Fighter("P1", new Vector3(-3, 0, 0));
            enemy = Fighter("Enemy", new Vector3(enemyX, 0, 0), false);
        });
    }

    /// <summary>
    /// Counts live Transforms by exact name, so an instantiated prefab is matched as, for example,
    /// Blood(Clone).
    /// </summary>
    static int Count(string name) => UnityEngine.Object.FindObjectsOfType<Transform>().Count(t => t.name == name);

    [Fact]
    public void TheAxesPushTheBodyButNotForSmallInputOrADeadFighter()
    {
        Duel();
        Rigidbody2D body = p1.transform.Find("Body").GetComponent<Rigidbody2D>();
        Host.Axes["P1Horizontal"] = 1;
        Host.Axes["P1Vertical"] = -1;
        Host.Frame(6);
        Assert.True(body.velocity.x > 0 && body.transform.position.x > -3);
        // Full right and full down are expected to push in the ratio -0.2 to 15, so y over x
        // should come out near -0.01333 to five places.
        Assert.Equal(-0.2f / 15, body.velocity.y / body.velocity.x, 5);

        Vector2 before = body.velocity;
        // Inputs of 0.05 count as too small, and a dead fighter ignores even full input, so the
        // velocity must stay as it was; the == used allows a tiny tolerance.
        Host.Axes["P1Horizontal"] = 0.05f;
        Host.Axes["P1Vertical"] = -0.05f;
        Host.Frame(6);
        Assert.True(body.velocity == before);
        Host.Axes["P1Vertical"] = 1;
        p1.dead = true;
        Host.Frame(6);
        Assert.True(body.velocity == before);
    }

    [Fact]
    public void AHitDealsPowerTimesThePartFactorShowsItAndSlowsTime()
    {
        Duel();
        Camera2DFollow cam = UnityEngine.Object.FindObjectOfType<Camera2DFollow>();
        // A head punch takes 100 to 70 while later body hits take 15, so the head is expected to
        // deal twice the body's damage.
        Hit(p1, "Hand", enemy, "Head");
        Assert.Equal(70, enemy.curhp);
        Assert.Equal(0.35f, Time.timeScale);
        Assert.True(cam.ZoomIn && LevelManager.Instance.slowMoOn);
        Assert.True(SoundManager.Instance.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(1, Count("Blood(Clone)"));
        Host.Frame();
        Text text = Find<Text>("HitText(Clone)");
        Assert.Equal("Head Punch", text.text);
        float y = text.transform.position.y;
        Host.Frame(10);
        Assert.True(text.transform.position.y > y && text.color.a < 1, y + " " + text.transform.position + text.color);

        // A second hit while time is still slowed must leave health at 70; after 60 frames, time,
        // zoom and the text are back to normal and the body hit counts.
        Hit(p1, "Hand", enemy, "Body");
        Assert.Equal(70, enemy.curhp);
        Host.Frame(60);
        // text == null holds once the text is destroyed, because UnityEngine's Object equality
        // treats destroyed objects as null.
        Assert.True(Time.timeScale == 1 && !cam.ZoomIn && text == null);
        Hit(p1, "Hand", enemy, "Body");
        Assert.Equal(55, enemy.curhp);
        // Exactly the remaining 55 is enough to kill and leaves no enemy alive.
        enemy.Hit(55);
        Assert.True(enemy.dead);
        Assert.Equal(0, LevelManager.Instance.enemiesAlive);
    }

    [Fact]
    public void SteelOnlyPartsStopFistsButNotSawsAndLightsabersClash()
    {
        Duel();
        DamageDealer hand = p1.transform.Find("Hand").GetComponent<DamageDealer>();
        // A steel-only head blocks the fist with sparks and no damage, yet a saw gets through it
        // for the same 30.
        enemy.transform.Find("Head").GetComponent<DamageReceiver>().onlyForSteelArms = true;
        Hit(p1, "Hand", enemy, "Head");
        Assert.Equal(100, enemy.curhp);
        Assert.Equal(1, Count("Sparks(Clone)"));

        hand.damager_type = DamageDealer.elements.saw;
        Hit(p1, "Hand", enemy, "Head");
        Assert.Equal(70, enemy.curhp);

        hand.damager_type = DamageDealer.elements.lightsaber;
        enemy.transform.Find("Hand").GetComponent<DamageDealer>().damager_type = DamageDealer.elements.lightsaber;
        // Two lightsabers meeting still deal 15 and add a second spark effect.
        Hit(p1, "Hand", enemy, "Hand");
        Assert.Equal(55, enemy.curhp);
        Assert.Equal(2, Count("Sparks(Clone)"));

        // Waits out the 60 frames after which the previous test saw hits count again, so the
        // unchanged health below comes from the dead target and the self hit.
        Host.Frame(60);
        enemy.dead = true;
        Hit(p1, "Hand", enemy, "Body");
        Hit(p1, "Hand", p1, "Body");
        Assert.Equal(55, enemy.curhp);
        Assert.Equal(100, p1.curhp);
    }

    [Fact]
    public void ASelfActiveSawRunsToItsEndReturnsAndToggles()
    {
        CircularSaw saw = null;
        Load("Level1", () =>
        {
            saw = Make("Saw", null, typeof(Rigidbody2D), typeof(CircularSaw)).GetComponent<CircularSaw>();
            saw.selfActive = saw.returning = true;
            saw.endPosition = new Vector3(2, 0, 0);
        });
        float furthest = 0, nearest = 2;
        // Host.Frame runs after each sample. The first 50 samples track the way out toward x = 2,
        // expected to reach about 1.5 to 1.65. The last 40 track the way back, expected to reach
        // 0.35 to 0.5.
        for (int i = 0; i < 90; i++, Host.Frame())
            if (i < 50)
                furthest = Math.Max(furthest, saw.transform.position.x);
            else
                nearest = Math.Min(nearest, saw.transform.position.x);
        Assert.InRange(furthest, 1.5f, 1.65f);
        Assert.InRange(nearest, 0.35f, 0.5f);
        // A negative body rotation shows the saw spun while moving; Activate then toggles it off
        // and zeroes its velocity.
        Assert.True(saw.GetComponent<Rigidbody2D>().rotation < 0);
        saw.Activate();
        Assert.True(saw.GetComponent<Rigidbody2D>().velocity == Vector2.zero);
    }

    [Fact]
    public void ABombTouchedByALivingPlayerHurtsLivingPartsNearbyFlingsDeadOnesAndGoes()
    {
        StickMan far = null, dead = null;
        Explosive bomb = null;
        Load("Level0", () =>
        {
            Arena();
            p1 = Fighter("P1", new Vector3(0, 0.5f, 0));
            enemy = Fighter("Near", new Vector3(3, 0, 0), false);
            far = Fighter("Far", new Vector3(5, 0, 0), false);
            dead = Fighter("Dead", new Vector3(1, 0, 0), false);
            bomb = Make("Bomb", null, typeof(Explosive)).GetComponent<Explosive>();
            bomb.explosionPrefab = Host.Prefab(() => new GameObject("Explosion"));
            bomb.bloodParticlesPrefab = Host.Prefab(() => new GameObject("Blood"));
        });
        dead.dead = true;
        // A touch from the enemy Near rather than a player leaves the bomb armed, so Near keeps
        // 100.
        Hit(bomb, "", enemy, "Body");
        Assert.Equal(100, enemy.curhp);

        // One frame after the living player touches it, the bomb must be gone. P1 at 0.5 and Near
        // at 3 drop to 25, Far at 5 is out of reach, and the dead fighter at 1 is flung along x
        // while Near's living head is not.
        Hit(bomb, "", p1, "Body");
        Host.Frame();
        Assert.True(bomb == null);
        Assert.Equal(new[] { 25f, 25f, 100f }, new[] { p1.curhp, enemy.curhp, far.curhp });
        Rigidbody2D flung = dead.transform.Find("Head").GetComponent<Rigidbody2D>();
        Assert.Equal(10 * 0.5f * Time.fixedDeltaTime, flung.velocity.x, 5);
        Assert.Equal(Vector2.zero, enemy.transform.Find("Head").GetComponent<Rigidbody2D>().velocity);
    }

    [Theory]
    [InlineData(8, 6)]
    [InlineData(1, 4)]
    [InlineData(40, 10)]
    public void TheCameraSizesItsViewToTheFightersSpread(float enemyX, float size)
    {
        // Duel puts the fighters at -3 and enemyX - 3, and the shift moves them to 0 and enemyX.
        // The camera should then settle on enemyX / 2 at the size the data gives: 6 for a spread
        // of 8, 4 for 1 and 10 for 40.
        Duel(enemyX - 3);
        foreach (Transform t in new[] { p1.transform, enemy.transform })
            t.position += new Vector3(3, 0, 0);
        Host.Frame(600);
        Assert.Equal(size, Find<Camera>("Camera").orthographicSize, 2);
        Assert.Equal(enemyX / 2, Find<Camera>("Camera").transform.position.x, 2);
    }

    [Fact]
    public void TheCameraLooksAheadAndClosesOnAHitInSlowMotion()
    {
        // Fighters start at -3 and 5, centred on 1; after the shift by 2 they sit at -1 and 7,
        // centred on 3. The camera must pass 3.45 while catching up and then stay within 0.01 of 3
        // over the last 300 frames.
        Duel(5);
        Camera2DFollow cam = Find<Camera2DFollow>("Camera");
        Host.Frame(600);
        foreach (Transform t in new[] { p1.transform, enemy.transform })
            t.position += new Vector3(2, 0, 0);
        float furthest = 0, late = 0;
        for (int i = 0; i < 900; i++, Host.Frame())
        {
            furthest = Math.Max(furthest, cam.transform.position.x);
            late = i < 600 ? 0 : Math.Max(late, Math.Abs(cam.transform.position.x - 3));
        }
        Assert.True(furthest > 3.45f && late < 0.01f);

        // With ZoomIn set, the camera should close on the hit point's height, keep z at -10 and
        // shrink to size 4.
        cam.ZoomIn = true;
        cam.hitPosition = new Vector3(-4, 3, 0);
        Host.Frame(600);
        Assert.Equal(3, cam.transform.position.y, 1);
        Assert.True(cam.transform.position.x < 0);
        Assert.Equal(-10, cam.transform.position.z);
        Assert.Equal(4, cam.GetComponent<Camera>().orthographicSize, 2);
    }
}
