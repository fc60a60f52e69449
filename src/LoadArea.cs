/*
 * Replaces the loaded level section when the player on layer 12 enters: every Area-tagged object
 * is destroyed, then areaToLoad is instantiated.
 */
using UnityEngine;

public class LoadArea : MonoBehaviour
{
    public GameObject areaToLoad;
    private GameObject[] areas;

    void OnTriggerEnter2D(Collider2D other){
        if(other.gameObject.tag == "Player" && other.gameObject.layer == 12){
            areas = GameObject.FindGameObjectsWithTag("Area");
            foreach (GameObject area in areas){
                Destroy(area);
            }
            Instantiate(areaToLoad);
        }
    }
}
