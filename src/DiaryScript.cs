/*
 * Fits diary text onto two pages. The text is measured with the left page's settings; if it
 * overflows, trailing words move to the right page until the left page's preferred height fits.
 * The Done button starts the next day.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts;

public class DiaryScript : GameBehaviour
{
    public Text LeftPage;
    public Text RightPage;
    private string _dayTag;

    public void Start()
    {
        _dayTag = SceneManager.CurrentSceneTag;
    }

    public void DisplayText(string text)
    {
        TextGenerator textGen = new TextGenerator();
        var settings = LeftPage.GetGenerationSettings(LeftPage.rectTransform.rect.size);
        // Overflow lets the generator report the full height instead of clipping to the page.
        settings.verticalOverflow = VerticalWrapMode.Overflow;
        float width = textGen.GetPreferredWidth(text, settings);
        float height = textGen.GetPreferredHeight(text, settings);


        float pageWidth = LeftPage.GetComponent<RectTransform>().rect.width;
        float pageHeight = LeftPage.GetComponent<RectTransform>().rect.height;


        // For example, a 600-high page with font size 30 and line spacing 1 allows about 19.4
        // lines.
        float maxPageLines = pageHeight / (LeftPage.fontSize + LeftPage.lineSpacing);

        float preferredLines = width / pageWidth;

        textGen.Populate(text, settings);

        if (textGen.lineCount < maxPageLines)
        {
            LeftPage.text = text;
        }
        else
        {
            // Words are taken from the end one at a time and prepended with a leading space.
            // Moving "c" then "b" gives " b c.".
            string right = ".";
            string[] splittedText = text.Split(' ');

            int splittedTextCount = splittedText.Length - 1;

            while (height > pageHeight)
            {
                string addable = " " + splittedText[splittedTextCount];
                right = right.Insert(0, addable);
                splittedTextCount -= 1;
                // Exact suffix removal is tried first; otherwise TrimEnd strips every trailing
                // character that occurs in the word.
                text = text.EndsWith(addable, System.StringComparison.Ordinal)
                    ? text.Substring(0, text.Length - addable.Length)
                    : text.TrimEnd(addable.ToCharArray());
                textGen.Populate(text, settings);
                height = textGen.GetPreferredHeight(text, settings);
            }
            LeftPage.text = text;
            RightPage.text = right;
        }
    }

    public void DoneButtonClicked()
    {
        _gameManager.StartNewDay();
    }
}
