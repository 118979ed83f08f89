/*
 * Spawns a burst of currency particles that fly from a point to the on-screen counter for their
 * type, and plays a short run of pickup sounds while they travel. SpawnItem chooses the sprite and
 * target by type, creates one particle per count with a rising running total, then restarts the
 * sound coroutine so each spawner runs at most one sound loop.
 */
using TalnoRa.UI;
using Lanretor.AssetLoader;
using System.Collections;
using UnityEngine;

public class CurrencySpawner : MonoBehaviour {

    [SerializeField]
    GameObject currencyParticle;

    [SerializeField]
    AudioSource source;

    public Coroutine audioRoutine;

    public void SpawnItem(Vector3 position, float startAmount, int count, float value, CurrencyType type) {

        // An object tagged CoinFrame must exist in the scene; it is looked up on every call, even
        // when count is zero, and handed to each particle.
        var frame = GameObject.FindWithTag("CoinFrame").GetComponent<CoinFrame>();

        var spawnCount = 0;
        if (count > 0) {
            
            Transform targetPosition;
            Sprite image;
            if (type == CurrencyType.Sapphire) {
                image = AssetLoader.Instance.ObjectForKey<Sprite>("universal_sapphire", typeof(Sprite));
                targetPosition = GameObject.FindWithTag("SapphireTarget").transform;
            } else if (type == CurrencyType.Ruby) {
                image = AssetLoader.Instance.ObjectForKey<Sprite>("universal_ruby", typeof(Sprite));
                targetPosition = GameObject.FindWithTag("RubyTarget").transform;
            } else {
                // Any type other than Sapphire or Ruby falls back to the coin sprite and coin
                // target.
                image = AssetLoader.Instance.ObjectForKey<Sprite>("universal_coin", typeof(Sprite));
                targetPosition = GameObject.FindWithTag("CoinTarget").transform;
            }

            for (var i = 0; i < count; i++) {
                // Each particle carries the total after its own share: start 10, value 5 and count
                // 3 give 15, 20 and 25. The index argument counts up from 0.
                Particle(type, frame, transform, image, position, targetPosition, startAmount + value * (i + 1), spawnCount++);
            }

            // Stopping the earlier loop first means repeated spawns restart the sound timer
            // instead of stacking sound loops.
            if (audioRoutine != null) {
                StopCoroutine(audioRoutine);
                audioRoutine = null;
            }
            audioRoutine = StartCoroutine(CurrencySound(spawnCount));
        }
    }

    private IEnumerator CurrencySound(int spawnCount) {
        // Sound lasts 0.01 s per particle and plays at most once per 0.1 s, so 30 particles give
        // 0.3 s and about three plays.
        var duration = spawnCount * 0.01f;
        float lastPlayed = 0;
        while (duration > 0) {
            duration -= Time.deltaTime;

            if (Time.time > lastPlayed + 0.1f) {
                AudioManager.PlaySFX(source);
                lastPlayed = Time.time;
            }

            yield return null;
        }
    }

    GameObject Particle(CurrencyType type, CoinFrame frame, Transform parent, Sprite sprite, Vector3 startPosition, Transform targetPosition, float value, int spawnCount) {
        var go = Instantiate(currencyParticle);
        go.transform.SetParent(parent);
        go.transform.position = startPosition;
        go.transform.localScale = Vector3.one;
        var coin = go.GetComponent<CurrencyItem>();
        coin.coinFrame = frame;
        coin.SetSprite(sprite);
        coin.StartAnimation(targetPosition.position, spawnCount, value, type, targetPosition.GetComponent<JellyBouncer>());

        return go;
    }

}
