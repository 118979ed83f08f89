/*
 * Builds a radial gradient texture at startup and shows it through the assigned SpriteRenderer.
 * Awake calls GenerateTexture, which colours every pixel by its distance from a centre point and
 * wraps the texture in a sprite, and only then assigns that sprite.
 */
using UnityEngine;

public class RadialMaskMaker : MonoBehaviour {

	public Vector2 dimensions = new Vector2(512, 512);

	public Vector2 center = new Vector2(.5f,.3f);



	private float maskThreshold = 2f;
	[SerializeField] private Texture2D mask;
	[SerializeField] private Sprite sprite;
	[SerializeField] private SpriteRenderer spriteRenderer;

    [SerializeField] private Color startColor = Color.white;
    [SerializeField] private Color endColor = Color.black;

	private void Awake() {
		GenerateTexture ();
		spriteRenderer.sprite = sprite;
	}

	private void GenerateTexture() {
		mask = new Texture2D ((int)dimensions.x, (int)dimensions.y, TextureFormat.RGBA32, true);
		// center is a fraction of the size, so (.5, .3) on 512x512 puts mid at (256, 153.6).
		Vector2 mid = new Vector2 (dimensions.x * center.x, dimensions.y * center.y);

		for (int y = 0; y < dimensions.y; y++) {
			for (int x = 0; x < dimensions.x; x++) {
				float dist = Vector2.Distance (mid, new Vector2 (x,y));
				// Distance is divided by the width on both axes. With width 512, a pixel at mid
				// gives (0.5 - 0) * 2 = 1, which is startColor. A pixel 256 px away gives 0, which
				// is endColor. Lerp clamps, so anything farther stays endColor.
				float val = ((.5f) - (dist /(dimensions.x)) ) * maskThreshold;			
				mask.SetPixel (x, y, Color.Lerp(endColor, startColor,val));
			}
		}
		mask.Apply ();
		sprite = Sprite.Create (mask, new Rect(0, 0, mask.width, mask.height), new Vector2(.5f, .5f));
	}
}
