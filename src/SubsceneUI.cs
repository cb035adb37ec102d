/*
 * Shows a subscene's background, back button and item set on each SubsceneChanged event. On a null
 * subscene it fades a cover in, clears the items and hides everything before fading back out. It
 * starts hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class SubsceneUI : Assets.Scripts.GameBehaviour
{
    public GameObject ItemsContainer;
    public Image Background;
    public Button BackButton;

    private GameObject _currentItems;

    void Awake()
    {
        _subsceneManager.SubsceneChanged.AddListener((Subscene subscene) => {
            UpdateViewsForSubscene(subscene);
        });

        ToggleObject(false);
    }

    private void UpdateViewsForSubscene(Subscene subscene)
    {
        if (subscene == null)
        {
            ExitSubscene();
            return;
        }

        ToggleObject(true);

        // Update the item set
        if (subscene.ItemSet != null && subscene.ItemSet)
        {
            // The old items are replaced only when the new subscene has an item set; a subscene
            // without one keeps whatever is already there.
            if (_currentItems)
            {
                Destroy(_currentItems);
            }
            _currentItems = Instantiate(subscene.ItemSet, ItemsContainer.transform);
        }

        // Update the background
        Background.sprite = subscene.BackgroundImage;
    }

    public void ExitSubscene()
    {
        _uiManager.SubsceneCoverFadeIn(() => {
            foreach (Transform child in ItemsContainer.GetComponentInChildren<Transform>())
            {
                // Every item instantiated under the container is destroyed while the cover hides
                // the screen.
                if (child.gameObject != ItemsContainer.gameObject)
                {
                    Destroy(child.gameObject);
                }
            }

            ToggleObject(false);
            _uiManager.SubsceneCoverFadeOut();
        });
    }

    private void ToggleObject(bool value)
    {
        if (ItemsContainer != null && ItemsContainer)
        {
            ItemsContainer?.SetActive(value);
        }

        Background.gameObject.SetActive(value);
        BackButton.gameObject.SetActive(value);
    }
}
