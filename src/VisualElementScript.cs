/*
 * Makes a clickable scene element that grows on hover, shows a random comment on click and can
 * swap sprites. Start records the default sprite, sets initial visibility and subscribes to show
 * and hide requests matching Tag. Update runs an idle loop that flips between the default sprite
 * and AnimationSprite after random intervals, and ToggleOnClickSprite pauses that loop while the
 * click sprite is shown. Hover handlers act only in exploration mode.
 */
using Assets.Scripts;
using System;
using UnityEngine;
using UnityEngine.UI;

public class VisualElementScript : GameBehaviour
{
    public float AnimationScale = 1.05f;

    public string Tag;
    public string[] Comments;
    public bool DefaultVisible;

    public Sprite OnClickSprite;
    public Sprite AnimationSprite;
    private Sprite _defaultSprite;

    /// <summary>
    /// Bounds in seconds for the random interval between idle sprite flips.
    /// </summary>
    public float AnimationLoopMinTime = 3f;
    public float AnimationLoopMaxTime = 8f;

    private bool _isAnimationLoopRunning;
    private float _totalAnimationLoopTime;
    private float _currentAnimationLoopTime;

    /// <summary>
    /// Starts at 0, so the first pick of comment 0 on an element with several comments is moved to
    /// 1.
    /// </summary>
    private int _lastShowedCommentIndex;

    private void Start()
    {
        _defaultSprite = gameObject.GetComponent<Image>().sprite;
        // The idle loop only runs when an animation sprite is set. Because _totalAnimationLoopTime
        // starts at 0, the first Update flips immediately to AnimationSprite and then picks a 3–8
        // s interval with the default bounds.
        _isAnimationLoopRunning = AnimationSprite != null;

        if (!DefaultVisible) {
            // Elements not visible by default take their initial state from SceneManager; those
            // marked DefaultVisible keep whatever active state they already had.
            gameObject.SetActive(SceneManager.ShouldElementBeVisible(Tag));
        }

        GameState.CurrentModeToggled.AddListener(() => {
        });

        SceneManager.ShowElementRequested.AddListener(tag => {
            if (tag == Tag) {
                gameObject.SetActive(true);
            }
        });

        SceneManager.HideElementRequested.AddListener(tag => {
            if (tag == Tag) {
                gameObject.SetActive(false);
            }
        });
    }

    private void Update()
    {
        if (_isAnimationLoopRunning) {
            _currentAnimationLoopTime += Time.deltaTime;
            // Reset stops the loop and StartAnimationLoop restarts it with a new random length, so
            // each flip waits a different time.
            if (_currentAnimationLoopTime >= _totalAnimationLoopTime) {
                ResetAnimationLoop();
                ToggleAnimationSprite();
                StartAnimationLoop();
            }
        }
    }

    public void HoverStart()
    {
        // Outside exploration mode hovering neither changes the cursor nor scales the element.
        if (GameState.CurrentMode != GameState.GameMode.Exploration) {
            return;
        }
        _uiManager.UpdateCursorImage(UIManager.CursorImage.Interact);
        Expand();
    }

    public void HoverEnd()
    {
        if (GameState.CurrentMode != GameState.GameMode.Exploration) {
            return;
        }
        _uiManager.UpdateCursorImage(UIManager.CursorImage.Default);
        Shrink();
    }

    public void Expand()
    {
        // Scales only x and y, keeping z at 1, over 0.15 seconds; Shrink tweens back to 1.
        gameObject.LeanScale(new Vector3(AnimationScale, AnimationScale, 1f), .15f).setEaseInSine().setEaseInOutSine();
    }

    public void Shrink()
    {
        gameObject.LeanScale(new Vector3(1f, 1f, 1f), .15f).setEaseInSine().setEaseInOutSine();
    }

    public void ShowComment()
    {
        if (Comments.Length == 0) {
            Debug.LogWarning("No comments found for element " + Tag);
            return;
        }

        if (OnClickSprite != null) {
            ToggleOnClickSprite();
        }

        // The int overload of Random.Range excludes its maximum, so this is a valid index from 0
        // to Length − 1.
        var selectedComment = UnityEngine.Random.Range(0, Comments.Length);

        // If the element has more than one comment, 
        // make sure the same comment is not shown twice in a row
        if (_lastShowedCommentIndex == selectedComment && Comments.Length != 1) {
            // Steps down from the last index and up otherwise. With 3 comments, last 2 and pick 2,
            // it shows 1; with last 0 and pick 0, it shows 1.
            selectedComment = selectedComment == Comments.Length - 1 ? selectedComment - 1 : selectedComment + 1;
        }

        System.Action callback = null;
        if (OnClickSprite != null) {
            callback = ToggleOnClickSprite;
        }

        // The same toggle is passed as the callback so the text manager can turn the click sprite
        // back off.
        _textManager.DisplayComment(Comments[selectedComment], callback);
        _lastShowedCommentIndex = selectedComment;
    }

    public void ToggleOnClickSprite()
    {
        var image = gameObject.GetComponent<Image>();
        // The click sprite replaces either idle frame and pauses the loop; switching back restores
        // the default sprite and starts a fresh interval.
        if (image.sprite == _defaultSprite || image.sprite == AnimationSprite) {
            ResetAnimationLoop();
            image.sprite = OnClickSprite;
        } else {
            image.sprite = _defaultSprite;
            StartAnimationLoop();
        }
    }

    public void ToggleAnimationSprite()
    {
        var image = gameObject.GetComponent<Image>();
        if (image.sprite == _defaultSprite) {
            image.sprite = AnimationSprite;
        } else {
            image.sprite = _defaultSprite;
        }
    }

    private void ResetAnimationLoop()
    {
        _currentAnimationLoopTime = 0f;
        _isAnimationLoopRunning = false;
    }

    public void StartAnimationLoop()
    {
        _currentAnimationLoopTime = 0f;
        _totalAnimationLoopTime = UnityEngine.Random.Range(AnimationLoopMinTime, AnimationLoopMaxTime);
        // Stays off when AnimationSprite is null, so elements without one never flip.
        _isAnimationLoopRunning = AnimationSprite != null;
    }
}
