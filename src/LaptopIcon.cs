/*
 * Desktop icon that plays a click and asks its parent laptop to open its app.
 */
using Assets.Scripts;
using UnityEngine;

public class LaptopIcon : GameBehaviour {
	public GameObject Application;
	private LaptopScript _laptop;

	private void Start() {
		// Searches up the hierarchy, so the icon must sit under a LaptopScript object.
		_laptop = gameObject.GetComponentInParent<LaptopScript>();
	}

	public virtual void OpenApplication() {
		_audioManager.PlayUISound(UISFX.UISFXClip.LaptopClick);
		_laptop.OpenApplication(Application);
	}
}
