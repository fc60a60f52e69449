/*
 * Runs a 2D platformer character. Update reads keys and mouse buttons into press flags, keeps the
 * camera on the player and steps the sprite animation. FixedUpdate uses those flags to move, jump,
 * fire shots and shockwaves, count down invincibility and clamp health. The trigger callbacks set
 * the grounded flag, apply damage and knockback, spend keys on doors, freeze control inside
 * dialogue zones and apply pickups that change stats. Several methods write currentAnimation, so
 * the last one to write it in a step decides what is drawn. Each change to health or keys is
 * copied into the UI Text fields, and WorldManager reads hp, moveAble and shootAble and calls
 * setPos.
 */
using UnityEngine;
using UnityEngine.UI;

public class Player : MonoBehaviour
{
    //Attributes
    public int hp;
    public int maxHP;
    /// <summary>
    /// Key counter shown in keyText. Key triggers raise it and Door triggers spend one.
    /// </summary>
    int keys = 0;

    // normal player movement values
    public int speedMult;
    public int jumpStartingForce;
    public int jumpMult;
    /// <summary>
    /// Largest number of physics steps that the held-jump force is added after take-off.
    /// </summary>
    public int jumpDurationCap;

    //shooting components
    public GameObject normalShot;
    public GameObject chargeShot;
    public bool shootAble = true;
    public GameObject wave;
    public bool moveAble;
    /// <summary>
    /// Physics steps the left button has been held. A release at 19 to 22 fires the super shot, and
    /// a release at or past chargeShotTimerCap fires the normal charge shot.
    /// </summary>
    int chargeShotTimer;
    public int chargeShotTimerCap;
    /// <summary>
    /// Set once the first normal shot of a press has fired, so holding the button fires only one.
    /// It is cleared in the idle branch of shoot.
    /// </summary>
    bool shot;

    //wave components
    int waveCooldown;
    public int waveCooldownCap;

    //Movement Variables
    int jumpDuration;
    Rigidbody2D rb;
    SpriteRenderer render;
    /// <summary>
    /// Update sets these on key down and clears them on key up, and FixedUpdate reads them, so the
    /// held state carries between the two loops.
    /// </summary>
    bool pressLeft, pressRight, pressJump, pressShoot, pressWave;
    bool grounded;

    //Damage/i-frame componenets and status effects
    public int enemyDamage;
    /// <summary>
    /// Physics steps of invincibility left. Every damage branch runs only when this is zero and
    /// refills it first.
    /// </summary>
    public int iFrames;
    public int iFramesAmount;
    public float knockback;
    public Text healthText;
    public Text keyText;

    //Pickup Variables and other components
    public bool hasDoubleJump;
    public float doubleJumpForce;
    /// <summary>
    /// Double-jump charge. It is rearmed in jump when grounded with the jump key up, and spent in
    /// checkInputs.
    /// </summary>
    bool secondJump;
    public bool hasFreezeShot;
    public bool rescuedGhost;
    public Camera playerCam;
    public int musicSheetCount;

    // Animation components
    public Sprite[] standing;
    public Sprite[] running;
    public Sprite[] jumping; 
    public Sprite[] strumming;
    Sprite[] currentAnimation;
    int currentFrame;
    /// <summary>
    /// Number of aTimer ticks per sprite frame. Start sets it to 16.
    /// </summary>
    int animationRate;
    int aTimer;
    public GameObject flashSprite;
    // Start is called before the first frame update
    void Start()
    {
        Time.timeScale = 1;
        rb = GetComponent<Rigidbody2D>();
        render = GetComponent<SpriteRenderer>();
        jumpDuration = 0;
        // The hp set in the inspector becomes the cap that checkHealth clamps to.
        maxHP = hp;
        shot = false;
        // set UI text
        healthText.text = "Health: " + hp;
        keyText.text = "Keys: " + keys;
        
        //animation timer start default to standing
        animationRate = 16;
        currentAnimation = standing;
        
        
    }
    // Update is called once per frame
    void Update()
    {
        checkInputs();
        // The camera follows one unit above the player. Its z of -10 keeps it in front of the
        // sprites.
        playerCam.transform.position = new Vector3(transform.position.x, transform.position.y + 1, -10);
       // Animation runs in Update, so its speed follows the render frame rate, not the physics
       // rate.
       animate();
    }

    void FixedUpdate()
    {
        movement();
        shoot();
        invincibility();
        checkHealth();
    }

    // animations
    void animate(){
        // aTimer runs 0 to 60, which is 61 ticks. With animationRate 16 the frame advances at 0,
        // 16, 32 and 48, so four frames per cycle.
        aTimer++;
        if (aTimer > 60){
            aTimer = 0;
        }

        if(aTimer % animationRate == 0){
            currentFrame++;
        }
       
        // restarting
        if(currentFrame >= currentAnimation.Length)
            currentFrame = 0;
        
        // The reset just above keeps the index in range after a wrap or after a switch to a
        // shorter array, as long as that array is not empty.
        render.sprite = currentAnimation[currentFrame];
    }
    //sets whether or not you are grounded

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Ground")
        {
            grounded = true;
        }
        // iFrames is refilled before anything else, so OnTriggerStay2D on the next step cannot hit
        // again. Layer 15 enemies push the player back but deal no damage.
        if (other.gameObject.tag == "Enemy" && iFrames == 0)
        {
            iFrames = iFramesAmount;
            if (other.gameObject.layer != 15){
                hp -= enemyDamage;
                healthText.text = "Health: " + hp;
            }
            
            // Knockback opposes the player's own horizontal motion. For example, knockback 3 while
            // moving right gives (-6, 6). At rest, only layers 15 and 16 take the direction from
            // the enemy's Rigidbody2D, and other enemies leave velocity unchanged.
            if (rb.velocity.x > 0){
                rb.velocity = new Vector2(-2, 2) * knockback;
            }
            else if (rb.velocity.x < 0){
                rb.velocity = new Vector2(2, 2) * knockback;
            }
            else if(other.gameObject.layer == 15 || other.gameObject.layer == 16){
                if (other.GetComponent<Rigidbody2D>().velocity.x >= 0){
                    rb.velocity = new Vector2(2, 2) * knockback;
                }
                else{
                    rb.velocity = new Vector2(-2, 2) * knockback;
                }
            }
        }
        if (other.gameObject.tag == "Spikes" && iFrames == 0)
        {
            iFrames = iFramesAmount;
            // Grounded is set so the player can jump off the spikes. Entering deals half damage
            // with integer division, so 15 becomes 7.
            grounded = true;
            hp -= enemyDamage / 2;
            healthText.text = "Health: " + hp;
            if (rb.velocity.x > 0){
                rb.velocity = new Vector2(-2, 2) * knockback;
            }
            else if (rb.velocity.x < 0){
                rb.velocity = new Vector2(2, 2) * knockback;
            }
        }
        // Enemy shots deal half damage. When the player is at rest, the push follows the shot's
        // horizontal direction.
        if (other.gameObject.tag == "EnemyShot" && iFrames == 0)
        {
            iFrames = iFramesAmount;
            hp -= enemyDamage / 2;
            healthText.text = "Health: " + hp;
            if (rb.velocity.x > 0){
                rb.velocity = new Vector2(-2, 2) * knockback;
            }
            else if (rb.velocity.x < 0){
                rb.velocity = new Vector2(2, 2) * knockback;
            }
            else if (other.GetComponent<Rigidbody2D>().velocity.x >= 0){
                rb.velocity = new Vector2(2, 2) * knockback;
            }
            else{
                rb.velocity = new Vector2(-2, 2) * knockback;
            }
        }
        // Boss shots deal full enemyDamage and use the same knockback choice as enemy shots.
        if (other.gameObject.tag == "BossShot" && iFrames == 0)
        {
            iFrames = iFramesAmount;
            hp -= enemyDamage;
            healthText.text = "Health: " + hp;
            if (rb.velocity.x > 0){
                rb.velocity = new Vector2(-2, 2) * knockback;
            }
            else if (rb.velocity.x < 0){
                rb.velocity = new Vector2(2, 2) * knockback;
            }
            else if (other.GetComponent<Rigidbody2D>().velocity.x >= 0){
                rb.velocity = new Vector2(2, 2) * knockback;
            }
            else{
                rb.velocity = new Vector2(-2, 2) * knockback;
            }
        }
        if (other.gameObject.tag == "Key")
        {
            keys++;
            keyText.text = "Keys: " + keys;
            Destroy(other.gameObject);
        }
        // A door opens only when at least one key is held, and it uses up that key.
        if (other.gameObject.tag == "Door" && keys > 0)
        {
            keys--;
            Destroy(other.gameObject);
            if (keys < 0)
            {
                keys = 0;
            }
            keyText.text = "Keys: " + keys;
        }

        // A dialogue zone stops movement, shooting and motion. OnTriggerExit2D gives back both
        // controls.
        if (other.gameObject.tag == "DialogueScene")
        {
            moveAble = false;
            shootAble = false;
            rb.velocity = new Vector2(0, 0);
        }
        if (other.gameObject.tag == "PickupDblJ")
        {
            hasDoubleJump = true;
            Destroy(other.gameObject);
        }
        if (other.gameObject.tag == "PickupStasis")
        {
            hasFreezeShot = true;
            Destroy(other.gameObject);
        }
        if (other.gameObject.tag == "PickupFastCharge")
        {
            // Integer halving stacks over pickups, so 40 becomes 20 and then 10. This cap also
            // sets when the charge colour starts to pulse.
            chargeShotTimerCap = chargeShotTimerCap / 2;
            Destroy(other.gameObject);
        }
        if (other.gameObject.tag == "PickupDefense")
        {
            // Every damage source is derived from enemyDamage, so this halves them all.
            enemyDamage = enemyDamage / 2;
            Destroy(other.gameObject);
        }
        if (other.gameObject.tag == "PickupHealth")
        {
            // This can go past maxHP for a moment. checkHealth clamps it on a later physics step.
            hp += 10;
            healthText.text = "Health: " + hp;
            Destroy(other.gameObject);
        }
        if (other.gameObject.tag == "PickupSheet")
        {
            // Raises the cap by 50 and heals fully. musicSheetCount is compared with 3 by
            // WorldManager when the second boss fight ends.
            maxHP += 50;
            hp = maxHP;
            healthText.text = "Health: " + hp;
            musicSheetCount++;
            Destroy(other.gameObject);
        }
        if (other.gameObject.tag == "PickupNote")
        {
            // rescuedGhost decides which boss encounter WorldManager's trigger starts.
            rescuedGhost = true;
            musicSheetCount++;
            maxHP += 50;
            hp = maxHP;
            healthText.text = "Health: " + hp;
            Destroy(other.gameObject);
        }
        
    }
    /// <summary>
    /// While the overlap lasts, damage repeats each time iFrames returns to zero, so once every
    /// iFramesAmount steps.
    /// </summary>
    void OnTriggerStay2D(Collider2D other)
    {
        if (other.gameObject.tag == "Ground")
        {
            grounded = true;
        }
        if (other.gameObject.tag == "Enemy" && iFrames == 0)
        {
            iFrames = iFramesAmount;
            if (other.gameObject.layer != 15){
                hp -= enemyDamage;
                healthText.text = "Health: " + hp;
            }
            
            if (rb.velocity.x > 0){
                rb.velocity = new Vector2(-2, 2) * knockback;
            }
            else if (rb.velocity.x < 0){
                rb.velocity = new Vector2(2, 2) * knockback;
            }
            else if(other.gameObject.layer == 15 || other.gameObject.layer == 16){
                if (other.GetComponent<Rigidbody2D>().velocity.x >= 0){
                    rb.velocity = new Vector2(2, 2) * knockback;
                }
                else{
                    rb.velocity = new Vector2(-2, 2) * knockback;
                }
            }
        }
        if (other.gameObject.tag == "Spikes" && iFrames == 0)
        {
            iFrames = iFramesAmount;
            grounded = true;
            // Staying on spikes deals full enemyDamage, while entering them deals half.
            hp -= enemyDamage;
            healthText.text = "Health: " + hp;
            if (rb.velocity.x > 0){
                rb.velocity = new Vector2(-2, 2) * knockback;
            }
            else if (rb.velocity.x < 0){
                rb.velocity = new Vector2(2, 2) * knockback;
            }
        }
        // Only movement and velocity are cleared here. shootAble stays as the enter handler left
        // it.
        if (other.gameObject.tag == "DialogueScene")
        {
            moveAble = false;
            rb.velocity = new Vector2(0, 0);
        }
    }
    void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.tag == "Ground")
        {
            // Leaving any one Ground trigger clears the flag. OnTriggerStay2D sets it again on the
            // next step if another ground trigger still overlaps.
            grounded = false;
        }
        if (other.gameObject.tag == "DialogueScene")
        {
            moveAble = true;
            shootAble = true;
        }
        if (other.gameObject.tag == "BossArea")
        {
            // Leaving the boss area turns the player camera back on.
            playerCam.enabled = true;
        }
    }

    /// <summary>
    /// Movement adds force every step instead of setting velocity, so top speed depends on the
    /// body's drag. With both keys held the forces cancel while the running animation still plays.
    /// </summary>
    void movement(){
        if (moveAble)
        {   //move left
            if (pressLeft)
            {
                // Running is chosen only on the ground, so a jump keeps the jumping frames.
                if (grounded){
                    currentAnimation = running;
                }
                rb.AddForce(-transform.right * speedMult);
                render.flipX = false;
            }
            //move right
            if (pressRight)
            {   if (grounded){
                    currentAnimation = running;
                }
                rb.AddForce(transform.right * speedMult);
                // Facing right sets flipX, so the sprites face left by default.
                render.flipX = true;
            }
            if (!pressRight && !pressLeft && grounded)
            {
                currentAnimation = standing;
            }
            //attempt jump
            jump();
        }
        
    }
    /// <summary>
    /// A jump has two stages. While grounded with the counter at zero, the first step sets the
    /// take-off speed. After that, each step the key is held and the body is still rising adds
    /// jumpMult force, up to jumpDurationCap steps. For example, a cap of 10 allows at most 10
    /// boosted steps.
    /// </summary>
    void jump(){

        if (pressJump)
        {
            if (jumpDuration == 0 && grounded)
            {
                currentAnimation = jumping;
                rb.velocity = new Vector2(rb.velocity.x, jumpStartingForce);
                // Clearing grounded here lets the boost block below begin counting in the same
                // step.
                grounded = false;
            }
        }
        if (pressJump)
        {
            if (jumpDuration < jumpDurationCap && rb.velocity.y >= 0 && !grounded)
            {
                jumpDuration = jumpDuration + 1;
                rb.AddForce(transform.up * jumpMult);
            }
        }
        // The whole condition holds exactly when the jump key is up and the player is grounded. It
        // rearms the boost counter and the double jump.
        if (jumpDuration >= jumpDurationCap && !pressJump && grounded || !pressJump && grounded)
        {
            jumpDuration = 0;
            secondJump = true;
        }
        // Any vertical speed clears grounded, so the ground trigger must set it again through
        // OnTriggerStay2D.
        if (rb.velocity.y != 0)
        {
            grounded = false;
        }
    }

    /// <summary>
    /// On press, the first step fires one normal shot and the timer counts while the button is
    /// held. On release, the 19 to 22 window gives a super shot and a count at or past the cap
    /// gives a charge shot. Any other release does nothing more. For example, with a cap of 40 a
    /// release after 30 steps fires only the first shot.
    /// </summary>
    void shoot(){
        if (shootAble){
            if (pressShoot)
            {
                if (!shot){
                    Instantiate(normalShot, transform.position, Quaternion.identity);
                    currentAnimation = strumming;
                }
                shot = true;
                chargeShotTimer += 1;
            }
            else if (!pressShoot && chargeShotTimer >= 19 && chargeShotTimer <= 22){
                // Setting super changes the chargeShot prefab itself; it is set before Instantiate
                // so the clone copies the value.
                chargeShot.GetComponent<Shot>().super = true;
                Instantiate(chargeShot, transform.position, Quaternion.identity);
                chargeShot.GetComponent<Shot>().super = true;
                // Recoil is a third of the damage knockback, pushing left unless the player is
                // already moving left.
                if (rb.velocity.x >= 0){
                    rb.velocity = new Vector2(-2, 2) * knockback / 3;
                }
                else{
                    rb.velocity = new Vector2(2, 2) * knockback / 3;
                }
                chargeShotTimer = 0;
            }
            else if (!pressShoot && chargeShotTimer != 0 && chargeShotTimer >= chargeShotTimerCap)
            {
                chargeShot.GetComponent<Shot>().super = false;
                Instantiate(chargeShot, transform.position, Quaternion.identity);
                chargeShot.GetComponent<Shot>().super = false;
                chargeShotTimer = 0;
            }
            else
            {
                // This branch also runs on every idle step, which clears shot so the next press
                // fires again.
                chargeShotTimer = 0;
                shot = false;
            }
            if (chargeShotTimer != 0){
                currentAnimation = strumming;
            }
            // pressWave is cleared here and only a new button press sets it again, so holding the
            // button fires once. The cooldown is set to 1 and raised again in the same step, so it
            // reaches the cap after cap minus 1 steps, for example 49 for a cap of 50.
            if (pressWave && waveCooldown == 0)
            {
                currentAnimation = strumming;
                Instantiate(wave, transform.position, Quaternion.identity);
                pressWave = false;
                waveCooldown += 1;
            }

            if (waveCooldown != 0)
                {
                    waveCooldown++;
                    if (waveCooldown >= waveCooldownCap)
                    {
                        waveCooldown = 0;
                    }
                }
            // The charge colour is only updated while shooting is allowed.
            checkChargeShotReady();
        }
        
    }
    

    /// <summary>
    /// The player blinks during invincibility: hidden on odd counts and shown on even ones.
    /// </summary>
    void invincibility(){
        if(iFrames > 0){
            iFrames--;
            if(iFrames % 2 == 0){
                render.enabled = true;
            }
            else{
                render.enabled = false;
            }
        }
        else{
            // Forcing zero here also pulls any negative count back to zero.
            iFrames = 0;
            render.enabled = true;
        }
    }

    void checkHealth()
    {
        // Clamps health to the current cap.
        if (hp >= maxHP){
            healthText.text = "Health: " + hp;
            hp = maxHP;
        }
        // Only an hp of exactly zero stops movement here. WorldManager runs its own check for hp
        // at or below zero.
        if (hp == 0)
        {
            moveAble = false;
        }
        
    } 

    //charge shot readiness
    float colorSwitchRate = -0.02f;
    /// <summary>
    /// Tint channels kept between calls. Blue stays at 1, so lowering r and g shifts the sprite
    /// toward blue.
    /// </summary>
    float r = 1;
    float g = 1;
    void checkChargeShotReady(){
        // The tint from the previous step is drawn first, then the channels are updated, so the
        // colour lags by one step.
        render.color = new Color(r, g, 1, 1);
        if(chargeShotTimer < chargeShotTimerCap && chargeShotTimer != 0){
            // While charging, g falls 0.02 and r about 0.0067 per step. After 30 steps g is 0.4
            // and r is 0.8.
            r += colorSwitchRate / 3;
            g += colorSwitchRate;
        }

        else if(chargeShotTimer >= chargeShotTimerCap){
            // Once full, the timer is held at the cap (a cap below 19 lets it count on through the
            // super window) and the colour oscillates; each time g leaves [-0.2, 1] the rate
            // reverses and doubles, up to a magnitude of 0.08, then just reverses.
            if (chargeShotTimerCap >= 19)
                chargeShotTimer = chargeShotTimerCap;
            if (g >= 1 || g <= -.2f){
                if (colorSwitchRate >= .08f || colorSwitchRate <= -.08f){
                    colorSwitchRate = colorSwitchRate * -1;
                }
                else
                    colorSwitchRate = colorSwitchRate * -2;
            }
            r += colorSwitchRate / 3;
            g += colorSwitchRate;
        }
        else{
            // With the timer at zero, the tint and its rate go back to their starting values.
            colorSwitchRate = -0.02f;
            r = 1;
            g = 1;
        }
        // This uses the same 19 to 22 window as the super shot in shoot. It shows flashSprite and
        // replaces the tint.
        if (chargeShotTimer >= 19 && chargeShotTimer <= 22){
            flashSprite.SetActive(true);
            render.color = new Color(1, 0, 0.5f);
        }
        else{
            flashSprite.SetActive(false);
        }
    }
    //check if there is an input
    void checkInputs(){
        //left input
        if (Input.GetKeyDown(KeyCode.A))
            pressLeft = true;
        //if key is let go
        else if (Input.GetKeyUp(KeyCode.A))
            pressLeft = false;
        //right input
        if (Input.GetKeyDown(KeyCode.D))
            pressRight = true;
        //if key is let go
        else if (Input.GetKeyUp(KeyCode.D))
            pressRight = false;
        //jump
        if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.W))
            pressJump = true;
        else if (Input.GetKeyUp(KeyCode.Space) || Input.GetKeyUp(KeyCode.W))
            pressJump = false;
        //shoot
        if (Input.GetMouseButtonDown(0))
            pressShoot = true;
        else if (Input.GetMouseButtonUp(0))
            pressShoot = false;
        // The right button sets the wave flag. shoot also clears it after firing.
        if (Input.GetMouseButtonDown(1))
            pressWave = true;
        else if (Input.GetMouseButtonUp(1))
            pressWave = false;

        // The double jump is read in Update with GetKeyDown, so a quick tap between physics steps
        // still counts. It sets vertical speed directly and uses up the charge.
        if (hasDoubleJump && !grounded)
        {
            //second jump :)
            if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.W))
            {
                if (secondJump)
                {
                    rb.velocity = new Vector2(rb.velocity.x, doubleJumpForce);
                    secondJump = false;
                }
            }
        }
    }

    // sets position
    public void setPos(Vector2 p){
        // Only x and y move. z is kept.
        transform.position = new Vector3(p.x, p.y, transform.position.z);
    }
}
