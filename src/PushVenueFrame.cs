/*
 * Pushes the venue frame: if the manager exists at enable time it waits for the manager's
 * OnShowVenue event, otherwise Start pushes once.
 */
using UnityEngine;
using Lanretor.UI;

public class PushVenueFrame : MonoBehaviour {

    [SerializeField]
    GameObject venueFramePrefab;

    bool OnEnableSet;


    private void OnEnable() {
        if (PPFrameManager.Instance != null) {
            PPFrameManager.Instance.OnShowVenue +=PushVenueFramePrefab;
            OnEnableSet = true;
        }
    }
    /// <summary>
    /// Unsubscribes only when OnEnable subscribed, so a disabled object no longer reacts to
    /// OnShowVenue.
    /// </summary>
    private void OnDisable() {
        if (OnEnableSet && PPFrameManager.Instance != null) {
            PPFrameManager.Instance.OnShowVenue -= PushVenueFramePrefab;
        }
    }
    void Start () {
        if (OnEnableSet == false) {
            PushVenueFramePrefab();
        }
    }

    void PushVenueFramePrefab() {
        GameObject frameObject = Instantiate(venueFramePrefab);
        Frame frame = frameObject.GetComponent<Frame>();
        PPFrameManager.Instance.Show(frame, true);
    }
}
