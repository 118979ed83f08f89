/*
 * Spawns copies of the item prefab under transformParent at positionValue, one at a time with a
 * pause between them, each tinted through its ColorParticle. Every public call starts its own
 * coroutine, so overlapping calls spawn side by side.
 */
using System.Collections;
using UnityEngine;

public class ItemSpawner : MonoBehaviour {

    public GameObject item;

    public Transform transformParent;
    public Transform positionValue;

    void Start () {
        
    }
	
	void Update () {
		
	}

    public void Spawn() {
        StartCoroutine(SpawnRoutine(1, 0, Color.white));
    }

    public void SpawnContinuous(int count, float delay) {
        StartCoroutine(SpawnRoutine(count, delay, Color.white));
    }

    public void SpawnContinuous(int count, float delay, Color color) {
        StartCoroutine(SpawnRoutine(count, delay, color));
    }

    Color RandomColor() {
        var colors = new Color[] {
            Color.red,
            Color.blue,
            Color.green
        };
        // The integer upper bound is exclusive, giving index 0, 1 or 2.
        return colors[Random.RandomRange(0, colors.Length)];
    }

    IEnumerator SpawnRoutine(int count, float pause, Color color) {
        while (count > 0) {
            var newItem = Instantiate(item.gameObject);
            newItem.transform.SetParent(transformParent);
            newItem.transform.position = positionValue.transform.position;
            // A random sideways offset of up to 0.01 units keeps items spawned at one point from
            // being exactly coincident.
            newItem.transform.position += new Vector3(Random.Range(-0.01f, 0.01f), 0, 0);
            // The item prefab must carry a ColorParticle.
            newItem.GetComponent<ColorParticle>().SetColor(color);
            count--;
            // The pause also follows the last item. A count of 0 or less spawns nothing.
            yield return new WaitForSeconds(pause);
        }
    }
}
