/*
 * A calibration panel. Every frame it shows each channel's measured RMS, scale and scaled RMS, and
 * it passes typed scale values to middlewear.
 */
using UnityEngine;

public class panel_adjust : MonoBehaviour {

	public  UILabel input_Scale_ch1;
	public UILabel input_Scale_ch2;
	public UILabel input_truthvalue_ch1;
	public UILabel input_truthvalue_ch2;
	
	public UILabel input_error1;
	public UILabel input_error2;
	
	public UILabel label_state1;
	public UILabel label_state2;
	
	void OnDisable()
	{
		// Closing the panel also closes the number pad and clears its text and focus.
		Singleton<numberpad>.Instance.close();
	}
	
	void Start () {
		
	}
	
	
	// Update is called once per frame
	void Update () {
		
		middlewear m = Singleton<middlewear>.Instance;
		label_state1.text = "측정값: " +m.rmsVolt_ch1.ToString("N3") + " 스케일"+m.scaleValue1+" " +"측정값*스케일: "+ m.getScaledRmsVolt_ch1().ToString("N3");
		label_state2.text = "측정값: " +m.rmsVolt_ch2.ToString("N3") + " 스케일"+m.scaleValue2+" "+"측정값*스케일: "+m.getScaledRmsVolt_ch2().ToString("N3");
		
	}
	public void setCh1Scale()
	{
		// Empty text is skipped, but int.Parse still throws on text that is not a whole number.
		if(input_Scale_ch1.text.Length == 0) return;  
		
		Singleton<middlewear>.Instance.setScaleNow1(int.Parse(input_Scale_ch1.text));
		
	}
	public void setCh2Scale()
	{
		if(input_Scale_ch2.text.Length ==0) return;
		Singleton<middlewear>.Instance.setScaleNow2(int.Parse(input_Scale_ch2.text));
	}
}
