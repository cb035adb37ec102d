/*
 * A switchable scene layer that swaps ambience when toggled and restores the object that opened
 * it.
 */
using Assets.Scripts;
using UnityEngine;

public class LayerScript : GameBehaviour {
	public Layer LayerTag;
	public bool IsActive = false;

	private MonoBehaviour _caller;

	public Ambience.AmbienceClip AmbienceClip;
	public SFX.SFXClip SwitchBackSound;


	/// <summary>
	/// Stores the object that is reactivated when this layer is turned off.
	/// </summary>
	public void LinkCaller(MonoBehaviour caller) {
		_caller = caller;
	}

	public void Toggle(bool value) {
		gameObject.SetActive(value);
		IsActive = value;
		if (value) {
			if (AmbienceClip != Ambience.AmbienceClip.None) _audioManager.PlayAmbience(AmbienceClip);
		}
		else {
			_caller?.gameObject?.SetActive(true);
			_audioManager.PlayAmbience(_gameManager.GetAmbienceClipForCurrentScene());
			_audioManager.PlaySound(SwitchBackSound);
		}
	}

	// Start is called before the first frame update
	private void Start() {
	}

	// Update is called once per frame
	private void Update() {
	}
}
