/*
 * Advances the story one step per click, and only while the game state lets the story continue.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ClickOverlay : Assets.Scripts.GameBehaviour {

	public void OnClick() {
		if (GameState.CanStoryContinue) {
			_inkManager.PerformNextStep();
		}
	}
}
