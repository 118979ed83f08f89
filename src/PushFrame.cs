/*
 * Scene object that pushes a starting frame, with the venue frame pushed over it when initialFrame
 * is VENUE. If it is enabled while a scene load is running, it waits for LoadingFinishEnd, so the
 * push follows the loading screen's hide; otherwise Start pushes at once.
 */
using UnityEngine;
using Lanretor.UI;

public class PushFrame : MonoBehaviour {

    [SerializeField]
    GameObject prefab;
    [SerializeField]
    GameObject venuePrefab;

    /// <summary>
    /// Set when the one-time LoadingFinishEnd listener is added; it tells Start to leave the push
    /// to that event and OnDisable to remove the listener.
    /// </summary>
    bool OnEnableSet;


    private void OnEnable() {
        if (PPFrameManager.Instance != null && PPFrameManager.Instance.IsLoading == true) {
            Inutil.Singleton<EventManager>.Instance.AddListenerOnce<LoadingFinishEnd>(PushFramePrefab);
            OnEnableSet = true;
        }
    }
    private void OnDisable() {
        if (OnEnableSet && PPFrameManager.Instance != null && Inutil.Singleton<EventManager>.Instance != null) {
          
            Inutil.Singleton<EventManager>.Instance.RemoveListener<LoadingFinishEnd>(PushFramePrefab);
        }
    }
    void Start () {
        if (OnEnableSet == false) {
            PushFramePrefab(null);
        }
    }

    void PushFramePrefab(LoadingFinishEnd finishEvent) {

        if(PPFrameManager.Instance.initialFrame == "VENUE") {
            GameObject frameObject = Instantiate(prefab);
            Frame frame = frameObject.GetComponent<Frame>();
            PPFrameManager.Instance.Show(frame, false);

            GameObject venueFrameObject = Instantiate(venuePrefab);
            Frame venueFrame = venueFrameObject.GetComponent<Frame>();
            PPFrameManager.Instance.Show(venueFrame, true);
        }
        else {
            GameObject frameObject = Instantiate(prefab);
            Frame frame = frameObject.GetComponent<Frame>();
            PPFrameManager.Instance.Show(frame, true);
        }
    }
}
