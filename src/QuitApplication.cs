/*
 * Quits the application, or hides the assigned quit panel to cancel quitting.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class QuitApplication : MonoBehaviour
{
    public void QuitGame ()
    {
        Application.Quit ();
    }

    [SerializeField] private GameObject quitPanel;

    public void Nope ()
    {
        // Only hides the panel; the game keeps running.
        quitPanel.SetActive (false);
    }
}
