/*
 * Door-style item that plays a sound and changes to SceneName on click, unless the same object
 * also has a ForwardStoryItemMixin, which then handles the click; it never asks to be removed.
 */
using Assets.Scripts;
using UnityEngine;

public class NavigationItemMixin : ItemMixin
{
    public string SceneName;

    public SFX.SFXClip Sound;

    public override bool PerformAction()
    {
        if (this.gameObject.GetComponent<ForwardStoryItemMixin>() != null)
        {
            return true;
        }

        _audioManager.PlaySound(Sound);
        _gameManager.ChangeScene(SceneName);
        return true;
    }

    public override bool RequestSetActive()
    {
        return true;
    }

    public void HoverStart()
    {
        // Cursor changes are skipped during the day summary.
        if (GameState.CurrentMode == GameState.GameMode.Summary)
        {
            return;
        }

        _uiManager.UpdateCursorImage(UIManager.CursorImage.Door);
    }

    public void HoverEnd()
    {
        if (GameState.CurrentMode == GameState.GameMode.Summary)
        {
            return;
        }

        _uiManager.UpdateCursorImage(UIManager.CursorImage.Default);
    }
}
