/*
 * Instantiates the serialized frame prefabs and hands each one to PPFrameManager to show. This
 * happens in Start or, if a load is in progress when the object is enabled, once a
 * LoadingFinishEnd event arrives. OnEnable runs before Start, so the flag it sets decides which
 * path is taken.
 */
using Inutil;
using Lanretor.UI;
using UnityEngine;

public class FramePusher : MonoBehaviour
{

    [SerializeField]
    private GameObject[] frames;

    /// <summary>
    /// True only when the deferred listener was registered, so OnDisable removes the listener only
    /// in that case.
    /// </summary>
    private bool OnEnableSet = false;

    private void OnEnable()
    {
        if (PPFrameManager.Instance != null)
        {
            if (PPFrameManager.Instance.IsLoading)
            {
                EventManager.Instance.AddListenerOnce<LoadingFinishEnd>(PushFramePrefab);
                OnEnableSet = true;
            }
        }
    }

    private void OnDisable()
    {

        if (OnEnableSet && PPFrameManager.Instance != null)
        {
            if( EventManager.Instance != null)
                EventManager.Instance.RemoveListener<LoadingFinishEnd>(PushFramePrefab);
        }
    }

    // Use this for initialization
    void Start()
    {
        if (!OnEnableSet)
            PushFramePrefab(null);
    }


    private void PushFramePrefab(LoadingFinishEnd finishEvent)
    {
        // Prefabs are shown in array order, and each one must carry a Frame component.
        foreach(var framePrefab in frames)
        {
            GameObject frameInstance = Instantiate(framePrefab);
            Frame frameScript = frameInstance.GetComponent<Frame>();
            PPFrameManager.Instance.Show(frameScript);
        }
    }
}
