/*
 * Shows a sequence of dialogue screens under a canvas after the player enters the trigger. A mouse
 * click advances one screen and Return skips to the end. When the index passes the last screen,
 * the shown screen and this manager are destroyed.
 */
using UnityEngine;

public class DialogueManager : MonoBehaviour
{
    public GameObject canvasDialogue;
    public GameObject[] dialogueScreens;
    private GameObject currentScreen;
    private int screenIndex = 0;
    private bool movedToNewScreen = false;
    bool awake = false;

    // Update is called once per frame
    void Update()
    {
        if(awake){
            if(Input.GetMouseButtonDown(0)){
                screenIndex++;
        	    movedToNewScreen = true;
            }
            if(Input.GetKeyDown(KeyCode.Return)){
                screenIndex = dialogueScreens.Length;
            }
            updateScreens();
        }
    }

    //Updates Screens (Deleting/Adding Screens)
    private void updateScreens(){
        if(screenIndex < dialogueScreens.Length && movedToNewScreen){
            // The previous screen is found through its Dialogue tag rather than kept as a
            // reference.
            Destroy(GameObject.FindWithTag("Dialogue"));
            currentScreen = dialogueScreens[screenIndex];
            Instantiate(currentScreen, canvasDialogue.transform);
            movedToNewScreen = false;
        }
        if(screenIndex >= dialogueScreens.Length){
            Destroy(GameObject.FindWithTag("Dialogue"));
            Destroy(gameObject);
        }
    } 

    void OnTriggerEnter2D(Collider2D other){
        // The awake flag keeps later entries from showing the first screen again.
        if(other.gameObject.tag == "Player" && other.gameObject.layer == 12 && !awake){
            awake = true;
            currentScreen = dialogueScreens[screenIndex];
            Instantiate(currentScreen, canvasDialogue.transform);
        }
    }
}
