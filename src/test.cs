using UnityEngine;

public class test : MonoBehaviour {

	public UITexture texture;

	
	// Use this for initialization
	void Start () {
	
	}
	
	void oncaptured(Texture2D capture)
	{
		texture.mainTexture = capture;
		save(capture);
	}
	
	void save(Texture2D t)
	{
		string path = "C:\\Users\\sampleuser\\Desktop\\ttttttt.png";
		System.IO.File.WriteAllBytes(path,t.EncodeToPNG());
	}
	
	
	public float t = 0.2f;
	public float h = 0.65f;
	// Update is called once per frame
	void Update () {
	
	}
}
