/*
 * Builds the whole level in code and lets a caller stand in for the missing physics. Each object
 * goes through add, which makes it as a scene object or as a prefab kept out of the scene, then
 * tags, places and activates it, gives it a trigger BoxCollider2D and stores it by name for the
 * indexer. The shot, dialogue and enemy helpers add the components their scripts need and set
 * tuning fields, and build wires objects to one another in an order that matters. Touch sends both
 * bodies the trigger message a contact would raise, and Place sets a body down at rest.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part: puts the level together in code as the game's scene would, and sends the
/// contacts that the engine's physics would.
/// </summary>
public class Level
{
    /// <summary>
    /// One entry per name: a later add with the same name replaces the entry while the earlier
    /// object stays in the scene, and the indexer throws KeyNotFoundException for a name never
    /// added.
    /// </summary>
    readonly Dictionary<string, GameObject> objects = new Dictionary<string, GameObject>();

    public GameObject this[string name] => objects[name];
    public GameObject player => objects["Player"];

    public static Level Build()
    {
        var level = new Level();
        level.build();
        return level;
    }

    // Both bodies are told of the contact; kind is Enter, Stay or Exit.
    public static void Touch(GameObject a, GameObject b, string kind = "Enter")
    {
        // SendMessage skips an inactive or destroyed receiver and calls the method on each of its
        // MonoBehaviours, so Touch(player, key) runs OnTriggerEnter2D on the player's scripts with
        // the key's collider, and on the key's scripts with the player's collider.
        a.SendMessage("OnTrigger" + kind + "2D", b.GetComponent<Collider2D>());
        b.SendMessage("OnTrigger" + kind + "2D", a.GetComponent<Collider2D>());
    }

    // Puts a body at rest where the engine's physics would have brought it.
    public static void Place(GameObject o, float x, float y)
    {
        o.transform.position = new Vector3(x, y, 0);
        // Zeroing the velocity keeps the stub's frame loop, which moves an awake body by velocity
        // times fixedDeltaTime, from carrying the body off the spot; an object with no Rigidbody2D
        // throws here.
        o.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
    }

    GameObject add(string name, string tag = "Untagged", float x = 0, float y = 0, bool active = true, bool prefab = false)
    {
        // A prefab stays out of the frame loop and the Find calls; Instantiate copies its tag,
        // layer and component fields into a clone that does join the scene.
        var o = prefab ? Engine.Prefab(name) : new GameObject(name);
        o.tag = tag;
        o.transform.position = new Vector3(x, y, 0);
        o.AddComponent<BoxCollider2D>().isTrigger = true;
        // An inactive object gets no Start or Update calls and no Touch messages, and Find does
        // not see it.
        o.SetActive(active);
        return objects[name] = o;
    }

    static Sprite[] sprites(int count)
    {
        var art = new Sprite[count];
        for (int i = 0; i < count; i++) art[i] = new Sprite();
        return art;
    }

    GameObject shot(string name, string tag, float speed, int despawnTimer)
    {
        var o = add(name, tag, prefab: true);
        o.AddComponent<Rigidbody2D>().gravityScale = 0;
        o.AddComponent<SpriteRenderer>();
        var s = o.AddComponent<Shot>();
        s.speed = speed;
        s.despawnTimer = despawnTimer;
        return o;
    }

    GameObject enemyShot(string name)
    {
        // The TurretShot and BossShot prefabs both carry the EnemyShot tag; only their names
        // differ.
        var o = add(name, "EnemyShot", prefab: true);
        o.AddComponent<Rigidbody2D>().gravityScale = 0;
        o.AddComponent<EnemyShot>();
        return o;
    }

    GameObject dialogue(string name, string tag, float x, bool active)
    {
        var o = add(name, tag, x, 0, active);
        var d = o.AddComponent<DialogueManager>();
        // Names derive from the zone's name, so the three dialogue zones don't overwrite one
        // another's canvas and screens in the dictionary.
        d.canvasDialogue = add(name + "Canvas");
        d.dialogueScreens = new[] { add(name + "Screen1", "Dialogue", prefab: true), add(name + "Screen2", "Dialogue", prefab: true) };
        return o;
    }

    Enemy enemy(string name, float x, int layer = 0)
    {
        var o = add(name, "Enemy", x);
        o.layer = layer;
        o.AddComponent<Rigidbody2D>();
        o.AddComponent<SpriteRenderer>();
        var e = o.AddComponent<Enemy>();
        e.hp = 10;
        e.moveable = true;
        e.movementVel = new Vector2(-2, 0);
        e.shotKnockback = 0.5f;
        e.shotKnockUp = 2;
        e.chargeShotKnockBack = 0.5f;
        e.waveKnockBack = 5;
        e.waveKnockUp = 5;
        e.orangeShieldRefreshTimerCap = 100;
        e.frozenTimerCap = 100;
        // Read from the dictionary, so HealthDrop must be added before the first enemy, as build
        // does.
        e.healthDrop = objects["HealthDrop"];
        e.healthDropPercent = 0.3f;
        return e;
    }

    /// <summary>
    /// Order matters: the player camera comes before the boss room camera, so Camera.main, which
    /// takes the first enabled MainCamera-tagged object in the scene, is the player's.
    /// </summary>
    void build()
    {
        // the player, its UI, camera and prefabs
        var playerCam = add("PlayerCamera", "MainCamera").AddComponent<Camera>();
        var p = add("Player", "Player").AddComponent<Player>();
        p.gameObject.layer = 12;
        p.gameObject.AddComponent<Rigidbody2D>();
        p.gameObject.AddComponent<SpriteRenderer>();
        p.hp = 30;
        p.speedMult = 30;
        p.jumpStartingForce = 10;
        p.jumpMult = 20;
        p.jumpDurationCap = 10;
        p.chargeShotTimerCap = 40;
        p.waveCooldownCap = 50;
        p.enemyDamage = 10;
        p.iFramesAmount = 30;
        p.knockback = 3;
        p.doubleJumpForce = 8;
        p.moveAble = true;
        p.healthText = add("HealthText").AddComponent<Text>();
        p.keyText = add("KeyText").AddComponent<Text>();
        p.playerCam = playerCam;
        p.flashSprite = add("FlashSprite", active: false);
        p.standing = sprites(2);
        p.running = sprites(4);
        p.jumping = sprites(1);
        p.strumming = sprites(2);
        p.normalShot = shot("NormalShot", "Shot", 20, 60);
        p.chargeShot = shot("ChargeShot", "ChargeShot", 15, 80);
        var wave = add("Wave", "Shockwave", prefab: true).AddComponent<Shockwave>();
        wave.activeTimer = 20;
        wave.scaleChange = 0.2f;
        p.wave = wave.gameObject;

        // checkpoints and the lose and win screens
        var cm = add("CheckpointManager", "CheckpointManager").AddComponent<CheckpointManager>();
        cm.loseScreen = add("LoseScreen");
        for (int i = 1; i <= 2; i++)
        {
            // x = 100 * i - 80 puts Checkpoint1 at 20 and Checkpoint2 at 120.
            var c = add("Checkpoint" + i, "Checkpoint", 100 * i - 80);
            c.AddComponent<SpriteRenderer>();
            c.AddComponent<Checkpoint>();
        }

        // the level's things to touch
        add("Ground", "Ground", 0, -1);
        add("Wall", "Wall", 45);
        add("Key", "Key", 10);
        add("Door", "Door", 12);
        add("Spikes", "Spikes", 30);
        add("Breakable", x: 70).layer = 11;
        string[] pickups = { "PickupDblJ", "PickupStasis", "PickupFastCharge", "PickupDefense", "PickupHealth", "PickupSheet", "PickupNote" };
        // Each pickup's tag is its own name; they stand at x 100 to 106.
        for (int i = 0; i < pickups.Length; i++) add(pickups[i], pickups[i], 100 + i);
        dialogue("DialogueZone", "DialogueScene", 50, true);

        // enemies and a turret
        add("HealthDrop", "PickupHealth", prefab: true);
        enemy("Enemy", 40).normal = true;
        enemy("BlueEnemy", 42).blue = true;
        enemy("PurpleEnemy", 44).purple = true;
        var orange = enemy("OrangeEnemy", 46);
        orange.orange = orange.orangeShield = true;
        enemy("PusherEnemy", 48, 15).normal = true;
        var turret = add("Turret", x: 60, y: 2).AddComponent<EnemyShotFactory>();
        turret.shot = enemyShot("TurretShot");
        turret.initShotCooldown = 50;
        // Direction (-1, 0) and speed 5 are what the turret test expects as a (-5, 0) shot
        // velocity.
        turret.pDirection = new Vector2(-1, 0);
        turret.pSpeed = 5;
        turret.pDespawnTimer = 100;

        // ghost platforms for shots (layer 8), charge shots (9) and waves (10)
        for (int layer = 8; layer <= 10; layer++)
        {
            var o = add("GhostPlatform" + layer, "Untagged", 70 + layer, 3);
            o.layer = layer;
            o.AddComponent<SpriteRenderer>();
            var g = o.AddComponent<GhostPlatform>();
            g.fullPlatform = new Sprite();
            g.platformOutline = new Sprite();
            g.awakeTimer = 100;
        }

        // areas
        add("Area1", "Area", 90);
        var loadArea = add("LoadArea", x: 95).AddComponent<LoadArea>();
        // Area2 is built as a prefab, out of the scene and its look-ups, and given to the
        // LoadArea.
        loadArea.areaToLoad = add("Area2", "Area", 110, prefab: true);

        // the boss arena
        var bossRoomCam = add("BossRoomCamera", "MainCamera", 154, 1).AddComponent<Camera>();
        var room = add("BossRoom", "BossArea", 154).AddComponent<BossRoom>();
        room.playerCam = playerCam;
        room.bossRoomCam = bossRoomCam;
        var boss = add("Boss", "Boss", 165).AddComponent<Boss>();
        boss.gameObject.AddComponent<SpriteRenderer>();
        boss.player = p.gameObject;
        boss.hp = 30;
        boss.shot = enemyShot("BossShot");
        var w = add("WorldManager", "Manager", 140).AddComponent<WorldManager>();
        w.player = p.gameObject;
        // One LoseScreen object is shared by the checkpoint and world managers.
        w.loseScreen = cm.loseScreen;
        w.winScreenMin = add("WinScreenMin", active: false);
        w.winScreenMax = add("WinScreenMax", active: false);
        w.fallingWall1 = add("FallingWall1", "Wall", 138, 10);
        w.fallingWall2 = add("FallingWall2", "Wall", 170, 10);
        // The stub's frame loop never moves a sleeping body, so these walls hold at height 10
        // until woken.
        w.fallingWall1.AddComponent<Rigidbody2D>().Sleep();
        w.fallingWall2.AddComponent<Rigidbody2D>().Sleep();
        w.boss = boss.gameObject;
        w.bossLoseDialogue = dialogue("BossLoseDialogue", "DialogueScene", 160, true);
        w.defeatShilohDialogue = add("DefeatDialogue", active: false);
        w.dropKey = add("DropKey", "Key", 160, active: false);
        w.dropMusicSheet = add("DropMusicSheet", "PickupSheet", 162, active: false);
        w.dropMusicSheetText = add("DropMusicSheetText", active: false);
        w.keyToDressingRoom = add("KeyToDressingRoom", "Key", 168, active: false);
        w.door = add("ArenaDoor", "Door", 136);
        w.openFloor = add("OpenFloor", "Ground", 150, -2);
        w.enterDoorDialogue = add("EnterDoorDialogue", active: false);
        // Both ending dialogues start inactive and Untagged, unlike the active DialogueScene
        // zones.
        w.MinSheetMusicDialogue = dialogue("MinEndingDialogue", "Untagged", 160, false);
        w.MaxSheetMusicDialogue = dialogue("MaxEndingDialogue", "Untagged", 160, false);
        w.CM = cm.gameObject;

        add("Menu").AddComponent<MenuButtons>();
        add("AudioManager").AddComponent<AudioManager>();
    }
}
