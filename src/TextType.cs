/*
 * Classifies displayed text as story dialogue, story thought, comment or hint.
 */
using Assets.Scripts;
using UnityEngine;
using UnityEngine.Events;

public enum TextType
{
    StoryDialogue,
    StoryThought,
    Comment,
    Hint
}
