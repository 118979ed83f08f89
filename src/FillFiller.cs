/*
 * Authors cup fill data in edit mode. OnValidate previews the percent on every filler item, and
 * the Save methods copy the child fill tables, the drop point and drop height, and the fill sprite
 * positions into the cup detail the list returns for the chosen size.
 */
using UnityEngine;

[ExecuteInEditMode]
public class FillFiller : MonoBehaviour {

    public CupList list;
    public Transform fillPoint;
    public Transform fillLineStart;
    public Transform fillLineEnd;
    public FillFillerItem[] fillers;
    public CupSize cupSize;
    [Range(0, 1)]
    public float percent;

    public void SaveFill() {
        var cup = list.RandomCupDetail(cupSize);
        var fillFillers = GetComponentsInChildren<FillFillerItem>();

        // Old tables are cleared first, so the saved list matches the current child fillers in
        // hierarchy order.
        cup.progressFillTables.Clear();
        foreach(var filler in fillFillers) {
            cup.progressFillTables.Add(new FillFillerData(filler.scales, filler.minPercent, filler.maxPercent));
        }
    }

    void OnValidate() {
        for(var i = 0; i < fillers.Length; i++) {
            fillers[i].DrawPercent(percent);
        }
    }

    public void SaveFillPointPositions() {
        var cup = list.RandomCupDetail(cupSize); 
        cup.dropPoint = fillPoint.localPosition;
        var startPosition = fillLineStart.transform.localPosition;
        var endPosition = fillLineEnd.transform.localPosition;
        // Drop height is the straight-line distance between the two markers, whatever their
        // direction.
        cup.dropHeight = Vector3.Distance(startPosition, endPosition);
    }

    public void SaveFillPositions() {
        var fillPositioners = GetComponentsInChildren<FillPositioner>();

        var cup = list.RandomCupDetail(cupSize);

        foreach(var positioner in fillPositioners) {
            // Each positioner's index picks which fill sprite entry receives its local position.
            var findLocation = cup.assetsLocation.FillSpriteDataForIndex(positioner.index);
            findLocation.fillPosition = positioner.transform.localPosition;
        }
    }

}
