/*
 * Runs a patrolling enemy whose colour flags decide which player attacks hurt it. It walks at a
 * fixed velocity while grounded, takes damage and knockback from triggers, and dies with a chance
 * of a health drop. Orange enemies regain a shield on a timer, a charge shot can freeze an enemy
 * into a solid Ground platform for a while, and shockwaves launch enemies away from the player.
 * FixedUpdate ticks these timers and the red hurt flash, while OnTriggerEnter2D sets the flags
 * they read.
 */
using UnityEngine;

public class Enemy : MonoBehaviour
{
    //Health
    public int hp;
    //Defenses
    public bool orangeShield;
    private int orangeShieldRefreshTimer;
    public int orangeShieldRefreshTimerCap;
    //Relating to Physics
    Rigidbody2D rb;
    //Rendering
    private SpriteRenderer render;
    private int redTimer = 3;
    public float shotKnockback;
    public float shotKnockUp;
    public float chargeShotKnockBack;
    public float waveKnockBack;
    public float waveKnockUp;
    /// <summary>
    /// A launched enemy skips its own movement for 17 fixed ticks, because the counter runs from 16
    /// down past 0, so the shockwave velocity is not overwritten at once.
    /// </summary>
    private int launchCooldown = 16;
    private bool launched = false;
    private bool grounded = false;
    //Movement
    public bool moveable;
    public bool normal;
    public bool blue;
    public bool purple;
    public bool orange;
    public Vector2 movementVel;
    public bool notAffectedByGravity;
    //Purple Mechanic
    private bool frozen = false;
    private int frozenTimer;
    public int frozenTimerCap;
    //Hurt
    private bool hurt = false;
    //Drop
    public GameObject healthDrop;
    public float healthDropPercent;
    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        render = GetComponent<SpriteRenderer>();
        changeColor();
        if(notAffectedByGravity){
            rb.gravityScale = 0;
        }
    }

    void FixedUpdate(){
        //launch
        if(launched){
            launchCooldown--;
            if(launchCooldown < 0){
                launchCooldown = 16;
                launched = false;
            }
        }
        //enemy movement
        if(moveable){
            // Ground walkers move only when grounded and not launched, floating enemies move
            // regardless, and frozen ones never move.
            if((grounded && !launched) || notAffectedByGravity){
                if(!frozen){
                    moveEnemy();
                }
            }
        }
        //Orange Enemy Mechanic
        if(!orangeShield && orange && !frozen){
            updateShield();
        }
        //Frozen
        if(frozen){
            updateFrozen();
        }
        //Red Colors
        if(hurt){
            showHurt();
        }
        //Death
        try{
        // Death needs hp between -100 and 0 and any layer except 15.
        if(hp <= 0 && hp >= -100 && gameObject.layer != 15){
            // With healthDropPercent 0.25 the roll must be at least 0.75, about a one-in-four
            // chance.
            if(Random.Range(0f, 1.0f) >= 1.0f-healthDropPercent){
                Instantiate(healthDrop,this.transform.position,Quaternion.identity);
            }
            Destroy(gameObject);
        }
        }
        catch(System.Exception e){
            print("an oopsie happened");
            print(e);
        }
    }

    //Passive Enemy Move
    void moveEnemy(){
        // Velocity is set every tick, so physics pushes only last until the next walking tick; the
        // sprite flips while moving right.
        rb.velocity = movementVel;
        if(rb.velocity.x > 0){
            render.flipX = true;
        }else{
            render.flipX = false;
        }
    }

    //Update Shield
    void updateShield(){
        // This runs only while the shield is down; the sprite stays white until, for example with
        // a cap of 100, the 100th tick restores the shield and the orange tint.
        render.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        //Refresh
        orangeShieldRefreshTimer++;
        if(orangeShieldRefreshTimer >= orangeShieldRefreshTimerCap){
            orangeShieldRefreshTimer = 0;
            orangeShield = true;
            render.color = new Color(1.0f, 0.50f, 0.0f, 1.0f);
        }
    }

    //Update Frozen
    void updateFrozen(){
        frozenTimer++;
        if(frozenTimer >= frozenTimerCap){
            // Thawing restores the colour, the Enemy tag and the trigger mode that the freeze
            // replaced.
            changeColor();
            frozen = false;
            gameObject.tag = "Enemy";
            GetComponent<Collider2D>().isTrigger = true;
            frozenTimer = 0;
        }
    }

    //Show Hurt
    void showHurt(){
        redTimer--;
        // On the fourth tick the enemy turns back to yellow if still frozen, or otherwise to its
        // base colour.
        if(redTimer >= 0){
            render.color = new Color(0.6f, 0.0f, 0.0f, 1.0f);
        }else{
            hurt = false;
            if(frozen){
                render.color = new Color(1.0f, 1.0f, 0.0f, 1.0f);
            }else{
                changeColor();
            }
            redTimer = 3;
        }
    }

    //Take Damage
    void OnTriggerEnter2D(Collider2D other){
        //Yellow Bullet & Red Enemy 
        if(other.gameObject.tag == "Shot"){
            // A shielded orange enemy fails the outer check, so it takes neither damage nor
            // knockback; knockback scales with the shot's horizontal speed.
            if(normal || blue || (orange && !orangeShield)){
                if(!orangeShield){
                    hp -= 1;
                    hurt = true;
                }
                rb.AddForce(new Vector2(other.gameObject.GetComponent<Rigidbody2D>().velocity.x*shotKnockback, shotKnockUp));
            }
        }
        //Yellow Charge Shot
        if(other.gameObject.tag == "ChargeShot"){
            if(normal || purple || (orange && !orangeShield)){
                if(!orangeShield){
                    // Layer 15 enemies flash and get pushed but lose no hp from a charge shot.
                    if(gameObject.layer != 15){
                        hp -=  6;
                    }
                    hurt = true;
                }
                rb.AddForce((other.gameObject.GetComponent<Rigidbody2D>().velocity)*chargeShotKnockBack);
                //Freeze
                if(GameObject.Find("Player").GetComponent<Player>().hasFreezeShot){
                    frozenTimer = 0;
                    frozen = true;
                    render.color = new Color(1.0f, 1.0f, 0.0f, 1.0f);
                    gameObject.tag = "Ground";
                    GetComponent<Collider2D>().isTrigger = false;
                }
            }
        }
        //Orange Wave
        if(other.gameObject.tag == "Shockwave" && !launched){
            if(normal || orange){
                orangeShield = false;
                launched = true;
                if(!notAffectedByGravity){
                    if(GameObject.FindWithTag("Player").GetComponent<Transform>().position.x >= transform.position.x){
                        rb.velocity = new Vector2(-waveKnockBack, waveKnockUp);
                    }else{
                        rb.velocity = new Vector2(waveKnockBack, waveKnockUp);
                    }
                }
            }
        }
        //Super
        if(other.gameObject.tag == "ChargeShot" && other.gameObject.GetComponent<Shot>().super){
            hp-=12;
        }
        //Ground Checker
        if(other.gameObject.tag == "Ground"){
            grounded = true;
        }
        //Walls & Enemies & Edges
        if(other.gameObject.tag == "Wall" || other.gameObject.tag == "Edge" || other.gameObject.tag == "Enemy" || (other.gameObject.tag == "Ground" && notAffectedByGravity)){
            movementVel *= -1;
        }
    }

    void OnTriggerExit2D(Collider2D other){
        //Ground Checker
        if(other.gameObject.tag == "Ground"){
            grounded = false;
        }
    }

    /// <summary>
    /// The checks run in order, so a later flag overrides an earlier one and layer 15 overrides all
    /// of them.
    /// </summary>
    void changeColor(){
        if(normal){
            render.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        }
        if(blue){
            render.color = new Color(0.0f, 0.2f, 1.0f, 1.0f);
        }
        if(purple){
            render.color = new Color(0.4f, 0.0f,0.6f , 1.0f);
        }
        if(orange){
            render.color = new Color(1.0f, 0.50f, 0.0f, 1.0f);
        }
        if(gameObject.layer == 15){
            render.color = new Color(0.25f, 0.0f, 0.6f, 1.0f);
        }
    }
}
