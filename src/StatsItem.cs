/*
 * Scroller cell view for one stats row; the panel's scroller delegate fills its category and score
 * labels through SetStatsData.
 */
using UnityEngine;
using UnityEngine.UI;
using Lanretor.AssetLocation;
using Lanretor.AssetLoader;
using TalnoRa;
using EnhancedUI.EnhancedScroller;

public class StatsItem : EnhancedScrollerCellView {
    public Text categoryText;
    public Text scoreText;

    public void SetStatsData(string category, string score) {
        this.categoryText.text = category;
        this.scoreText.text = score;
    }
}
