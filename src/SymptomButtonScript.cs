/*
 * Symptom toggle button for the search page. Each click flips IsSelected, which recolours the
 * button, and then tells WebMDScript to recount the selected buttons. IsRelevant is set by
 * WebMDScript and compared with IsSelected when the query is checked.
 */
using Assets.Scripts;
using UnityEngine;
using UnityEngine.UI;

public class SymptomButtonScript : GameBehaviour {
	public bool IsRelevant;
	private bool _isSelected;

	public bool IsSelected {
		// Only this class can change the selection, and every change updates the colour at the
		// same time.
		get => _isSelected; private set {
			Image image = GetComponent<Image>();
			Color color = value ? PressedColor : NormalColor;
			image.color = color;
			_isSelected = value;
		}
	}

	public Color NormalColor;
	public Color PressedColor;
	private WebMDScript _webMDScript;

	private void Start() {
		_webMDScript = FindObjectOfType<WebMDScript>();
		GetComponent<Image>().color = NormalColor;
	}

	private void Update() { }

	public void OnClick() {
		_audioManager.PlayUISound(UISFX.UISFXClip.LaptopClick);
		// The selection flips before the notification, so the recount sees the new state.
		IsSelected = !IsSelected;
		_webMDScript.SelectedSymptomsChanged();
	}
	
	public void HoverStart() {
		_uiManager.UpdateCursorImage(UIManager.CursorImage.Interact);
	}
	public void HoverEnd() {
		_uiManager.UpdateCursorImage(UIManager.CursorImage.Default);
	}
}
