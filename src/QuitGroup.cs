using System.Collections;
using UnityEngine;

// A row of the quit popup's list: its four children are the slots.
public class QuitGroup : MonoBehaviour {
	private string[] linkIcon;

	public void SetGroupApp(string[] groupName, string[] gameName, string[] linkIcon) {
		this.linkIcon = linkIcon;
		int k = 0;
		foreach (Transform slot in transform) {
			slot.gameObject.SetActive(k < linkIcon.Length);
			if (k < linkIcon.Length) {
				slot.GetComponent<TextMesh>().text = groupName[k] + "\n" + gameName[k];
			}
			k++;
		}
	}

	// The row is inactive in SetGroupApp, so the icons are downloaded when it starts.
	IEnumerator Start() {
		int k = 0;
		foreach (Transform slot in transform) {
			if (k < linkIcon.Length) {
				WWW www = new WWW(linkIcon[k]);
				yield return www;
				slot.GetComponent<GUITexture>().texture = www.texture;
			}
			k++;
		}
	}
}
