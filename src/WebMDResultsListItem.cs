/*
 * Result row for an illness. It shows the name, opens details on click and records the Bulimia
 * page visit.
 */
using Assets.Scripts;
using Assets.Scripts.Laptop;
using UnityEngine;
using UnityEngine.UI;

public class WebMDResultsListItem : GameBehaviour {
	private ResultsPageDetailsViewScript _detailsView;
	private int _illnessId;
	private bool _isBulimia;
	
	private void Start() {
		_detailsView = FindObjectOfType<ResultsPageDetailsViewScript>();
	}

	public void Initiate(int id) {
		_illnessId = id;
		string illnessName = WebMDDatabase.GetName(id);
		// The check compares the exact name text from the database.
		_isBulimia = illnessName == "Bulimia";
		GetComponentInChildren<Text>().text = illnessName;
	}

	public void ItemClicked() {
		_audioManager.PlayUISound(UISFX.UISFXClip.LaptopClick);
		_detailsView.DisplayDetails(_illnessId);
		if (_isBulimia) _gameManager.RecordAction(Action.LandOnBulimiaPage);
	}
}
