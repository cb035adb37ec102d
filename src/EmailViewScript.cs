/*
 * Displays the currently selected email's subject, sender and body text.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public class EmailViewScript : MonoBehaviour {
	public Text SenderLabel;
	public Text Subject;
	public Text EmailContent;

	public void UpdateCurrentEmail(string subject, string sender, string content) {
		Subject.text = subject;
		SenderLabel.text = sender;
		// Turns escape sequences stored in the content, such as \n, into real characters.
		EmailContent.text = Regex.Unescape(content);
	}
}
