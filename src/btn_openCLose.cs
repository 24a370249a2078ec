/*
 * Shows or hides one assigned panel from button handlers.
 */
using UnityEngine;

public class btn_openCLose : MonoBehaviour {

    public GameObject panel;

    public void open()
    {
        panel.SetActive(true);
    }
    public void close()
    {
        panel.SetActive(false);
    }
}
