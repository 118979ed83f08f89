/*
 * Activates the Google Play Games platform with debug logging and signs the local user in through
 * Unity's Social API on Start. On success it loads achievements and only logs how many came back.
 * Awake destroys any second instance's object so the existing one is kept.
 */
using Inutil;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class GameCenterController : Singleton<GameCenterController> {

    void Awake() {
        // When Instance is null neither branch runs, so nothing is initialised or destroyed.
        if(Instance != null) {
            if(Instance == this) {
                Initialize();
            } else {
                Destroy(gameObject);
            }
        }
    }

    void Initialize() {
        
    }

    void Start() {
        GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = true;
        GooglePlayGames.PlayGamesPlatform.Activate();
        Debug.Log("Starting authentication yes");
        Social.localUser.Authenticate(ProcessAuthentication);
    }

    void ProcessAuthentication (bool success)
     {
       if (success){
         Debug.Log ("Authenticated, checking achievements");
         // Request loaded achievements, and register a callback for processing them
         Social.LoadAchievements (ProcessLoadedAchievements);
     }
       else
         Debug.Log ("Failed to authenticate");
     }

    void ProcessLoadedAchievements (IAchievement[] achievements){
       // An empty array is logged as an error; the achievements are not used otherwise.
       if (achievements.Length == 0)
         Debug.Log ("Error: no achievements found");
       else
         Debug.Log ("Got " + achievements.Length + " achievements");

    }
}
