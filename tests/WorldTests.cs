/*
 * Checks level-wide flow on a loaded test level: dialogue zones, death and respawn at checkpoints,
 * both boss fights and their two endings, camera switching in the boss room, area loading and menu
 * scene loading. Each test raises touches between tagged objects, presses inputs, advances the
 * engine or calls scene components directly, then asserts on which named objects exist or are
 * active and on the player's fields.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class WorldTests : LevelTest
{
    [Fact]
    public void DialogueZoneFreezesThePlayerWhileTheManagerShowsItsScreens()
    {
        Touch("Player", "DialogueZone");
        // Entering the zone locks movement and shooting and shows the first screen. Leaving and
        // re-entering still leaves exactly one Dialogue object.
        Assert.False(player.moveAble || player.shootAble);
        Assert.NotNull(GameObject.Find("DialogueZoneScreen1(Clone)"));
        Touch("Player", "DialogueZone", "Exit");
        Touch("Player", "DialogueZone");
        Assert.Single(GameObject.FindGameObjectsWithTag("Dialogue"));
        Input.Press(KeyCode.D);
        Engine.Step(5);
        // While the dialogue is up, five steps of holding D leave the player at x = 0.
        Assert.Equal(0, level.player.transform.position.x);

        // Each left click advances one screen, and the click after the last screen destroys the
        // zone and its dialogue.
        Click(KeyCode.Mouse0, 1);
        Assert.Null(GameObject.Find("DialogueZoneScreen1(Clone)"));
        Assert.NotNull(GameObject.Find("DialogueZoneScreen2(Clone)"));
        Click(KeyCode.Mouse0, 1);
        Assert.True(level["DialogueZone"] == null);
        Assert.Null(GameObject.FindWithTag("Dialogue"));
        Touch("Player", "DialogueZone", "Exit");
        Assert.True(player.moveAble && player.shootAble);
    }

    [Fact]
    public void ReturnEndsADialogueAtOnce()
    {
        Touch("Player", "DialogueZone");
        Input.Press(KeyCode.Return);
        Engine.Step();
        // A single step with Return held is enough to destroy the zone and its dialogue.
        Assert.True(level["DialogueZone"] == null);
        Assert.Null(GameObject.FindWithTag("Dialogue"));
    }

    [Fact]
    public void DeathRespawnsAtTheCheckpointAndTheArenaRunsBothBossFights()
    {
        var boss = level["Boss"].GetComponent<Boss>();
        Touch("Player", "Checkpoint1");
        KillPlayer("Enemy");
        Assert.True(level["LoseScreen"].activeSelf);
        Assert.False(player.moveAble);
        Input.Press(KeyCode.R);
        Engine.Step();
        Assert.False(level["LoseScreen"].activeSelf);
        // Pressing R after death hides the lose screen and respawns the player at Checkpoint1's
        // position (20, 0, 0) with 30 hp.
        Assert.Equal(new Vector3(20, 0, 0), level.player.transform.position);
        Assert.Equal(30, player.hp);

        EnterArena();
        Assert.True(boss.active && level["FallingWall1"].GetComponent<Rigidbody2D>().IsAwake());
        Engine.Step(130);
        // Entering the arena activates the boss and wakes the first falling wall. After 130 steps
        // the second wall is frozen in place.
        Assert.Equal(RigidbodyConstraints2D.FreezeAll, level["FallingWall2"].GetComponent<Rigidbody2D>().constraints);
        KillPlayer("BossShot");
        // Being killed by a boss shot in the first fight leaves the player at 1 hp. It deactivates
        // the boss, shows the lose dialogue and both drops, and removes both walls.
        Assert.Equal(1, player.hp);
        Assert.False(boss.active);
        Assert.True(level["BossLoseDialogue"].activeSelf && level["DropKey"].activeSelf && level["DropMusicSheet"].activeSelf);
        Assert.True(level["FallingWall1"] == null && level["FallingWall2"] == null);

        Touch("Player", "BossLoseDialogue");
        Input.Press(KeyCode.Return);
        Engine.Step();
        Touch("Player", "BossLoseDialogue", "Exit");
        // Collecting all three sheets before winning the second fight selects the max ending.
        foreach (var sheet in new[] { "DropMusicSheet", "PickupSheet", "PickupNote" }) Touch("Player", sheet);
        WinSecondFight();
        Assert.True(level["ArenaDoor"] == null && level["OpenFloor"] == null);
        Assert.False(level["Boss"].activeSelf);
        Assert.True(level["MaxEndingDialogue"].activeSelf);
        Assert.False(level["MinEndingDialogue"].activeSelf);

        Touch("Player", "MaxEndingDialogue");
        Input.Press(KeyCode.Return);
        Engine.Step(2);
        Assert.True(level["WinScreenMax"].activeSelf);
        // Finishing the max ending dialogue shows its win screen and locks the player.
        Assert.False(player.moveAble || player.shootAble);
    }

    [Fact]
    public void SecondFightResetsOnDeathAndTheSmallerEndingShowsItsWinScreen()
    {
        var boss = level["Boss"].GetComponent<Boss>();
        Touch("Player", "PickupNote");
        EnterArena();
        Assert.Equal(150, boss.hp);
        StepUntil(() => boss.active);
        Level.Touch(level["Boss"], Fire(2, "Shot"));
        KillPlayer("BossShot");
        // One shot lands on the boss before the player dies, yet boss hp is back at 150
        // afterwards, so the second fight resets on death.
        Assert.Equal(150, boss.hp);
        Assert.False(boss.active);

        Input.Press(KeyCode.R);
        Engine.Step();
        WinSecondFight();
        // With only the note collected, winning gives the min ending and its win screen, while the
        // max screen stays hidden.
        Assert.True(level["MinEndingDialogue"].activeSelf);
        Touch("Player", "MinEndingDialogue");
        Input.Press(KeyCode.Return);
        Engine.Step(2);
        Assert.True(level["WinScreenMin"].activeSelf);
        Assert.False(level["WinScreenMax"].activeSelf);
    }

    [Fact]
    public void TouchedCheckpointLightsAndTheLoseScreenButtonRespawnsThere()
    {
        Touch("Player", "Checkpoint2");
        Engine.Step();
        Assert.Equal(1, level["Checkpoint2"].GetComponent<SpriteRenderer>().color.a);
        // Only the last touched checkpoint is fully opaque, and the others sit at half alpha.
        Assert.Equal(0.5f, level["Checkpoint1"].GetComponent<SpriteRenderer>().color.a);
        KillPlayer("Enemy");
        // The lose screen's respawn method is called directly. It puts the player at Checkpoint2's
        // (120, 0, 0) with 30 hp, restores the controls and hides the lose screen.
        level["CheckpointManager"].GetComponent<CheckpointManager>().respawnPlayer();
        Assert.Equal(new Vector3(120, 0, 0), level.player.transform.position);
        Assert.Equal(30, player.hp);
        Assert.True(player.moveAble && player.shootAble);
        Assert.False(level["LoseScreen"].activeSelf);
    }

    [Fact]
    public void BossRoomSwitchesToItsCameraAndBack()
    {
        var bossRoomCam = level["BossRoomCamera"].GetComponent<Camera>();
        Touch("Player", "BossRoom");
        // Camera.main returns the enabled camera tagged MainCamera, so these checks show which
        // camera is enabled in and out of the boss room.
        Assert.Same(bossRoomCam, Camera.main);
        Assert.False(player.playerCam.enabled);
        Touch("Player", "BossRoom", "Exit");
        Assert.Same(player.playerCam, Camera.main);
        Assert.False(bossRoomCam.enabled);
    }

    [Fact]
    public void LoadAreaReplacesTheAreas()
    {
        Touch("Player", "LoadArea");
        Assert.True(level["Area1"] == null);
        // Instantiate appends "(Clone)" to the new object's name, so this finds the loaded Area2.
        Assert.NotNull(GameObject.Find("Area2(Clone)"));
    }

    [Fact]
    public void MenuButtonLoadsTheNamedScene()
    {
        level["Menu"].GetComponent<MenuButtons>().LoadScene("Level2");
        Assert.Equal("Level2", SceneManager.GetActiveScene().name);
        // After the load the old level's Player object is no longer found.
        Assert.Null(GameObject.Find("Player"));
    }
}
