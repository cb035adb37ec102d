/*
 * Shows one email in the laptop's inbox list. Clicking it plays a click sound and sends its
 * subject, sender and body to the scene's EmailViewScript. Hover and press events change the row's
 * background alpha and the cursor. A row marked InitialMail opens itself when it starts.
 */
using Assets.Scripts;
using UnityEngine;
using UnityEngine.UI;

public class EmailListItemScript : GameBehaviour {
	public Text Subject;
	public Text Sender;
	public string EmailContent;
	public bool InitialMail;
	private EmailViewScript _emailViewScript;
	private Image _image;
	
	/// <summary>
	/// ItemClicked runs before _image is fetched, but it never touches _image, so the order has no
	/// effect on the highlight methods.
	/// </summary>
	private void Start() {
		if (InitialMail) ItemClicked();
		_image = gameObject.GetComponent<Image>();
	}

	public void ItemClicked() {
		_audioManager.PlayUISound(UISFX.UISFXClip.LaptopClick);
		// The lookup runs only on the first click; the result is cached in the field for later
		// clicks.
		_emailViewScript = _emailViewScript ?? FindObjectOfType<EmailViewScript>();
		_emailViewScript.UpdateCurrentEmail(Subject.text, Sender.text, EmailContent);
	}

	public void OnClickStart() {
		// Pressing uses alpha 120, releasing drops it to 60, and leaving the row clears it to 0.
		// All three use the same RGB tint.
		_image.color = new Color32(0x8A, 0x73, 0x69, 120);
	}
	public void OnClickEnd() {
		_image.color = new Color32(0x8A, 0x73, 0x69, 60);
	}

	public void OnHoverStart() {
		_image.color = new Color32(0x8A, 0x73, 0x69, 120);
		_uiManager.UpdateCursorImage(UIManager.CursorImage.Interact);
	}
	public void OnHoverEnd() {
		_image.color = new Color32(0x8A, 0x73, 0x69, 0);
		_uiManager.UpdateCursorImage(UIManager.CursorImage.Default);
	}
}
