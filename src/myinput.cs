using UnityEngine;

public class myinput : MonoBehaviour {

	public UILabel label_present;
	public bool focused = false;
	// Use this for initialization
	void Start () {
		Singleton<numberpad>.Instance.assignInput(this);
	}
	
	public void selected()
	{
		Singleton<numberpad>.Instance.OnSelectedInput();
		focused =true;
		Singleton<numberpad>.Instance.open(label_present.text);
	}
	
	// Update is called once per frame
	void Update () {
		
		if(focused)
			label_present.text = Singleton<numberpad>.Instance.str;
	}
}
