/*
 * Holds the main menu's background, logo and character placers with their skeleton animations, and
 * ties their loading to the closing of the loading screen. When the loading overlay starts to
 * hide, the background and character assets are replaced. Once it has finished hiding, the logo is
 * replaced. Each animation starts only from its placer's load callback.
 */
using UnityEngine;
using Lanretor.AssetLoader;
using Lanretor.AssetLocation;
using TalnoRa;
using Inutil.Mobile;

public class MainMenuObjects : MonoBehaviour {
    public SkeletonAnimation logoSpine;
    public SkeletonAnimation characterSpine;

    public AssetPlacer bgPlacer;
    public AssetPlacer logoPlacer;
    public AssetPlacer characterPlacer;

    private void OnEnable()
    {
        EventManager.Instance.AddListener<LoadingFinishStart>(WillHideLoading);
        EventManager.Instance.AddListener<LoadingFinishEnd> (DidHideLoading);
    }

    private void OnDisable()
    {
        // The event manager may already be gone at teardown, so removal is skipped instead of
        // touching a null instance.
        if (EventManager.Instance != null) {
            EventManager.Instance.RemoveListener<LoadingFinishStart>(WillHideLoading);
            EventManager.Instance.RemoveListener<LoadingFinishEnd>(DidHideLoading);
        }
    }

    private void WillHideLoading(LoadingFinishStart startEvent) {
        bgPlacer.ReplaceAssets(null);

        characterPlacer.ReplaceAssets(DidLoadCharacter);
    }

    private void DidHideLoading(LoadingFinishEnd endEvent) {
        logoPlacer.ReplaceAssets(DidLoadLogo);
    }

    void DidLoadLogo() {
        logoSpine.state.SetAnimation(0, "intro", false);
        // The looping animation is queued after the intro with zero delay, so it takes over when
        // the intro ends.
        logoSpine.state.AddAnimation(0, "loop", true, 0);
    }

    void DidLoadCharacter() {
        characterSpine.state.SetAnimation(0, "animation", true);
    }
}
