/*
 * A graph panel that passes voltage-range and time-length choices from its popup lists to the
 * middlewear singleton, and starts or stops drawing when the device connects or disconnects. While
 * drawing, every frame sends both channels' graph arrays to the VectorLine singleton and stores
 * scaled RMS readings and liact in public fields that the report flow reads. Start sets a sampling
 * period and applies the current popup choices before subscribing to connection changes.
 */
using UnityEngine;

public class panel_Graph : Singleton<panel_Graph> {
	
	public bool isDraw = false;
	
	
	public UILabel label_t1Info;
	public UILabel label_t2Info;
	
	
	public UILabel label_maxVolt_ch1;
	public UILabel label_minVolt_ch1;
	
	public UILabel label_maxVolt_ch2;
	public UILabel label_minVolt_ch2;
	
	public UIPopupList pop_maxvolt_ch1;
	public UIPopupList pop_maxvolt_ch2;
	public UIPopupList pop_xLength;
	public UIToggle toggle_noiseOnOff;
	


	
	public float lowSideVoltage;
	public float highSideVoltage;
	public float liact;

	

	public UISlider slider_trigger_ch1;
	public UISlider slider_trigger_ch2;
	
	public  void setScaleNow1(float v)
	{
		Singleton<middlewear>.Instance.set_presentmaxVolt_ch1(v);
	}
	
	public  void setScaleNow2(float v)
	{
		Singleton<middlewear>.Instance.set_presentmaxVolt_ch2(v);
	}
	
	
	public void setMaxVolt_ch1()
	{
		// Only the text before the first space is parsed, so "5 V" gives 5. float.Parse throws if
		// that part is not a number. The minimum label is shown as the negative of the maximum.
		Singleton<middlewear>.Instance.set_presentmaxVolt_ch1(float.Parse(pop_maxvolt_ch1.value.Split(new char[]{' '})[0]));
		
		label_maxVolt_ch1.text = Singleton<middlewear>.Instance.get_presentmaxVolt_ch1().ToString("N1") + "V";
		label_minVolt_ch1.text = "-"+Singleton<middlewear>.Instance.get_presentmaxVolt_ch1().ToString("N1") + "V";
	}
	
	public void setMaxVolt_ch2()
	{
		Singleton<middlewear>.Instance.set_presentmaxVolt_ch2(float.Parse(pop_maxvolt_ch2.value.Split(new char[]{' '})[0]));
		
		label_maxVolt_ch2.text = Singleton<middlewear>.Instance.get_presentmaxVolt_ch2().ToString("N1") + "V";
		label_minVolt_ch2.text =  "-"+Singleton<middlewear>.Instance.get_presentmaxVolt_ch2().ToString("N1") + "V";
	}
	
	
	
	public void setPresentPriod()
	{
		Singleton<middlewear>.Instance.setPresentPriod(float.Parse(pop_xLength.value.Split(new char[]{' '})[0]));
		
	}
	
	
	public void StopDrawGraph()
	{
		isDraw = false;
		Singleton<middlewear>.Instance.graphMake = false;
	}
	
	public void StartDrawGraph()
	{
		isDraw = true;
		Singleton<middlewear>.Instance.graphMake = true;
		
	}
	
	void Start () {
		
		
		Singleton<VirtualDevice>.Instance.setSamplingPeriod(70);
		setMaxVolt_ch1();
		setMaxVolt_ch2();
		setPresentPriod();
		Singleton<connectionChecker>.Instance.addOnConnectionStateChanged(OnDeviceConnectedStateChanged);
	}
	
	
	
	void OnDeviceConnectedStateChanged(bool state)
	{
		
		if(!state)
		{
			StopDrawGraph();
			// A one-element array replaces the drawn data after a disconnect.
			Singleton<VectorLine>.Instance.SetValues(new float[1]);
			
		}
		
		
		if(state)
		{
			StartDrawGraph();
		}
		
	}
	
	public void Caleb1Up()
	{
		Singleton<middlewear>.Instance.caleb1Up();
	}
	public void Caleb1Down()
	{
		Singleton<middlewear>.Instance.caleb1Down();
	}	
	public void Caleb2Up()
	{
		Singleton<middlewear>.Instance.caleb2Up();
	}
	public void Caleb2Down()
	{
		Singleton<middlewear>.Instance.caleb2Down();
	}
	void Update () {
		
		
		if(!isDraw)
			return;
		
		// These fields are refreshed only while drawing, so after a stop they keep the last
		// readings.
		highSideVoltage = Singleton<middlewear>.Instance.getScaledRmsVolt_ch1();
		lowSideVoltage = Singleton<middlewear>.Instance.getScaledRmsVolt_ch2();
		liact = Singleton<middlewear>.Instance.getScaledLiact_ch1();
		
		
		float[] vectorLine1 = Singleton<middlewear>.Instance.graphdata_ch1;
		float[] vectorLine2 = Singleton<middlewear>.Instance.graphdata_ch2;	
		
		
		// The frame is skipped unless both channels exist with equal lengths, because both are
		// drawn with one length value.
		if(vectorLine1 ==null || vectorLine2 == null || vectorLine1.Length != vectorLine2.Length)
		{

			return ;
		}				
		
		Singleton<VectorLine>.Instance.SetValues(vectorLine1,vectorLine2,vectorLine1.Length);	
		
		
	
	}
	
}
