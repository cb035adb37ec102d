/*
 * Hides the phone on click; a dialog story then continues.
 */
using UnityEngine;

public class PhoneBackButton : MonoBehaviour
{
    public void OnClick()
    {
        PhoneScript phone = FindObjectOfType<PhoneScript>();

        phone.HidePhone();
    }
}
