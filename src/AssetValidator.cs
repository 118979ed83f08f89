/*
 * When the app resumes and the asset loader exists but reports an invalid asset, it hides all
 * frames and returns to MainMenu.
 */
using Lanretor;
using UnityEngine;

public class AssetValidator : MonoBehaviour
{
    public virtual void OnApplicationPause(bool pauseStatus)
    {
        if(pauseStatus == false)
        {
            if (Lanretor.AssetLoader.AssetLoader.Instance != null && Lanretor.AssetLoader.AssetLoader.Instance.AllAssetsValid() == false)
            {
                PPFrameManager.Instance.HideAll(true);
                PPFrameManager.Instance.NavigateToScene("MainMenu");
            }
        }
    }
}
