// The host's part, in place of the Unity editor's scene files: builds the scenes "Main", "Credits" and "Game"
// from the game's classes. Art and sounds are blank placeholders.
using Assets._Scripts;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes {
    // Enemies walk left along these heights, from the spawn points to the totem.
    public const float Ground = 0, Air = 2, SpawnX = 10;

    /// <summary>
    /// Engine.Load runs the action stored under the name it is given, so Register must come before
    /// the first Load, or the dictionary lookup throws. Registering again only overwrites the same
    /// entries.
    /// </summary>
    public static void Register() {
        Engine.Scenes["Main"] = Menu;
        Engine.Scenes["Credits"] = () => new GameObject("Credits").AddComponent<CreditsController>();
        Engine.Scenes["Game"] = Game;
    }

    /// <summary>
    /// Exactly one arrow starts white, because the host and the tests read the selected entry as
    /// the single white arrow.
    /// </summary>
    static void Menu() {
        new GameObject("Menu").AddComponent<MenuSelectionController>();
        for (int i = 1; i <= 3; i++) {
            new GameObject($"Arrow{i}").AddComponent<Image>().color = i == 1 ? Color.white : Color.black;
        }
    }

    /// <summary>
    /// The host and the tests look up several of these objects by name, so renaming any of them
    /// breaks those lookups.
    /// </summary>
    static void Game() {
        var camera = Place("Main Camera", 0, 0);
        // The tests find the camera by this tag to read the sounds its AudioSource has played.
        camera.tag = "MainCamera";
        camera.AddComponent<AudioSource>();
        Place("Waves", 0, 0).AddComponent<Text>().text = "Wave: 1";
        Place("CountCoolDown", 0, 0).AddComponent<Text>();
        Place("CountAirCoolDown", 0, 0).AddComponent<Text>();
        var tiles = Place("Tiles", 0, 0);
        // Tile i sits at x = 2i, so Tile2 is at x 4. Its ground and air trigger marks share that
        // x, one at each height.
        for (int i = 1; i <= 4; i++) {
            var tile = Place($"Tile{i}", 2 * i, Ground);
            tile.AddComponent<SpriteRenderer>();
            // Parenting the tiles to Tiles puts them among that object's transform children, and
            // Tiles is what the player is given as TilesContainer.
            tile.transform.SetParent(tiles.transform);
            Place($"TriggerMark{i}", 2 * i, Ground);
            Place($"AirTriggerMark{i}", 2 * i, Air);
        }
        Place("Player", 0, 0).AddComponent<TileSelectController>().TilesContainer = tiles;
        var totem = Place("Totem", 0, 1);
        // The box centred at y 1 with height 10 reaches from -4 to 6, so it covers both the ground
        // and the air heights. For an enemy at y 0, |0 - 1| * 2 = 2 < 10 + 1, so they overlap.
        Box(totem, 1, 10, false);
        totem.AddComponent<TotemController>();
        var spawn = Place("SpawnController", 0, 0).AddComponent<SpawnEnemyController>();
        spawn.GroundEnemy = Enemy("GroundEnemy");
        spawn.GroundAirEnemy = Enemy("GroundAirEnemy");
        spawn.SpawnPoint = Place("SpawnPoint", SpawnX, Ground).transform;
        spawn.AirSpawnPoint = Place("AirSpawnPoint", SpawnX, Air).transform;
        var skills = Place("SkillSpawner", 0, 0).AddComponent<SpawnSkillController>();
        skills.GroundSkill = Skill("GroundSkill");
        skills.GroundAirSkill = Skill("GroundAirSkill");
        skills.GroundSkillPrepareSound = new AudioClip();
        skills.GroundAirSkillPrepareSound = new AudioClip();
    }

    static GameObject Place(string name, float x, float y) {
        var obj = new GameObject(name);
        obj.transform.position = new Vector3(x, y, 0);
        return obj;
    }

    /// <summary>
    /// In Engine.Frame a trigger box that overlaps another sends OnTriggerStay2D, and a solid one
    /// sends OnCollisionStay2D. Nothing is pushed apart.
    /// </summary>
    static void Box(GameObject obj, float width, float height, bool trigger) {
        var box = obj.AddComponent<Collider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
    }

    // A prefab is not part of the scene.
    static GameObject Prefab(string name, float width, float height, bool trigger) {
        // The constructor adds the object to Engine.Objects. Removing it keeps the template out of
        // frames, Find and collisions, and Instantiate puts its copies into the scene.
        var obj = new GameObject(name);
        Engine.Objects.Remove(obj);
        Box(obj, width, height, trigger);
        return obj;
    }

    /// <summary>
    /// Components are copied field by field, so every clone keeps this same DieSound clip and the
    /// "Enemy" tag, which is how the tests count enemies.
    /// </summary>
    static GameObject Enemy(string name) {
        var enemy = Prefab(name, 1, 1, false);
        enemy.tag = "Enemy";
        enemy.AddComponent<EnemyController>().DieSound = new AudioClip();
        enemy.AddComponent<Rigidbody2D>();
        enemy.AddComponent<Animator>();
        return enemy;
    }

    static GameObject Skill(string name) {
        // A 2 by 1 trigger box lets enemies walk through the skill while it gets OnTriggerStay2D
        // on each frame they overlap.
        var skill = Prefab(name, 2, 1, true);
        skill.AddComponent<SkillController>();
        return skill;
    }
}
