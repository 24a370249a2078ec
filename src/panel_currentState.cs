/*
 * A status panel. In volt mode it shows both channels' scaled RMS values and their ratio and
 * colors a progress bar by where a voltage falls in a fixed band. In liact mode it shows both
 * channels' liact values. Debug text with raw RMS, max and min is written in both modes. Update
 * does this every frame unless paused. StateUpdate is a coroutine doing similar work every half
 * second with smoothed values and without the low-value cutoffs.
 */
using UnityEngine;
using System.Collections;

public class panel_currentState : Singleton<panel_currentState> {
	
	public bool isVoltmode = true;

	public UILabel label_volt1;
	public UILabel label_volt2;
	public UILabel ratio;
	
	public UILabel label_liact1;
	public UILabel label_liact2;
	
	public UIProgressBar prog_error;
	
	public UISprite prog_bar;
	
	
	public bool pause;
	/// <summary>
	/// The bar position is (v - 100) / 100, so 100 maps to 0 and 200 maps to 1.
	/// </summary>
	Vector2 prog_bound = new Vector2(100,200);
	

	public UILabel labeltest;
	// Use this for initialization
	void Start () {
		
		setVoltMode();
			
	}
	
	IEnumerator StateUpdate()
	{
		while(true)
		{
			// While paused, the coroutine yields once per frame and keeps looping instead of
			// ending.
			if(pause) { yield return null; continue; }
			
			
		if(isVoltmode)
		{
			
			int voltValue1 = (int)Singleton<middlewear>.Instance.getScaledSmoothedRmsVolt_ch1();
			int voltValue2 = (int)Singleton<middlewear>.Instance.getScaledSmoothedRmsVolt_ch2();
			label_volt1.text = voltValue1 + "";
		
			
			label_volt2.text = voltValue2 + "";
			
			int rat =0;
			if(voltValue1 != 0)
			{
				// In the coroutine the ratio is channel 2 over channel 1, and the bar uses channel
				// 1, the reverse of Update.
				rat = voltValue2 / voltValue1;
			}
			ratio.text = rat + ":1";
			
			
			float curError = (voltValue1 - prog_bound.x)/(prog_bound.y - prog_bound.x);
		
			if(curError <=0.1f)
			{
				// Values at or below 0.1 are pinned to 0.04 and shown red. Above 0.4 and up to
				// 0.65 is green, and anything higher is red again.
				curError = 0.04f;
				prog_bar.color = Color.red;
			}
			else if(curError >0.1f && curError<= 0.4f)
			{
				prog_bar.color = Color.yellow; 
			}
			else if(curError >0.4f && curError<= 0.65f)
			{
				prog_bar.color = Color.green;
			}
			else
			{
				prog_bar.color = Color.red;
			}
			
			
			prog_error.value =curError;
			
			
		}
		else
		{
			label_liact1.text =(int)(Singleton<middlewear>.Instance.getScaledLiact_ch1()) + "";
			label_liact2.text = (int)(Singleton<middlewear>.Instance.getScaledLiact_ch2()) + "";
		}
		
		
		
			
		labeltest.text = "ch1 (rms,max,min)\n "+Singleton<middlewear>.Instance.rmsVolt_ch1 +"\n" +
			Singleton<middlewear>.Instance.max_ch1 +"\n" 
				+  Singleton<middlewear>.Instance.min_ch1 
				+"\nch2 (rms,max,min) "+"\n"+
				Singleton<middlewear>.Instance.rmsVolt_ch2 +"\n" 
				+ Singleton<middlewear>.Instance.max_ch2 +"\n"  
				+ Singleton<middlewear>.Instance.min_ch2;
			
		yield return new WaitForSeconds(0.5f);
		
		}
	}
	
	public void Pause()
	{
		pause =true;
	}
	
	public void resume()
	{
		pause= false;
	}
	
	public GameObject panel_adjust_liact;
	public GameObject panel_adjust;
	
	public void openAdjust()
	{

		panel_adjust.SetActive(true);
	}
	
	public void openAdjustLiact()
	{
		
		panel_adjust_liact.SetActive(true);
	}
	
	public float t;
	
	
	// Update is called once per frame
	void Update () {
		if(pause) return;
		
		if(isVoltmode)
		{
			
			int voltValue1 = (int)Singleton<middlewear>.Instance.getScaledRmsVolt_ch1();
			int voltValue2 = (int)Singleton<middlewear>.Instance.getScaledRmsVolt_ch2();
			
			// Readings under 900 on channel 1 and under 5 on channel 2 are shown as 0.
			if(voltValue1 <900) voltValue1 = 0;
			if(voltValue2 <5) voltValue2 = 0;
			
			label_volt1.text = voltValue1 + "";
			
			label_volt2.text = voltValue2 + "";
			
			
			int rat =0;
			if(voltValue2 != 0)
			{
				// This is integer division: 22000 / 220 shows "100:1", and a zero on channel 2
				// shows "0:1".
				rat = voltValue1 / voltValue2;
			}
			ratio.text = rat + ":1";
			
			
			// For example, channel 2 at 150 gives 0.5, which is green, and 180 gives 0.8, which is
			// red.
			float curError = (voltValue2 - prog_bound.x)/(prog_bound.y - prog_bound.x);
			
			if(curError <=0.1f)
			{
				curError = 0.04f;
				prog_bar.color = Color.red;
			}
			else if(curError >0.1f && curError<= 0.4f)
			{
				prog_bar.color = Color.yellow; 
			}
			else if(curError >0.4f && curError<= 0.65f)
			{
				prog_bar.color = Color.green;
			}
			else
			{
				prog_bar.color = Color.red;
			}
			
			
			prog_error.value =curError;
			
			
		}
		else
		{
			label_liact1.text =(int)(Singleton<middlewear>.Instance.getScaledLiact_ch1()) + "";
			label_liact2.text = (int)(Singleton<middlewear>.Instance.getScaledLiact_ch2()) + "";
		}
		
		
		
		
		labeltest.text = "ch1 (rms,max,min)\n "+Singleton<middlewear>.Instance.rmsVolt_ch1 +"\n" +
			Singleton<middlewear>.Instance.max_ch1 +"\n" 
				+  Singleton<middlewear>.Instance.min_ch1 
				+"\nch2 (rms,max,min) "+"\n"+
				Singleton<middlewear>.Instance.rmsVolt_ch2 +"\n" 
				+ Singleton<middlewear>.Instance.max_ch2 +"\n"  
				+ Singleton<middlewear>.Instance.min_ch2;
		
		
	}
	
	//Menu
	
	public void  setVoltMode()
	{
		isVoltmode = true;
		label_volt1.color = Color.red;
		label_volt2.color = Color.red;
		ratio.color = Color.red;
		label_liact1.color = Color.gray;
		label_liact2.color = Color.gray;
	}
	
	public void setLiactMode()
	{
		isVoltmode = false;
		
		label_volt1.color = Color.gray;
		label_volt2.color = Color.gray;
		ratio.color = Color.gray;
		label_liact1.color = Color.red;
		label_liact2.color = Color.red;
		
		
	}
	
	public void openVoltScaleadjust()
	{
	}
	

}
