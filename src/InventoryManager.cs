/*
 * Keeps the carried item tags in a static list, so the inventory survives scene loads while each
 * scene's manager draws one icon per tag in the layout tagged InventoryUI. AddItem and RemoveItem
 * keep the list and the icons in step, and icons are matched to tags through the assigned sprites.
 */
using Assets.Scripts;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class InventoryManager : GameBehaviour
{
    public static List<HoldableTags> CurrentlyHeld;

    public HorizontalLayoutGroup _itemsUI;
    public Image _itemPrefab;

    public Sprite Plates;
    public Sprite Milk;
    public Sprite Cereal;
    public Sprite Bowl;
    public Sprite FruitWhole;
    public Sprite FruitCut;
    public Sprite Wine;
    public Sprite WineGlasses;

    public void Start()
    {
        // Keeps a list left by an earlier scene and only creates one on first use.
        CurrentlyHeld = CurrentlyHeld ?? new List<HoldableTags>();

        var itemsUI = GameObject.FindGameObjectWithTag("InventoryUI");
        _itemsUI = itemsUI?.GetComponent<HorizontalLayoutGroup>();
        if (_itemsUI == null)
        {
            Debug.LogError("ITEMS UI NOT FOUND");
        }

        foreach (var tag in CurrentlyHeld)
        {
            DisplayItem(tag);
        }
    }

    public void AddItem(HoldableTags item)
    {
        // Duplicates are refused, so each tag is held at most once.
        if (Contains(item))
        {
            Debug.LogWarning("Item " + item + " has already been added to inventory!");
            return;
        }

        Debug.Log("Item " + item + " has been added to inventory");
        CurrentlyHeld.Add(item);
        DisplayItem(item);
    }

    public void RemoveItem(HoldableTags item)
    {
        if (!Contains(item))
        {
            Debug.LogWarning("Item " + item + " doesn't exist in inventory!");
            return;
        }

        CurrentlyHeld.Remove(item);

        // The icon is found by sprite: the first child Image showing this tag's sprite is
        // destroyed.
        Destroy(_itemsUI.GetComponentsInChildren<Image>().FirstOrDefault(x => x.sprite == GetImageForTag(item))?.gameObject);
        Debug.Log("Item " + item + " has been removed from inventory");
    }

    void DisplayItem(HoldableTags item)
    {
        var sprite = GetImageForTag(item);
        // Unmapped tags and unassigned sprites get no icon, though the tag is still held.
        if (sprite == null)
        {
            Debug.LogError("Item didn't have image or sprite was not assigned.");
            return;
        }

        Image img = Instantiate(_itemPrefab);
        img.transform.SetParent(_itemsUI.transform, false);
        img.preserveAspect = true;
        img.sprite = sprite;

    }

    Sprite GetImageForTag(HoldableTags tag) => tag switch
    {
        HoldableTags.Plates => Plates,
        HoldableTags.Cereal => Cereal,
        HoldableTags.Milk => Milk,
        HoldableTags.Bowl => Bowl,
        HoldableTags.FruitCut => FruitCut,
        HoldableTags.FruitWhole => FruitWhole,
        HoldableTags.Wine => Wine,
        HoldableTags.WineGlasses => WineGlasses,
        _ => null
    };

    public bool Contains(HoldableTags tag)
    {
        return CurrentlyHeld.Contains(tag);
    }

    public static void ClearInventory()
    {
        CurrentlyHeld = new List<HoldableTags>();
    }
}
