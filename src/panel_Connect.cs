using UnityEngine;

public class panel_Connect : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}

}
