/*
 * Shows onSprite or offSprite on the image according to isOn, rechecked every frame and in edit
 * mode too.
 */
using UnityEngine;
using UnityEngine.UI;


[ExecuteInEditMode]
public class UILightFlower : MonoBehaviour {

	[DefaultSelf]
	public Image image;

	public bool isOn;
	public Sprite onSprite;
	public Sprite offSprite;

	private void Update () {
		if (image != null) {
			image.sprite = isOn ? onSprite : offSprite;
		}
	}
}
