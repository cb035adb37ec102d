/*
 * Clicking plays a sound, toggles the linked layer and hides this object without destroying it;
 * Start links the layer to OverwriteCaller when one is set, otherwise to this mixin.
 */
using Assets.Scripts;
using UnityEngine;

public class ToggleLayerItemMixin : ItemMixin
{
    public LayerScript layerToToggle;
    public ToggleLayerItemMixin OverwriteCaller;

    public SFX.SFXClip Sound;

    private void Start()
    {
        layerToToggle.LinkCaller(OverwriteCaller != null ? OverwriteCaller : this);
    }

    public override bool PerformAction()
    {
        _audioManager.PlaySound(Sound);
        layerToToggle.Toggle(true);
        this.gameObject.SetActive(false);
        return true;
    }

    public override bool RequestSetActive()
    {
        return true;
    }
}
