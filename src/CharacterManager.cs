/*
 * Tracks which character fills each of three stage slots and reports changes through UnityEvents.
 * Public methods take names, positions and moods as strings and parse them into enums; if parsing
 * fails, they log and return without changing anything. ShowCharacter, ChangeMood and
 * HideCharacter update the Left, Right and Center fields and raise CharacterAdded, MoodChanged or
 * CharacterRemoved. GetVisibleCharacters returns the filled slots. Start replays any
 * CharactersToLoad once through SetCharacter and then clears the static array.
 */
using Assets.Scripts;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Carries the added character and whether its appearance should animate.
/// </summary>
[System.Serializable]
public class CharacterAddedEvent : UnityEvent<Character, bool> { }

[System.Serializable]
public class MoodChangedEvent : UnityEvent<Character> { }

[System.Serializable]
public class CharacterRemovedEvent : UnityEvent<Position> { }

[System.Serializable]
public class StartedTalkingEvent : UnityEvent<CharacterName, CharacterUI.SpeakingLength> { }

[System.Serializable]
public class StoppedTalkingEvent : UnityEvent<CharacterName> { }

[System.Serializable]
public class AngryAnimationRequestedEvent : UnityEvent<CharacterName> { }

public class CharacterManager: GameBehaviour
{
    public CharacterAddedEvent CharacterAdded;
    public CharacterRemovedEvent CharacterRemoved;
    public MoodChangedEvent MoodChanged;
    public StartedTalkingEvent StartedTalking;
    public StoppedTalkingEvent StoppedTalking;
    public AngryAnimationRequestedEvent AngryAnimationRequested;
    
    /// <summary>
    /// One field per position; null means the slot is empty.
    /// </summary>
    private Character LeftCharacter, RightCharacter, CenterCharacter;

    // is set from savestate before scene navigation starts
    // removed after having being loaded in
    public static Character[] CharactersToLoad;

    // Load characters from CharactersToLoad if necessary
    private void Start()
    {
        // An empty array is treated like null and is left in place rather than cleared.
        if (CharactersToLoad is not null && CharactersToLoad.Length > 0)
        {
            RestoreState();
            // Clearing the static keeps a later instance's Start in the same session from
            // restoring these characters again.
            CharactersToLoad = null;
        }
    }

    /// <summary>
    /// The animation flag only reaches CharacterAdded listeners when a new character is actually
    /// placed.
    /// </summary>
    public void ShowCharacter(string characterName, string characterPosition, string characterMood, bool animation = true)
    {
        if (!System.Enum.TryParse(characterName, out CharacterName characterNameEnum)) {
            Debug.Log("Failed to parse character name to enum: " + characterName);
            return;
        }
        // Enum.TryParse is case-sensitive here, so "left" fails where "Left" succeeds.
        if (!System.Enum.TryParse(characterPosition, out Position positionEnum)) {
            Debug.Log("Failed to parse character position to enum: " + characterPosition);
            return;
        }
        if (!System.Enum.TryParse(characterMood, out Mood moodEnum)) {
            Debug.Log("Failed to parse character mood to enum: " + characterMood);
            return;
        }
        var newCharacter = new Character
        {
            Name = characterNameEnum,
            Position = positionEnum,
            Mood = moodEnum
        };
        Character existingCharacter = null;
        // Only the requested slot is inspected; the same character shown in another slot is not
        // detected.
        switch (positionEnum)
        {
            case Position.Left:
                existingCharacter = LeftCharacter;
                break;
            case Position.Right:
                existingCharacter = RightCharacter;
                break;
            case Position.Center:
                existingCharacter = CenterCharacter;
                break;
        }
        // An occupied slot is never replaced. The same name and mood does nothing, the same name
        // with a new mood becomes a mood change, and a different name is rejected with a warning.
        if (existingCharacter is not null)
        {
            if (existingCharacter.Name == characterNameEnum)
            {
                if (existingCharacter.Mood == moodEnum)
                {
                    return; // Character is already showing in the scene
                }

                // The enums are turned back into strings because ChangeMood parses its own inputs;
                // it finds the character by name and searches Left first.
                ChangeMood(newCharacter.Name.ToString(), newCharacter.Mood.ToString());
                return;
            }
            Debug.LogWarning($"Failed to show character {characterNameEnum} at position {positionEnum}. Another character is already showing.");
            return;
        }
        SetCharacter(newCharacter, animation);
    }

    private void SetCharacter(Character characterToSet, bool animation)
    {
        // Overwrites the slot without checking whether it is occupied, so ShowCharacter does that
        // check first. A Position outside these three cases stores nothing, but CharacterAdded
        // still fires.
        switch (characterToSet.Position)
        {
            case Position.Left:
                LeftCharacter = characterToSet;
                break;
            case Position.Right:
                RightCharacter = characterToSet;
                break;
            case Position.Center:
                CenterCharacter = characterToSet;
                break;
        }
        CharacterAdded.Invoke(characterToSet, animation);
    }

    public void ChangeMood(string characterName, string characterMood)
    {
        if (!System.Enum.TryParse(characterName, out CharacterName characterNameEnum)) {
            Debug.LogWarning("Failed to parse character name to character enum: " + characterName);
            return;
        }
        if (!System.Enum.TryParse(characterMood, out Mood moodEnum)) {
            Debug.Log("Failed to parse character mood to enum: " + characterMood);
            return;
        }

        // if they were already on stage
        if (LeftCharacter?.Name == characterNameEnum)
        {
            // Slots are searched Left, Right, Center and only the first match changes. The stored
            // Character object is changed in place, so arrays already returned by
            // GetVisibleCharacters see the new mood.
            LeftCharacter.Mood = moodEnum;
            MoodChanged.Invoke(LeftCharacter);
            return;
        }
        
        if (RightCharacter?.Name == characterNameEnum)
        {
            RightCharacter.Mood = moodEnum;
            MoodChanged.Invoke(RightCharacter);
            return;
        }

        if (CenterCharacter?.Name == characterNameEnum)
        {
            CenterCharacter.Mood = moodEnum;
            MoodChanged.Invoke(CenterCharacter);
            return;
        }
        
        Debug.LogWarning("Character " + characterName + " is not currently shown. Can't change their mood.");
    }

    public void HideCharacter(string characterName)
    {
        
        if (!System.Enum.TryParse(characterName, out CharacterName characterNameEnum)) {
            Debug.LogWarning("Failed to parse character name to character enum: " + characterName);
            return;
        }

        // if they were already on stage
        if (LeftCharacter?.Name == characterNameEnum)
        {
            // Setting the field to null empties the slot; listeners receive only the freed
            // Position, not the character.
            LeftCharacter = null;
            CharacterRemoved.Invoke(Position.Left);
            return;
        }
        
        if (RightCharacter?.Name == characterNameEnum)
        {
            RightCharacter = null; 
            CharacterRemoved.Invoke(Position.Right);
            return;
        }

        if (CenterCharacter?.Name == characterNameEnum)
        {
            CenterCharacter = null;
            CharacterRemoved.Invoke(Position.Center);
            return;
        }
        
        Debug.LogWarning("Character " + characterName + " is not currently shown. Can't remove it.");
    }

    

    public void CharacterTalks(string characterName, CharacterUI.SpeakingLength length)
    {
        if (!System.Enum.TryParse(characterName, out CharacterName characterNameEnum)) {
            Debug.LogWarning("Failed to parse character name to character enum: " + characterName);
            return;
        }

        // No visibility check is made: any name that parses raises StartedTalking, whether or not
        // that character is on stage.
        StartedTalking.Invoke(characterNameEnum, length);
    }


    public Character[] GetVisibleCharacters()
    {
        // Order is Left, Center, Right, which differs from the Left, Right, Center search order
        // used elsewhere. The array holds the live Character objects, not copies.
        var characters = new List<Character>();
        if (LeftCharacter is not null) characters.Add(LeftCharacter);
        if (CenterCharacter is not null) characters.Add(CenterCharacter);
        if (RightCharacter is not null) characters.Add(RightCharacter);
        return characters.ToArray();
    }

    

    private void RestoreState()
    {
        // Each saved character goes through SetCharacter with animation on, skipping
        // ShowCharacter's occupancy checks. If two entries share a Position, the later one stays
        // in the slot, but CharacterAdded fires for both.
        foreach (var c in CharactersToLoad)
        {
            SetCharacter(c, true);
        }
    }

    public void PlayAngryAnimation(string characterName)
    {
        // Parse the character name to CharacterName enum
        if (!System.Enum.TryParse(characterName, out CharacterName characterNameEnum))
        {
            Debug.Log("Failed to parse character name to enum: " + characterName);
            return;
        }
        // if they were already on stage
        if (LeftCharacter?.Name == characterNameEnum)
        {
            // All three branches raise the same event with the name; the slot checks only make
            // sure the character is visible.
            AngryAnimationRequested.Invoke(characterNameEnum);
            return;
        }
        
        if (RightCharacter?.Name == characterNameEnum)
        {
            AngryAnimationRequested.Invoke(characterNameEnum);
            return;
        }

        if (CenterCharacter?.Name == characterNameEnum)
        {
            AngryAnimationRequested.Invoke(characterNameEnum);
            return;
        }
        
        Debug.LogWarning("Character " + characterName + " is not currently shown. Can't change their mood.");
    }
}
