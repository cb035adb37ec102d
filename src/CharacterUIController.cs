/*
 * Turns each character-added event from the scene's CharacterManager into a portrait. It
 * instantiates the prefab under this object, picks the mood set by character name, and calls Init
 * with start and target X values chosen by the character's slot. Target X values are fixed
 * fractions of the screen width, read when the controller is created.
 */
using UnityEngine;
using Assets.Scripts;


public class CharacterUIController : MonoBehaviour
{
    public GameObject CharacterPrefab;
    public CharacterMoods GirlfriendMoods;
    public CharacterMoods JoeMoods;
    public CharacterMoods AmandaMoods;
    public CharacterMoods MomMoods;

    /// <summary>
    /// Screen.width is an int, so these are integer divisions: a width of 1921 gives 480, 960 and
    /// 1440.
    /// </summary>
    private float _onScreenXLeft = Screen.width / 4;
    private float _onScreenXCenter = Screen.width / 2;
    private float _onScreenXRight = 3 * (Screen.width / 4);

    private void Awake()
    {
        var characterManager = FindObjectOfType<CharacterManager>();
        characterManager.CharacterAdded.AddListener
        (
            delegate (Character character, bool animation)
            {
                DisplayCharacter(character, animation);
            }
        );
    }

    private void DisplayCharacter(Character character, bool animation)
    {
        Debug.Log($"Display character {character.Name} on position: {character.Position} with mood: {character.Mood}");
        var characterGameObject = Instantiate(CharacterPrefab, gameObject.transform, worldPositionStays: false);

        // Half the prefab's width is used as the start offset, so a portrait begins just beyond
        // the edge it enters from.
        float halfOfPortraitWidth = CharacterPrefab.GetComponent<RectTransform>().rect.width / 2;

        var moods = GetMoodSetForCharacter(character.Name);

        switch (character.Position)
        {
            // Left and center slots enter from x = 0 shifted left. The right slot enters from the
            // right edge shifted right. An unmatched position gets no Init call.
            case Position.Left:
                characterGameObject.GetComponent<CharacterUI>()
                    .Init(character, _onScreenXLeft, 0, -halfOfPortraitWidth, 0.5f, animation, moods);
                break;

            case Position.Right:
                characterGameObject.GetComponent<CharacterUI>()
                    .Init(character, _onScreenXRight, Screen.width, halfOfPortraitWidth, 0.5f, animation, moods);
                break;

            case Position.Center:
                characterGameObject.GetComponent<CharacterUI>()
                    .Init(character, _onScreenXCenter, 0, -halfOfPortraitWidth, 0.5f, animation, moods);
                break;

            default:
                break;
        }
    }

    private CharacterMoods GetMoodSetForCharacter(CharacterName name)
    {
        switch (name)
        {
            case CharacterName.Alice:
                return GirlfriendMoods;
            case CharacterName.Joe:
                return JoeMoods;
            case CharacterName.Amanda:
                return AmandaMoods;
            case CharacterName.Mom:
                return MomMoods;
            default:
                // An unmatched name is logged, and the null mood set is still passed to Init.
                Debug.LogError("Could not find moodset for " + name);
                return null;
        }
    }
}
