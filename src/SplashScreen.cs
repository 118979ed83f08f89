/*
 * Sets a 60 fps target, plays the intro movie full screen with controls hidden, then navigates to
 * the main menu, waiting one frame before each step.
 */
using UnityEngine;
using System.Collections;
using TalnoRa;
using Inutil.Mobile;

public class SplashScreen : MonoBehaviour {

	// Use this for initialization
	IEnumerator Start () {

        Application.targetFrameRate = 60;

        yield return null;
        Handheld.PlayFullScreenMovie("lanretor_intro.mp4", Color.black, FullScreenMovieControlMode.Hidden, FullScreenMovieScalingMode.AspectFit);

        yield return null;
        PPFrameManager.Instance.NavigateToScene("MainMenu");
    }
}
