using Assets.Scripts;
using System;
using System.Collections.Generic;

[Serializable]
public class Save
{
    public string InkSaveFile;
    public List<HoldableTags> InventoryItems;
    public Assets.Scripts.Action WaitingForAction;
    public GameState.GameMode CurrentMode;
    public string CurrentScene;
    public string CurrentSceneTag;
    public string CurrentSubscene;
    public Character[] VisibleCharacters;
    public Dictionary<string, bool> ActiveObjectRegister;
    public List<TextData> TextLog;
    public List<string> SeenSummaries;
    public List<string> VisibleElements;
    public PhoneSaveData PhoneSavaData;
}

/// <summary>
/// Lets a save file make only the types that a save holds: the game's own, and the lists and the
/// dictionary of the core library that it uses, with the dictionary's key comparer.
/// </summary>
public class SaveBinder : System.Runtime.Serialization.SerializationBinder
{
    private static readonly Type[] _libraryTypes =
    {
        typeof(List<HoldableTags>), typeof(List<TextData>), typeof(List<string>), typeof(List<Assets.Scripts.Phone.Message>),
        typeof(Dictionary<string, bool>), typeof(KeyValuePair<string, bool>)
    };

    public override Type BindToType(string assemblyName, string typeName)
    {
        Type type = Type.GetType(typeName + ", " + assemblyName);
        if (type == null || !IsSaveType(type))
        {
            throw new System.Runtime.Serialization.SerializationException("The save file holds a type that a save does not: " + typeName);
        }
        return type;
    }

    private static bool IsSaveType(Type type)
    {
        return type.Assembly == typeof(Save).Assembly || Array.IndexOf(_libraryTypes, type) >= 0
            || (type.Assembly == typeof(string).Assembly && typeof(EqualityComparer<string>).IsAssignableFrom(type));
    }
}
