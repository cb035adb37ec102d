/*
 * Two-tab browser bar. It shows one or two tab titles. Clicking the secondary tab swaps the titles
 * and opens the page named by the tab that was clicked.
 */
using Assets.Scripts;
using Assets.Scripts.Laptop;
using UnityEngine;
using UnityEngine.UI;

public class TabBarScript : GameBehaviour {
	public GameObject PrimaryTab;
	public GameObject SecondaryTab;
	public BrowserScript BrowserScript;

	public void InitializeTabs(string[] tabs) {
		// Only lengths 1 and 2 are handled; other lengths leave the tabs as they are.
		switch (tabs.Length) {
			case 1:
				SecondaryTab.SetActive(false);
				PrimaryTab.GetComponentInChildren<Text>().text = tabs[0];
				break;
			case 2:
				SecondaryTab.SetActive(true);
				PrimaryTab.GetComponentInChildren<Text>().text = tabs[0];
				SecondaryTab.GetComponentInChildren<Text>().text = tabs[1];
				break;
		}
	}

	public void TabClicked(string tag) {
		_audioManager.PlayUISound(UISFX.UISFXClip.LaptopClick);
		switch (tag) {
			// The primary tab is already showing, so clicking it does nothing beyond the sound.
			case "primary": return;
			case "secondary":
				Text primary = PrimaryTab.GetComponentInChildren<Text>();
				Text secondary = SecondaryTab.GetComponentInChildren<Text>();

				string tmp = secondary.text;
				secondary.text = primary.text;
				primary.text = tmp;
				// tmp holds the clicked tab's old title, which has now become the primary one.
				BrowserScript.OpenApplication(tmp);
				break;
		}
	}
}
