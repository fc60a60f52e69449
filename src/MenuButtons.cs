/*
 * Logs the requested scene name, then loads that scene by name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuButtons : MonoBehaviour
{
    public void LoadScene(string sceneName){
        print("Loading " + sceneName);
        SceneManager.LoadScene(sceneName);
    }
}
