using System.Linq;
using UnityEngine;

/// <summary>
/// One character's sprites, set in the inspector: for each mood its sprite and its talking sprites.
/// </summary>
[System.Serializable]
public class CharacterMoods
{
    public MoodSprites[] Moods;

    public Sprite GetMoodSprite(Mood mood)
    {
        return Moods.FirstOrDefault(x => x.Mood == mood)?.Sprite;
    }

    public Sprite[] GetTalkingSpritesForMood(Mood mood)
    {
        return Moods.FirstOrDefault(x => x.Mood == mood)?.TalkingSprites;
    }
}

[System.Serializable]
public class MoodSprites
{
    public Mood Mood;
    public Sprite Sprite;
    public Sprite[] TalkingSprites;
}
