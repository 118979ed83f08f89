/*
 * Plain pair of a stats category label and its already formatted score text.
 */
using UnityEngine;
using TalnoRa;

public class StatsData  {
    public string category;
    public string score;
    public StatsData(string category, string score) {
        this.category = category;
        this.score = score;
    }
}
