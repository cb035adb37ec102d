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
