using UnityEngine;
public class ButtonUIScript : MonoBehaviour{

    // For the player buttons, when selected, animate the size decreasing to show they are being pressed.
    public void Shrink()
    {
        LeanTween.scale(gameObject, new Vector3(0.96f,1.92f,1f), 0.10f).setEaseOutBack();
    }

     public void Release()
    {
        LeanTween.scale(gameObject, new Vector3(1f,2f,1f), 0.10f).setEaseOutBack();
    }
}
