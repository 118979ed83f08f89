/*
 * Base rune effect that holds the sprite subclasses animate; PlayEffect does nothing here.
 */
using UnityEngine;

public class RuneEffect : MonoBehaviour {

    [SerializeField]
    protected SpriteRenderer sprite;

    public virtual void PlayEffect() {

    }

    public virtual void SetRuneSprite(SpriteRenderer renderer) {
        sprite = renderer;
    }
}
