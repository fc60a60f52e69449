/*
 * Fires a projectile toward the world point under the mouse at spawn. It moves at speed, or a
 * third of that when super, and is destroyed after despawnTimer physics steps or when it touches
 * most tagged objects.
 */
using UnityEngine;

public class Shot : MonoBehaviour
{
    Vector3 destination;
    Vector2 pos;
    Vector2 direction;
    Rigidbody2D rb;
    public float speed;
    public int despawnTimer;
    public bool super;
    // Start is called before the first frame update
    void Start()
    {
        // The direction is fixed in Start, so moving the mouse later does not steer the shot.
        destination = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        pos = transform.position;
        direction = new Vector2(destination.x - pos.x, destination.y - pos.y);
        rb = GetComponent<Rigidbody2D>();
    }

    void FixedUpdate()
    {
        if (super)
        {
            GetComponent<SpriteRenderer>().color = new Color(1, 0.25f, 0, 1);
            // Velocity is set again every step, so collisions cannot change the shot's path.
            rb.velocity = direction.normalized * speed / 3;
        }
        else{
            rb.velocity = direction.normalized * speed;
        }
        despawnTimer--;
        if (despawnTimer <= 0)
            Destroy(gameObject);
    }
    void OnTriggerEnter2D(Collider2D other)
    {
        // Objects tagged ChargeShot also destroy any layer 11 object they touch.
        if (other.gameObject.layer == 11 && gameObject.tag == "ChargeShot"){
                Destroy(other.gameObject);
        }
        if (super){
            // Beyond the tags a normal shot ignores, a super shot passes through enemies, enemy
            // and boss shots, untagged objects and health pickups.
            if (other.gameObject.tag != "Player" && other.gameObject.tag != "DialogueScene" && other.gameObject.tag != "Manager" && other.gameObject.tag != "PlayerDetector" && other.gameObject.tag != "Checkpoint" 
            && other.gameObject.tag != "Enemy" && other.gameObject.tag != "EnemyShot" && other.gameObject.tag != "BossShot" && other.gameObject.tag != "Untagged" && other.gameObject.tag != "PickupHealth"){
                Destroy(gameObject);
            }
        }
        else{
            if (other.gameObject.tag != "Player" && other.gameObject.tag != "DialogueScene" && other.gameObject.tag != "Manager" && other.gameObject.tag != "PlayerDetector" && other.gameObject.tag != "Checkpoint"){
                Destroy(gameObject);
            }
        }

    }
}
