/*
 * Destroys its GameObject once a lifetime set through TimeRemaining runs out. Zero or a negative
 * time turns the countdown off.
 */
using UnityEngine;

public class TimeToLive : MonoBehaviour {

    public bool hasTimeToLive;

    float timeToLive;

    void Start() {

    }

    public void TimeRemaining(float time) {
        if (time > 0) {
            hasTimeToLive = true;
            this.timeToLive = time;
        } else {
            hasTimeToLive = false;
            this.timeToLive = 0;
        }
    }

    void Update() {
        if (hasTimeToLive) {
            // Destroy waits for a frame that starts with the counter already below zero, one frame
            // after the time is used up.
            if (timeToLive < 0) {
                Destroy(gameObject);
            } else {
                timeToLive -= Time.deltaTime;
            }
        }
    }
}
