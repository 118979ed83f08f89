/*
 * A lesson is picked from the JSON by phase, venue and day. RunSteps then raises each step's
 * actions in order and stops at the first step that has a condition, storing its key.
 * ConditionReceived, subscribed in Awake, resumes from the next step when that key arrives; when
 * no steps remain, the lesson is dropped.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;
using Inutil;

/// <summary>
/// Runs the tutorial lessons of Data/Tutorial: for the current venue and day, each step raises its
/// TutorialActionEvents and waits for its TutorialConditionEvent; the lesson ends with
/// TutorialPhaseChange(Ended).
/// </summary>
public class TutorialManager : Singleton<TutorialManager>
{
	private List<object> steps;
	private int stepIndex;
	private string waitCondition;

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
		EventManager.Instance.AddListener<TutorialConditionEvent>(ConditionReceived);
	}

	void OnDestroy()
	{
		if (EventManager.Instance != null)
		{
			EventManager.Instance.RemoveListener<TutorialConditionEvent>(ConditionReceived);
		}
	}

	public void LoadCurrentDay()
	{
		LoadLesson("day", PlayerData.Instance.GetDaysForCurrentVenue());
	}

	public void LoadEndDay()
	{
		// The end lesson uses the previous day: with 3 days at the venue, the lesson for day 2 is
		// loaded.
		LoadLesson("end", PlayerData.Instance.GetDaysForCurrentVenue() - 1);
	}

	void LoadLesson(string phase, int day)
	{
		// These are cleared first, so a day with no matching lesson leaves nothing waiting and
		// raises no phase event.
		steps = null;
		waitCondition = null;

		TextAsset asset = Resources.Load<TextAsset>("Data/Tutorial");
		List<object> lessons = Json.Deserialize(asset.text) as List<object>;
		foreach (Dictionary<string, object> lesson in lessons)
		{
			// Convert.ToInt32 accepts whatever numeric type the JSON parser produced.
			if ((string)lesson["phase"] == phase && Convert.ToInt32(lesson["venue"]) == PlayerData.Instance.GetCurrentVenue() && Convert.ToInt32(lesson["day"]) == day)
			{
				steps = lesson["steps"] as List<object>;
				stepIndex = 0;
				EventManager.Instance.TriggerEvent(new TutorialPhaseChange(TutorialPhase.Running));
				RunSteps();
				return;
			}
		}
	}

	void RunSteps()
	{
		while (stepIndex < steps.Count)
		{
			Dictionary<string, object> step = steps[stepIndex] as Dictionary<string, object>;
			// The index moves past the step before it runs, so a resume starts at the following
			// step.
			stepIndex++;

			if (step.ContainsKey("actions"))
			{
				foreach (Dictionary<string, object> action in step["actions"] as List<object>)
				{
					TriggerAction(action);
				}
			}

			if (step.ContainsKey("condition"))
			{
				waitCondition = (string)step["condition"];
				return;
			}
		}

		steps = null;
		EventManager.Instance.TriggerEvent(new TutorialPhaseChange(TutorialPhase.Ended));
	}

	void TriggerAction(Dictionary<string, object> action)
	{
		ActionSearchTable table = new ActionSearchTable();
		if (action.ContainsKey("values"))
		{
			foreach (KeyValuePair<string, object> value in action["values"] as Dictionary<string, object>)
			{
				table.table.Add(new ActionKeyPair() { key = value.Key, value = value.Value.ToString() });
			}
		}
		EventManager.Instance.TriggerEvent(new TutorialActionEvent((string)action["event"], table));
	}

	void ConditionReceived(TutorialConditionEvent conditionEvent)
	{
		// Ignored while no lesson runs or when the key is not the awaited one.
		if (steps != null && waitCondition == conditionEvent.conditionKey)
		{
			waitCondition = null;
			RunSteps();
		}
	}
}
