/*
 * Builds a bar chart of up to seven daily values inside graphPosition, replacing any previous
 * bars. It then animates each bar's height and number label up from zero, with a short stagger
 * between bars.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class GraphMaker : MonoBehaviour 
{
	public RectTransform graphPosition;
	public GameObject barPrefab;

	int maxRowCount;
	int[] dataValues;

	private List<StatsBar> bars;

	private void Awake()
	{
		bars = new List<StatsBar>();
	}

    // Start is called before the first frame update
    void Start()
    {
        
    }

	/// <summary>
	/// Only the first seven values are drawn, but bar heights are scaled against the maximum of the
	/// whole array.
	/// </summary>
	public void SetData( int[] data, int dayStart)
	{
		CleanGraph();

		dataValues = data;
		maxRowCount = 7;
		int count = Mathf.Min(data.Length, maxRowCount);
		float height = graphPosition.rect.height;
		float maxVal = dataValues.Max();
		// The width is split into 13 equal parts, so seven bars alternate with six gaps; a graph
		// 260 wide gives bars 20 wide, placed 40 apart.
		float width = graphPosition.rect.width / (maxRowCount*2 - 1);

		for (int i=0; i<count; i++)
		{
            //create the bar and store the object in our list
            GameObject bar = Instantiate(barPrefab);
			StatsBar statsBar = bar.GetComponent<StatsBar>();
			RectTransform barTransform = (RectTransform)bar.transform;
			barTransform.SetParent(gameObject.transform);
			bars.Add(statsBar);

            //position and size it so that it fits the graph
            barTransform.pivot = new Vector2(0.5f, 0);
			barTransform.sizeDelta = new Vector2(width, 0);
			barTransform.localPosition = new Vector3(graphPosition.localPosition.x + (width) * i * 2, graphPosition.localPosition.y);

            //assign the data to the internal script object
            statsBar.height = (height * Mathf.Max(dataValues[i], 0)) / maxVal;
			statsBar.value = dataValues[i];
			statsBar.amount.text = "0";

			// Only the first bar's label carries the word Day; the others show just the day
			// number.
			if(i == 0)
				statsBar.label.text = "Day " + (dayStart + i);
			else
				statsBar.label.text = "" + (dayStart + i);

			barTransform.pivot = new Vector2(0, 0);

			//start animating it's height
			statsBar.animationRoutine = StartCoroutine(AnimateBar(statsBar, 0.4f, i*0.1f));

			barTransform.localScale = Vector3.one;
		}
	}

	public void CleanGraph()
	{
		foreach(StatsBar bar in bars)
		{
			StopCoroutine(bar.animationRoutine);
			Destroy(bar.gameObject);
		}

		bars = new List<StatsBar>();
	}

	/// <summary>
	/// Grows the bar linearly over time seconds after the delay, then sets the exact final height
	/// and value, since the last loop pass stops short of full progress.
	/// </summary>
	public IEnumerator AnimateBar( StatsBar bar, float time, float delay)
	{
		float runningTime = 0;

		RectTransform barTransform = (RectTransform)bar.transform;

		yield return new WaitForSeconds(delay);

		while (runningTime < time)
		{
			float runningTimeScaled = runningTime / time;
			barTransform.sizeDelta = new Vector2( barTransform.rect.width, bar.height * runningTimeScaled);
			bar.amount.text = FormatLargeValue((int)(bar.value * runningTimeScaled));

			runningTime += Time.deltaTime;
			yield return null;
		}

		barTransform.sizeDelta = new Vector2(barTransform.rect.width, bar.height);
		bar.amount.text = FormatLargeValue(bar.value);
	}

	/// <summary>
	/// Values of one thousand and up are shortened to at most two decimals; for example, 2500 gives
	/// 2.5K and 1234567 gives 1.23M.
	/// </summary>
	public string FormatLargeValue(int value)
	{
		if(value >= 1000000)
			return Math.Round((value / 1000000.0f), 2) + "M";

		if(value >= 1000)
			return Math.Round((value / 1000.0f), 2) + "K";

		return value.ToString();
	}
}
