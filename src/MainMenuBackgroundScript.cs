/*
 * Gives the menu background a parallax drift opposite to the mouse. Start caches the screen centre
 * and the image's starting position. Each frame, the image is offset by up to
 * MaxOffsetX/MaxOffsetY, in proportion to how far the cursor is from the centre.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuBackgroundScript : MonoBehaviour {
	private float _screenWidth;
	private float _screenHeight;
	private float _screenMidX;
	private float _screenMidY;
	private float _imageOrigX;
	private float _imageOrigY;
	private const float MaxOffsetX = 25;
	private const float MaxOffsetY = 25;
	public Image BackgroundImage;


	private void Start() {
		_screenHeight = Screen.height;
		_screenWidth = Screen.width;
		_screenMidX = _screenWidth / 2;
		_screenMidY = _screenHeight / 2;
		_imageOrigX = BackgroundImage.transform.position.x;
		_imageOrigY = BackgroundImage.transform.position.y;
	}

	private void Update() {
		float mouseX = Input.mousePosition.x;
		float mouseY = Input.mousePosition.y;

		// On a 1920-wide screen the centre is 960. A mouse at x=1440 gives 25*480/960 = 12.5. That
		// x is right of centre, so the image moves 12.5 left of its origin.
		float offsetX = MaxOffsetX * System.Math.Abs(mouseX - _screenMidX) / _screenMidX;
		float newX = mouseX > _screenMidX ? _imageOrigX - offsetX : _imageOrigX + offsetX;
		float offsetY = MaxOffsetY * System.Math.Abs(mouseY - _screenMidY) / _screenMidY;
		float newY = mouseY > _screenMidY ? _imageOrigY - offsetY : _imageOrigY + offsetY;

		BackgroundImage.transform.position = new Vector3(newX, newY, BackgroundImage.transform.position.z);
	}
}
