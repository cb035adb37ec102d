/*
 * Base for laptop app windows; closing shrinks the window away with a sound.
 */
using Assets.Scripts;
using UnityEngine;

public class LaptopApplication : GameBehaviour {
	public virtual void CloseApplication() {
		_audioManager.PlayUISound(UISFX.UISFXClip.LaptopClick);
		// The window shrinks to zero over 0.4 s. Only then is it made transparent and deactivated,
		// so the animation stays visible while it plays.
		gameObject.LeanScale(new Vector3(0, 0, 0), 0.4f).setEaseInBack().setOnComplete(() => {
			gameObject.LeanAlpha(0, 0f);
			gameObject.SetActive(false);
		});
	}

	public void OpenApplication() {
	}
}
