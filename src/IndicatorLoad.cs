/*
 * Shows a loading indicator and spins it around the negative Z axis in a coroutine until
 * StopIndicator hides it; starting it again first stops any spin already running, so only one runs
 * at a time.
 */
using Inutil;
using UnityEngine;
public class IndicatorLoad : MonoBehaviour {
    [SerializeField]
    private RectTransform loadingIndicator;
    private Coroutine routine;

    protected void StartIndicator()
    {
        if (routine != null)
        {
            StopCoroutine(routine);
        }

        loadingIndicator.gameObject.SetActive(true);
        routine = StartCoroutine(Actions.RotateAroundAxis(this.loadingIndicator, new Vector3(0.0f, 0.0f, -1.0f), 500.0f, 9999999.0f));
    }

    protected void StopIndicator()
    {
        if (routine != null)
        {
            StopCoroutine(routine);
            routine = null;
        }

        loadingIndicator.gameObject.SetActive(false);
    }
}
