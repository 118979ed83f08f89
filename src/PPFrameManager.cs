/*
 * Serves as the navigation hub that outlives scene changes. It instantiates frame prefabs and
 * hands them to the inherited frame stack. A scene change runs as one coroutine: it raises
 * ExitSceneEvent, waits for the loading screen's show callback, purges assets and loads the scene.
 * It then asks each FrameLoader in the new scene to load and counts them down. When none remain it
 * waits a second, clears the loading flag and hides the loading screen, whose callback raises
 * LoadingFinishEnd. initialFrame keeps the target chosen at navigation time for scene objects to
 * read.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Lanretor.UI;
using Lanretor.AssetLoader;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TalnoRa.UI;

public class PPFrameManager : FrameManager {

    /// <summary>
    /// Set by the first Awake; a later copy destroys its own game object, so the first manager to
    /// wake keeps the role.
    /// </summary>
    private static PPFrameManager s_instance;
    /// <summary>
    /// True from the start of LoadNextScene until DidFinishAllLoaders; PushFrame reads it in
    /// OnEnable to decide whether to wait for LoadingFinishEnd.
    /// </summary>
    private bool _isLoading = false;
    public delegate void DidFinishTransition();
    public event DidFinishTransition OnTransitionDone;

    [SerializeField]
    private LoadingScreen loader;

    public GameObject venueFramePrefab;
    public GameObject shopFramePrefab;
    public GameObject inAppFramePrefab;
    public GameObject offersFramePrefab;
    public GameObject statsFramePrefab;
    public GameObject achievementsFramePrefab;
    public GameObject optionsFramePrefab;
    public GameObject facebookFramePrefab;
    public GameObject watchAdPrefab;
    public GameObject reviewPrefab;
    public GameObject pauseFramePrefab;
    public GameObject mapCoinsFramePrefab;
    public GameObject mapUIFramePrefab;
    public GameObject exitFramePrefab;
    public GameObject purchasePrefab;

    public string initialFrame;

    /// <summary>
    /// Loaders of the newly loaded scene that have not reported yet; an empty list ends the load.
    /// </summary>
    private List<FrameLoader> onGoingLoaders;
    public delegate void WillShowVenue();
    public event WillShowVenue OnShowVenue;
    public static PPFrameManager Instance {
        get { return s_instance; }
        private set { s_instance = value; }
    }
    /// <summary>
    /// Instance is checked before it is assigned, so only the first copy runs Initialize and
    /// registers itself.
    /// </summary>
    void Awake() {
        if (Instance != null) {
            Destroy(gameObject);
        }
        else {
            Initialize();
     
            Instance = this;
        }
    }

    void Initialize() {
       
    }

    public bool IsLoading {
        get { return _isLoading; }
    }

    /// <summary>
    /// Set by DidFinishIntroAnimation; LoadNextScene polls it each frame before purging and
    /// loading.
    /// </summary>
    private bool showLoadingDone;
    /// <summary>
    /// The loader object is reactivated before Show because DidFinishExitAnimation deactivates it
    /// when a load ends.
    /// </summary>
    public void ShowLoading(System.Action callback) {

        showLoadingDone = false;
        loader.gameObject.SetActive(true);

        loader.Show(callback);
    }
    public void HideLoading(System.Action callback) {
        // LoadingFinishStart fires as the hide begins; LoadingFinishEnd comes later, from
        // DidFinishExitAnimation when that is the callback.
        Inutil.Singleton<EventManager>.Instance.TriggerEvent(new LoadingFinishStart());
        loader.Hide(callback);
    }

    /// <summary>
    /// The Show methods share one shape: instantiate the prefab, push its Frame, then configure the
    /// specific component, so configuration runs after Show has run.
    /// </summary>
    public void ShowVenue(int index) {

		GameObject frameInstance = Instantiate(venueFramePrefab);
        Frame framed = frameInstance.GetComponent<Frame>();

        Show(framed, true);
        VenueFrame venueFrame = frameInstance.GetComponent<VenueFrame>();
		venueFrame.SetVenue(index);
    }
	public void ShowShop(ShopItemCategory category, int index) {

		GameObject frameInstance = Instantiate(shopFramePrefab);
		Frame framed = frameInstance.GetComponent<Frame>();

		Show(framed, true);
		ShopFrame shopFrame = frameInstance.GetComponent <ShopFrame>();
		shopFrame.SetCategory(category, index);
	}
    public void ShowInAppCoins() {
        GameObject frameInstance = Instantiate(inAppFramePrefab);
        Frame framed = frameInstance.GetComponent<Frame>();
        // The shared in-app prefab is told apart by subId, set before Show so it is in place when
        // the frame is pushed.
        framed.subId = "INAPPFRAMECOINS";
        Show(framed, true);
        InAppFrame inAppFrame = frameInstance.GetComponent<InAppFrame>();
        inAppFrame.SetInAppType("coins");
    }
    public void ShowInAppGems() {
        GameObject frameInstance = Instantiate(inAppFramePrefab);
        Frame framed = frameInstance.GetComponent<Frame>();
        framed.subId = "INAPPFRAMEGEMS";
        Show(framed, true);
        InAppFrame inAppFrame = frameInstance.GetComponent<InAppFrame>();
        inAppFrame.SetInAppType("gems");
    }
    public void ShowOffers() {
        GameObject frameInstance = Instantiate(offersFramePrefab);
        Frame framed = frameInstance.GetComponent<Frame>();
        framed.subId = "OFFERSFRAME";
        Show(framed, true);
        OffersFrame offersFrame = frameInstance.GetComponent<OffersFrame>();
        offersFrame.LoadItems();
    }
	
	

    public void ShowStats() {
        ShowStats(PlayerData.Instance.GetCurrentVenue());
    }
	public void ShowStats(int index) {
		
		GameObject frameInstance = Instantiate(statsFramePrefab);
		Frame framed = frameInstance.GetComponent<Frame>();
		Show(framed, true);
		StatsFrame statsFrame = frameInstance.GetComponent<StatsFrame> ();
		statsFrame.SetVenueShown(index);
	}
	public void ShowAchievements() {
		GameObject frameInstance = Instantiate(achievementsFramePrefab);
		Frame framed = frameInstance.GetComponent<Frame>();
		Show(framed, true);
	}
	public void ShowOptions() {
		GameObject frameInstance = Instantiate(optionsFramePrefab);
		Frame framed = frameInstance.GetComponent<Frame>();
		Show(framed, true);
	}
	public void ShowFacebook() {
		GameObject frameInstance = Instantiate(facebookFramePrefab);
		Frame framed = frameInstance.GetComponent<Frame>();
		Show(framed, true);
	}
	public void ShowWatchAd(int index) {
		GameObject frameInstance = Instantiate(watchAdPrefab);
		Frame framed = frameInstance.GetComponent<Frame>();
		Show(framed, true);
		WatchAdFrame watchAdFrame = frameInstance.GetComponent<WatchAdFrame> ();
		watchAdFrame.SetVenueToBoost(index);
	}
	public void ShowReview() {
		GameObject frameInstance = Instantiate(reviewPrefab);
		Frame framed = frameInstance.GetComponent<Frame>();
		Show(framed, true);
	}
	
	public void ShowPause() {
        GameObject frameInstance = Instantiate(pauseFramePrefab);
        Frame framed = frameInstance.GetComponent<Frame>();
        
        Show(framed, true);
    }

    public void ShowMapCoins() {
        GameObject frameInstance = Instantiate(mapCoinsFramePrefab);
        Frame framed = frameInstance.GetComponent<Frame>();

        Show(framed, true);
    }

    public void ShowMapUI() {
        GameObject frameInstance = Instantiate(mapUIFramePrefab);
        Frame framed = frameInstance.GetComponent<Frame>();

        Show(framed, true);
    }
    
    /// <summary>
    /// Update calls this on Escape, so when an ExitFrame is already open its resume runs instead of
    /// a second exit frame being stacked.
    /// </summary>
    public void ShowExit() {

        ExitFrame exitFrame = (ExitFrame) FindObjectOfType(typeof(ExitFrame));
        if (exitFrame != null)
            exitFrame.DidPressResume();
        else {
            // The frame beneath the exit frame has shouldHide cleared; PauseFrame's resume sets
            // the flag on the current frame back to true.
            Instance.CurrentFrame.shouldHide = false;
            GameObject frameInstance = Instantiate(exitFramePrefab);
            Frame framed = frameInstance.GetComponent<Frame>();

            Show(framed, true);
        }
    }

    public void ShowPurchaseSuccess(string productId, InAppType type, int quantity) {
        GameObject frameInstance = Instantiate(purchasePrefab);
        Frame framed = frameInstance.GetComponent<Frame>();

        ShowOnTop(framed, true);
        PurchaseFrame frame = frameInstance.GetComponent<PurchaseFrame>();
        frame.PurchaseSuccess(productId, type, quantity);
    }

    public void ShowPurchaseError(string failureReason) {
        GameObject frameInstance = Instantiate(purchasePrefab);
        Frame framed = frameInstance.GetComponent<Frame>();

        ShowOnTop(framed, true);
        PurchaseFrame frame = frameInstance.GetComponent<PurchaseFrame>();
        frame.PurchaseError(failureReason);
    }

    public void NavigateToScene(string target) {
        StartCoroutine(LoadNextScene(target, null));
    }
    /// <summary>
    /// frame is kept in initialFrame for scene objects such as PushFrame; the one-argument overload
    /// passes null.
    /// </summary>
    public void NavigateToScene(string target, string frame) {
        StartCoroutine(LoadNextScene(target, frame));
    }
    IEnumerator LoadNextScene(string nextScene, string frame) {

        if(Inutil.Singleton<EventManager>.Instance != null) {
            
            Inutil.Singleton<EventManager>.Instance.TriggerEvent(new ExitSceneEvent());
        }
        // Raised before the loading screen shows, so objects enabled while the new scene loads see
        // IsLoading as true.
        _isLoading = true;
        initialFrame = frame;
        ShowLoading(DidFinishIntroAnimation);
        // Waits frame by frame for the show callback, so assets are purged and the scene swapped
        // only once the loading screen reports it is shown.
        while (!showLoadingDone) {
            yield return null;
        }
        if (AssetLoader.Instance != null) {
            yield return StartCoroutine(AssetLoader.Instance.Purge());
        }
        Debug.Log("START LOADING");
        var operation  = SceneManager.LoadSceneAsync(nextScene);
        while (!operation.isDone) {
            yield return null;
        }
        HideAll(false);
        var objectList = FindObjectsOfType(typeof(FrameLoader));
        onGoingLoaders = new List<FrameLoader>();
        foreach (var obj in objectList) {
            onGoingLoaders.Add(obj as FrameLoader);
        }

        if (onGoingLoaders.Count > 0) {
             
            // A loader that reports back synchronously makes LoaderDidFinish remove it from
            // onGoingLoaders, which would break enumeration of that same list, so a copy is
            // iterated.
            var copyList = new List<FrameLoader>(onGoingLoaders);

            foreach (var loader in copyList) {
                loader.FrameLoad(LoaderDidFinish);
            }
        }
        else {
            // With no loaders the finish step starts directly, so the loading screen still hides.
            StartCoroutine(DidFinishAllLoaders());
        }
       
    }

    /// <summary>
    /// Each report shrinks the list; with three loaders the counts go 2, 1, 0, and the third report
    /// starts DidFinishAllLoaders.
    /// </summary>
    void LoaderDidFinish(FrameLoader loader) {
        if (onGoingLoaders.Contains(loader)) {
            onGoingLoaders.Remove(loader);
        }
        if (onGoingLoaders.Count == 0) {

            StartCoroutine(DidFinishAllLoaders());
        }
    }

    IEnumerator DidFinishAllLoaders() {
        Debug.Log("STARTED HIDING");
        // Keeps the loading screen up one more second after loading completes.
        yield return new WaitForSeconds(1.0f);
        Debug.Log("STARTED HIDING");

        // Cleared before the hide starts, so objects enabled from here on no longer defer to
        // LoadingFinishEnd.
        _isLoading = false;

        HideLoading(DidFinishExitAnimation);
    }

    void DidFinishIntroAnimation() {
        showLoadingDone = true;
    }

    /// <summary>
    /// Raising LoadingFinishEnd here releases PushFrame objects that deferred their push during the
    /// load.
    /// </summary>
    void DidFinishExitAnimation() {
        loader.gameObject.SetActive(false);
        Inutil.Singleton<EventManager>.Instance.TriggerEvent(new LoadingFinishEnd());
    }

    void Start () {
         
    }
	
	void Update () {

        if(Input.GetKeyDown(KeyCode.Escape)) {

            ShowExit();
        }

    }
}
