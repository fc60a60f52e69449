using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The stand-in's scene is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test gets a fresh level from the example's builder, started by one frame, and drives it
/// as a player and the engine would: input, contacts and frames.
/// </summary>
public abstract class LevelTest
{
    protected readonly Level level;
    protected readonly Player player;

    protected LevelTest()
    {
        Engine.Reset();
        UnityEngine.Random.InitState(2);
        level = Level.Build();
        player = level.player.GetComponent<Player>();
        Engine.Step();
    }

    protected void Touch(string a, string b, string kind = "Enter") => Level.Touch(level[a], level[b], kind);

    protected static void StepUntil(Func<bool> done, int frames = 600)
    {
        for (int i = 0; i < frames && !done(); i++) Engine.Step();
        Assert.True(done());
    }

    protected static void Click(KeyCode key, int frames = 2)
    {
        Input.Press(key);
        Engine.Step(frames);
        Input.Release(key);
        Engine.Step(3);
    }

    // Holds the left button for the given frames and returns the newest shot with the tag.
    protected static GameObject Fire(int frames, string tag)
    {
        Click(KeyCode.Mouse0, frames);
        return GameObject.FindGameObjectsWithTag(tag).Last();
    }

    // Hits the player with the first object of the tag until it dies.
    protected void KillPlayer(string tag)
    {
        while (player.hp > 0)
        {
            Engine.Step(player.iFramesAmount);
            StepUntil(() => GameObject.FindWithTag(tag) != null);
            Level.Touch(level.player, GameObject.FindWithTag(tag));
        }
        Engine.Step();
    }

    protected void EnterArena()
    {
        Level.Place(level.player, 150, 0);
        Touch("Player", "WorldManager");
    }

    protected void WinSecondFight()
    {
        var boss = level["Boss"].GetComponent<Boss>();
        EnterArena();
        StepUntil(() => boss.active);
        while (boss.hp > 0) Level.Touch(level["Boss"], Fire(20, "ChargeShot"));
        Engine.Step();
    }
}
