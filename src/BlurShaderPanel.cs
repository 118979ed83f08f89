/*
 * Fades a blur image in and out by animating one progress value that drives both the tint and the
 * material's _BlurAmount. ShowBlur and HideBlur stop any running animation first, so the last call
 * wins.
 */
using BitStrap;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class BlurShaderPanel : MonoBehaviour
{
    // Inspector Assigned

    public Image image;
    public Material material;

    [Header("Start")]
    [SerializeField]
    private Color startColor = Color.white;
    [SerializeField]
    private float startBlur = 0;

    [Header("End")]
    [SerializeField]
    private Color endColor = Color.black;
    [SerializeField]
    private float endBlur = 1;

    private Coroutine routine;

    // Methods

    private void Start()
    {
        image = GetComponent<Image>();
        // A material copy per panel keeps _BlurAmount changes off the shared material asset.
        image.material = Instantiate(material);
        // The image stays disabled until ShowBlur is called.
        image.enabled = false;
    }

    public void ShowBlur( bool animated = true )
    {
        if (routine != null)
        {
            StopCoroutine(routine);
        }

        image.enabled = true;

        if (animated)
        {
            routine = StartCoroutine(AnimateProgress(0f, 1f, 5f));
        }
        else
        {
            SetProgress(1f);
        }

    }

    public void HideBlur( bool animated = true  )
    {
        if (routine != null)
        {
            StopCoroutine(routine);
		}

        if (animated)
        {
            // The image is disabled only in the callback, after the fade reaches 0.
            routine = StartCoroutine(AnimateProgress(1f, 0f, 5f, () => {
                image.enabled = false;
            } ));
        }else{
            SetProgress(0f);
            image.enabled = false;
        }
    }

    private System.Collections.IEnumerator AnimateProgress(float start, float end, float rate, System.Action callback = null)
    {
        float progress = start;

        // Each frame moves progress by a rate*deltaTime share of the remaining distance. At 60 fps
        // and rate 5 that is about 8%, so about 27 frames bring it within 0.1, and then it snaps
        // to end.
        while (Mathf.Abs(progress - end) > 0.1f)
        {
            SetProgress(progress);
            progress = Mathf.Lerp(progress, end, rate * Time.deltaTime);
            yield return null;
        }

        SetProgress(end);

        Callback.Trigger(callback);
    }

    private void SetProgress(float progress)
    {
        // Change color

        image.color = Color.Lerp(startColor, endColor, progress);

        // Animate blur amount

        float blurAmount = Mathf.Lerp(startBlur, endBlur, progress);

        image.material.SetFloat("_BlurAmount", blurAmount);
    }
}
