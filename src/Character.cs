/// <summary>
/// Serializable record of one shown character's slot, name and mood.
/// </summary>
[System.Serializable]
public class Character
{
    public Position Position;
    public CharacterName Name;
    public Mood Mood;
}
