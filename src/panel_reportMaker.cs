/*
 * A report panel that shows the values given to renewUI and keeps the save folder in PlayerPrefs.
 * makeReport writes the graph texture as temp.png in that folder, then launches java with
 * reportmaker.jar and the values as quoted arguments. Without a folder it only shows a popup;
 * after launching it shows a completion popup and closes itself, which turns line drawing back on.
 */
using UnityEngine;

public class panel_reportMaker : Singleton<panel_reportMaker> {
	
	public  UITexture texture_graph;
	
	public  UILabel label_date;
	public  UILabel label_tranformNumber;
	public  UILabel label_highVolt;
	public  UILabel label_lowVolt;
	public  UILabel label_ratio;
	public  UILabel label_result;
	

	public  UILabel label_filepath;
	public UILabel label_liactance;
	
	string savefolder = string.Empty;
	
	
	public  UISprite label_graphfile;
	// Use this for initialization
	void Start () {
	
		savefolder = PlayerPrefs.GetString("folderPath",string.Empty);
		
		if(savefolder != string.Empty)
		{
			// The saved folder goes through the same handler, so the path label is filled on
			// startup.
			OnSaveFolderSelected(savefolder);
		}
	}
	
	public void renewUI(float highVolt,float lowVolt,float liactance, string ratio, string result,Texture2D graph)
	{
		label_date.text = System.DateTime.Now.ToString("yyyy.MM.dd");
		label_highVolt.text = highVolt.ToString("N2");
		label_lowVolt.text = lowVolt.ToString("N2");
		label_liactance.text = liactance.ToString("N2");
		
		label_ratio.text = ratio;
		label_result.text = result;
		texture_graph.mainTexture = graph;
		
	}
	
	
	
	public void OpenDialog_SelectionFolderPathToSave()
	{
		
		Singleton<FileDialog>.Instance.openDialogFolder(OnSaveFolderSelected);
	}
	 
	
	 void OnSaveFolderSelected(string path)
	{
		
		PlayerPrefs.SetString("folderPath",path);
		savefolder = path;
		
		// Long paths are shown as "..." plus their last 30 characters.
		if(path.Length > 30)
			path = "..."+path.Substring(path.Length-30,30);
		
		label_filepath.text = path;
	}
	
	public void close()
	{
		Singleton<VectorLine>.Instance.drawLines = true ;	
		this.gameObject.SetActive(false);
	}
	
	public void makeReport()
	{
		if(savefolder ==  string.Empty)
		{
			Singleton<panel_popup>.Instance.open();
			Singleton<panel_popup>.Instance.setText("저장될 폴더를 선택해 주세요");
			return;
		}
		

		string savefilePath = savefolder + "\\temp.png";
		myFunctions.saveTexture_As_PngFile((Texture2D)texture_graph.mainTexture, savefilePath);
		
		
		System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo();
		startInfo.FileName = "java";
		
		string nowTimestr,fullpath;
		// The same timestamp names the output and appears in the confirmation message.
		nowTimestr = System.DateTime.Now.ToString("yyyyMMdd_HH_mm_ss");
		
		fullpath = savefolder + "\\"+nowTimestr;


		startInfo.Arguments = " -jar reportmaker.jar ";
		startInfo.Arguments+= quote(fullpath)
		
			+ " "+quote(label_date.text)
			+ " "+quote("변압기번호")
			+" "+quote(label_highVolt.text)
			+" "+quote(label_lowVolt.text)
			+" "+quote(label_ratio.text)
			+" "+quote(label_result.text)
			+" "+quote(label_liactance.text)
			+" "+quote(savefilePath);
		
        startInfo.CreateNoWindow = true;
        startInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
        startInfo.UseShellExecute = false;
        // The process handle is disposed right away with no wait, so the jar may still be running
        // when the popup appears.
        System.Diagnostics.Process.Start(startInfo).Dispose();
		
		Singleton<panel_popup>.Instance.open(OnPopupClosed_saveComplete);
		Singleton<panel_popup>.Instance.setText(nowTimestr + "으로 저장되었습니다");
		
		
		// The panel closes immediately; closing the popup later calls close again.
		close();
	}
	
	void OnPopupClosed_saveComplete()
	{
		close();
	}

	string quote(string str)
	{
		// Wraps the text in double quotes and escapes inner quotes with a backslash. Null becomes
		// "", and 100.0:1 becomes "100.0:1".
		return "\"" + (str ?? string.Empty).Replace("\"", "\\\"") +"\"";
	}
	
}
