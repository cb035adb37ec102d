/*
 * Shows story summaries as notes. Each seen summary turns on one prepared list item, and opening
 * an item slides a single-note page in from the right with that item's title and the summary at
 * the same index. SeenSummaries is static and created on first read, so it persists between scenes
 * and is not null when read.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class NotesAppScript : LaptopApplication
{
    public GameObject SingleNotePage;
    public Text SingleNotePageTitle;
    public Text SingleNotePageContent;

    public GameObject[] NoteListItems;

    public ScrollRect ScrollRect;

    private static List<string> _seenSummaries;
    public static List<string> SeenSummaries
    {
        get
        {
            _seenSummaries = _seenSummaries ?? new List<string>();

            return _seenSummaries;
        }
        set
        {
            _seenSummaries = value;
        }
    }

    private void Start()
    {
        UpdateNotesList();
    }

    public void UpdateNotesList()
    {
        // Only turns items on: the first Count items become visible, and none are hidden again
        // here.
        for (int i = 0; i < SeenSummaries.Count; i++)
        {
            NoteListItems[i].gameObject.SetActive(true);
        }
    }

    public void OpenNote(int index)
    {
        _audioManager.PlayUISound(UISFX.UISFXClip.PhoneClickRegular);

        GameObject note = NoteListItems[index];

        RectTransform rt = SingleNotePage.GetComponent<RectTransform>();
        SingleNotePage.LeanMoveLocalX(rt.rect.width, 0.0f).setOnComplete(() => {
            SingleNotePage.SetActive(true);
            SingleNotePageTitle.text = note?.GetComponentInChildren<Text>().text;
            // The list item and the summary share one index, so item i shows SeenSummaries[i].
            SingleNotePageContent.text = SeenSummaries[index];
            SingleNotePage.LeanMoveLocalX(0.0f, 0.3f).setEaseInOutSine();
        });
    }

    public void CloseNote()
    {
        _audioManager.PlayUISound(UISFX.UISFXClip.PhoneClickBack);

        RectTransform rt = SingleNotePage.GetComponent<RectTransform>();
        SingleNotePage.LeanMoveLocalX(rt.rect.width, 0.3f).setEaseInOutSine().setOnComplete(() => {
            SingleNotePage.SetActive(false);

            SingleNotePage.LeanMoveLocalX(0.0f, 0.0f);
        });
    }

    public void OpenSummaryNote(string summary)
    {
        // The fourth character of the scene tag is read as the day number, so "Day3" gives 3 and
        // index 2. The summary added on that day is expected to sit at that index.
        int index = int.Parse(SceneManager.CurrentSceneTag[3].ToString()) - 1;

        SingleNotePage.SetActive(true);
        SeenSummaries.Add(summary);
        UpdateNotesList();

        GameObject note = NoteListItems[index];
        SingleNotePageTitle.text = note?.GetComponentInChildren<Text>().text;
        SingleNotePageContent.text = SeenSummaries[index];
    }

    public void OnHoverStart()
    {
        _uiManager.UpdateCursorImage(UIManager.CursorImage.Interact);
    }

    public void OnHoverEnd()
    {
        _uiManager.UpdateCursorImage(UIManager.CursorImage.Default);
    }
}
