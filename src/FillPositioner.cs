/*
 * Marks a child whose local position FillFiller saves into the fill sprite entry at index.
 */
using UnityEngine;

public class FillPositioner : MonoBehaviour {

    public int index;
    public string key;
}
