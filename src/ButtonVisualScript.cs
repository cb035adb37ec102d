/*
 * Adds hover and click audio, hover scaling and cursor changes to a UI button. Awake adds
 * pointer-click and pointer-enter entries to the object's EventTrigger. These entries call private
 * methods that pick a UI sound by ButtonClass. HoverStart and HoverEnd tween the scale up and back
 * and swap the cursor image through _uiManager.
 */
using Assets.Scripts;
using UnityEngine;
using UnityEngine.EventSystems;

public class ButtonVisualScript : GameBehaviour
{
    /// <summary>
    /// Target x and y scale while hovered, with z kept at 1; for example, 1.03 grows the button by
    /// 3 percent.
    /// </summary>
    public float AnimationScale = 1.03f;

    public UIManager.CursorImage CursorOnHover = UIManager.CursorImage.Interact;
    
    public ButtonClass ButtonClass;
    
    void Awake()
    {
        // Requires an EventTrigger on the same GameObject. Entries are appended with Add, so
        // entries already set on the trigger still fire too.
        EventTrigger trigger = GetComponent<EventTrigger>();
        
        EventTrigger.Entry entryPointerClick = new EventTrigger.Entry();
        entryPointerClick.eventID = EventTriggerType.PointerClick;
        entryPointerClick.callback.AddListener((data) => { PlayClickSound();});
        trigger.triggers.Add(entryPointerClick);
        
        EventTrigger.Entry entryPointerEnter = new EventTrigger.Entry();
        entryPointerEnter.eventID = EventTriggerType.PointerEnter;
        entryPointerEnter.callback.AddListener((data) => { PlayHoverSound();});
        trigger.triggers.Add(entryPointerEnter);
    }

    public void HoverStart()
    {
        gameObject.LeanScale(new Vector3(AnimationScale, AnimationScale, 1f), .15f).setEaseInOutSine();
        _uiManager.UpdateCursorImage(CursorOnHover);
    }

    public void HoverEnd()
    {
        gameObject.LeanScale(new Vector3(1f, 1f, 1f), .15f).setEaseInOutSine();
        _uiManager.UpdateCursorImage(UIManager.CursorImage.Default);
    }

    private void PlayClickSound()
    {
        // Any ButtonClass without a case here plays no click sound.
        switch (ButtonClass)
        {
            case ButtonClass.NewGameButton: _audioManager.PlayUISound(UISFX.UISFXClip.NewGame); break;
            case ButtonClass.ButtonBig: _audioManager.PlayUISound(UISFX.UISFXClip.BigButtonPress); break;
            case ButtonClass.ButtonSmall: _audioManager.PlayUISound(UISFX.UISFXClip.SmallButtonPress); break;
            case ButtonClass.LaptopButton: _audioManager.PlayUISound(UISFX.UISFXClip.LaptopClick); break;
        }
    }
    
    private void PlayHoverSound()
    {
        // NewGameButton falls through and shares the big hover sound, while LaptopButton plays no
        // hover sound.
        switch (ButtonClass)
        {
            case ButtonClass.ButtonBig: 
            case ButtonClass.NewGameButton: _audioManager.PlayUISound(UISFX.UISFXClip.BigButtonHover); break;
            case ButtonClass.ButtonSmall: _audioManager.PlayUISound(UISFX.UISFXClip.SmallButtonHover); break;
        }
    }
}
