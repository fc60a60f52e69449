/*
 * Plays one scripted run with a fixed seed and prints what the scripts computed at each stage:
 * walking, jumping, shooting, a checkpoint, a key and door, an enemy hit, death and respawn, and
 * entering the boss arena. The first Step runs Start on every scene object before any contact is
 * sent. Input is faked by Press and Release around Steps, contacts by Level.Touch, and the moves
 * physics would make by Level.Place.
 */
using UnityEngine;

/// <summary>
/// The start: builds the level and plays a short scripted run through the stand-in's frame loop,
/// printing what the scripts computed at each stage.
/// </summary>
public static class Program
{
    public static void Main()
    {
        // Fixes the values Random.Range returns, so the printed numbers repeat from run to run.
        Random.InitState(1);
        var level = Level.Build();
        var player = level.player.GetComponent<Player>();
        var body = level.player.GetComponent<Rigidbody2D>();
        Engine.Step();

        Level.Touch(level.player, level["Ground"]);
        Input.Press(KeyCode.D);
        Engine.Step(30);
        Input.Release(KeyCode.D);
        Engine.Step();
        System.Console.WriteLine($"walk right: x {level.player.transform.position.x:0.00}, speed {body.velocity.x:0.00}, facing right {level.player.GetComponent<SpriteRenderer>().flipX}");

        Input.Press(KeyCode.Space);
        Engine.Step(3);
        Input.Release(KeyCode.Space);
        System.Console.WriteLine($"jump: vertical speed {body.velocity.y:0.00}, y {level.player.transform.position.y:0.00}");

        Input.mousePosition = new Vector3(5, -1, 0);
        Input.Press(KeyCode.Mouse0);
        Engine.Step(2);
        Input.Release(KeyCode.Mouse0);
        Engine.Step(2);
        // The NormalShot prefab is out of the scene, so only a clone can be found here; with none,
        // this returns null and the next line throws.
        var shot = GameObject.FindWithTag("Shot");
        System.Console.WriteLine($"shoot: shot at x {shot.transform.position.x:0.00} with velocity ({shot.GetComponent<Rigidbody2D>().velocity.x:0.00}, {shot.GetComponent<Rigidbody2D>().velocity.y:0.00})");

        Level.Touch(level.player, level["Checkpoint1"]);
        Engine.Step();
        var respawn = level["CheckpointManager"].GetComponent<CheckpointManager>().lastCheckpointPos;
        System.Console.WriteLine($"checkpoint: respawn point ({respawn.x}, {respawn.y}), lit alpha {level["Checkpoint1"].GetComponent<SpriteRenderer>().color.a}");

        Level.Touch(level.player, level["Key"]);
        System.Console.WriteLine($"key: {player.keyText.text}");
        Level.Touch(level.player, level["Door"]);
        // The dictionary still holds the door, and the overloaded == reports it as null once it
        // has been destroyed.
        System.Console.WriteLine($"door: open {level["Door"] == null}, {player.keyText.text}");

        Level.Touch(level.player, level["Enemy"]);
        System.Console.WriteLine($"hurt by an enemy: {player.healthText.text}, knocked back to speed ({body.velocity.x:0.00}, {body.velocity.y:0.00})");

        while (player.hp > 0)
        {
            // Steps iFramesAmount frames, 30 as built, between touches.
            Engine.Step(player.iFramesAmount);
            Level.Touch(level.player, level["Enemy"]);
        }
        Engine.Step();
        System.Console.WriteLine($"die: {player.healthText.text}, lose screen shown {level["LoseScreen"].activeSelf}");
        Input.Press(KeyCode.R);
        Engine.Step();
        System.Console.WriteLine($"press R: at x {level.player.transform.position.x}, hp {player.hp}, lose screen shown {level["LoseScreen"].activeSelf}");

        // Put by hand at x 150, past the WorldManager at 140 and the arena door at 136.
        Level.Place(level.player, 150, 0);
        Level.Touch(level.player, level["WorldManager"]);
        Engine.Step(140);
        var boss = level["Boss"].GetComponent<Boss>();
        System.Console.WriteLine($"arena: boss active {boss.active}, boss at x {level["Boss"].transform.position.x:0.00}, boss shots {GameObject.FindGameObjectsWithTag("BossShot").Length}, walls frozen {level["FallingWall1"].GetComponent<Rigidbody2D>().constraints}");
    }
}
