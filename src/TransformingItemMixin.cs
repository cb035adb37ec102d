/*
 * An item that turns held items into a new one. It works only while GameState.WaitingForAction
 * equals its Action and every item in RequiredItems is in the inventory. On success it removes the
 * inputs, adds ItemToProduce and shows a completion line. Otherwise it shows a comment that
 * explains the failure.
 */
using Assets.Scripts;
using UnityEngine;

public class TransformingItemMixin : ItemMixin {
	public bool RemoveItemWhenFinished;
	public string[] DefaultComments;
	public HoldableTags[] RequiredItems;
	public HoldableTags ItemToProduce;
	public Action Action;
	
	private int _lastShowedCommentIndex = 0;

	public override bool PerformAction() {
		// A null RequiredItems passes the check, so nothing is removed and ItemToProduce is simply
		// added.
		if (CheckRequirements()) {
			foreach (HoldableTags requiredItem in RequiredItems) _inventoryManager.RemoveItem(requiredItem);
			_inventoryManager.AddItem(ItemToProduce);
			_textManager.DisplayComment(GetCommentForJobDone());
			// After success, the result is false when RemoveItemWhenFinished is set. When the
			// requirements fail, the result is always true.
			return !RemoveItemWhenFinished;
		}
		return true;
	}

	private bool CheckRequirements() {
		InventoryManager inventoryManager = FindObjectOfType<InventoryManager>();
		if (inventoryManager == null) {
			Debug.LogError("Inventory manager was not found");
			return false;
		}
		if (RequiredItems == null) {
			Debug.Log("No required items for " + gameObject.name);
			return true;
		}
		// The expected action is checked before the inventory, so a wrong moment shows a default
		// comment even when the items are held.
		if (GameState.WaitingForAction != Action) {
			_textManager.DisplayComment(GetDefaultComment());
			return false;
		}

		// Stops at the first missing item and comments only on that item.
		foreach (HoldableTags requiredItem in RequiredItems) {
			if (!inventoryManager.Contains(requiredItem)) {
				_textManager.DisplayComment(GetCommentForMissingItem(requiredItem));
				return false;
			}
		}
		return true;
	}

	public string GetDefaultComment() {
		if (DefaultComments == null || DefaultComments.Length == 0) return null;
		int randomIndex = Random.Range(0, DefaultComments.Length);
		// Avoids showing the same comment twice in a row. With 3 comments, a last index of 2 and a
		// roll of 2, the roll moves down to 1; a roll of 1 would move up to 2. With one comment,
		// index 0 repeats.
		if (_lastShowedCommentIndex == randomIndex && DefaultComments.Length != 1) {
			randomIndex = randomIndex == DefaultComments.Length - 1 ? randomIndex - 1 : randomIndex + 1;
		}
		_lastShowedCommentIndex = randomIndex;
		return DefaultComments[randomIndex];
	}

	private string GetCommentForMissingItem(HoldableTags item) {
		if (item == HoldableTags.FruitWhole) return "Need some fruit to cut the fruit";
		return DefaultComments[0];
	}

	private string GetCommentForJobDone() {
		// Only FruitCut has a line; any other product gets an empty string.
		return ItemToProduce switch {
			HoldableTags.FruitCut => "Mmm, so good! she'll love it!",
			_ => string.Empty
		};
	}

	public override bool RequestSetActive() {
		return true;
	}
}
