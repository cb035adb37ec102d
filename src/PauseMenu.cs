/*
 * Runs the pause menu: showing and hiding with a blur tween, save and load, new game and quit.
 * Saving gathers static and manager state into one Save object and writes it to the persistent
 * data folder with BinaryFormatter. Loading reads it back and restores each subsystem before
 * switching scenes. On start it can show a content warning first, which Return or a 10-second
 * timer dismisses.
 */
using System.Threading.Tasks;
using Assets.Scripts;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine.SceneManagement;

public class PauseMenu : GameBehaviour {
	public GameObject UIContainer;
	public Image Background;
	public GameObject ContentWarning;
	public bool MainMenu;

	private void Start() {
		// The menu starts hidden. Without a warning, the menu object's scale is set straight to 1;
		// otherwise HideContentWarning scales it up later.
		if (UIContainer) UIContainer.SetActive(false);
		if (ContentWarning != null) ShowContentWarning();
		else gameObject.LeanScale(new Vector3(1f, 1f, 1f), 0f);

		// Makes sure a log file exists in the user's Personal folder. Dispose closes the handle
		// that File.Create opens.
		string fileName = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "/GuiltFree_DemoLog.txt";
		if (!File.Exists(fileName)) {
			File.Create(fileName).Dispose();
		}
	}

	private void Update() {
		if (Input.GetKeyDown(KeyCode.Return)) {
			if (ContentWarning?.activeInHierarchy ?? false) HideContentWarning();
		}
	}

	public void ContinueGame() {
		Hide();
	}

	public void SaveGame() {
		Save save = CreateSaveGameObject();

		BinaryFormatter bf = new BinaryFormatter();
		// Each save overwrites the single savedata.save file.
		FileStream file = File.Create(Application.persistentDataPath + "/savedata.save");
		bf.Serialize(file, save);
		file.Close();

		Debug.Log("Game saved");
	}

	private Save CreateSaveGameObject() {
		Save save = new Save {
			InkSaveFile = _inkManager.GetSavedState(),
			InventoryItems = InventoryManager.CurrentlyHeld,
			CurrentMode = GameState.CurrentMode,
			WaitingForAction = GameState.WaitingForAction,
			CurrentScene = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name,
			CurrentSceneTag = global::SceneManager.CurrentSceneTag,
			CurrentSubscene = _subsceneManager.CurrentScene?.Name,
			VisibleCharacters = _characterManager.GetVisibleCharacters(),
			ActiveObjectRegister = global::SceneManager.GetObjectDictionary(),
			TextLog = TextManager.TextLog,
			SeenSummaries = NotesAppScript.SeenSummaries,
			VisibleElements = global::SceneManager.ShowingElements,
			PhoneSavaData = _phone.GetSaveData()
		};
		return save;
	}

	public void LoadGame() {
		if (File.Exists(Application.persistentDataPath + "/savedata.save")) {
			// SaveBinder controls type resolution while the Save graph is read.
			BinaryFormatter bf = new BinaryFormatter { Binder = new SaveBinder() };
			using FileStream file = File.Open(Application.persistentDataPath + "/savedata.save", FileMode.Open);
			file.Position = 0;
			Save save = (Save)bf.Deserialize(file);
			file.Close();
			// Static state is set before LoadScene so the new scene's scripts can read it. Unity
			// finishes LoadScene on the next frame, so values set just after the call still arrive
			// in time.
			InkManager.StoryState = save.InkSaveFile;
			InventoryManager.CurrentlyHeld = save.InventoryItems;
			GameState.WaitingForAction = save.WaitingForAction;
			GameState.CurrentMode = save.CurrentMode;
			CharacterManager.CharactersToLoad = save.VisibleCharacters;
			global::SceneManager.LoadState(save.CurrentSceneTag, save.ActiveObjectRegister, save.VisibleElements);
			UnityEngine.SceneManagement.SceneManager.LoadScene(save.CurrentScene);
			SubsceneManager.SubsceneToRestore = save.CurrentSubscene;
			TextManager.TextLog = save.TextLog;
			NotesAppScript.SeenSummaries = save.SeenSummaries;
			// _phone may be absent in this scene, so its restore is skipped when null.
			_phone?.RestoreSavedState(save.PhoneSavaData);
			GameState.PauseMenuVisible = false;
		}
		else Debug.Log("No game saved!");
	}

	public void ExitGame() {
		// Quitting from the main menu does not save.
		if (!MainMenu) SaveGame();
		Application.Quit();
	}

	public void Hide() {
		GameState.PauseMenuVisible = false;
		UIContainer.SetActive(false);
	}

	public void Show() {
		GameState.PauseMenuVisible = true;
		UIContainer.SetActive(true);
		// Resets the background material's _Size to 0, then tweens it to 2 over 0.5 s.
		Background.material.SetFloat("_Size", 0f);
		LeanTween.value(Background.gameObject, 0f, 2f, 0.5f).setOnUpdate(val => { Background.material.SetFloat("_Size", val); });
	}

	public void Toggle() {
		// Toggling follows whether the UI container is currently active.
		if (UIContainer.activeInHierarchy) Hide();
		else Show();
	}

	public void StartNewGame() {
		// Clears game state, inventory and story state before loading the Kitchen scene.
		GameState.ResetState();
		InventoryManager.ClearInventory();
		InkManager.ResetState();
		UnityEngine.SceneManagement.SceneManager.LoadScene("Kitchen");
		GameState.PauseMenuVisible = false;
	}

	private void ShowContentWarning() {
		ContentWarning.SetActive(true);
		ContentWarning.LeanAlpha(0f, 0f);
		// The warning is made invisible and zero-sized first, then scaled up. Once that finishes,
		// it waits 10 s and hides itself.
		ContentWarning.LeanScale(new Vector3(0, 0, 0), 0f).setOnComplete(() => {
			ContentWarning.LeanAlpha(1f, 0f);
			ContentWarning.LeanScale(new Vector3(1f, 1f, 1f), .5f).setEaseOutBack().setOnComplete(async () => {
				await Task.Delay(10000);
				HideContentWarning();
			});
		});
	}

	public async void HideContentWarning() {
		if (ContentWarning == null) return;
		ContentWarning.LeanScale(new Vector3(0f, 0f, 0), .5f).setEaseInBack();

		await Task.Delay(200);
		// The object may be destroyed during the 200 ms wait. Unity's object truth check guards
		// against that before the menu scales in.
		if (gameObject) gameObject.LeanScale(new Vector3(1f, 1f, 1f), .3f).setEaseInOutSine();
	}
}
