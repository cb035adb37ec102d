/*
 * A back button that is visible only in exploration mode, checked again on each mode change, and
 * that sets the interact cursor only in that mode.
 */
using UnityEngine;

public class SubsceneBackButtonScript : Assets.Scripts.GameBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        gameObject.SetActive(GameState.CurrentMode == GameState.GameMode.Exploration);

        GameState.CurrentModeToggled.AddListener(() => {
            // With no subscene open, the button keeps its current visibility when the mode
            // changes.
            if (_subsceneManager.CurrentScene == null) return;

            gameObject.SetActive(GameState.CurrentMode == GameState.GameMode.Exploration);
        });
    }

    public void HoverStart()
    {
        if (GameState.CurrentMode != GameState.GameMode.Exploration) return;

        _uiManager.UpdateCursorImage(UIManager.CursorImage.Interact);
    }

    public void HoverEnd()
    {
        if (GameState.CurrentMode != GameState.GameMode.Exploration) return;

        _uiManager.UpdateCursorImage(UIManager.CursorImage.Default);
    }
}
