/// <summary>
/// Animatable property names plus an empty placeholder class in the DentedPixel namespace.
/// </summary>
public enum LeanProp
{
    position,
    localPosition,
    x,
    y,
    z,
    localX,
    localY,
    localZ,
    scale,
    color
}

namespace DentedPixel
{
    public class LeanDummy
    {
    }
}
