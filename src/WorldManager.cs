/*
 * Checks the level's lose and win rules each frame by polling the Player and Boss components.
 * Outside the first boss fight, a death shows the lose screen, and R restores the player at the
 * last checkpoint. In the first fight, either side reaching zero ends it without a loss and
 * releases rewards. The trigger on this object starts the first fight before the ghost is rescued
 * and the second one after. When the second fight ends, a dialogue is chosen by the music sheet
 * count, and once that dialogue object is gone the matching win screen locks control.
 */
using UnityEngine;

public class WorldManager : MonoBehaviour
{
    public GameObject player;
    public GameObject loseScreen;
    public GameObject winScreenMin;
    public GameObject winScreenMax;

    public GameObject fallingWall1, fallingWall2;
    public GameObject boss, bossLoseDialogue, defeatShilohDialogue;
    public GameObject dropKey, dropMusicSheet, dropMusicSheetText;
    public GameObject keyToDressingRoom, door, openFloor, enterDoorDialogue;
    public GameObject MinSheetMusicDialogue;
    public GameObject MaxSheetMusicDialogue;

    /// <summary>
    /// Mark which boss encounter is running. The trigger sets them and each fight's end block
    /// clears its own.
    /// </summary>
    bool inFirstBoss;
    bool inSecondBoss;
    public GameObject CM;
    // Start is called before the first frame update
    void Start()
    {
        loseScreen.SetActive(false);
        bossLoseDialogue.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        //LOSE CONDITIONS
        //standard death
        if (player.GetComponent<Player>().hp <= 0 && !inFirstBoss)
        {
            //reset fight two
            if (inSecondBoss)
            {
                // This call runs on every frame the lose screen stays up during the second
                // encounter, until the player respawns.
                boss.GetComponent<Boss>().resetFightTwo();
            }
            player.GetComponent<Player>().moveAble = false;
            player.GetComponent<Player>().shootAble = false;
            loseScreen.SetActive(true);
            if (Input.GetKeyDown(KeyCode.R))
            {
                loseScreen.SetActive(false);
                // Clearing iFrames makes the respawned player visible and able to take damage at
                // once.
                player.GetComponent<Player>().iFrames = 0;
                player.GetComponent<Player>().moveAble = true;
                player.GetComponent<Player>().shootAble = true;
                player.GetComponent<Player>().hp = player.GetComponent<Player>().maxHP;
                player.GetComponent<Player>().setPos(CM.GetComponent<CheckpointManager>().lastCheckpointPos);
            }
        }
        //Second Lose Condition
        if ((player.GetComponent<Player>().hp <= 0 && inFirstBoss) || (boss.GetComponent<Boss>().hp <= 0 &&  inFirstBoss)){
            if (player.GetComponent<Player>().hp <= 0 && inFirstBoss){
                // Setting hp to 1 stops the standard death block from firing on later frames,
                // after inFirstBoss is cleared below.
                player.GetComponent<Player>().hp = 1;
                player.GetComponent<Player>().healthText.text = "Health: " + player.GetComponent<Player>().hp;
            }
            player.GetComponent<Player>().moveAble = false;
            player.GetComponent<Player>().shootAble = false;
            if (bossLoseDialogue != null){
                bossLoseDialogue.SetActive(true);
            }
            boss.GetComponent<Boss>().active = false;
            boss.GetComponent<Boss>().setPos(165, 0);
            Destroy(fallingWall1);
            Destroy(fallingWall2);
            dropKey.SetActive(true);
            dropMusicSheet.SetActive(true);
            dropMusicSheetText.SetActive(true);
            // Clearing the flag makes this block run only once. The destroyed walls then compare
            // equal to null, which stops the wall timer and keeps the trigger from starting the
            // first fight again.
            inFirstBoss = false;
            
            
        }
        // defeat of the second boss encounter
        if (boss.GetComponent<Boss>().hp <= 0 && inSecondBoss){
            boss.GetComponent<Boss>().active = false;
            boss.SetActive(false);
            defeatShilohDialogue.SetActive(true);
            keyToDressingRoom.SetActive(true);


            // The larger ending needs exactly three music sheets.
            if (player.GetComponent<Player>().musicSheetCount == 3){
                MaxSheetMusicDialogue.SetActive(true);
            }
            else{
                MinSheetMusicDialogue.SetActive(true);

            }
            inSecondBoss = false;
        }
        // While wall 1 is awake the timer counts render frames. At exactly zero, after 130 frames,
        // both walls are frozen in place.
        if (fallingWall1 != null && fallingWall1.GetComponent<Rigidbody2D>().IsAwake()){
            wallFreezeTimer--;
            if (wallFreezeTimer == 0){
                fallingWall1.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
                fallingWall2.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
            }
        }
        // A destroyed object compares equal to null in Unity, so the win screen appears and
        // control locks on every frame after this dialogue is gone.
        if (MinSheetMusicDialogue == null){
            winScreenMin.SetActive(true);
            player.GetComponent<Player>().moveAble = false;
            player.GetComponent<Player>().shootAble = false;
        }
        //Win conditions
        if (MaxSheetMusicDialogue == null){
            winScreenMax.SetActive(true);
            player.GetComponent<Player>().moveAble = false;
            player.GetComponent<Player>().shootAble = false;
        }
    }
    int wallFreezeTimer = 130;
    void OnTriggerEnter2D(Collider2D other)
    {
        // Because the door is destroyed here, the second encounter can start only once. It sets
        // the boss to encounter 2 with 150 hp.
        if (other.gameObject.tag == "Player" && player.GetComponent<Player>().rescuedGhost && door != null){
            enterDoorDialogue.SetActive(true);
            Destroy(door);
            Destroy(openFloor);
            inSecondBoss = true;
            boss.GetComponent<Boss>().encounter = 2;
            boss.GetComponent<Boss>().hp = 150;
        }
        // The first fight can start only while wall 1 still exists, and waking both walls makes
        // them fall.
        if (other.gameObject.tag == "Player" && !player.GetComponent<Player>().rescuedGhost && fallingWall1 != null){
            fallingWall1.GetComponent<Rigidbody2D>().WakeUp();
            fallingWall2.GetComponent<Rigidbody2D>().WakeUp();
            boss.GetComponent<Boss>().active = true;
            inFirstBoss = true;
        }
    }



}
