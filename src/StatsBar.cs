/*
 * Data holder for one stats bar's labels, height, value and animation coroutine; it has no
 * behaviour.
 */
using UnityEngine;
using UnityEngine.UI;
using Lanretor.UI;
using TalnoRa;
using TalnoRa.Constants;

public class StatsBar : MonoBehaviour {
    public Text amount;
    public Text label;
    public float height;
    public int value;
    public Coroutine animationRoutine;
}
