/*
 * Records the local positions of this object's children, in child order, as condiment fill points
 * and hands them to the cup list under the key. It works in edit mode, and a null or empty key
 * saves nothing.
 */
using System.Collections.Generic;
using UnityEngine;


[ExecuteInEditMode]
public class CondimentFiller : MonoBehaviour {

    public CupList list;
    public string key;

    public void SaveCondimentFill() {
        if (key != null && key != string.Empty) {
            var fillPositions = new List<Vector3>();
            for (var i = 0; i < transform.childCount; i++) {
                var location = transform.GetChild(i);
                fillPositions.Add(location.localPosition);
            }

            list.UpdateCondimentFill(new CondimentFillData(key, fillPositions));
        }
    }

}
