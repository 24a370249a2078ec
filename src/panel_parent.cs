/*
 * Starts building a report. If the graph is still drawing, it hides the lines and shows a popup
 * asking to stop first, and drawing resumes when that popup closes. Otherwise it captures the full
 * screen, then opens the report maker with panel_Graph's last readings and the high-to-low ratio.
 */
using UnityEngine;

public class panel_parent : MonoBehaviour {
	
	public void openReportPanel()
	{
		if(Singleton<panel_Graph>.Instance.isDraw)
		{
			Singleton<VectorLine>.Instance.drawLines = false;
			
			Singleton<panel_popup>.Instance.open(onpopupClosed);
			Singleton<panel_popup>.Instance.setText("먼저 'stop' 버튼으로 측정을 멈추어 주세요");
			
			
			return;
		}
		
		Singleton<cameraCapture>.Instance.screenShot(new Rect(0,0,Screen.width,Screen.height),OnCameraCaptured ) ;
		
		
	}
	
	void onpopupClosed()
	{
		Singleton<VectorLine>.Instance.drawLines = true;
	}
	
	
	void OnCameraCaptured(Texture2D capture)
	{
		
		
		float highVolt = Singleton<panel_Graph>.Instance.highSideVoltage;
		float lowVolt =  Singleton<panel_Graph>.Instance.lowSideVoltage;
		float liact = Singleton<panel_Graph>.Instance.liact;
		
		float ratio = 0;
		// The ratio stays 0 when the low voltage is zero. For example, 22000 / 220 becomes
		// "100.0:1".
		if(lowVolt != 0)
			ratio = highVolt/ lowVolt;
		
		Singleton<VectorLine>.Instance.drawLines = false;
		
		
		Singleton<panel_reportMaker>.Instance.gameObject.SetActive(true);
		Singleton<panel_reportMaker>.Instance.renewUI(highVolt,lowVolt, liact, ratio.ToString("N1")+":1","문제없음",capture);
		
		
	}
	
}
