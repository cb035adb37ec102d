/*
 * Defines character mood expressions and the three screen positions: center, left and right.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public enum Mood
{
    Fine,
    Happy,
    Sad,
    SadHappy,
    Upset,
    Blush,
    Crying,
    Serious,
    Surprised,
    Uncomfortable
}

public enum Position
{
    Center,
    Left,
    Right
}
