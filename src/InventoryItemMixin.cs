/*
 * A pickup item: clicking adds its tag to the inventory and returns false so that Item removes the
 * object, and story requests for its tag can reveal it when HideBeforeNeeded has hidden it.
 */
using Assets.Scripts;
using UnityEngine;

public class InventoryItemMixin : ItemMixin
{
    public HoldableTags Tag;
    public bool HideBeforeNeeded;

    public SFX.SFXClip Sound;

    private void Awake()
    {
        SceneManager.ShowElementRequested.AddListener(tag =>
        {
            if(tag == Tag.ToString())
            {
                this.gameObject.SetActive(true);
            }
        });

        this.gameObject.SetActive(!HideBeforeNeeded);

        SceneManager.InventoryItemRequested.AddListener(tag =>
        {
            if (Tag != tag)
                return;

            this.gameObject.SetActive(true);
            // Cleared so RequestSetActive reports visible from now on.
            HideBeforeNeeded = false;
        });
    }

    public override bool PerformAction()
    {
        _inventoryManager.AddItem(Tag);
        _audioManager.PlaySound(Sound);
        return false;
    }

    public override bool RequestSetActive()
    {
        return !HideBeforeNeeded;
    }
}
