using UnityEngine;
using UnityEngine.UI;

public class LaptopScript : MonoBehaviour {
	public void OpenApplication(GameObject application) {
		GameObject app = application.gameObject;
		app.LeanAlpha(0f, 0f);
		app.SetActive(true);
		app.LeanScale(new Vector3(0f, 0f), 0f);
		app.LeanAlpha(1f, 0f);
		app.LeanScale(new Vector3(1f, 1f), .5f).setEaseOutBack();
	}
}
