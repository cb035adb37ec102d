/*
 * Highlights a choice label in cyan when active and restores white otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChoiceText : MonoBehaviour
{
    public Text Text;

    public void SetActive()
    {
        Text.color = Color.cyan;
    }

    public void SetDefault()
    {
        Text.color = Color.white;
    }
}
