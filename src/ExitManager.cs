/*
 * Provides a button handler that closes the running application.
 */
using UnityEngine;

public class exitManager : MonoBehaviour {

    public void quit()
    {
        Application.Quit();
    }
}
