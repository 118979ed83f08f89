/*
 * Full-screen loading overlay. Show fades the background in over about one second while the
 * skeleton plays intro and then loops, and then calls back. Hide fades the background out, plays
 * the outro and calls back after 0.8 seconds. The shared routine field blocks a second Show until
 * a Hide has finished. Hide also cancels any Show in progress, and that Show's callback then never
 * runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class LoadingScreen : MonoBehaviour {

    Coroutine routine;
    public SkeletonAnimation animator;
    public SpriteRenderer background;

    public virtual void Show(Action callback)
    {
        if (routine == null)
            routine = StartCoroutine(this.ShowScreen(callback));
    }

    IEnumerator ShowScreen(Action callback)
    {

        this.animator.state.SetAnimation(0, "intro", false);
        this.animator.state.AddAnimation(0, "loop", true, 0f);

        float progress = 0.0f;
        while (progress < 1.0f)
        {
            // Alpha rises by deltaTime each frame, so at 60 fps it reaches 1 after about 60
            // frames; the clamp stops it going past 1.
            progress += Time.deltaTime * 1.0f;
            progress = Mathf.Clamp(progress, 0.0f, 1.0f);

            Color color = this.background.color;
            color.a = progress;
            this.background.color = color;

            yield return null;
        }

        yield return null;
        callback();
    }

    public virtual void Hide(Action callback)
    {
        if (routine != null)
        {
            StopCoroutine(routine);
        }

        routine = StartCoroutine(this.HideScreenAnimation(callback));
    }

    IEnumerator HideScreenAnimation(Action callback)
    {
        // The fade runs as its own untracked coroutine lasting about one second, so it keeps going
        // for about 0.2 seconds after the callback fires.
        this.StartCoroutine(this.HideBackground());

        yield return new WaitForSeconds(0.2f);
        this.animator.state.SetAnimation(0, "outro", false);
        yield return new WaitForSeconds(0.6f);
        this.routine = null;

        callback();
    }

    IEnumerator HideBackground()
    {
        float progress = 0.0f;
        while (progress < 1.0f)
        {
            progress += Time.deltaTime * 1.0f;
            progress = Mathf.Clamp(progress, 0.0f, 1.0f);

            Color color = this.background.color;
            color.a = 1.0f - progress;
            this.background.color = color;

            yield return null;
        }
    }
}
