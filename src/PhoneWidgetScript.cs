/*
 * A phone widget that wiggles when a message rings. It slides off to the right when clicked or
 * when the story log opens, and slides back to its starting x otherwise. A click hides the widget
 * and then shows the phone. IsRinging switches the hover effect from rotation to scaling, so hover
 * does not fight the ringing rotation.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PhoneWidgetScript : Assets.Scripts.GameBehaviour
{
    public static bool IsRinging { get; private set; }
    private float _originalPositionX;

    private async void Start()
    {
        // Captured once at start; ShowWidget always returns to this x.
        _originalPositionX = gameObject.GetComponent<RectTransform>().position.x;

        GameState.StoryLogToggled.AddListener(() =>
        {
            if (GameState.StoryLogShowing)
            {
                HideWidget(false);
            }
            else
            {
                ShowWidget();
            }
        });
    }

    public void RingPhone()
    {
        IsRinging = true;

        gameObject.LeanRotateZ(15f, 0.2f).setEase(LeanTweenType.easeInOutBack).setOnComplete(() => {
            // After the first swing to 15 degrees, the widget swings to -15 and back three times,
            // then settles at 0 and stops counting as ringing.
            gameObject.LeanRotateZ(-15f, 0.2f).setEase(LeanTweenType.easeInOutBack).setLoopPingPong(3).setOnComplete(() => {
                gameObject.LeanRotateZ(0.0f, 0.2f).setEase(LeanTweenType.easeInOutBack);
                IsRinging = false;
            });
        });
    }

    public void OnClick()
    {
        HideWidget(true);
    }

    public void ShowWidget()
    {
        LeanTween.moveX(gameObject, _originalPositionX, 0.3f).setEase(LeanTweenType.easeInSine);
    }

    public void HideWidget(bool showPhone = false)
    {
        // Called while IsRinging still holds its old value, so a ringing widget has its scale
        // reset and a quiet one has its tilt reset.
        HoverEnd();
        
        // If the phone is ringing, stop the ringing (as we will be leaning with code)
        if (IsRinging)
        {
            IsRinging = false;
        }

        // One widget width past the right screen edge, so it is fully out of view.
        float targetX = Screen.width + gameObject.GetComponent<RectTransform>().rect.width;

        LeanTween.moveX(gameObject, targetX, 0.3f).setEase(LeanTweenType.easeInSine).setOnComplete(() => {
            if (showPhone)
            {
                _phone.ShowPhone();
            }
        });
    }

    public void HoverStart()
    {
        if (IsRinging)
        {
            gameObject.LeanScale(new Vector3(1.05f, 1.05f, 1f), 0.15f).setEaseInSine();
        }
        else
        {
            gameObject.LeanRotateZ(10f, 0.2f).setEase(LeanTweenType.easeInOutBack); // Wiggly when hovered
        }
    }

    public void HoverEnd()
    {
        if (IsRinging)
        {
            gameObject.LeanScale(new Vector3(1f, 1f, 1f), 0.15f).setEaseInSine();
        }
        else
        {
            gameObject.LeanRotateZ(0f, 0.2f).setEase(LeanTweenType.easeInOutBack);
        }
    }
}
