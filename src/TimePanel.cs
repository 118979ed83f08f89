/*
 * Drives a progress bar and its points from one value. While enabled it follows time-change
 * events, ShowRoutine can animate the fill from 0 to 1, and entering the Game phase cancels that
 * animation and jumps to full.
 */
using UnityEngine;
using System.Collections;
using Lanretor.UI;
using Inutil;

public class TimePanel : MonoBehaviour {
	
	[SerializeField]
	private ProgressBar bar;

	[SerializeField]
	private ProgressPoint[] points;
	
	public float progress;

	Coroutine animateInRoutine;

	void OnEnable()
	{
		Singleton<EventManager>.Instance.AddListener<TimeChangeEvent>(DidChangeTime);
		Singleton<EventManager>.Instance.AddListener<GamePhaseEvent>(GamePhaseDidChange);
	}

	void OnDisable()
	{
		if (Singleton<EventManager>.Instance != null) {
			Singleton<EventManager>.Instance.RemoveListener<TimeChangeEvent>(DidChangeTime);
			Singleton<EventManager>.Instance.RemoveListener<GamePhaseEvent>(GamePhaseDidChange);
		}
	}

	void GamePhaseDidChange(GamePhaseEvent eventPhase)
	{
		GamePhase phase = eventPhase.phase;
		if (phase == GamePhase.Game) {
			if (animateInRoutine != null) {
				StopCoroutine(animateInRoutine);
				animateInRoutine =  null;
			}
			SetProgress(1);
		}
	}

	public void ShowRoutine(float delay, float duration)
	{
		// Only the latest routine is stored, and the Game phase stops that one.
		animateInRoutine = StartCoroutine(AnimateFill(delay, duration));
	}

	IEnumerator AnimateFill(float delay, float duration)
	{
		yield return new WaitForSeconds(delay);
		if (duration > 0.0f) {
			float durationMult = 1.0f / duration;
			for(float elapsed = 0; elapsed < duration; elapsed += Time.deltaTime) {
				// Progress is elapsed time over duration; for example, 0.5 s into a 2 s fill gives
				// 0.25.
				SetProgress(Mathf.Clamp(durationMult * elapsed, 0,1));	
				yield return null;
			}
		}
		// A zero or negative duration skips the ramp and, after one frame, ends at full.
		yield return null;
		SetProgress(1);	
		animateInRoutine = null;
	}

	void DidChangeTime(TimeChangeEvent timeChange)
	{
		SetProgress(timeChange.time);
	}

	public void SetProgress(float progress)
	{
		this.progress = progress;

		bar.SetProgress(progress);

		// Null entries in the points array are skipped.
		if (points.Length > 0) {
			foreach(ProgressPoint point in points) {
				if (point != null) {
					point.SetProgress(progress);
				}
			}
		}
	}

	void Awake()
	{
		SetProgress(0);
	}
	
	
}
