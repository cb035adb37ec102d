/*
 * Fills the results page's detail panel for one illness, or blanks it.
 */
using Assets.Scripts.Laptop;
using UnityEngine;
using UnityEngine.UI;

public class ResultsPageDetailsViewScript : MonoBehaviour {
	public Text NameLabel;
	public Text DescriptionText;
	public Text SymptomsHeadline;
	public Text SymptomsText;
	public Text TreatmentHeadline;
	public Text TreatmentText;

	public void DisplayDetails(int id) {
		IllnessData data = WebMDDatabase.GetIllnessData(id);
		// The headings are set here rather than fixed, so ClearDetails can leave a completely
		// empty panel.
		SymptomsHeadline.text = "Symptoms";
		TreatmentHeadline.text = "Treatment";
		NameLabel.text = data.Name;
		DescriptionText.text = data.Description;
		SymptomsText.text = data.Symptoms;
		TreatmentText.text = data.Treatment;
	}

	public void ClearDetails() {
		SymptomsHeadline.text = string.Empty;
		TreatmentHeadline.text = string.Empty;
		NameLabel.text = string.Empty;
		DescriptionText.text = string.Empty;
		SymptomsText.text = string.Empty;
		TreatmentText.text = string.Empty;
	}
}
