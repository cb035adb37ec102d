/*
 * Tracks which subscene is open, such as the laptop or the bathroom door, and plays the matching
 * sounds. Each change is announced through SubsceneChanged, where null means the player left the
 * subscene. A name set in the static SubsceneToRestore before this object wakes is applied once
 * and then cleared.
 */
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class SubsceneChangedEvent : UnityEvent<Subscene> { }

public class SubsceneManager : Assets.Scripts.GameBehaviour
{
    public static string SubsceneToRestore;
    public Sprite BathroomDoorBackground;
    public GameObject LaptopItems;
    public Sprite LaptopBackground;

    public Subscene CurrentScene;

    public SubsceneChangedEvent SubsceneChanged;

    public void Awake()
    {
        if (!string.IsNullOrEmpty(SubsceneToRestore))
        {
            SetCurrentScene(SubsceneToRestore);
            SubsceneToRestore = null;
        }
    }

    public void SetCurrentScene(string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            // Leaving when nothing is open does nothing and fires no event.
            if (CurrentScene == null) return;

            _audioManager.PlayAmbience(_gameManager.GetAmbienceClipForCurrentScene());
            // Names are compared case-insensitively here, while entering the laptop checks the
            // exact name "Laptop".
            if (CurrentScene.Name.ToLowerInvariant() == "laptop")
            {
                _audioManager.PlaySound(SFX.SFXClip.LaptopClose);
            } else if (CurrentScene.Name.ToLowerInvariant() == "bathroomdoor")
            {
                _audioManager.PlaySound(SFX.SFXClip.GoDoorBedroom);
            }

            CurrentScene = null;
        }
        else
        {   
            // Asking for the subscene that is already open returns early without firing the event.
            if (CurrentScene?.Name != name)
            {
                CurrentScene = new Subscene
                {
                    Name = name,
                    ItemSet = GetItemSetForSubscene(name),
                    BackgroundImage = GetBackgroundForSubscene(name)
                };

                if (name == "Laptop")
                {
                    _audioManager.PlayAmbience(Ambience.AmbienceClip.Laptop);
                    _audioManager.PlaySound(SFX.SFXClip.LaptopOpen);
                }
            }
            else return; // Stop here if the subscene didn't change
        }

        SubsceneChanged.Invoke(CurrentScene); // Tell the back ground and stuff what that it should change
    }

    private GameObject GetItemSetForSubscene(string subsceneName)
    {
        switch (subsceneName)
        {
            case "BathroomDoor":
                return null; // There are no items to show
            case "Laptop":
                return LaptopItems;
            default:
                // Any other name logs an error and yields no item set, so SubsceneUI keeps the
                // items it already shows.
                Debug.LogError("Item set for subscene with name : " + subsceneName + " was not found!");
                return null;
        }
    }

    private Sprite GetBackgroundForSubscene(string subsceneName)
    {
        switch (subsceneName)
        {
            case "BathroomDoor":
                return BathroomDoorBackground;
            case "Laptop":
                return LaptopBackground;
            default:
                // An unknown name logs an error and leaves the background null.
                Debug.LogError("Background image for subscene with name : " + subsceneName + " was not found!");
                return null;
        }
    }
}
