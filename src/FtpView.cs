/*
 * Lists the FTP server's levels folder, finds the highest numbered MapPack_v name, shows it beside
 * the local package name, and rebuilds a scroll list with one download button per listed file.
 * loadFtpServer is where the ftp client is fetched from the AppController object, so it must run
 * before any upload or download. Every upload or download ends by calling loadFtpServer again, so
 * the labels and buttons follow the server's new listing.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.IO;

public class FtpView : MonoBehaviour {
	ftp ftpClient;

	public GameObject curVersionLblObject;
	public GameObject onlineVersionLblObject;
	public GameObject downloadScrollContent;

	private string currentVersionName = string.Empty;
	private string onlineLatestVersionName = string.Empty;
	/// <summary>
	/// Highest version number seen in a listing, -1 until a name parses. loadFtpServer never resets
	/// it, so the maximum carries over between calls.
	/// </summary>
	private int latestVersionNo = -1;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void loadFtpServer()
	{

		LevelManager levelManager = Singleton<LevelManager>.instance;
		ftpClient = GameObject.Find ("AppController").GetComponent<AppController>().ftpClient;

		Text curVersionLbl = curVersionLblObject.GetComponent<Text>();
		currentVersionName = curVersionLbl.text = levelManager.currentPackageName;

		string[] result =  ftpClient.directoryListSimple("levels/");
		for(int i = 0; i < result.Length;i++)
		{
			string fileName = result[i];
			if(fileName.Contains("MapPack_v"))
			{
				// For example MapPack_v7.json is reduced to 7 and compared with the current
				// maximum.
				string versionStr = fileName;
				versionStr = versionStr.removeString("MapPack_v");
				versionStr = versionStr.removeString(".json");
				Debug.Log("versionStr" + versionStr);
				// A listed name containing the prefix counts only when a bare integer is left
				// once prefix and extension are removed.
				int curVersionNo;
				if(int.TryParse(versionStr, out curVersionNo) && curVersionNo > latestVersionNo)
				{
					latestVersionNo = curVersionNo;
				}
			}
		}

		if(latestVersionNo > 0)
		{
			onlineLatestVersionName =  "MapPack_v" + latestVersionNo.ToString() + ".json";
			Text onlineVersionLbl = onlineVersionLblObject.GetComponent<Text>();
			onlineVersionLbl.text = onlineLatestVersionName;
		}


		Debug.Log("latest version: " + onlineLatestVersionName);

		//remove all btns first
		foreach(GameObject btn in buttons)
		{
			Destroy(btn);
		}
		if(buttons != null)
			buttons.Clear();
		//end remove all btns


		int btnCount = result.Length;
		//to set scroller content height
		Vector2 minSelectBtnSize = new Vector2(Screen.width * 0.5f, Screen.width * 0.1f);
		RectTransform scrollTrans = downloadScrollContent.GetComponent<RectTransform>();
		// Reserves 110 units plus one extra button row beyond the file count. With Screen.width
		// 1000 each button is 100 tall, so three files give 110 + 140 × 4 = 670.
		float scrollHeight = 110f + (minSelectBtnSize.y + 40f) * (btnCount + 1);
		scrollTrans.sizeDelta = new Vector2(0, scrollHeight);
		//end to set scroller height

		for(int i = 0; i < btnCount; i++)
		{
			string fileName = result[i];
			if(fileName.Length > 0)
			{
				GameObject btn = (GameObject)Instantiate (Resources.Load ("Prefabs_Menu/CommonButton"));
				RectTransform btnRectTrans = btn.GetComponent<RectTransform>();
				btnRectTrans.sizeDelta = minSelectBtnSize;
				Text btnText = btnRectTrans.Find ("Text").GetComponent<Text>();
				btnText.resizeTextForBestFit = true;
				btnText.fontSize = 30;
				btnText.text = fileName;
				btn.name = "Btn_"+ btnText.text;
				// Buttons stack from the top of the content, starting 70 below its upper edge and
				// one button height plus 40 apart. With the 670 height above, the rows sit at 265,
				// 125 and -15.
				float h = scrollHeight/2 - 70f - (i * (minSelectBtnSize.y + 40f));
				btnRectTrans.position = new Vector3(0, h, 0);
				btnRectTrans.SetParent (downloadScrollContent.transform, false);
				Button aBtn = btn.GetComponent<Button>();
				if(!string.IsNullOrEmpty(fileName))
				{
					// fileName is declared inside the loop, so each listener captures its own name
					// rather than the last one.
					aBtn.onClick.AddListener(() => {downloadFileNow(fileName);});
				}
				buttons.Add(btn);
			}		
		}
	}//end of loadFtpServer
	
	public void uploadNewVersionToServer()
	{
		LevelManager levelManager = Singleton<LevelManager>.instance;

		if(latestVersionNo > 0)
		{
			// Moves to the next number before the rename. With latest 3, the local package file
			// becomes MapPack_v4.json and the level manager is pointed at that name before the
			// upload.
			latestVersionNo+= 1;
			onlineLatestVersionName =  "MapPack_v" + latestVersionNo.ToString() + ".json";
			File.Move(Application.persistentDataPath + "/" + currentVersionName, Application.persistentDataPath + "/" + onlineLatestVersionName);

			currentVersionName = onlineLatestVersionName;
			levelManager.currentPackageName = currentVersionName;
		}		

		ftpClient.upload("levels/" + currentVersionName, Application.persistentDataPath + "/" + currentVersionName);

		//re-load current server;
		loadFtpServer();

	}//end of uploadNewVersionToServer
	
	public void downloadNewVersionToServer()
	{
		LevelManager levelManager = Singleton<LevelManager>.instance;

		if(onlineLatestVersionName.Length > 0)
		{
			levelManager.currentPackageName = onlineLatestVersionName;
			ftpClient.download("levels/" + onlineLatestVersionName, Application.persistentDataPath + "/" + onlineLatestVersionName);
		}

		//re-load current server;
		loadFtpServer();
		levelManager.loadLevelPackage();
	}//download NewVersionToServer

	public void downloadFileNow(string fileName)
	{
		LevelManager levelManager = Singleton<LevelManager>.instance;
		// The download is written under persistentDataPath, so the listed name must resolve inside
		// that folder before anything is fetched.
		if(fileName.Length > 0 && isInsideFolder(Application.persistentDataPath, fileName))
		{
			levelManager.currentPackageName = fileName;
			ftpClient.download("levels/" + fileName, Application.persistentDataPath + "/" + fileName);
			//re-load current server;
			loadFtpServer();
			levelManager.loadLevelPackage();
		}
	}//end of downloadFileNow

	private static bool isInsideFolder(string baseFolder, string fileName)
	{
		try
		{
			// Appending a separator makes the prefix test match whole folder names, so a sibling
			// folder whose name merely starts with the base name fails. Path errors from malformed
			// names are caught and treated as outside.
			string basePath = Path.GetFullPath(baseFolder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
			string fullPath = Path.GetFullPath(Path.Combine(baseFolder, fileName));
			return fullPath.StartsWith(basePath, StringComparison.Ordinal);
		}
		catch(ArgumentException)
		{
			return false;
		}
	}
	

	public void downlaodAllSoundFiles()
	{
		ftpClient.directoryListSimple("sfx/");
	}


	List<GameObject> buttons = new List<GameObject>();

}//end of class
