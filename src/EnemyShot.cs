/*
 * Moves a projectile at a constant speed along a direction set before spawning, and removes it
 * after a tick count or on touching anything outside a list of ignored tags.
 */
using UnityEngine;

public class EnemyShot : MonoBehaviour
{
    Rigidbody2D rb;
    public Vector2 direction;
    public float speed;
    public int despawnTimer;
    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
    }

    void FixedUpdate(){
        // Reassigning velocity each tick keeps the speed fixed whatever the direction vector's
        // length.
        rb.velocity = direction.normalized*speed;
        despawnTimer--;
        if(despawnTimer <= 0){
            Destroy(gameObject);
        }
    }

    void OnTriggerEnter2D(Collider2D other){
        if(other.gameObject.tag != "Enemy" && other.gameObject.tag != "PlayerDetector" && other.gameObject.tag != "Untagged" && other.gameObject.tag != "Manager" && other.gameObject.tag != "EnemyShot" && other.gameObject.tag != "Checkpoint" && other.gameObject.tag != "DialogueScene" && other.gameObject.tag != "BossShot"){
            Destroy(gameObject);
        }
    }

    public void setParameters(Vector2 v, float s, int t){
        direction = v;
        speed = s;
        despawnTimer = t;
    }
}
