/*
 * One row in the phone's message list. Setting Message redraws the sender and preview and bolds
 * them while the message is unread. Clicking hands the message to MessagesAppScript, unbolds the
 * row and hides the app's notification icon.
 */
using Assets.Scripts;
using Assets.Scripts.Phone;
using UnityEngine;
using UnityEngine.UI;

public class MessageScript : GameBehaviour {
	private Message _message;
	public Message Message {
		get => _message;
		// Any assignment refreshes the labels at once. A null message leaves them unchanged.
		set {
			_message = value;
			UpdateUI();
		}
	}
	public Text SenderField;
	public Text PreviewField;


	/// <summary>
	/// Covers a message that was assigned before the labels were ready.
	/// </summary>
	public void Start() {
		UpdateUI();
	}

	private void UpdateUI() {
		if (Message == null) return;
		SenderField.text = Message.Name;
		PreviewField.text = Message.MessagePreview;
		if (!Message.MessageRead) {
			SenderField.fontStyle = FontStyle.Bold;
			PreviewField.fontStyle = FontStyle.Bold;
		}
		else {
			SenderField.fontStyle = FontStyle.Normal;
			PreviewField.fontStyle = FontStyle.Normal;
		}
	}

	public void OnClick() {
		MessagesAppScript messagesApp = FindObjectOfType<MessagesAppScript>();
		messagesApp.OpenMessage(Message);
		// The row is unbolded here directly; MessageRead is not changed in this method.
		SenderField.fontStyle = FontStyle.Normal;
		PreviewField.fontStyle = FontStyle.Normal;
		messagesApp.NotificationIcon.gameObject.SetActive(false);
	}
	public void OnHoverStart() {
		_uiManager.UpdateCursorImage(UIManager.CursorImage.Interact);
	}
	public void OnHoverEnd() {
		_uiManager.UpdateCursorImage(UIManager.CursorImage.Default);
	}
}
