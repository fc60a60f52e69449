/*
 * Checks player behaviour end to end on a loaded test level: running, jumping and double jumping,
 * aimed, charged and super shots with recoil, the shockwave and its cooldown, fast-charge pickups,
 * damage with knockback and invulnerability frames, each hazard's damage, and keys, doors and stat
 * pickups. Each test drives the player by pressing and releasing inputs, advancing the engine and
 * raising touches between tagged level objects, then asserts on physics bodies, renderers, spawned
 * tagged objects and the player component's public fields. Steps within a test run in order, and
 * later steps build on the state earlier ones leave.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayerTests : LevelTest
{
    [Fact]
    public void MovesJumpsAndDoubleJumpsWithTheCameraFollowing()
    {
        var body = level.player.GetComponent<Rigidbody2D>();
        var render = level.player.GetComponent<SpriteRenderer>();
        Touch("Player", "Ground");
        Input.Press(KeyCode.D);
        Engine.Step(10);
        Assert.True(body.velocity.x > 0 && level.player.transform.position.x > 0);
        Assert.True(render.flipX);
        // Holding D to the right both flips the sprite and picks a frame from the running set, and
        // the camera's x tracks the player's x exactly.
        Assert.Contains(render.sprite, player.running);
        Assert.Equal(level.player.transform.position.x, player.playerCam.transform.position.x);

        Input.Press(KeyCode.Space);
        Engine.Step(3);
        // After three held steps the expected upward speed is the starting force plus two
        // increments of jumpMult times the fixed timestep, compared to three decimal places.
        Assert.Equal(player.jumpStartingForce + 2 * player.jumpMult * Time.fixedDeltaTime, body.velocity.y, 3);
        Input.Release(KeyCode.Space);
        Engine.Step();
        Input.Press(KeyCode.Space);
        Engine.Step();
        // Without the double-jump pickup a second press in the air leaves the speed above
        // doubleJumpForce, so no second jump has replaced it.
        Assert.True(body.velocity.y > player.doubleJumpForce);

        Touch("Player", "PickupDblJ");
        Input.Release(KeyCode.Space);
        Engine.Step();
        Input.Press(KeyCode.Space);
        Engine.Step();
        // Once the pickup is touched, a second press sets the vertical speed to exactly
        // doubleJumpForce.
        Assert.Equal(player.doubleJumpForce, body.velocity.y);
    }

    [Fact]
    public void ShootsTowardTheMouseChargesAndSendsAWave()
    {
        Input.mousePosition = new Vector3(5, -1, 0);
        var shot = Fire(2, "Shot");
        // A two-step tap fires a normal shot whose velocity is exactly the prefab's speed along x
        // with zero y for this mouse position, and creates no charge shot.
        Assert.Equal(new Vector2(player.normalShot.GetComponent<Shot>().speed, 0), shot.GetComponent<Rigidbody2D>().velocity);
        Assert.Null(GameObject.FindWithTag("ChargeShot"));

        // A 45-step hold gives a charge shot that is not super, and that shot destroys the
        // Breakable it touches.
        var charge = Fire(45, "ChargeShot");
        Assert.False(charge.GetComponent<Shot>().super);
        Level.Touch(charge, level["Breakable"]);
        // Destroyed Unity objects compare equal to null only through Unity's overloaded ==, which
        // is why this uses == instead of Assert.Null.
        Assert.True(level["Breakable"] == null);

        Input.Press(KeyCode.Mouse1);
        Engine.Step(2);
        var wave = GameObject.FindWithTag("Shockwave");
        Engine.Step(2);
        Assert.Equal(level.player.transform.position.x, wave.transform.position.x);
        Assert.True(wave.transform.localScale.x > 1);
        // After activeTimer more steps the wave has been destroyed.
        Engine.Step(player.wave.GetComponent<Shockwave>().activeTimer);
        Assert.True(wave == null);
    }

    [Fact]
    public void ChargeWindowGivesASuperShotWithRecoilAndTheWaveWaitsForItsCooldown()
    {
        Input.Press(KeyCode.Mouse0);
        Engine.Step(20);
        // A 20-step hold lights the flash sprite. Releasing then yields a super shot, pushes the
        // player back by (-2, 2) and hides the flash again.
        Assert.True(level["FlashSprite"].activeSelf);
        Input.Release(KeyCode.Mouse0);
        Engine.Step(3);
        var super = GameObject.FindWithTag("ChargeShot");
        Assert.True(super.GetComponent<Shot>().super);
        Assert.Equal(new Vector2(-2, 2), level.player.GetComponent<Rigidbody2D>().velocity);
        Assert.False(level["FlashSprite"].activeSelf);

        Click(KeyCode.Mouse1);
        var first = GameObject.FindWithTag("Shockwave");
        Input.Press(KeyCode.Mouse1);
        Engine.Step(10);
        // Holding the right button for ten more steps spawns no second wave, and one appears only
        // after waveCooldownCap steps, once the first is gone.
        Assert.Single(GameObject.FindGameObjectsWithTag("Shockwave"));
        Engine.Step(player.waveCooldownCap);
        Assert.True(first == null);
        Assert.NotNull(GameObject.FindWithTag("Shockwave"));
    }

    [Fact]
    public void FastChargeKeepsTheSuperWindowAndFiresOnlyOnRelease()
    {
        for (int i = 0; i < 2; i++) Level.Touch(level.player, Object.Instantiate(level["PickupFastCharge"]));
        // A new instance is touched on each pass. After two pickups a 20-step hold still gives a
        // super shot.
        Assert.True(Fire(20, "ChargeShot").GetComponent<Shot>().super);

        for (int i = 0; i < 4; i++) Level.Touch(level.player, Object.Instantiate(level["PickupFastCharge"]));
        // Four more pickups bring the cap to 0.
        Assert.Equal(0, player.chargeShotTimerCap);
        var shots = GameObject.FindGameObjectsWithTag("ChargeShot").Length;
        Engine.Step(5);
        // With the cap at 0, idle steps fire nothing. A two-step press then adds exactly one
        // charge shot, and it is not super.
        Assert.Equal(shots, GameObject.FindGameObjectsWithTag("ChargeShot").Length);
        Assert.False(Fire(2, "ChargeShot").GetComponent<Shot>().super);
        Assert.Equal(shots + 1, GameObject.FindGameObjectsWithTag("ChargeShot").Length);
    }

    [Fact]
    public void EnemyContactHurtsBlinksAndKnocksBackOncePerIFrames()
    {
        Touch("Player", "Ground");
        Input.Press(KeyCode.D);
        Engine.Step(5);
        Touch("Player", "Enemy");
        // One enemy touch while running right leaves 20 hp, updates the health text and sets
        // velocity to (-6, 6).
        Assert.Equal(20, player.hp);
        Assert.Equal("Health: 20", player.healthText.text);
        Assert.Equal(new Vector2(-6, 6), level.player.GetComponent<Rigidbody2D>().velocity);
        Engine.Step();
        // The renderer is off on the next step and back on the one after, and a second touch
        // within the invulnerability frames costs nothing.
        Assert.False(level.player.GetComponent<SpriteRenderer>().enabled);
        Engine.Step();
        Assert.True(level.player.GetComponent<SpriteRenderer>().enabled);
        Touch("Player", "Enemy");
        Assert.Equal(20, player.hp);
    }

    [Fact]
    public void EachHazardCostsItsShareAndLayer15EnemiesOnlyPush()
    {
        Level.Place(level.player, 150, 0);
        Engine.Step(100);
        Touch("Player", "PusherEnemy");
        // The pusher enemy costs no hp and pushes the player by (6, 6).
        Assert.Equal(30, player.hp);
        Assert.Equal(new Vector2(6, 6), level.player.GetComponent<Rigidbody2D>().velocity);

        Engine.Step(player.iFramesAmount);
        Touch("Player", "Spikes");
        // Entering spikes takes hp from 30 to 25, and a later Stay contact takes it from 25 to 15.
        // Each contact waits out iFramesAmount steps first.
        Assert.Equal(25, player.hp);
        Engine.Step(player.iFramesAmount);
        Touch("Player", "Spikes", "Stay");
        Assert.Equal(15, player.hp);

        Engine.Step(player.iFramesAmount);
        StepUntil(() => GameObject.FindWithTag("EnemyShot") != null);
        Level.Touch(level.player, GameObject.FindWithTag("EnemyShot"));
        // An enemy shot takes hp from 15 to 10, and a boss shot takes it from 10 to 0.
        Assert.Equal(10, player.hp);
        Engine.Step(player.iFramesAmount);
        StepUntil(() => GameObject.FindWithTag("BossShot") != null);
        Level.Touch(level.player, GameObject.FindWithTag("BossShot"));
        Assert.Equal(0, player.hp);
    }

    [Fact]
    public void PickupsOpenDoorsAndChangeThePlayer()
    {
        Touch("Player", "Door");
        // Without a key the door stays. With one key it is destroyed and the key count drops back
        // to 0.
        Assert.False(level["Door"] == null);
        Touch("Player", "Key");
        Assert.Equal("Keys: 1", player.keyText.text);
        Touch("Player", "Door");
        Assert.True(level["Door"] == null);
        Assert.Equal("Keys: 0", player.keyText.text);

        foreach (var tag in new[] { "PickupDblJ", "PickupStasis", "PickupFastCharge", "PickupDefense", "PickupHealth" })
            Touch("Player", tag);
        Assert.True(player.hasDoubleJump && player.hasFreezeShot);
        Assert.Equal(20, player.chargeShotTimerCap);
        Assert.Equal(5, player.enemyDamage);
        // The health pickup lifts hp to 40, and a step later hp is back at 30.
        Assert.Equal(40, player.hp);
        Engine.Step();
        Assert.Equal(30, player.hp);

        Touch("Player", "PickupSheet");
        // The sheet lifts hp from 30 to 80. The note then sets rescuedGhost, brings the sheet
        // count to 2 and maxHP to 130, and removes itself.
        Assert.Equal(80, player.hp);
        Touch("Player", "PickupNote");
        Assert.True(player.rescuedGhost);
        Assert.Equal(2, player.musicSheetCount);
        Assert.Equal(130, player.maxHP);
        Assert.True(level["PickupNote"] == null && level["PickupHealth"] == null);
    }
}
