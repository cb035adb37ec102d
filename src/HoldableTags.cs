/*
 * Enumerates item tags a holdable object can carry, with None as default.
 */
using UnityEngine;

public enum HoldableTags
{
    None,
    Plates,
    Cheese,
    Milk,
    Cereal,
    Bowl,
    Wine,
    WineGlasses,
    FruitWhole,
    FruitCut
}
