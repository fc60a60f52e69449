/*
 * Makes a platform that is a non-solid outline until the attack matching its layer hits it. It
 * then turns solid and Ground-tagged for awakeTimer ticks before reverting.
 */
using UnityEngine;

public class GhostPlatform : MonoBehaviour
{
    //Rendering
    SpriteRenderer render;
    public Sprite fullPlatform;
    public Sprite platformOutline;
    //Collison
    Collider2D collisionBox;
    private int identity;
    //Awake Timer
    private bool awake = false;
    public int awakeTimer;
    private int awakeTimerInit;
    // Start is called before the first frame update
    void Start()
    {
        render = GetComponent<SpriteRenderer>();
        collisionBox = GetComponent<BoxCollider2D>();
        //setting identity
        if (gameObject.layer == 8){
            identity = 0;
        }else if(gameObject.layer == 9){
            identity = 1;
        }else if(gameObject.layer == 10){
            identity = 2;
        }
        // The inspector value is kept so that each hit and each expiry can restore it.
        awakeTimerInit = awakeTimer;
        if(!awake){
            collisionBox.isTrigger = true;
        }
    }

    void FixedUpdate()
    {
        if(awake){
            gameObject.tag = "Ground";
            collisionBox.isTrigger = false;
            render.color = new Color(render.color.r, render.color.g, render.color.b, 0.9f);
            render.sprite = fullPlatform;
            awakeTimer--;
        }else{
            gameObject.tag = "Untagged";
            collisionBox.isTrigger = true;
            render.color = new Color(render.color.r, render.color.g, render.color.b, 0.9f);
            render.sprite = platformOutline;
        }
        //Awake Timer
        if(awakeTimer < 0){
            awakeTimer = awakeTimerInit;
            awake = false;
        }
    }

    //Interaction
    void OnTriggerEnter2D(Collider2D other){
        if(identity == 0 && other.gameObject.tag == "Shot"){
            awake = true;
            awakeTimer = awakeTimerInit;
        }
        if(identity == 1 && other.gameObject.tag == "ChargeShot"){
            awake = true;
            awakeTimer = awakeTimerInit;
        }
        if(identity == 2 && other.gameObject.tag == "Shockwave"){
            awake = true;
            awakeTimer = awakeTimerInit;
        }
    }
}
