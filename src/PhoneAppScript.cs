/*
 * Runs the calling screen. CallPerson slides the call page in, starts a pulsing icon and, after
 * two seconds, records the given action. A listener on WaitingForNewAction ends the call by itself
 * when the game waits for either finish-call action. PhoneScript reads IsCalling to keep the phone
 * open during a summary sequence.
 */
using UnityEngine;
using UnityEngine.UI;
using Action = Assets.Scripts.Action;

public class PhoneAppScript : Assets.Scripts.GameBehaviour
{
    public GameObject CallPage;
    public Text CallingPersonName;
    public Text CallingLabel;
    public Image CallingIcon;
    private LTDescr _callingAnim;
    public bool IsCalling = false;
    /// <summary>
    /// Kept so OnDestroy can remove the same delegate that Start added.
    /// </summary>
    private UnityEngine.Events.UnityAction _finishCallListener;
    
    private void Start()
    {
        GameState.WaitingForNewAction.AddListener(_finishCallListener = async () => {
            if (GameState.WaitingForAction == Action.FinishCallWithJoe)
            {
                await System.Threading.Tasks.Task.Delay(700); // Make a noticeable pause before the next action
                FinishCall();
                // The awaited action is read again after the delay and is recorded once FinishCall
                // has begun the slide-out.
                _gameManager.RecordAction(GameState.WaitingForAction);
            }

            if (GameState.WaitingForAction == Action.FinishRantCallWithJoe)
            {
                await System.Threading.Tasks.Task.Delay(700); // Make a noticeable pause before the next action
                FinishCall();
                _gameManager.RecordAction(GameState.WaitingForAction);
            }
        });
    }

    private void OnDestroy()
    {
        GameState.WaitingForNewAction.RemoveListener(_finishCallListener);
    }

    public void CallPerson(string name, Action? action)
    {
        IsCalling = true;
        _audioManager.PlaySound(SFX.SFXClip.PhoneCall);

        RectTransform rt = CallPage.GetComponent<RectTransform>();
        CallPage.LeanMoveLocalX(rt.rect.width, 0.0f).setOnComplete(() => {
            CallPage.SetActive(true);
            CallingPersonName.text = name;
            CallPage.LeanMoveLocalX(0.0f, 0.3f).setEaseInOutSine().setOnComplete(async () => {
                StartCallingAnimation();

                // Join call
                await System.Threading.Tasks.Task.Delay(2000);

                // A null action only shows the call; nothing is recorded.
                if (action.HasValue)
                    _gameManager.RecordAction(action.Value);
            });
        });
    }

    private void StartCallingAnimation()
    {
        // Scales to 1.05 over 0.7 s and back, looping until StopCallingAnimation resets the tween.
        _callingAnim = CallingIcon.gameObject.LeanScale(new Vector3(1.05f, 1.05f, 0.0f), 0.7f).setEase(LeanTweenType.easeInSine).setLoopPingPong();
    }

    private void StopCallingAnimation()
    {
        _callingAnim.reset();
    }

    public void FinishCall()
    {
        StopCallingAnimation();
         
        RectTransform rt = CallPage.GetComponent<RectTransform>();
        CallPage.LeanMoveLocalX(rt.rect.width, 0.3f).setEaseInOutSine().setOnComplete(() => {
            CallPage.SetActive(false);

            CallPage.LeanMoveLocalX(0.0f, 0.0f);
        });

        // Cleared at once, not when the slide-out ends.
        IsCalling = false;
    }
}
