/*
 * A home-screen icon that asks the shared phone to open its application window and plays a click.
 * It grows to 1.05 scale on hover and returns to 1 afterwards.
 */
using UnityEngine;

public class PhoneIconScript : Assets.Scripts.GameBehaviour
{
    public GameObject Application; // The application window that should be openned

    public virtual void OpenApplication()
    {
        _phone.OpenApplication(Application);
        _audioManager.PlayUISound(UISFX.UISFXClip.PhoneClickRegular);
    }

    public void HoverStart()
    {
        gameObject.LeanScale(new Vector3(1.05f, 1.05f, 1f), 0.15f).setEaseInSine().setEaseInOutSine();
    }

    public void HoverEnd()
    {
        gameObject.LeanScale(new Vector3(1f, 1f, 1f), 0.15f).setEaseInSine().setEaseInOutSine();
    }
}
