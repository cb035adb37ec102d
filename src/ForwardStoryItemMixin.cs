/*
 * Ties a scene item to one story action. UpdateItemActive runs on Awake and whenever GameState
 * announces a new awaited action: while this item's action is awaited the item is shown, and
 * otherwise it is hidden only if HideBeforeNeeded is set. A click in Exploration mode that meets
 * the requirements records the action with the game manager, consumes the required inventory items
 * and may zoom to a scene. If the requirements are not met, a comment is shown instead.
 */
using Assets.Scripts;
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class ItemEnabledRequested : UnityEvent<HoldableTags> { }

public class ForwardStoryItemMixin : ItemMixin
{
    public Action Action;
    public HoldableTags[] RequiredItems;
    public bool HideBeforeNeeded;
    public string ZoomSceneName;
    public bool RemoveItemWhenFinished;

    public string Tag;
    public string[] Comments;

    /// <summary>
    /// Index of the last comment shown; it starts at 0, so when there is more than one comment a
    /// first random pick of 0 is moved to 1.
    /// </summary>
    int _lastShowedCommentIndex;

    public SFX.SFXClip Sound;

    private void Awake()
    {
        UpdateItemActive();
        GameState.WaitingForNewAction.AddListener(UpdateItemActive);
    }

    private void OnDestroy()
    {
        GameState.WaitingForNewAction.RemoveListener(UpdateItemActive);
    }


    
    void UpdateItemActive()
    {
        if (GameState.WaitingForAction == Action)
        {
            this.gameObject.SetActive(true);
        }
        else
        {
            this.gameObject.SetActive(!HideBeforeNeeded);
            return;
        }

        // Only reached while this item's action is awaited; requesting each required tag lets
        // hidden InventoryItemMixin objects with that tag show themselves.
        foreach (var requiredItem in RequiredItems)
        {
            SceneManager.InventoryItemRequested.Invoke(requiredItem);
        }
    }

    public override bool PerformAction()
    {
        // Outside Exploration the click is ignored, and returning true keeps the item in the
        // scene.
        if (GameState.CurrentMode != GameState.GameMode.Exploration)
        {
            return true;
        }

        if (CheckRequirements())
        {
            // If RecordAction refuses, execution falls through to return true, so the item stays
            // and no inventory items are consumed.
            if(_gameManager.RecordAction(Action))
            {
                _audioManager.PlaySound(Sound);
                // Prevents double click spam
                Action = Assets.Scripts.Action.None;

                if (RequiredItems?.Length > 0)
                {
                    foreach (var item in RequiredItems)
                    {
                        _inventoryManager.RemoveItem(item);
                    }
                }

                if (!string.IsNullOrEmpty(ZoomSceneName))
                {
                    _gameManager.ZoomToScene(ZoomSceneName);
                }

                // False makes Item destroy this object and register its tag as disabled.
                return !RemoveItemWhenFinished;
            }
        }
        else
        {
            ShowComment();
        }

        return true;
    }

    public void ShowComment()
    {
        if (Comments == null || Comments.Length == 0)
        {
            return;
        }

        if (Comments.Length == 0)
        {
            Debug.LogWarning("No comments found for element " + Tag);
            return;
        }

        // Example with three comments: if 2 was shown last and Range picks 2 again, the index
        // steps back to 1; a repeat of 0 or 1 steps forward instead.
        int index = UnityEngine.Random.Range(0, Comments.Length);
        if (_lastShowedCommentIndex == index && Comments.Length != 1)
        {
            index = index == Comments.Length - 1 ? index - 1 : index + 1;
        }

        _textManager.DisplayComment(Comments[index]);
        _lastShowedCommentIndex = index;
    }

    bool CheckRequirements()
    {
        if (GameState.WaitingForAction != Action)
        {
            return false;
        }

        var inventory = FindObjectOfType<InventoryManager>();
        if (inventory == null)
        {
            Debug.LogError("Inventory manager was not found");
            return false;
        }

        if (RequiredItems == null)
        {
            Debug.Log("No required items for " + this.gameObject.name);
            return true;
        }

        // Stops at the first missing item, shows that item's comment and fails, so PerformAction
        // then also calls ShowComment.
        foreach (var item in RequiredItems)
        {
            if (!inventory.Contains(item))
            {
                _textManager.DisplayComment(GetCommentForMissingItem(item));
                return false;
            }
        }
        return true;
    }

    string GetCommentForMissingItem(HoldableTags item)
    {
        // Tags without an entry here, such as FruitWhole, yield an empty string, which is still
        // passed to DisplayComment.
        return item switch
        {
            HoldableTags.Plates => "I need to pick up the plates first.",
            HoldableTags.Milk => "I mean... I could just eat cereal but some milk would be nice too",
            HoldableTags.Cereal => "Can't eat cereal without the cereal!",
            HoldableTags.Bowl => "Let's get that bowl and get it over with",
            HoldableTags.Wine or HoldableTags.WineGlasses => "I need to pick up wine and wine glasses",
            HoldableTags.FruitCut => "I need to prepare some snacks first",
            _ => string.Empty
        };
    }

    public override bool RequestSetActive()
    {
        return !HideBeforeNeeded || GameState.WaitingForAction == Action;
    }
}
