/*
 * Maps each ambience choice to a clip assigned in the inspector and to the volume it should play
 * at. GetAudio returns both together as a tuple. Every named location currently gets 0.3. None, or
 * any value outside the list, gets a null clip with volume 1, which AudioManager.PlayAmbience logs
 * as an error and skips.
 */
using UnityEngine;

public class Ambience : MonoBehaviour
{
    public enum AmbienceClip { None, LivingRoom, Laptop, FridgeOpen, FridgeClosed, Bedroom, Bathroom, Grocery, Park, Restaurant };

    public AudioClip LivingRoom;
    public AudioClip Laptop;
    public AudioClip FridgeOpen;
    public AudioClip FridgeClosed;
    public AudioClip Bedroom;
    public AudioClip Bathroom;
    public AudioClip Grocery;
    public AudioClip Park;
    public AudioClip Restaurant;

    /// <summary>
    /// The float is applied by the caller to the ambience source's volume before playing the clip.
    /// </summary>
    public (AudioClip, float) GetAudio(AmbienceClip ambience)
    {
        switch (ambience)
        {
            case AmbienceClip.LivingRoom:
                return (LivingRoom, 0.3f);
            case AmbienceClip.Laptop:
                return (Laptop, 0.3f);
            case AmbienceClip.FridgeOpen:
                return (FridgeOpen, 0.3f);
            case AmbienceClip.FridgeClosed:
                return (FridgeClosed, 0.3f);
            case AmbienceClip.Bedroom:
                return (Bedroom, 0.3f);
            case AmbienceClip.Bathroom:
                return (Bathroom, 0.3f);
            case AmbienceClip.Grocery:
                return (Grocery, 0.3f);
            case AmbienceClip.Park:
                return (Park, 0.3f);
            case AmbienceClip.Restaurant:
                return (Restaurant, 0.3f);
            // None lands here, so asking for it leaves any current ambience playing unchanged.
            default:
                return (null, 1f);
        }
    }
}
