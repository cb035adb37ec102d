/*
 * Fades a full-scene cover image with a message text, and a separate subscene cover image, using
 * LeanTween color tweens, and sets the mouse cursor icon. Each tween writes its interpolated color
 * through a small setter callback. Optional completion callbacks let callers act only after a fade
 * ends. Awake makes the scene cover opaque, so a scene starts hidden until SceneCoverFadeOut runs.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using System.Threading.Tasks;

public class UIManager : MonoBehaviour {
	public Image SubsceneFadeImage;
	public Image SceneFadeImage;
	public Text SceneFadeText;
	/// <summary>
	/// The color pairs are the tween endpoints, and the transparent variants are the faded-out
	/// ends.
	/// </summary>
	public Color CoverTextColor;
	public Color CoverTextColorTransparent;
	public Color CoverColor;
	public Color CoverColorTransparent;
	public Texture2D CursorDoorIcon;
	public Texture2D CursorInteractIcon;
	public Texture2D CursorDefaultIcon;

	public enum CursorImage
	{
		NoChange,
		Default,
		Door,
		Interact
	}

	void Awake()
	{
		if (SceneFadeImage != null)
		{
			SceneFadeImage.color = CoverColor;
		}

		UpdateCursorImage(CursorImage.Default);
	}

	public void SceneCoverFadeOut(Action completionCallback = null)
	{
		// The message text is cleared only after the 0.5 s fade completes.
		LeanTween.value(SceneFadeImage.gameObject, UpdateSceneCoverValueCallback, CoverColor, CoverColorTransparent, 0.5f).setEase(LeanTweenType.easeInCubic).setOnComplete(() =>
		{
			SceneFadeText.text = string.Empty;
			completionCallback?.Invoke();
		});
	}

	/// <summary>
	/// The image fades in over 0.5 s. After 200 ms the message is set and fades in over 0.3 s, so
	/// both finish at about 0.5 s. The callback belongs to the image tween, and because the method
	/// is async void, callers cannot await it.
	/// </summary>
	public async void SceneCoverFadeIn(string message = null, Action completionCallback = null)
	{
		LeanTween.value(SceneFadeImage.gameObject, UpdateSceneCoverValueCallback, CoverColorTransparent, CoverColor, 0.5f).setEase(LeanTweenType.easeInCubic).setOnComplete(completionCallback);
		await Task.Delay(200);
		SceneFadeText.text = message;
		LeanTween.value(SceneFadeText.gameObject, UpdateSceneCoverTextValueCallback, CoverTextColorTransparent, CoverTextColor, 0.3f).setEase(LeanTweenType.easeInCubic);
	}

	public void SubsceneCoverFadeOut(Action completionCallback = null)
	{
		// The text fades over 0.5 s but the cover over 0.3 s, so the callback can fire while the
		// text is still fading.
		LeanTween.value(SceneFadeText.gameObject, UpdateSceneCoverTextValueCallback, CoverTextColor, CoverTextColorTransparent, 0.5f).setEase(LeanTweenType.easeInCubic);
		LeanTween.value(SubsceneFadeImage.gameObject, UpdateSubsceneCoverValueCallback, CoverColor, CoverColorTransparent, 0.3f).setEase(LeanTweenType.easeInCubic).setOnComplete(completionCallback);
	}

	public void SubsceneCoverFadeIn(Action completionCallback = null)
	{
		// Passing null restores the system cursor, which is set both before and after the fade,
		// not CursorDefaultIcon.
		Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
		LeanTween.value(SubsceneFadeImage.gameObject, UpdateSubsceneCoverValueCallback, CoverColorTransparent, CoverColor, 0.5f).setEase(LeanTweenType.easeInCubic).setOnComplete(() =>
		{
			Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);

			completionCallback?.Invoke();
		});
	}

	/// <summary>
	/// LeanTween calls these setters every frame of a tween.
	/// </summary>
	void UpdateSceneCoverValueCallback(Color value)
	{
		SceneFadeImage.color = value;
	}

	void UpdateSceneCoverTextValueCallback(Color value)
	{
		SceneFadeText.color = value;
	}

	void UpdateSubsceneCoverValueCallback(Color value)
	{
		SubsceneFadeImage.color = value;
	}

	/// <summary>
	/// The hotspot is the icon's top-left corner. NoChange keeps the current cursor, and Default or
	/// any unknown value uses the default icon.
	/// </summary>
	public void UpdateCursorImage(CursorImage image)
	{
		switch (image)
		{
			case CursorImage.Interact:
				Cursor.SetCursor(CursorInteractIcon, Vector2.zero, CursorMode.Auto);
				break;
			case CursorImage.Door:
				Cursor.SetCursor(CursorDoorIcon, Vector2.zero, CursorMode.Auto);
				break;
			case CursorImage.NoChange:
				break;
			default:
				Cursor.SetCursor(CursorDefaultIcon, Vector2.zero, CursorMode.Auto);
				break;
		}
	}
}
