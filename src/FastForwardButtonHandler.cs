/*
 * Starting fast forward is allowed only while the story can continue; stopping is always passed
 * through.
 */
using Assets.Scripts;

public class FastForwardButtonHandler : GameBehaviour
{
    public void StartFastForwarding()
    {
        if (GameState.CanStoryContinue)
        {
            _textManager.ToggleFastForward(true);
        }
    }

    public void StopFastForwarding()
    {
        _textManager.ToggleFastForward(false);
    }
}
