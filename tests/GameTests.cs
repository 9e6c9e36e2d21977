/*
 * Drives the host's scenes through the stub engine one frame at a time and checks the menu, the
 * scene changes, tile selection, waves, enemy walking and death, the totem and game over, and
 * skills with their cool-downs and damage ticks. Each test loads its own scene, and Engine.Load
 * clears the objects of the previous one. Timings are counted in frames, so 50 frames make one
 * second. Until steps the engine to a condition, and the asserts then check what has or has not
 * happened a set number of frames later.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets._Scripts;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The scenes as the start builds them, run a frame at a time (Time.deltaTime is a fiftieth of a second).
// One class: the engine is one, so the tests run one after another.
public class GameTests {
    /// <summary>
    /// xUnit makes a new instance for each test, so this runs before each one. Load does not reset
    /// Quit, so without this line the menu case that quits would leave Engine.Quit true for the
    /// tests that follow. Registering again only overwrites the same keys.
    /// </summary>
    public GameTests() {
        Scenes.Register();
        Engine.Quit = false;
    }

    static void Frames(int count) {
        for (int i = 0; i < count; i++) Engine.Frame();
    }

    /// <summary>
    /// Checks done before every frame, so a condition that already holds runs no frame at all; the
    /// 5000-frame bound (100 s) makes a state that never arrives fail the test instead of hanging
    /// it.
    /// </summary>
    static void Until(Func<bool> done) {
        for (int i = 0; !done(); i++) {
            Assert.True(i < 5000, "it never came");
            Engine.Frame();
        }
    }

    /// <summary>
    /// First throws if no object in the scene has a T, so a missing component fails the test at
    /// once.
    /// </summary>
    static T Find<T>() where T : Component => Engine.Objects.Select(o => o.GetComponent<T>()).First(c => c != null);

    static List<GameObject> Enemies() => Engine.Objects.Where(o => o.tag == "Enemy").ToList();

    static List<GameObject> Skills() => Engine.Objects.Where(o => o.GetComponent<SkillController>() != null).ToList();

    static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;

    /// <summary>
    /// Single fails unless exactly one arrow is white, which is the menu's only sign of the
    /// selection.
    /// </summary>
    static int WhiteArrow() => Enumerable.Range(1, 3).Single(i => GameObject.Find($"Arrow{i}").GetComponent<Image>().color == Color.white);

    [Fact]
    public void MenuArrowsMoveAndWrap() {
        Engine.Load("Main");
        // Up from arrow 1 wraps to 3, and Down from 3 wraps back to 1.
        Engine.Frame(KeyCode.UpArrow);
        Assert.Equal(3, WhiteArrow());
        Engine.Frame(KeyCode.DownArrow);
        Assert.Equal(1, WhiteArrow());
        Engine.Frame(KeyCode.DownArrow);
        Assert.Equal(2, WhiteArrow());
    }

    /// <summary>
    /// Zero downs with Return gives Game, one down with Space gives Credits, and two downs with
    /// Return quit, so the scene stays Main. The scene requested in a frame loads at that frame's
    /// end.
    /// </summary>
    [Theory]
    [InlineData(0, KeyCode.Return, "Game")]
    [InlineData(1, KeyCode.Space, "Credits")]
    [InlineData(2, KeyCode.Return, null)]
    public void MenuLoadsTheChosenSceneOrQuits(int downs, KeyCode key, string scene) {
        Engine.Load("Main");
        for (int i = 0; i < downs; i++) Engine.Frame(KeyCode.DownArrow);
        Engine.Frame(key);
        Assert.Equal(scene ?? "Main", Engine.Scene);
        Assert.Equal(scene == null, Engine.Quit);
    }

    [Fact]
    public void CreditsEscapeGoesBackToAWorkingMenu() {
        Engine.Load("Credits");
        Engine.Frame();
        Assert.Equal("Credits", Engine.Scene);
        // Escape's scene loads at the end of its frame, so the next frame already runs the new
        // menu; its DownArrow moving 1 to 2 shows that its scripts started.
        Engine.Frame(KeyCode.Escape);
        Engine.Frame(KeyCode.DownArrow);
        Assert.Equal("Main", Engine.Scene);
        Assert.Equal(2, WhiteArrow());
    }

    [Fact]
    public void TilesMoveBetweenTheFirstAndTheLastShowingOnlyTheSelectedOne() {
        Engine.Load("Game");
        var player = Find<TileSelectController>();
        // LeftArrow at index 0 stays at 0, and four Rights from 0 stop at 3, the fourth tile.
        Engine.Frame(KeyCode.LeftArrow);
        Assert.Equal(0, player.CurrentTile);
        for (int i = 0; i < 4; i++) Engine.Frame(KeyCode.RightArrow);
        Assert.Equal(3, player.CurrentTile);
        Assert.Equal(new[] { false, false, false, true }, Enumerable.Range(1, 4).Select(i => GameObject.Find($"Tile{i}").GetComponent<SpriteRenderer>().enabled));
    }

    [Fact]
    public void AWaveSendsItsEnemiesFromTheSpawnPointsThenTheNextStarts() {
        Engine.Load("Game");
        var spawn = Find<SpawnEnemyController>();
        for (int count = 1; count <= 2; count++) {
            Until(() => Enemies().Count == count);
            var enemy = Enemies().Last();
            // Instantiate names a copy after its prefab plus "(Clone)", so the prefix tells which
            // kind it is.
            var point = enemy.name.StartsWith("GroundAirEnemy") ? spawn.AirSpawnPoint : spawn.SpawnPoint;
            Assert.Equal(point.position, enemy.transform.position);
        }
        // After 200 more frames there are still only two, so the first wave sends two. Killing
        // both is what lets wave 2 begin.
        Frames(200);
        Assert.Equal(2, Enemies().Count);
        Enemies().ForEach(e => e.GetComponent<EnemyController>().Hp = 0);
        Until(() => Text("Waves") == "Wave: 2");
        Assert.Empty(Enemies());
        Assert.Equal(4, spawn.TotalEnemiesByWave);
    }

    [Fact]
    public void AnEnemyWalksToTheTotemAndAtHpZeroStopsDiesAndLeaves() {
        Engine.Load("Game");
        Until(() => Enemies().Any());
        var enemy = Enemies()[0];
        var x = enemy.transform.position.x;
        Frames(10);
        Assert.True(enemy.transform.position.x < x);
        var controller = enemy.GetComponent<EnemyController>();
        controller.Hp = 0;
        // Two frames let the death take hold. The enemy then stays in place and in the scene for
        // 93 frames, and is gone within the next 10.
        Frames(2);
        x = enemy.transform.position.x;
        Frames(93);
        Assert.Equal(x, enemy.transform.position.x);
        Assert.Contains(controller.DieSound, GameObject.FindGameObjectWithTag("MainCamera").GetComponent<AudioSource>().played);
        Assert.True(enemy.GetComponent<Animator>().parameters["CanDie"]);
        Assert.Contains(enemy, Engine.Objects);
        Frames(10);
        Assert.DoesNotContain(enemy, Engine.Objects);
        Assert.Equal(1, Find<SpawnEnemyController>().TotalEnemiesByWave);
    }

    [Fact]
    public void AnEnemyHitsAndSinksTheTotemThenDiesAndAtHpZeroTheGameIsOver() {
        Engine.Load("Game");
        var totem = Find<TotemController>();
        // The first hit takes the totem from 10 to 9 Hp and its y from 1 to 0.7.
        Until(() => totem.Hp < 10);
        Assert.Equal(9, totem.Hp);
        Assert.Equal(.7f, totem.transform.position.y, 3);
        // The enemy that hit is the one that can no longer attack; the test waits until it leaves
        // the scene.
        var enemy = Enemies().Single(e => !e.GetComponent<EnemyController>().CanAttack);
        Until(() => !Engine.Objects.Contains(enemy));
        totem.Hp = 0;
        Engine.Frame();
        Assert.Equal("Game Over!", Text("Waves"));
        Assert.False(Find<SpawnEnemyController>().enabled);
        // Main comes between 95 and 105 frames after game over.
        Frames(95);
        Assert.Equal("Game", Engine.Scene);
        Frames(10);
        Assert.Equal("Main", Engine.Scene);
    }

    [Theory]
    [InlineData(KeyCode.Z, "TriggerMark2", "CountCoolDown", 7, 9f, 1.5f)]
    [InlineData(KeyCode.X, "AirTriggerMark2", "CountAirCoolDown", 8, 8f, 2.5f)]
    public void ASkillPressedTwiceCastsAtTheSelectedTileThenCoolsDown(KeyCode key, string mark, string countDown, int damage, float destroyTime, float tick) {
        Engine.Load("Game");
        var spawner = Find<SpawnSkillController>();
        (spawner.GroundSkillDamage, spawner.GroundSkillDestroyTime, spawner.GroundSkillDamageTickSpeed) = (7, 9f, 1.5f);
        (spawner.GroundAirSkillDamage, spawner.GroundAirSkillDestroyTime, spawner.GroundAirSkillDamageTickSpeed) = (8, 8f, 2.5f);
        Engine.Frame(KeyCode.RightArrow);
        Engine.Frame(key);
        Engine.Frame(key);
        var skill = Assert.Single(Skills());
        Assert.Equal(GameObject.Find(mark).transform.position, skill.transform.position);
        var controller = skill.GetComponent<SkillController>();
        Assert.Equal((damage, destroyTime, tick), (controller.Damage, controller.DestroyTime, controller.DamageTickSpeed));
        // These presses fall inside the cool-down, so they cast nothing.
        Engine.Frame(key);
        Engine.Frame(key);
        Assert.Equal("5", Text(countDown));
        Frames(50);
        Assert.Equal("4", Text(countDown));
        Assert.Single(Skills());
        // About 204 frames (4.1 s) after the cast, two presses cast again. The first skill lives 8
        // or 9 s, so both exist.
        Frames(150);
        Engine.Frame(key);
        Engine.Frame(key);
        Assert.Equal(2, Skills().Count);
    }

    [Fact]
    public void ASkillTakesItsDamageOnceATickWithSeveralEnemiesInItThenLeaves() {
        Engine.Load("Game");
        var spawn = Find<SpawnEnemyController>();
        spawn.enabled = false;
        // The spawner is disabled so only these two enemies exist; both stand at TriggerMark1,
        // inside the skill cast on the first tile.
        var enemies = Enumerable.Range(0, 2).Select(i => MonoBehaviour.Instantiate(spawn.GroundEnemy, GameObject.Find("TriggerMark1").transform.position, default).GetComponent<EnemyController>()).ToList();
        enemies.ForEach(e => e.Hp = 10);
        Engine.Frame(KeyCode.Z);
        Engine.Frame(KeyCode.Z);
        Engine.Frame();
        // The sum of both enemies' Hp falls by 2 at a tick: 20 to 18 at the cast, and 18 to 16
        // between 0.9 s and 1.1 s later.
        Assert.Equal(18, enemies.Sum(e => e.Hp));
        Frames(45);
        Assert.Equal(18, enemies.Sum(e => e.Hp));
        Frames(10);
        Assert.Equal(16, enemies.Sum(e => e.Hp));
        Frames(80);
        Assert.Single(Skills());
        Frames(20);
        Assert.Empty(Skills());
    }

    [Fact]
    public void ASinglePressWhoseComboTimeRunsOutCastsNothing() {
        Engine.Load("Game");
        Engine.Frame(KeyCode.Z);
        // 110 frames (2.2 s) let the first press's combo time run out, so the next Z counts as a
        // first press again.
        Frames(110);
        Engine.Frame(KeyCode.Z);
        Assert.Empty(Skills());
    }
}
