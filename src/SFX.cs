/*
 * Maps named sound effects to audio clips assigned in the inspector, each with a fixed playback
 * volume. A caller names an effect as an SFXClip value, or as a string that StringToEnum turns
 * into one. GetAudio then returns the matching clip field and a volume between 0.1 and 1. The
 * enum, the AudioClip fields and the switch cases run in parallel, so a new effect needs an entry
 * in all three.
 */
using UnityEngine;

public class SFX : MonoBehaviour
{   
    /// <summary>
    /// Values are numbered by declaration order. Inserting a member in the middle renumbers every
    /// later one, which changes any SFXClip that Unity has serialized as an integer.
    /// </summary>
    public enum SFXClip
    {
        /// <summary>
        /// None has no case in GetAudio, so it yields a null clip at volume 0.
        /// </summary>
        None,

        LogOpen,
        LogClose,
        PhoneOpen,
        PhoneClose,
        LaptopOpen,
        LaptopClose,

        LaptopWork,
        EatingCereal,
        Cooking,
        Shower,
        Running,
        PhoneCall,
        DingDong,

        MainDoor,
        GoLivingKitchen,
        GoKitchenLiving,
        GoBathroomBedroom,
        GoBedroomBathroom,
        GoBedroomDoor,
        GoBedroomKitchen,
        GoDoorBedroom,
        GoKitchenBedroom,
        
        DishesTake,
        CerealTake,
        MilkTake,
        BowlTake,
        WashDishes,
        
        BinOpen,
        BinClosed,
        
        CupboardLeftOpen,
        CupboardLeftClose,
        CupboardRightOpen,
        CupboardRightClose,
        
        FridgeOpen,
        FridgeClose,
        
        WakeUp,
        ExaminePurse,
        TryToOpenBathroomDoor,

        ShowerCurtainOpen,
        ShowerCurtainClose,
        
        CabinetOpen,
        CabinetClosed,
    }
    
    /// <summary>
    /// Header only groups fields in the inspector; GetAudio reads each clip through its own field,
    /// not by group.
    /// </summary>
    [Header("HOME")]
    public AudioClip LogOpen;
    public AudioClip LogClose;
    public AudioClip PhoneOpen;
    public AudioClip PhoneClose;
    public AudioClip LaptopOpen;
    public AudioClip LaptopClose;

    [Header("DEED")]
    public AudioClip LaptopWork;
    public AudioClip EatingCereal;
    public AudioClip Cooking;
    public AudioClip Shower;
    public AudioClip Running;
    public AudioClip PhoneCall;
    public AudioClip DingDong;

    [Header("Movement")]
    public AudioClip MainDoor;
    public AudioClip GoLivingKitchen;
    public AudioClip GoKitchenLiving;
    public AudioClip GoBathroomBedroom;
    public AudioClip GoBedroomBathroom;
    public AudioClip GoBedroomDoor;
    public AudioClip GoBedroomKitchen;
    public AudioClip GoDoorBedroom;
    public AudioClip GoKitchenBedroom;

    [Header("DISH")]
    public AudioClip DishesTake;
    public AudioClip CerealTake;
    public AudioClip MilkTake;
    public AudioClip BowlTake;
    public AudioClip WashDishes;

    [Header("BIN")]
    public AudioClip BinOpen;
    public AudioClip BinClosed;

    [Header("CUPBOARDS")]
    public AudioClip CupboardLeftOpen;
    public AudioClip CupboardLeftClose;
    public AudioClip CupboardRightOpen;
    public AudioClip CupboardRightClose;

    [Header("FRIDGE")]
    public AudioClip FridgeOpen;
    public AudioClip FridgeClose;

    [Header("OTHER")]
    public AudioClip WakeUp;
    public AudioClip ExaminePurse;
    public AudioClip TryToOpenBathroomDoor;

    /// <summary>
    /// No new Header comes before these fields, so in the inspector they show under the OTHER
    /// group.
    /// </summary>
    public AudioClip ShowerCurtainOpen;
    public AudioClip ShowerCurtainClose;

    public AudioClip CabinetOpen;
    public AudioClip CabinetClosed;

    /// <summary>
    /// Gets the corresponding audio clip and its volume based on sfx
    /// </summary>
    /// <param name="sfx">The sound effect to look up</param>
    public (AudioClip, float) GetAudio(SFXClip sfx)
    {
        // Volume is a fixed multiplier per effect; for example, GetAudio(SFXClip.DingDong) returns
        // the DingDong clip with 0.1. A clip field left unassigned still comes back as null paired
        // with its volume.
        switch (sfx)
        {
            // Only the log sounds play at full volume 1.
            case SFXClip.LogOpen: return (LogOpen, 1);
            case SFXClip.LogClose: return (LogClose, 1);
            case SFXClip.PhoneOpen: return (PhoneOpen, 0.8f);
            case SFXClip.PhoneClose: return (PhoneClose, 0.8f);
            case SFXClip.LaptopOpen: return (LaptopOpen, 0.6f);
            case SFXClip.LaptopClose: return (LaptopClose, 0.6f);
            
            case SFXClip.LaptopWork: return (LaptopWork, 0.6f);
            case SFXClip.EatingCereal: return (EatingCereal, 0.8f);
            case SFXClip.Cooking: return (Cooking, 0.8f);
            case SFXClip.Shower: return (Shower, 0.8f);
            case SFXClip.Running: return (Running, 0.8f);
            case SFXClip.PhoneCall: return (PhoneCall, 0.8f);
            case SFXClip.DingDong: return (DingDong, 0.1f);

            // Movement clips are quieter, with the main door at 0.2 and every room change at 0.3.
            case SFXClip.MainDoor: return (MainDoor, 0.2f);
            case SFXClip.GoLivingKitchen: return (GoLivingKitchen, 0.3f);
            case SFXClip.GoKitchenLiving: return (GoKitchenLiving, 0.3f);
            case SFXClip.GoBathroomBedroom: return (GoBathroomBedroom, 0.3f);
            case SFXClip.GoBedroomBathroom: return (GoBedroomBathroom, 0.3f);
            case SFXClip.GoBedroomDoor: return (GoBedroomDoor, 0.3f);
            case SFXClip.GoBedroomKitchen: return (GoBedroomKitchen, 0.3f);
            case SFXClip.GoDoorBedroom: return (GoDoorBedroom, 0.3f);
            case SFXClip.GoKitchenBedroom: return (GoKitchenBedroom, 0.3f);

            // Volumes differ within the dish group: taking dishes is 0.3 and washing is 0.4, while
            // the other pick-ups are 0.8.
            case SFXClip.DishesTake: return (DishesTake, 0.3f);
            case SFXClip.CerealTake: return (CerealTake, 0.8f);
            case SFXClip.MilkTake: return (MilkTake, 0.8f);
            case SFXClip.BowlTake: return (BowlTake, 0.8f);
            case SFXClip.WashDishes: return (WashDishes, 0.4f);
            
            // Opening the bin is quieter than closing it, 0.4 against 0.6.
            case SFXClip.BinOpen: return (BinOpen, 0.4f);
            case SFXClip.BinClosed: return (BinClosed, 0.6f);
            
            case SFXClip.CupboardLeftOpen: return (CupboardLeftOpen, 0.8f);
            case SFXClip.CupboardLeftClose: return (CupboardLeftClose, 0.8f);
            case SFXClip.CupboardRightOpen: return (CupboardRightOpen, 0.8f);
            case SFXClip.CupboardRightClose: return (CupboardRightClose, 0.8f);
            
            case SFXClip.FridgeOpen: return (FridgeOpen, 0.8f);
            case SFXClip.FridgeClose: return (FridgeClose, 0.8f);
            
            case SFXClip.WakeUp: return (WakeUp, 0.8f);
            case SFXClip.ExaminePurse: return (ExaminePurse, 0.8f);
            case SFXClip.TryToOpenBathroomDoor: return (TryToOpenBathroomDoor, 0.8f);
            
            case SFXClip.ShowerCurtainOpen: return (ShowerCurtainOpen, 0.8f);
            case SFXClip.ShowerCurtainClose: return (ShowerCurtainClose, 0.8f);
            
            case SFXClip.CabinetOpen: return (CabinetOpen, 0.8f);
            case SFXClip.CabinetClosed: return (CabinetClosed, 0.8f);
            
            // Reached for None and for any value without a case, such as an integer cast to
            // SFXClip.
            default: return (null, 0f);
        }
    }

    public SFXClip StringToEnum(string soundName)
    {
        // Enum.Parse is case-sensitive. It throws ArgumentException for a name not in SFXClip,
        // such as "fridgeopen", and ArgumentNullException for null; numeric strings such as "3"
        // also parse.
        return (SFXClip)System.Enum.Parse(typeof(SFXClip), soundName);
    }
}
