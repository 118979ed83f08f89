/*
 * Slide-in game screen that refreshes its image placers and starts the time panel each time it is
 * about to show. It also flies spawned tip particles to the coin panel, listening for them only
 * while the object is enabled.
 */
using Lanretor.AssetLoader;
using Lanretor.UI;
using System.Collections.Generic;
using UnityEngine;

public class GameFrame : MovingFrame
{
    [SerializeField]
    private TimePanel timePanel;
    [SerializeField]
    private List<ImageAssetPlacer> placers;
    public RectTransform coinPanelTransform;


    private void Initialize()
    {
        foreach( ImageAssetPlacer placer in placers)
        {
            placer.ReplaceAssets(null);
        }
    }

    protected override void WillShow()
    {
        Initialize();
        // Passes showDuration so the time panel is timed to this frame's own slide-in.
        timePanel.ShowRoutine(0, showDuration);
        base.WillShow();
    }

    

    private void OnEnable()
    {
        EventManager.Instance.AddListener<TipParticleSpawnEvent>(TipParticleDidSpawn);
        
    }

    private void OnDisable()
    {
        if( EventManager.Instance != null)
        {
            EventManager.Instance.RemoveListener<TipParticleSpawnEvent>(TipParticleDidSpawn);
        }
        
    }

    public void DidPause()
    {
        // Clearing shouldHide means a later DidUnfocus on this frame leaves it shown instead of
        // hiding it.
        PPFrameManager.Instance.CurrentFrame.shouldHide = false;
        PPFrameManager.Instance.ShowPause();
    }

    public void TipParticleDidSpawn(TipParticleSpawnEvent spawnEvent)
    {
        GameObject particle = spawnEvent.particle;

        // This is the world position of the coin panel's local origin, which the particle flies to
        // from its current position over one second.
        Vector3 point = coinPanelTransform.TransformPoint(Vector3.zero);
        CoinParticle coinParticle = particle.GetComponent<CoinParticle>();
        coinParticle.AnimateTo(particle.transform.position, point, 1.0f);

    }


}
