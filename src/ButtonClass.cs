/// <summary>
/// Names four button style categories.
/// </summary>
public enum ButtonClass
{
    ButtonBig,
    ButtonSmall,
    NewGameButton,
    LaptopButton
}
