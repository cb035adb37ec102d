/*
 * Drives the symptom search and results pages. Start reads the story's research setup from
 * InkManager and builds one button per comma-separated symptom for that setup. Each button is
 * flagged relevant if its text appears in RelevantSymptoms. Selecting at least three enables Next.
 * The query counts as correct only if the selected set matches the relevant set exactly, and that
 * choice decides which result list is shown. Going back clears the details and destroys the result
 * rows.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts;
using Assets.Scripts.Laptop;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class WebMDScript : GameBehaviour {
	public string NoConversationSymptoms;
	public string VomitingConversationSymptoms;
	public string FoodConversationSymptoms;
	public string RelevantSymptoms;
	public string[] IrrelevantSymptomsComments;
	public Button SymptomButtonPrefab;
	public GridLayoutGroup SymptomGrid;
	public Button NextButton;
	public GameObject ResultItemPrefab;
	public GameObject ResultsContainer;
	public GameObject SymptomsPage;
	public GameObject ResultsPage;
	private InkManager.ResearchSetupState _researchSetup;
	private string[] _symptoms;
	private List<SymptomButtonScript> _symptomButtons;

	private void Start() {
		_researchSetup = _inkManager.ResearchSetup;
		SetupSymptomButtons();
	}

	private void SetupSymptomButtons() {
		switch (_researchSetup) {
			case InkManager.ResearchSetupState.NoConversation:
				_symptoms = NoConversationSymptoms.Split(',');
				break;
			case InkManager.ResearchSetupState.FoodConversation:
				_symptoms = FoodConversationSymptoms.Split(',');
				break;
			case InkManager.ResearchSetupState.VomitingConversation:
				_symptoms = VomitingConversationSymptoms.Split(',');
				break;
		}

		_symptomButtons = new List<SymptomButtonScript>();

		foreach (string symptom in _symptoms) {
			Button symptomButton = Instantiate(SymptomButtonPrefab, SymptomGrid.transform, true);
			symptomButton.transform.localScale = new Vector3(1f, 1f, 1f); // Hotfix
			symptomButton.GetComponentInChildren<Text>().text = symptom;
			SymptomButtonScript symptomButtonScript = symptomButton.GetComponent<SymptomButtonScript>();
			// This is a substring test on one string. A symptom counts as relevant if its text
			// appears anywhere in RelevantSymptoms.
			bool relevantSymptom = RelevantSymptoms.Contains(symptom);
			symptomButtonScript.IsRelevant = relevantSymptom;
			_symptomButtons.Add(symptomButtonScript);
		}
	}

	public void IrrelevantSymptomClicked() {
		// Int Random.Range excludes the maximum, so every index is valid for a non-empty array.
		int randomCommentIndex = UnityEngine.Random.Range(0, IrrelevantSymptomsComments.Length);
		string randomComment = IrrelevantSymptomsComments[randomCommentIndex];
		_textManager.DisplayComment(randomComment);
	}

	public void SelectedSymptomsChanged() {
		int selectedCount = _symptomButtons.FindAll(b => b.IsSelected).Count;
		// With 2 selected, Next is disabled and its text is at half alpha. At 3 or more, it is
		// enabled and fully opaque.
		NextButton.interactable = selectedCount >= 3;
		Text buttonText = NextButton.GetComponentInChildren<Text>();
		buttonText.color = selectedCount >= 3
			? new Color(buttonText.color.r, buttonText.color.g, buttonText.color.b, 1f)
			: new Color(buttonText.color.r, buttonText.color.g, buttonText.color.b, .5f);
		_textManager.ToggleTextView(false);
	}

	public void GoToResultsPage() {
		_audioManager.PlayUISound(UISFX.UISFXClip.LaptopClick);
		SymptomsPage.SetActive(false);
		ResultsPage.SetActive(true);
		bool isCorrect = true;
		foreach (SymptomButtonScript button in _symptomButtons) {
			// Any relevant symptom left unselected, or any irrelevant one selected, makes the
			// query wrong.
			if (button.IsRelevant && !button.IsSelected || !button.IsRelevant && button.IsSelected) {
				isCorrect = false;
			}
		}
		DisplayResults(isCorrect);
	}

	public void GoBackToSymptomsPage() {
		SymptomsPage.SetActive(true);
		FindObjectOfType<ResultsPageDetailsViewScript>().ClearDetails();
		// This runs while ResultsPage is still active, because FindObjectsOfType skips inactive
		// objects by default. Deactivating the page first would leave the rows undestroyed.
		WebMDResultsListItem[] resultsList = FindObjectsOfType<WebMDResultsListItem>();
		foreach (WebMDResultsListItem result in resultsList) {
			Destroy(result.gameObject);
		}
		ResultsPage.SetActive(false);
	}

	public void DisplayResults(bool correctQuery) {
		// A correct query gets the relevant list; any other query gets the common list.
		List<IllnessData> results = correctQuery ? WebMDDatabase.GetRelevantResults() : WebMDDatabase.GetCommonResults();
		foreach (IllnessData result in results) {
			WebMDResultsListItem resultsListItem = Instantiate(ResultItemPrefab, ResultsContainer.transform).GetComponent<WebMDResultsListItem>();
			resultsListItem.Initiate(result.Id);
		}
	}
}
