// The start: it does the engine's part, and plays a frame a line of standard input.
using System;
using System.Linq;
using UnityEngine;

class Program {
	static void Main() {
		// The menu exists before the first input line is read, so the popup is already in the
		// scene when that line's frame plays.
		LoadLevel("mainMenu");
		string line;
		while (!Application.quit && (line = Console.ReadLine()) != null) {
			if (line == "Escape") {
				// Input.keyUp lasts one frame, because PlayFrame clears it at its end.
				Input.keyUp = KeyCode.Escape;
			}
			else if (line.StartsWith("LoadLevel ")) {
				// 10 is the length of "LoadLevel ", so "LoadLevel mainMenu" gives "mainMenu".
				LoadLevel(line.Substring(10));
			}
			else if (line != "") {
				// ShowMore, Quit or Cancel, as a button sends it.
				QuitPopup.Instance.SendMessage(line);
			}
			// Every line plays one frame, an empty line too, which lets waiting coroutines resume.
			MonoBehaviour.PlayFrame();
			QuitPopup p = QuitPopup.Instance;
			Console.WriteLine("menu shown: " + p.uiMenu.activeSelf + ", popup shown: " + p.quitCamera.activeSelf + ", timeScale: " + Time.timeScale);
			foreach (Transform row in p.autoScrollableArea.ContentLayoutContainer.transform) {
				// A slot's number is its icon's byte count: 0 until Start has downloaded the icon,
				// and still 0 if the download failed.
				Console.WriteLine(string.Join(" | ", row.Cast<Transform>().Where(s => s.gameObject.activeSelf).Select(s =>
					s.GetComponent<TextMesh>().text.Replace('\n', ' ') + " " + s.GetComponent<GUITexture>().texture.bytes.Length)));
			}
		}
		if (Application.quit) {
			Console.WriteLine("quit");
		}
	}

	// Builds the main menu; a second QuitPopup removes itself.
	static void LoadLevel(string name) {
		Application.loadedLevelName = name;
		if (name == "mainMenu") {
			GameObject row = new GameObject("row");
			// While the template row is inactive, PlayFrame skips it, so its QuitGroup's Start
			// never runs with linkIcon unset.
			row.SetActive(false);
			row.AddComponent<QuitGroup>();
			for (int i = 0; i < 4; i++) {
				GameObject slot = new GameObject("slot");
				// QuitGroup and the output in Main read both of these components from every slot.
				slot.AddComponent<TextMesh>();
				slot.AddComponent<GUITexture>();
				slot.transform.parent = row.transform;
			}
			QuitPopup popup = new GameObject("QuitPopup").AddComponent<QuitPopup>();
			popup.prefabItem = row.AddComponent<tk2dUILayout>();
			popup.autoScrollableArea = new GameObject("scroll").AddComponent<tk2dUIScrollableArea>();
			popup.autoScrollableArea.ContentLayoutContainer = new GameObject("content").AddComponent<tk2dUILayoutContainer>();
			popup.quitCamera = new GameObject("quitCamera");
			popup.uiMenu = new GameObject("GUI");
		}
	}
}
