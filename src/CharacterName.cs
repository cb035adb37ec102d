/*
 * Lists the characters that can appear or speak in the story.
 */
using UnityEngine;
using UnityEngine.UI;

public enum CharacterName
{
    Alice,
    Joe,
    Amanda,
    Mom,
    Me
}
