/*
 * Maps string keys to Emblem components and plays them with a sound chosen by index. Every emblem
 * is reset on Awake, which also runs in edit mode because of ExecuteInEditMode.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class EmblemHandler : MonoBehaviour {
    [SerializeField]
    private List<EmblemPair> emblems;

    [SerializeField]
    private List<AudioClip> sfxs;

    public ParticleSystem particles;

    [System.Serializable]
    private class EmblemPair {
        public string key;
        public Emblem emblem;
    }

    private void ResetEmblems() {
        foreach(EmblemPair pair in emblems) {
            pair.emblem.ResetEmblem();
        }
    }

    public void ShowEmblem(string key, int index = 0) {
        // The clip is read before any key is matched. Only the first pair with an equal key is
        // shown, and an unknown key shows nothing.
        AudioClip sfx = sfxs[index];
        
        foreach(EmblemPair pair in emblems) {
            if(key == pair.key) {
                pair.emblem.ShowEmblem(sfx);
                return;
            }
        }
    }

    public void AllTriggered() {
        // Stopping and rewinding before Play restarts the burst from the beginning even if it is
        // already running.
        particles.Stop();
        particles.time = 0;
        particles.Play();
    }

    void Awake() {
        ResetEmblems();
    }
}
