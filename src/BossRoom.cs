/*
 * Switches between the player camera and a boss-room camera as the player enters and leaves this
 * trigger, starting with the player camera.
 */
using UnityEngine;

public class BossRoom : MonoBehaviour
{
    public Camera playerCam;
    public Camera bossRoomCam;
    public GameObject Wall;
    // Start is called before the first frame update
    void Start()
    {
        activatePlayerCam();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void activatePlayerCam(){
        playerCam.enabled = true;
        bossRoomCam.enabled = false;
    }

    public void activateBossRoomCam(){
        bossRoomCam.enabled = true;
        playerCam.enabled = false;
    }

    void OnTriggerEnter2D(Collider2D other){
        // Only the Player-tagged object on layer 12 counts; other Player-tagged colliders are
        // ignored.
        if(other.gameObject.tag == "Player" && other.gameObject.layer == 12){
            activateBossRoomCam();
        }
    } 

    void OnTriggerExit2D(Collider2D other){
        if(other.gameObject.tag == "Player" && other.gameObject.layer == 12){
            activatePlayerCam();
        }
    } 
}
