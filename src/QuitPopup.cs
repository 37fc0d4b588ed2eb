/*
 * Builds a quit popup for the main menu that lists other apps. A single instance survives scene
 * loads. Start downloads a text list, fills a scrollable area with groups of four apps, hides the
 * popup camera and marks itself loaded. In Update, Escape on the main menu scene quits outright
 * until that load finishes. After that, Escape toggles the popup: it hides the scene's GUI object
 * and freezes time, and Cancel undoes these steps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class QuitPopup : MonoBehaviour {
	/// <summary>
	/// The first instance to wake is kept; any later duplicate destroys its own GameObject in
	/// Awake.
	/// </summary>
	private static QuitPopup instance;

	public tk2dUILayout prefabItem;
	public tk2dUIScrollableArea autoScrollableArea;
	public GameObject quitCamera;
	public GameObject uiMenu;

	/// <summary>
	/// Becomes true only after the list is shown; until then Escape quits the application.
	/// </summary>
	private bool loaded = false;
	private bool pause = false;

	public static QuitPopup Instance
	{
		get { return QuitPopup.instance; }
	}

	void Awake() {
		if (instance != null)
		{
			GameObject.Destroy(gameObject);
		}
		else
		{
			instance = this;
			GameObject.DontDestroyOnLoad(gameObject);
		}
	}


	IEnumerator Start() {
		WWW www = new WWW("https://apps.example/links.txt");
		yield return www;
		ShowListApps(www.text);
		quitCamera.SetActive(false);
		loaded = true;
	}

	void Update() {
		if (Input.GetKeyUp(KeyCode.Escape) && Application.loadedLevelName.Equals("mainMenu")) {
			if (!loaded) {
				Application.Quit();
				return;
			}
			// When pause is set, the scene's GUI object is looked up and stored in uiMenu, which
			// Cancel later reactivates.
			pause = !pause;
			if (pause) {
				uiMenu = GameObject.Find("GUI");
				uiMenu.SetActive(false);
				quitCamera.SetActive(true);
				quitCamera.transform.localPosition = new Vector3(0, 0, -100);
				Time.timeScale = 0f;
			}
			else {
				Cancel();
			}
		}
	}

	public void ShowMore() {
		pause = true;
		quitCamera.SetActive(true);
		quitCamera.transform.localPosition = new Vector3(0, 0, -100);
	}

	public void ShowListApps(string s) {
		foreach (Transform child in this.autoScrollableArea.ContentLayoutContainer.transform) {
			Destroy(child.gameObject);
		}
		autoScrollableArea.ContentLayoutContainer.layoutItems.RemoveRange(0, autoScrollableArea.ContentLayoutContainer.ItemCount);
		// The text is read as triples of lines: group name, game name and icon link, as the later
		// indexing shows.
		List<string> listGame = s.Split('\n').ToList();
		// Removes each triple whose third line contains "bowling". The i-- rechecks the same index
		// after later triples shift down, and the bound is recomputed on each pass.
		for (int i = 0; i < listGame.Count / 3; i++) {
			if (listGame[i * 3 + 2].Contains("bowling")) {
				listGame.RemoveAt(i * 3 + 2);
				listGame.RemoveAt(i * 3 + 1);
				listGame.RemoveAt(i * 3);
				i--;
			}
		}
		int j;
		List<string> sortedGame = new List<string>();
		// The first four triples keep their order, as far as there are triples.
		for (int i = 0; i < 4 && listGame.Count > 2; i++) {
			sortedGame.Add(listGame[0]);
			sortedGame.Add(listGame[1]);
			sortedGame.Add(listGame[2]);
			listGame.RemoveAt(2);
			listGame.RemoveAt(1);
			listGame.RemoveAt(0);
		}
		// Each pass moves one random triple into sortedGame until fewer than three lines remain,
		// so a trailing partial triple is dropped.
		while (listGame.Count > 2) {
			j = UnityEngine.Random.Range(0, listGame.Count / 3);
			sortedGame.Add(listGame[j * 3]);
			sortedGame.Add(listGame[j * 3 + 1]);
			sortedGame.Add(listGame[j * 3 + 2]);
			listGame.RemoveAt(j * 3 + 2);
			listGame.RemoveAt(j * 3 + 1);
			listGame.RemoveAt(j * 3);
		}
		listGame = sortedGame;
		int k;
		int count;
		// Each full group takes twelve lines, four apps. For example, 30 lines give count = 2,
		// leaving 6 lines for a final group of two apps.
		count = listGame.Count / 12;
		for (int i = 0; i < count; i++) {
			// Sets the prefab's z to the container's before cloning, so the copy starts at that
			// depth.
			Vector3 v = prefabItem.transform.position;
			v.z = this.autoScrollableArea.ContentLayoutContainer.transform.position.z;
			prefabItem.transform.position = v;
			tk2dUILayout t = Instantiate(prefabItem) as tk2dUILayout;
			String[] groupName = new string[4];
			String[] gameName = new string[4];
			String[] linkIcon = new string[4];
			k = 0;
			for (j = 0; j < 4; j++) {
				groupName[k] = listGame[i * 12 + j * 3];
				gameName[k] = listGame[i * 12 + j * 3 + 1];
				linkIcon[k] = listGame[i * 12 + j * 3 + 2];
				k++;
			}
			t.GetComponent<QuitGroup>().SetGroupApp(groupName, gameName, linkIcon);
			this.autoScrollableArea.ContentLayoutContainer.AddLayoutAtIndex(t, tk2dUILayoutItem.FixedSizeLayoutItem(), this.autoScrollableArea.ContentLayoutContainer.ItemCount);
			t.gameObject.SetActive(true);
		}
		// Any leftover lines form one last, smaller group of restLines/3 apps.
		if (count*12<listGame.Count) {
			Vector3 v = prefabItem.transform.position;
			v.z = this.autoScrollableArea.ContentLayoutContainer.transform.position.z;
			prefabItem.transform.position = v;
			tk2dUILayout t = Instantiate(prefabItem) as tk2dUILayout;
			int restLines = listGame.Count-count*12;
			String[] groupName = new string[restLines/3];
			String[] gameName = new string[restLines/3];
			String[] linkIcon = new string[restLines/3];
			k = 0;
			for (j = 0; j < restLines/3; j++) {
				groupName[k] = listGame[count*12 + j * 3];
				gameName[k] = listGame[count*12 + j * 3 + 1];
				linkIcon[k] = listGame[count*12 + j * 3 + 2];
				k++;
			}
			t.GetComponent<QuitGroup>().SetGroupApp(groupName, gameName, linkIcon);
			this.autoScrollableArea.ContentLayoutContainer.AddLayoutAtIndex(t, tk2dUILayoutItem.FixedSizeLayoutItem(), this.autoScrollableArea.ContentLayoutContainer.ItemCount);
			t.gameObject.SetActive(true);
		}
	}

	private void Quit() {
		Application.Quit();
	}

	/// <summary>
	/// Undoes the pause branch of Update: the GUI comes back, the camera is moved away and
	/// disabled, and time runs again.
	/// </summary>
	private void Cancel() {
		uiMenu.SetActive(true);
		quitCamera.transform.localPosition = new Vector3(-2000, 10000, -1000);
		quitCamera.SetActive(false);
		pause = false;
		Time.timeScale = 1f;
	}
}
