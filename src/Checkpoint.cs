/*
 * Records its position as the respawn point when the player touches it, and dims itself unless it
 * holds that point.
 */
using UnityEngine;

public class Checkpoint : MonoBehaviour
{
    //Rendering
    SpriteRenderer render;
    private Vector2 xyPos;
    private bool currentCheckpoint = false;
    private CheckpointManager checkpointManager;
    // Start is called before the first frame update
    void Start()
    {
        xyPos = new Vector2(transform.position.x, transform.position.y);
        render = GetComponent<SpriteRenderer>();
        checkpointManager = GameObject.FindGameObjectWithTag("CheckpointManager").GetComponent<CheckpointManager>();
    }

    void OnTriggerEnter2D(Collider2D other){
        if(other.gameObject.tag == "Player"){
            currentCheckpoint = true;
            // The Vector3 position converts to the manager's Vector2, dropping z.
            checkpointManager.lastCheckpointPos = transform.position;
        }
    }

    void FixedUpdate(){
        if(render != null){
            // Only x is compared, so any checkpoint that shares its x with the last one also shows
            // at full opacity; all others show at half.
            if(checkpointManager.lastCheckpointPos.x == transform.position.x){
                render.color = new Color(0.0f, 1.0f, 0.16f, 1.0f);
            }else{
                render.color = new Color(0.0f, 1.0f, 0.16f, 0.5f);
            }
        }
    }

    public bool getCurrentCheckpoint(){
        return currentCheckpoint;
    }
}
