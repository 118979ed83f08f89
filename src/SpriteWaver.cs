/*
 * Feeds seconds elapsed since enabling into the material's _RunTime each frame. Reading .material
 * gives this renderer its own material instance.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class SpriteWaver : MonoBehaviour {

    SpriteRenderer Spriter;

    float time;

	// Use this for initialization
	void Start () {
        Spriter = GetComponent<SpriteRenderer>();
    }
    
    void Update()
    {
        time += Time.deltaTime;
        Spriter.material.SetFloat("_RunTime", time);
    }
}
