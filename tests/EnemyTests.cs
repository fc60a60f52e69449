/*
 * Drives enemies, the turret, the boss and ghost platforms through a fresh level from LevelTest
 * and checks the numbers the builder's tuning leads to. Contacts are faked with Touch, time with
 * Engine.Step, and shots with Fire, which holds the left button for some frames and returns the
 * newest clone of the tag; a right Click leaves a Shockwave clone. Because the stub's Destroy
 * takes effect at once, a hit object compares equal to null in the same statement.
 */
using UnityEngine;
using Xunit;

public class EnemyTests : LevelTest
{
    [Fact]
    public void EnemiesPatrolTurnFlashAndDieWithAHealthDrop()
    {
        var enemy = level["Enemy"].GetComponent<Enemy>();
        var body = level["Enemy"].GetComponent<Rigidbody2D>();
        Touch("Enemy", "Ground");
        Engine.Step();
        // (-2, 0) is the movementVel set in Level; the wall touch flips it to (2, 0).
        Assert.Equal(new Vector2(-2, 0), body.velocity);
        Touch("Enemy", "Wall");
        Engine.Step();
        Assert.Equal(new Vector2(2, 0), body.velocity);
        Assert.True(level["Enemy"].GetComponent<SpriteRenderer>().flipX);

        Level.Touch(level["Enemy"], Fire(2, "Shot"));
        Assert.Equal(9, enemy.hp);
        Engine.Step();
        Assert.Equal(new Color(0.6f, 0, 0), level["Enemy"].GetComponent<SpriteRenderer>().color);
        Level.Touch(level["Enemy"], Fire(20, "ChargeShot"));
        Engine.Step();
        Assert.True(level["Enemy"] == null);
        // Seed 2 rolls 0.77 first: at or above 1 - healthDropPercent, so it drops.
        Assert.NotNull(GameObject.Find("HealthDrop(Clone)"));
    }

    [Fact]
    public void ColoursChooseWhichShotsHurtShieldsBreakAndFrozenEnemiesThaw()
    {
        var purple = level["PurpleEnemy"].GetComponent<Enemy>();
        var orange = level["OrangeEnemy"].GetComponent<Enemy>();
        Level.Touch(level["PurpleEnemy"], Fire(2, "Shot"));
        Level.Touch(level["BlueEnemy"], Fire(45, "ChargeShot"));
        Level.Touch(level["OrangeEnemy"], Fire(2, "Shot"));
        // Each enemy's colour or shield turns its shot away, so all three stay at 10.
        Assert.Equal(10, purple.hp);
        Assert.Equal(10, level["BlueEnemy"].GetComponent<Enemy>().hp);
        Assert.Equal(10, orange.hp);

        Click(KeyCode.Mouse1);
        Level.Touch(level["OrangeEnemy"], GameObject.FindWithTag("Shockwave"));
        // After the wave, the same normal shot now costs the orange enemy 1 hp.
        Level.Touch(level["OrangeEnemy"], Fire(2, "Shot"));
        Assert.Equal(9, orange.hp);
        Engine.Step(orange.orangeShieldRefreshTimerCap);
        Assert.True(orange.orangeShield);

        Touch("Player", "PickupStasis");
        Level.Touch(level["PurpleEnemy"], Fire(45, "ChargeShot"));
        // With the stasis pickup, a 45-frame charge shot turns the purple enemy into solid Ground
        // until frozenTimerCap (100) frames pass.
        Assert.Equal("Ground", level["PurpleEnemy"].tag);
        Assert.False(level["PurpleEnemy"].GetComponent<Collider2D>().isTrigger);
        Engine.Step(purple.frozenTimerCap);
        Assert.Equal("Enemy", level["PurpleEnemy"].tag);
        Assert.True(level["PurpleEnemy"].GetComponent<Collider2D>().isTrigger);
    }

    [Fact]
    public void TurretsFireShotsThatFlyAndGoOnAHitOrDespawn()
    {
        var turret = level["Turret"].GetComponent<EnemyShotFactory>();
        // Waits at most initShotCooldown (50) frames for a turret shot; StepUntil's assert fails
        // otherwise.
        StepUntil(() => GameObject.FindWithTag("EnemyShot") != null, turret.initShotCooldown);
        var shot = GameObject.FindWithTag("EnemyShot");
        Engine.Step(2);
        Assert.Equal(new Vector2(-turret.pSpeed, 0), shot.GetComponent<Rigidbody2D>().velocity);
        Assert.True(shot.transform.position.x < turret.transform.position.x);
        Level.Touch(shot, level["Ground"]);
        // Hitting the ground removes the shot in the same call, with no frame stepped.
        Assert.True(shot == null);

        StepUntil(() => GameObject.FindWithTag("EnemyShot") != null, turret.initShotCooldown);
        shot = GameObject.FindWithTag("EnemyShot");
        Engine.Step(turret.pDespawnTimer + 1);
        Assert.True(shot == null);
    }

    [Fact]
    public void BossAggroesAttacksAndFlashesWhenHit()
    {
        var boss = level["Boss"].GetComponent<Boss>();
        Level.Place(level.player, 150, 0);
        // 80 frames after the player is placed at 150 the boss is still idle; by 100 it is active.
        Engine.Step(80);
        Assert.False(boss.active);
        Engine.Step(20);
        Assert.True(boss.active);
        StepUntil(() => GameObject.FindWithTag("BossShot") != null);
        Assert.NotEqual(new Vector2(165, 0), (Vector2)level["Boss"].transform.position);

        Level.Touch(level["Boss"], Fire(2, "Shot"));
        Assert.Equal(29, boss.hp);
        Engine.Step();
        Assert.Equal(new Color(0.6f, 0, 0), level["Boss"].GetComponent<SpriteRenderer>().color);
    }

    [Fact]
    public void BossTakesDamageOnlyWhileActiveAndByShotKind()
    {
        var boss = level["Boss"].GetComponent<Boss>();
        Level.Touch(level["Boss"], Fire(2, "Shot"));
        Assert.Equal(30, boss.hp);
        Level.Place(level.player, 150, 0);
        StepUntil(() => boss.active);
        Level.Touch(level["Boss"], Fire(45, "ChargeShot"));
        Assert.Equal(27, boss.hp);
        Level.Touch(level["Boss"], Fire(20, "ChargeShot"));
        // A 45-frame charge takes 3 (30 to 27), and a 20-frame charge takes 12 (27 to 15).
        Assert.Equal(15, boss.hp);
    }

    [Fact]
    public void GhostPlatformsWakeForTheirShotKindThenFade()
    {
        var platform = new GameObject[3];
        for (int i = 0; i < 3; i++) platform[i] = level["GhostPlatform" + (8 + i)];
        int awakeSteps = platform[0].GetComponent<GhostPlatform>().awakeTimer;
        Click(KeyCode.Mouse1);
        // Index i gives layer 8 + i: the wave wakes only platform[2] (layer 10), while platform[0]
        // (layer 8) stays Untagged.
        Level.Touch(platform[0], GameObject.FindWithTag("Shockwave"));
        Level.Touch(platform[2], GameObject.FindWithTag("Shockwave"));
        Engine.Step();
        Assert.Equal("Untagged", platform[0].tag);
        Level.Touch(platform[0], Fire(2, "Shot"));
        Level.Touch(platform[1], Fire(45, "ChargeShot"));
        Engine.Step();
        foreach (var p in platform)
        {
            // platform[2] was woken 55 frames earlier (1 + 5 + 48 + 1 stepped), inside its
            // awakeTimer of 100, so all three are awake together here.
            Assert.Equal("Ground", p.tag);
            Assert.False(p.GetComponent<Collider2D>().isTrigger);
            Assert.Same(p.GetComponent<GhostPlatform>().fullPlatform, p.GetComponent<SpriteRenderer>().sprite);
        }
        // awakeTimer + 2 = 102 frames brings each back to Untagged with its outline sprite.
        Engine.Step(awakeSteps + 2);
        foreach (var p in platform)
        {
            Assert.Equal("Untagged", p.tag);
            Assert.Same(p.GetComponent<GhostPlatform>().platformOutline, p.GetComponent<SpriteRenderer>().sprite);
        }
    }
}
