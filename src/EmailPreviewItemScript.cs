/*
 * Holds the subject and address labels for an email preview row.
 */
using UnityEngine;
using UnityEngine.UI;

public class EmailPreviewItemScript : MonoBehaviour {
	public Text SubjectName;
	public Text Email;
}
