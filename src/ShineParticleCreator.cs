/*
 * Spawns one copy of the shine particle prefab at Start as a child at this object's origin with
 * unit scale.
 */
using UnityEngine;

public class ShineParticleCreator : MonoBehaviour {
    public GameObject shineParticle;

    void Start() {
        GameObject inst = GameObject.Instantiate (shineParticle);
        inst.transform.SetParent (this.gameObject.transform);
        inst.transform.localPosition = Vector3.zero;
        inst.transform.localScale = Vector3.one;
    }
}
