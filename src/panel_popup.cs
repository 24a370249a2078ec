/*
 * A singleton message popup. The overload that takes a listener stores it, and close hides the
 * popup, calls the listener and then clears it, so a later plain open has no listener.
 */
using UnityEngine;

public class panel_popup : Singleton<panel_popup> {

	public UILabel label_msg;

	public void setText(string msg)
	{
		label_msg.text = msg;
	}
	
	public void open()
	{
		this.gameObject.SetActive(true);
	}
	
	public void open(onclosed closeListener)
	{
		this.gameObject.SetActive(true);
		callback = closeListener;
	}
	
	public void close()
	{
		this.gameObject.SetActive(false);
		
		if(callback !=null)
			callback();
		
		callback = null;
		
	}

	public	delegate void onclosed();
	onclosed callback;
	
}
