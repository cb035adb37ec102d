/*
 * Clickable scene object. On Start it destroys itself unless its layer matches the current day and
 * SceneManager still wants it; after that it follows show and hide requests for its tag. Hovering
 * scales it and swaps the cursor, and a click runs every ItemMixin on the object and its children,
 * removing the object when any mixin asks for that. All interaction is ignored outside Exploration
 * mode.
 */
using Assets.Scripts;
using UnityEngine;
public class Item : GameBehaviour
{
    public string SceneManagerTag;
    public float AnimationScale = 1.05f;

    public UIManager.CursorImage CursorOnHover = UIManager.CursorImage.Interact;

    // Start is called before the first frame update
    void Start()
    {
        // With a scene tag T the layer must be named ItemsT, or ItemsAllDays; NameToLayer returns
        // -1 for unknown names, which never matches an object's layer.
        if (this.gameObject.layer != LayerMask.NameToLayer("Items" + SceneManager.CurrentSceneTag)
           && this.gameObject.layer != LayerMask.NameToLayer("ItemsAllDays"))
        {
            Debug.Log("Destroying item " + SceneManagerTag +" because the day layer was not the same. CurrentSceneTag: " + SceneManager.CurrentSceneTag);
            Destroy(this.gameObject);
            return;
        }

        if (!SceneManager.ShouldObjectBeActive(SceneManagerTag))
        {
            Debug.Log("Destroying item " + SceneManagerTag + " because SceneManager.ShouldObjectBeActive returned false");
            Destroy(this.gameObject);
            return;
        }

        GameState.CurrentModeToggled.AddListener(() =>
        {
        });

        SceneManager.ShowElementRequested.AddListener(tag =>
        {
            if (tag == SceneManagerTag)
            {
                this.gameObject.SetActive(true);
            }
        });

        SceneManager.HideElementRequested.AddListener(tag =>
        {
            if (tag == SceneManagerTag)
                this.gameObject.SetActive(false);
        });
    }

    public void HoverStart()
    {
        if (GameState.CurrentMode != GameState.GameMode.Exploration)
        {
            return;
        }

        // Grows to AnimationScale on x and y over 0.15 seconds; HoverEnd tweens back to 1.
        this.gameObject.LeanScale(new Vector3(AnimationScale, AnimationScale, 1f), 0.15f).setEaseInSine().setEaseInOutSine();
        _uiManager.UpdateCursorImage(CursorOnHover);
    }

    public void HoverEnd()
    {
        if (GameState.CurrentMode != GameState.GameMode.Exploration)
        {
            return;
        }

        this.gameObject.LeanScale(new Vector3(1f, 1f, 1f), 0.15f).setEaseInSine().setEaseInOutSine();
        _uiManager.UpdateCursorImage(UIManager.CursorImage.Default);
    }

    public void Click()
    {
        if(GameState.CurrentMode != GameState.GameMode.Exploration)
        {
            return;
        }

        // Includes inactive children, and every mixin runs even after one has returned false.
        var mixins = this.gameObject.GetComponentsInChildren<ItemMixin>(true);
        bool shouldDisappear = true;
        
        foreach(var mixin in mixins)
        {
            if(!mixin.PerformAction())
            {
                shouldDisappear = false;
            }
        }

        // A false from any mixin destroys the object and records its tag with SceneManager.
        if(!shouldDisappear)
        {
            Destroy(this.gameObject);
            SceneManager.RegisterDisabledObject(SceneManagerTag);
        }

        _uiManager.UpdateCursorImage(UIManager.CursorImage.Default);
    }

    bool RequestSetActiveChange()
    {
        var mixins = this.gameObject.GetComponentsInChildren<ItemMixin>(true);
        // True only when every mixin agrees that the object may be active.
        bool result = true;
        foreach(var mixin in mixins)
        {
            if (!mixin.RequestSetActive())
            {
                result = false;
            }
        }

        return result;
    }
}
