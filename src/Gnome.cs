/*
 * Drives a sprite-based gnome character whose arm poses and facial expressions are looked up by
 * name from lists filled in the inspector. Its parts start invisible while its asset bundle loads.
 * Once the bundle has loaded, the stored action and emotion are applied, the sparkles start, the
 * parts become opaque, and a talking animation may run. Calls to SetAction or SetEmotion before
 * loading only record the name, which is applied when the bundle arrives. SetDrawOrder spreads the
 * parts over consecutive sorting orders above a base value.
 */
using Lanretor.AssetLoader;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Analytics;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Gnome : MonoBehaviour
{
    [SerializeField] private string bundlename;

    [SerializeField] public List<GnomeEmotion> emotions;
    /// <summary>
    /// Filled from emotions in Awake; a duplicate key makes Hashtable.Add throw, and the same holds
    /// for actionTable.
    /// </summary>
    private Hashtable emotionTable;

    [SerializeField] public List<GnomeAction> actions;
    private Hashtable actionTable;

    public string defaultAction;
    public string defaultEmotion;

    [Serializable]
    public class GnomeEmotion
    {
        public string key;
        public string mouthSpriteOpen;
        public string mouthSpriteClosed;
        public string eyesSprite;
    }

    [Serializable]
    public class GnomeAction
    {
        public string key;
        public string leftSprite;
        public Vector3 leftRotation;
        public string rightSprite;
        public Vector3 rightRotation;
    }

    /// <summary>
    /// Offsets added to the base draw order; the parts use 0 to 7, and Top is 9, so the top sparkle
    /// draws above the mouth.
    /// </summary>
    private enum GnomeSortOrder
    {
        Bottom,
        Hair,
        Body,
        Arms,
        Head,
        Eyes,
        Beard,
        Mouth,
        Top = 9
    }

    [SerializeField] private SpriteRenderer leftArmSprite;
    [SerializeField] private GameObject leftArm;

    [SerializeField] private SpriteRenderer rightArmSprite;
    [SerializeField] private GameObject rightArm;

    [SerializeField] private SpriteRenderer eyes;
    [SerializeField] private SpriteRenderer mouth;

    [SerializeField] private SpriteRenderer beard;
    [SerializeField] private SpriteRenderer hair;
    [SerializeField] private SpriteRenderer body;
    [SerializeField] private SpriteRenderer head;

    [SerializeField] private ParticleSystem topSparkle;
    [SerializeField] private ParticleSystem bottomSparkle;

    [SerializeField] private AudioSource talkSource;
    [SerializeField] List<AudioClip> clips;

    /// <summary>
    /// Mouth sprites for the current emotion, swapped by TalkRoutine; both stay null until the
    /// bundle has loaded and an emotion has been applied.
    /// </summary>
    private Sprite openSprite;
    private Sprite closeSprite;

    /// <summary>
    /// Set only by DidLoadBundle; while it is false, SetAction and SetEmotion skip every sprite
    /// lookup through AssetLoader.
    /// </summary>
    private bool bundleIsLoaded;
    private Coroutine talkRoutine;

    //keep track of our current state
    public string currentAction;
    public string currentEmotion;
    /// <summary>
    /// Base sorting order applied in Start; with the default of 500, the hair draws at 501 and the
    /// mouth at 507.
    /// </summary>
    public int currentOrder = 500;
    public bool shouldTalk = true;

    private void Awake()
    {
        //populate look up tables
        emotionTable = new Hashtable();
        foreach (var emotion in emotions)
        {
            emotionTable.Add(emotion.key, emotion);
        }

        actionTable = new Hashtable();
        foreach (var action in actions)
        {
            actionTable.Add(action.key, action);
        }

        currentAction = defaultAction;
        currentEmotion = defaultEmotion;
        
        bundleIsLoaded = false;
    }

    private void SetColorAlpha(SpriteRenderer spriter, float alpha)
    {
        Color color = spriter.color;
        color.a = alpha;
        spriter.color = color;
    }

    /// <summary>
    /// Every part starts fully transparent, so nothing shows while its sprites are still unset
    /// before the bundle arrives.
    /// </summary>
    private void Start()
    {
        //stop sparkles initially
        topSparkle.Stop();
        bottomSparkle.Stop();

        //turn off alpha
        SetColorAlpha(leftArmSprite, 0);
        SetColorAlpha(rightArmSprite, 0);
        
        SetColorAlpha(eyes, 0);
        SetColorAlpha(mouth,0);
        
        SetColorAlpha(beard,0);
        SetColorAlpha(hair, 0);
        SetColorAlpha(body,0);
        SetColorAlpha(head,0);
        
        AssetLoader.Instance.LoadAssetBundle(bundlename, DidLoadBundle);

        SetDrawOrder(currentOrder);
    }

    /// <summary>
    /// Callback from the asset loader; the pending action and emotion are applied only after
    /// bundleIsLoaded is set, since both methods skip sprite lookups until then.
    /// </summary>
    private void DidLoadBundle(string bundlename)
    {
        bundleIsLoaded = true;

        SetAction(currentAction);
        SetEmotion(currentEmotion);

        topSparkle.Play();
        bottomSparkle.Play();

        SetColorAlpha(leftArmSprite, 1);
        SetColorAlpha(rightArmSprite, 1);
        
        SetColorAlpha(eyes, 1);
        SetColorAlpha(mouth,1);
        
        SetColorAlpha(beard,1);
        SetColorAlpha(hair, 1);
        SetColorAlpha(body,1);
        SetColorAlpha(head,1);

        // Starts talking only if NoTalk has not turned talking off and no talk is already running.
        if(shouldTalk && talkRoutine==null)
            talkRoutine = StartCoroutine(TalkRoutine(4));
    }

    /// <summary>
    /// Random.Range with int bounds excludes the upper bound, so the index runs from 0 to Count
    /// minus 1; with no clips, it returns null.
    /// </summary>
    AudioClip RandomClip()
    {
        if(clips.Count > 0)
            return clips[UnityEngine.Random.Range(0, clips.Count)];

        return null;
    }

	/// <summary>
	/// Plays one random clip, then opens and closes the mouth talkCount times. Each cycle lasts
	/// 0.25 seconds, so a count of 4 takes one second. Clearing talkRoutine at the end lets Talk
	/// start the routine again.
	/// </summary>
	IEnumerator TalkRoutine(int talkCount)
	{
        if(talkSource != null)
        {
            talkSource.clip = RandomClip();
            AudioManager.PlaySFX(talkSource);
        }

		while (talkCount-- > 0)
		{
			mouth.sprite = openSprite;
			yield return new WaitForSeconds(0.2f);
			mouth.sprite = closeSprite;
			yield return new WaitForSeconds(0.05f);
		}

		talkRoutine = null;
	}

    /// <summary>
    /// Stops any running talk and its sound and leaves the mouth closed; clearing shouldTalk also
    /// keeps DidLoadBundle from starting a talk later.
    /// </summary>
    public void NoTalk()
    {
        shouldTalk = false;

        if(talkRoutine != null)
        {
            if(talkSource != null)
                talkSource.Stop();
            StopCoroutine(talkRoutine);
            talkRoutine = null;
		}

		if (closeSprite!=null)
        {
            mouth.sprite = closeSprite;
        }

    }

    /// <summary>
    /// If the bundle has not loaded yet, only the flag is set, and DidLoadBundle starts the talk.
    /// </summary>
    public void Talk()
    {
        shouldTalk = true;

        if(bundleIsLoaded && talkRoutine == null)
            talkRoutine = StartCoroutine(TalkRoutine(4));
    }

    /// <summary>
    /// Unknown action names are ignored and leave the current action unchanged.
    /// </summary>
    public void SetAction(string actionName)
    {
        if (!actionTable.ContainsKey(actionName)) return;

        currentAction = actionName;

        if (bundleIsLoaded)
        {
            GnomeAction action = (GnomeAction)actionTable[actionName];

            leftArm.transform.localRotation = Quaternion.Euler(action.leftRotation);
            leftArmSprite.sprite = AssetLoader.Instance.ObjectForKey<Sprite>(action.leftSprite);

            rightArm.transform.localRotation = Quaternion.Euler(action.rightRotation);
            rightArmSprite.sprite = AssetLoader.Instance.ObjectForKey<Sprite>(action.rightSprite);
        }
    }

    public void SetEmotion(string emotionName)
    {
        if (!emotionTable.ContainsKey(emotionName)) return;

        currentEmotion = emotionName;

        if (bundleIsLoaded)
        {
            GnomeEmotion emotion = (GnomeEmotion)emotionTable[emotionName];
            openSprite = AssetLoader.Instance.ObjectForKey<Sprite>(emotion.mouthSpriteOpen);
            closeSprite = AssetLoader.Instance.ObjectForKey<Sprite>(emotion.mouthSpriteClosed);
            eyes.sprite = AssetLoader.Instance.ObjectForKey<Sprite>(emotion.eyesSprite);

            // Shows the new closed mouth at once; a running TalkRoutine keeps toggling, using the
            // new sprite fields.
            mouth.sprite = closeSprite;
        }

    }

    /// <summary>
    /// Each part gets Order plus its GnomeSortOrder offset; for an Order of 500, the bottom sparkle
    /// gets 500, the arms 503 and the top sparkle 509.
    /// </summary>
    public void SetDrawOrder(int Order)
    {
        ParticleSystemRenderer topSparkleRenderer = topSparkle.GetComponent<ParticleSystemRenderer>();
        topSparkleRenderer.sortingOrder = (Order + (int)GnomeSortOrder.Top);

        ParticleSystemRenderer bottomSparkleRenderer = bottomSparkle.GetComponent<ParticleSystemRenderer>();
        bottomSparkleRenderer.sortingOrder = (Order + (int)GnomeSortOrder.Bottom);

        eyes.sortingOrder = Order + (int)GnomeSortOrder.Eyes;
        mouth.sortingOrder = Order + (int)GnomeSortOrder.Mouth;

        leftArmSprite.sortingOrder = Order + (int)GnomeSortOrder.Arms;
        rightArmSprite.sortingOrder = Order + (int)GnomeSortOrder.Arms;

        beard.sortingOrder = Order + (int)GnomeSortOrder.Beard;
        hair.sortingOrder = Order + (int)GnomeSortOrder.Hair;
        body.sortingOrder = Order + (int)GnomeSortOrder.Body;
        head.sortingOrder = Order + (int)GnomeSortOrder.Head;
    }
}
