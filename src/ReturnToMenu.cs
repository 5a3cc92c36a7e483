/*
 * Loads the MainMenu scene as soon as this object starts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ReturnToMenu : MonoBehaviour
{
    private void Start() {
        SceneManager.LoadScene("MainMenu");
    }
    private void Update() {
            
    }
}
