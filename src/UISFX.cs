/*
 * Supplies a UI audio clip and a playback volume for each UI sound name. Single-clip sounds map
 * straight to a field. Big and small button presses and laptop clicks pick randomly from an array
 * and remember the last index, so the same clip is not picked twice in a row. StringToEnum turns a
 * sound name into the enum value that GetAudio takes.
 */
using UnityEngine;

public class UISFX : MonoBehaviour
{
    public enum UISFXClip
    {
        NewGame,
        
        BigButtonHover,
        BigButtonPress,
        
        SmallButtonHover,
        SmallButtonPress,
        
        PhoneClickRegular,
        PhoneClickBack,
        PhoneButtonMenu,
        PhoneButtonExit,
        
        LaptopClick,        
    }

    public AudioClip NewGame;
    
    [Header("NORMAL")]
    public AudioClip BigButtonHover;
    public AudioClip[] BigButtonPress;
    public AudioClip SmallButtonHover;
    public AudioClip[] SmallButtonPress;

    [Header("PHONE")]
    public AudioClip PhoneClickRegular;
    public AudioClip PhoneClickBack;
    public AudioClip PhoneButtonMenu;
    public AudioClip PhoneButtonExit;
    
    [Header("LAPTOP")]
    public AudioClip[] LaptopClick;

    /// <summary>
    /// Each index starts at 0, so with more than one clip a first random pick of 0 is moved to 1.
    /// </summary>
    private int _lastPlayedBigButtonPressIndex;
    private int _lastPlayedSmallButtonPressIndex;
    private int _lastPlayedLaptopClickIndex;
    
    /// <summary>
    /// Gets the corresponding audio clip and its volume based on sfx
    /// </summary>
    /// <param name="sfx">The UI sound effect to look up</param>
    public (AudioClip, float) GetAudio(UISFXClip sfx)
    {
        switch (sfx)
        {
            case UISFXClip.NewGame: return (NewGame, 0.3f);

            case UISFXClip.BigButtonHover: return (BigButtonHover, 1f);
            case UISFXClip.BigButtonPress:
                // Random.Range with ints excludes the upper bound, so the pick runs from 0 to
                // Length-1. An empty array gives 0, and the indexing below then throws.
                int bigButtonNum = Random.Range(0, BigButtonPress.Length);
                // A single clip is always replayed, since there is nothing to switch to.
                if (_lastPlayedBigButtonPressIndex == bigButtonNum && BigButtonPress.Length != 1 )
                {
                    // A repeat moves one step up, or one step down from the last index. With 3
                    // clips and last 2, a roll of 2 becomes 1; with last 1, a roll of 1 becomes 2.
                    bigButtonNum = bigButtonNum == (BigButtonPress.Length - 1) ? bigButtonNum - 1: bigButtonNum + 1;
                }
                _lastPlayedBigButtonPressIndex = bigButtonNum;
                return (BigButtonPress[bigButtonNum], 1);

            case UISFXClip.SmallButtonHover: return (SmallButtonHover, 0.8f);
            case UISFXClip.SmallButtonPress:
                int smallButtonNum= Random.Range(0, SmallButtonPress.Length);
                if (_lastPlayedSmallButtonPressIndex == smallButtonNum && SmallButtonPress.Length != 1 )
                {
                    smallButtonNum = smallButtonNum == (SmallButtonPress.Length - 1) ? smallButtonNum - 1: smallButtonNum + 1;
                }
                _lastPlayedSmallButtonPressIndex = smallButtonNum;
                return (SmallButtonPress[smallButtonNum], 0.8f);

            case UISFXClip.PhoneClickRegular: return (PhoneClickRegular, 0.5f);
            case UISFXClip.PhoneClickBack: return (PhoneClickBack, 0.5f);
            case UISFXClip.PhoneButtonMenu: return (PhoneButtonMenu, 0.6f);
            case UISFXClip.PhoneButtonExit: return (PhoneButtonExit, 0.6f);
            
            case UISFXClip.LaptopClick:
                // Uses the same no-repeat choice as the button arrays, tracked in its own index
                // field.
                int randomNum = Random.Range(0, LaptopClick.Length);
                if (_lastPlayedLaptopClickIndex == randomNum && LaptopClick.Length != 1 )
                {
                    randomNum = randomNum == (LaptopClick.Length - 1) ? randomNum - 1: randomNum + 1;
                }
                _lastPlayedLaptopClickIndex = randomNum;
                return (LaptopClick[randomNum], 0.8f);
            
            default: return (null, 0f);
        }
    }

    public UISFXClip StringToEnum(string soundName)
    {
        // Throws on an unknown or null name, as Enum.Parse does.
        return (UISFXClip)System.Enum.Parse(typeof(UISFXClip), soundName);
    }
}
