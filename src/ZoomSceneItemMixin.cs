/*
 * Clickable item that asks the game manager to zoom into a named scene.
 */
using UnityEngine;

public class ZoomSceneItemMixin : ItemMixin {
	public string SceneName;

	public override bool PerformAction() {
		_gameManager.ZoomToScene(SceneName);
		return true;
	}

	public override bool RequestSetActive() {
		return true;
	}
}
