/*
 * Restores the player at the last recorded checkpoint with full health and control, hides the lose
 * screen and sets the time scale back to 1.
 */
using UnityEngine;

public class CheckpointManager : MonoBehaviour
{
    public Vector2 lastCheckpointPos;
    private Player p;
    public GameObject loseScreen;
    // Start is called before the first frame update
    void Start()
    {
        p = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
    }

    public void respawnPlayer(){
        p.hp = p.maxHP;
        p.moveAble = true;
        p.shootAble = true;
        p.iFrames = 0;
        p.setPos(lastCheckpointPos);
        loseScreen.SetActive(false);
        Time.timeScale = 1f;
    }
}
