/// <summary>
/// Names six interactable areas, such as fridge, cupboard, shower and bin.
/// </summary>
public enum Layer
{
    Fridge,
    Cupboard,
    Shower,
    BathroomCabinet,
    Bin,
    CupboardLeft
}
