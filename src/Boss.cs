/*
 * Drives a boss that waits for the player to enter its arena, then loops through randomly chosen
 * attack patterns paced by a fixed-step counter. FixedUpdate advances attackTimer, draws a random
 * number when it reaches attackTimerCap, and from then on calls one pattern every tick. Each
 * pattern moves the boss and spawns shots until it calls resetPosition, which returns the boss to
 * its start point and zeroes the counter. Triggers subtract hp and start a red flash, and
 * resetFightTwo puts the second encounter back into its waiting state.
 */
using UnityEngine;

public class Boss : MonoBehaviour
{
    /// <summary>
    /// A value of 1 picks among four patterns; any other value picks among seven and applies the
    /// second-encounter setup in FixedUpdate.
    /// </summary>
    public int encounter = 1;
    //Boss
    public bool active = false;
    private Transform tf;
    private SpriteRenderer render;
    //Player
    public GameObject player;
    private Transform tfPlayer;
    //Health
    public int hp;
    //Attack
    private int attackCooldown;
    //Projectile
    public GameObject shot;
    private int shotCooldown;
    private Vector2 pDirection;
    private float pSpeed;
    /// <summary>
    /// Lifetime in fixed ticks handed to every boss shot.
    /// </summary>
    private int pDespawnTimer = 300;
    /// <summary>
    /// attackTimer counts fixed ticks, and patterns run once it passes the cap, so with a cap of 80
    /// the first pattern tick after a reset is 81.
    /// </summary>
    private int attackTimerCap = 80;
    private int attackTimer = 5;
    private int attackActiveTimer;
    /// <summary>
    /// Home position recorded in Start; resetPosition and the pattern offsets are measured from it.
    /// </summary>
    private float startXPos;
    private float startYPos;
    private float startZPos;
    private float randomNum;
    private int redTimer = 3;
    private bool hurt = false;
    /// <summary>
    /// Fixed ticks the player must spend inside the arena box before the boss can activate.
    /// </summary>
    private int waitTimer = 90;
    // Start is called before the first frame update
    void Start()
    {
        tf = GetComponent<Transform>();
        render = GetComponent<SpriteRenderer>();
        tfPlayer = player.GetComponent<Transform>();
        startXPos = tf.position.x;
        startYPos = tf.position.y;
        startZPos = tf.position.z;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void FixedUpdate(){
        if(active){
            attackTimer++;
            //Random Number
            if(attackTimer == attackTimerCap){
                randomNum = Random.Range(0.0f, 1.0f);
            }
            //Selects Attack
            if(attackTimer > attackTimerCap){
                // Encounter 1 splits the roll into four equal quarters; for example 0.6 is above
                // 0.5 and at most 0.75, so pattern three runs.
                if(encounter == 1){
                    if(randomNum <= 0.25f){
                        attackPatternOne();
                    }else if(randomNum <= 0.5f){
                        attackPatternTwo();
                    }else if(randomNum <= 0.75f){
                        attackPatternThree();
                    }else{
                        attackPatternFour();
                    }
                }else{
                    // Otherwise seven bands of about one seventh each; for example 0.6 is above
                    // 0.57 and at most 0.71, so pattern five runs.
                    if(randomNum <= 0.14f){
                        attackPatternOne();
                    }else if(randomNum <= 0.28f){
                        attackPatternTwo();
                    }else if(randomNum <= 0.42f){
                        attackPatternThree();
                    }else if(randomNum <= 0.57){
                        attackPatternFour();
                    }else if(randomNum <= 0.71){
                        attackPatternFive();
                    }else if(randomNum <= 0.85){
                        attackPatternSix();
                    }else{
                        attackPatternSeven();
                    }
                }
            }
            // The hurt flash only advances while the boss is active.
            if(hurt){
                showHurt();
            }
        }
        //Boss aggro
        if(tfPlayer.position.y < 10.0f && tfPlayer.position.y > -8.0f && tfPlayer.position.x > 138.0f && tfPlayer.position.x < 170.0f && !active && hp != 0){
            waitTimer--;
        }
        // Activation also waits until the player is able to move.
        if(!active && waitTimer <= 0 && player.GetComponent<Player>().moveAble){
            active = true;
        }
        //Fix Boss Drop
        if(encounter == 2 && startYPos != 0){
            attackTimer = 0;
            startYPos = 0.0f;
            attackTimerCap = 60;
        }
    }
    //Shots down
    private void attackPatternOne(){
        // The boss drops 5 below home and fires one leftward shot per tick; with a cap of 80 that
        // is ticks 81 to 90, ten shots, before the reset.
        tf.position = new Vector3(tf.position.x, startYPos-5.0f, tf.position.z);
        spawnProjectile(-1.0f, 0.0f, 30.0f);
        if(attackTimer == 90){
            resetPosition();
        }
    }
    //Ram
    private void attackPatternTwo(){
        // Up to tick 150 the boss drifts right 0.08 per tick at the player's height, then charges
        // left 1.0 per tick; from tick 81 that is about 5.6 units right, then 80 units left before
        // the reset at 230.
        if(attackTimer <= 150){
            tf.position = new Vector3(tf.position.x+0.08f, tfPlayer.position.y, tf.position.z);
        }else{
            tf.position = new Vector3(tf.position.x-1.00f, tf.position.y, tf.position.z);
        }
        if(attackTimer == 230){
            resetPosition();
        }
    }
    //Spawner
    private void attackPatternThree(){
        // The boss is pinned at x 154, 5.6 above home, and from tick 141 it fires a fan of eleven
        // downward shots every tick until the reset at 220.
        tf.position = new Vector3(154, startYPos+5.6f, tf.position.z);
        if(attackTimer > 140){
            spawnProjectile(0.0f, -1.0f, 20.0f);
            spawnProjectile(-0.5f, -1.0f, 20.0f);
            spawnProjectile(0.5f, -1.0f, 20.0f);
            spawnProjectile(0.8f, -1.0f, 20.0f);
            spawnProjectile(-0.8f, -1.0f, 20.0f);
            spawnProjectile(-1.0f, -1.0f, 20.0f);
            spawnProjectile(1.0f, -1.0f, 20.0f);
            spawnProjectile(-1.3f, -1.0f, 20.0f);
            spawnProjectile(1.3f, -1.0f, 20.0f);
            spawnProjectile(-1.5f, -1.0f, 20.0f);
            spawnProjectile(1.5f, -1.0f, 20.0f);
        }
        if(attackTimer == 220){
            resetPosition();
        }
    }
    //Ram 2
    private void attackPatternFour(){
        // The boss holds at x 141 until tick 139, and tick 140 matches neither branch; from 141 it
        // slides right 0.15 per tick with three shots, covering 24 units by the reset at 300.
        if(attackTimer < 140){
            tf.position = new Vector3(141, startYPos+6.0f, tf.position.z);
        }
        if(attackTimer > 140){
            tf.position = new Vector3(tf.position.x+0.15f, tf.position.y, tf.position.z);
            spawnProjectile(0.0f, -1.0f, 35.0f);
            spawnProjectile(-0.1f, -1.0f, 35.0f);
            spawnProjectile(0.1f, -1.0f, 35.0f);
        }
        if(attackTimer == 300){
            resetPosition();
        }
    }
    //Straight fire only
    private void attackPatternFive(){
        // The boss drops 5 below home and from tick 101 fires three leftward, slightly rising
        // shots each tick until the reset at 160.
        tf.position = new Vector3(tf.position.x, startYPos-5.0f, tf.position.z);
        if(attackTimer > 100){
            spawnProjectile(-1.0f, 0.1f, 30.0f);
            spawnProjectile(-1.0f, 0.2f, 30.0f);
            spawnProjectile(-1.0f, 0.3f, 30.0f);
        }
        if(attackTimer == 160){
            resetPosition();
        }
    }
    //Spawner2
    private void attackPatternSix(){
        // The boss rises 0.1 per tick, jumps at tick 120 to 2 units left of the player, then from
        // tick 136 fires up and to the right; the reset comes on the first tick past 190.
        if(attackTimer < 120){
            tf.position = new Vector3(tf.position.x, (tf.position.y + 0.1f), tf.position.z);
        }
        if(attackTimer == 120){
            tf.position = new Vector3(tfPlayer.position.x - 2, tfPlayer.position.y, tf.position.z);
        }
        if(attackTimer > 135){
            spawnProjectile(1.0f, 1.2f, 30.0f);
            spawnProjectile(1.0f, 1.4f, 30.0f);
            spawnProjectile(1.0f, 1.1f, 30.0f);
            spawnProjectile(1.0f, 1.3f, 30.0f);
        }
        if(attackTimer > 190){
            resetPosition();
        }
    }
    //AOE
    private void attackPatternSeven(){
        // The jump of 22 left and 5 down happens only on tick 81; volleys then widen at ticks 131,
        // 201 and 301, each range adding to the earlier ones, so after 301 it fires 11 shots per
        // tick until the reset past 440.
        if(attackTimer == 81){
            tf.position = new Vector3(tf.position.x-22, tf.position.y-5.0f, tf.position.z);
        }
        if(attackTimer > 130){
            spawnProjectile(1.0f, 0.0f, 30.0f);
            spawnProjectile(1.0f, -0.05f, 30.0f);
            spawnProjectile(1.0f, 0.05f, 30.0f);
        }
        if(attackTimer > 200){
            spawnProjectile(1.0f, -0.1f, 30.0f);
            spawnProjectile(1.0f, 0.1f, 30.0f);
            spawnProjectile(1.0f, 0.3f, 30.0f);
            spawnProjectile(1.0f, 0.2f, 30.0f);
            spawnProjectile(1.0f, -0.2f, 30.0f);
        }
        if(attackTimer > 300){
            spawnProjectile(1.0f, 0.40f, 30.0f);
            spawnProjectile(1.0f, 0.5f, 30.0f);
            spawnProjectile(1.0f, 0.55f, 30.0f);
        }
        if(attackTimer > 440){
            resetPosition();
        }
    }
    //Spawns Mob Boss Projectile
    private void spawnProjectile(float x, float y, float s){
        // The parameters and tag are written onto the shot prefab itself, which Instantiate then
        // copies from.
        pDirection = new Vector2(x, y);
        pSpeed = s;
        // EnemyShot normalizes the direction, so for example (-1.3, -1) and (-0.5, -1) both travel
        // at the given speed and differ only in angle.
        shot.GetComponent<EnemyShot>().setParameters(pDirection, pSpeed, pDespawnTimer);
        shot.tag = "BossShot";
        Instantiate(shot, transform.position, Quaternion.identity);
    }
    //Resets Boss Position
    private void resetPosition(){
        // Zeroing the counter ends the current pattern, and a fresh roll follows when the counter
        // next reaches the cap.
        tf.position = new Vector3(startXPos, startYPos, startZPos);
        attackTimer = 0;
    }
    //Show Hurt
    void showHurt(){
        // The counter goes from 3 down through 0, giving three red ticks; on the fourth tick the
        // sprite turns white and the counter rearms.
        redTimer--;
        if(redTimer >= 0){
            render.color = new Color(0.6f, 0.0f, 0.0f, 1.0f);
        }else{
            render.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            redTimer = 3;
            hurt = false;
        }
    }
    //Take Damage
    void OnTriggerEnter2D(Collider2D other){
        // Hits count only while active: a plain shot costs 1 hp, a charge shot 3, or 12 when its
        // super flag is set.
        if(other.gameObject.tag == "Shot" && active){
            hp--;
            hurt = true;
        }
        if(other.gameObject.tag == "ChargeShot" && active){
            if(other.gameObject.GetComponent<Shot>().super){
                hp = hp - 12;
            }else{
                hp = hp - 3;
            }
            hurt = true;
        }
    }
    /// <summary>
    /// Moves in x and y while keeping the current z.
    /// </summary>
    public void setPos(float x, float y){
        transform.position = new Vector3(x, y, transform.position.z);
    }
    /// <summary>
    /// The boss returns home, which has y 0 after the second-encounter setup, gets 150 hp back and
    /// rearms the 90-tick wait.
    /// </summary>
    public void resetFightTwo(){
        attackTimer = 0;
        active = false;
        hp = 150;
        setPos(startXPos, startYPos);
        waitTimer = 90;
    }
}
