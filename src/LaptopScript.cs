/*
 * Pops an app window open from zero scale with an overshooting ease.
 */
using UnityEngine;
using UnityEngine.UI;

public class LaptopScript : MonoBehaviour {
	public void OpenApplication(GameObject application) {
		// Alpha and scale are reset first, so a window closed by LaptopApplication always restarts
		// its pop-in from nothing.
		application.LeanAlpha(0f, 0f);
		application.SetActive(true);
		application.LeanScale(new Vector3(0f, 0f), 0f);
		application.LeanAlpha(1f, 0f);
		application.LeanScale(new Vector3(1f, 1f), .5f).setEaseOutBack();
	}
}
