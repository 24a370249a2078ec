/*
 * Polls the device connection every 0.1 seconds from a coroutine and reacts only to changes. On a
 * drop it shows the connection panel and calls every registered callback with false; on a return
 * it hides the panel and calls them with true. Two flags remember which transition was last
 * announced, so nothing repeats while the state holds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 주기적으로 연결상태를 체크하기 위해 만들어진 스크립트.
/// </summary>
public class connectionChecker : Singleton<connectionChecker>
{

    public GameObject panel_connection;

    public delegate void callbackBool(bool state);

    ArrayList onConnectionStateChangedList = new ArrayList();

    /// <summary>
    /// Both start false, so the very first poll announces whichever state it finds, even a
    /// connected one.
    /// </summary>
    private bool disconnectedTriggered = false;
    private bool connectedTriggered = false;

    // Use this for initialization
    void Start()
    {
        StartCoroutine("CheckConnectionState");
    }

    private IEnumerator CheckConnectionState()
    {
        // The loop never ends; it yields between polls so the frame is not blocked.
        while(true)
        {
            bool isconnected = VirtualDevice.Instance.isConnected_();

            if (false == isconnected)
            {

                if (false == disconnectedTriggered)
                {
                    panel_connection.SetActive(true);

                    // Callbacks run in registration order on the main thread, since this loop is a
                    // coroutine.
                    foreach(callbackBool cb in onConnectionStateChangedList)
                    {
                        cb(false);
                    }

                    disconnectedTriggered = true;
                    connectedTriggered = false;
                }
            }

            else if (false == connectedTriggered)
            {
                panel_connection.SetActive(false);

                foreach (callbackBool cb in onConnectionStateChangedList)
                {
                    cb(true);
                }
                disconnectedTriggered = false;
                connectedTriggered = true;
            }



            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// The same delegate can be added more than once and is then called once per registration;
    /// nothing removes entries.
    /// </summary>
    public void addOnConnectionStateChanged(callbackBool callback)
    {
        onConnectionStateChangedList.Add(callback);
    }

}
