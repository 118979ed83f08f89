/*
 * Places one map decoration sprite from its saved instance data and animates it. Bounce starts an
 * endless small vertical sine wobble around the current position. AnimateOut glides the sprite
 * from its saved position to its off position with the same wobble, then destroys it. Only one
 * coroutine is tracked in routine, and each start stops the previous one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Lanretor.AssetLocation;
using Lanretor.AssetLoader;

public class MapSprite : MonoBehaviour {

	MapSpriteInstance instance;
	public SpriteRenderer spriteRenderer;
	/// <summary>
	/// Progress gained per second; at 0.5 the glide out takes about two seconds.
	/// </summary>
	public float speed = 0.5F;

	Coroutine routine;

	public void LoadMapSprite(MapSpriteInstance spriteInstance, AssetLocation location) {
		instance = spriteInstance;
		spriteRenderer.sprite = AssetLoader.Instance.ObjectForKey<Sprite>(location.assetName, typeof(Sprite));
		transform.position = spriteInstance.position;
		transform.localScale = Vector3.one;
		transform.rotation = Quaternion.identity;
	}

	public void AnimateOut() {

		if (this.routine != null) {
			StopCoroutine(this.routine);
		}

		// Random amplitude (0.005 to 0.01 units) and frequency give each sprite a slightly
		// different wobble.
		this.routine = StartCoroutine(MoveOutRoutine(Random.Range(0.005F, 0.01F), Random.Range(2.5F, 3.5F)));
	}

	IEnumerator MoveOutRoutine(float movementValue, float movementScale) {
		Vector3 start = instance.position;
		Vector3 end = instance.offPosition;
		float elapsed = 0;
		float progress = 0;
		while (progress < 1) {
			elapsed += Time.deltaTime;
			// Progress can pass 1 on the last frame; Lerp clamps it, and the position is set
			// exactly to end after the loop.
			progress += Time.deltaTime * speed;

			Vector3 lerped = Vector3.Lerp(start, end, progress);
			lerped.y += movementValue*Mathf.Sin(elapsed*movementScale);
			transform.position = lerped;
			yield return null;
		}
		transform.position = end;
		routine = null;
		// The routine field is cleared before the object is destroyed.
		Destroy(gameObject);
	}

	public void Bounce(float offset) {
		if (this.routine != null) {
			StopCoroutine(this.routine);
		}
		routine = StartCoroutine(AnimateMovement(offset, Random.Range(0.005F, 0.01F), Random.Range(2.5F, 3.5F)));
	}

	IEnumerator AnimateMovement(float offset, float movementValue, float movementScale) {
		Vector3 startPosition = this.transform.position;
		float elapsed = 0;
		while (true) {
			// The offset shifts the sine phase, so sprites bounced with offsets 1 and 2 move one
			// radian apart.
			transform.position = startPosition+new Vector3(0, movementValue*Mathf.Sin(offset+elapsed*movementScale));
			elapsed += Time.deltaTime;
			yield return null;
		}
	}
}
