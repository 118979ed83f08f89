/*
 * Animates one currency icon: it bursts out from its spawn point, flies to a target and, on
 * arrival, credits its value to a coin frame. StartAnimation stores the type, value and bouncer,
 * picks a random outward offset, hides the image and starts MoveToward. MoveToward fades the icon
 * in and eases it out to the offset, then waits. It then shrinks and spins the icon while moving
 * it to the target. The static counters are shared by every instance: total counts items still in
 * flight, and the per-type counters make the bouncer bounce on each sixth arrival of that type.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class CurrencyItem : MonoBehaviour {
	public static int rubyCollected = 0;
	public static int sapphireCollected = 0;
	public static int coinCollected = 0;
	public static int total = 0;

    public TalnoRa.UI.CoinFrame coinFrame;

    private Image image;

    public Vector2 speedRange 		= new Vector2(5f, 7f);
    public Vector2 distanceRange 	= new Vector2(0.6f, 1.5f);
    public Vector2 waitRange 		= new Vector2(0.6f, 1f);

    public Vector2 targetSpeedRange = new Vector2(5f, 8f);
    public Vector2 rotationRange 	= new Vector2(-300, 300);

    private Vector3 animatePosition;
    private Vector3 targetPosition;

    private float outSpeed;
    private float distance;
    private float waitTime;

    private float toTargetSpeed;
    private float targetRotation;
    private float pauseTime;

    private Vector3 velocity;

    private JellyBouncer bouncer;
    private CurrencyType type;
    private float value;

    public void SetSprite(Sprite sprite) {
        gameObject.GetComponent<Image>().sprite = sprite;
        gameObject.GetComponent<Image>().SetNativeSize();
    }

    void Start () {
        image = GetComponent<Image>();
    }
	
    public void StartAnimation(Vector3 targetPosition, int spawnCount, float value, CurrencyType type, JellyBouncer bouncer) {
        this.type = type;
        this.bouncer = bouncer;
        this.value = value;
        // Staggers items by 10 ms per spawn index. For example, spawnCount 4 waits 0.04 s before
        // moving.
        pauseTime = spawnCount *.01f;
        // Decremented only at the end of MoveToward, so total is the number of items still
        // animating across all instances.
        total++;

        Debug.Log("VALUE : " + type + " " + value);

        // A random angle on the full circle gives a unit direction; angle 0 maps to (0, 1),
        // straight up.
        float angle 	= Random.Range(0, 2f * Mathf.PI);
        Vector2 dir 	= new Vector2(Mathf.Sin(angle), Mathf.Cos(angle));
        distance 		= Random.Range(distanceRange.x, distanceRange.y);
        // The midpoint of waitRange, not a random draw: with the defaults, (0.6 + 1) / 2 = 0.8 s.
        waitTime 		= (waitRange.x + waitRange.y) * .5f;

        toTargetSpeed   = Random.Range(targetSpeedRange.x, targetSpeedRange.y);
        targetRotation  = Random.Range(rotationRange.x, rotationRange.y);

        animatePosition = transform.position + new Vector3(dir.x, dir.y) * distance;
        this.targetPosition = targetPosition;

        // Starts fully transparent; the fade-in inside MoveToward makes it visible only after the
        // stagger pause.
        gameObject.GetComponent<Image>().color = new Color(1, 1, 1, 0);
        StartCoroutine(MoveToward());
    }

    /// <summary>
    /// Time is multiplied by scale, so the fade lasts about 1/scale seconds. Color.Lerp clamps t,
    /// so the overshoot on the last frame stays at the end colour.
    /// </summary>
    IEnumerator AnimateColor(Color start, Color end, float scale) {
        float waitTime = 0;
        while(waitTime < 1) {
            waitTime += Time.deltaTime * scale;
            image.color = Color.Lerp(start, end, waitTime);
            yield return null;
        }
    }

    /// <summary>
    /// At scale 0.5 this runs for 2 s, then the scale is set to the end exactly.
    /// </summary>
    IEnumerator ScaleTowards(Vector3 start, Vector3 end, float scale) {
        float waitTime = 0;
        while(waitTime < 1) {
            waitTime += Time.deltaTime * scale;
            transform.localScale = Vector3.Lerp(start, end, waitTime);
            yield return null;
        }
        transform.localScale = end;
    }

    /// <summary>
    /// Rotates by amount degrees per second for duration seconds. With 3 s and a z of 300, the
    /// total turn is about 900 degrees.
    /// </summary>
    IEnumerator RotateTowards(float duration, Vector3 amount) {
        float waitTime = 0;
        while(waitTime < duration) {
            waitTime += Time.deltaTime;
            transform.Rotate(amount * Time.deltaTime);
            yield return null;
        }
    }

    IEnumerator MoveToward() {
        yield return new WaitForSeconds(pauseTime);

        // A scale of 3 makes both the fade-in and the outward ease last about a third of a second.
        float animScale 		= 3;
        StartCoroutine(AnimateColor(new Color(1, 1, 1, 0), new Color(1, 1, 1, 1), animScale)); 

        Vector3 startPosition	= transform.position;

        float progress = 0;
        while(progress < 1) {
            progress += Time.deltaTime * animScale;
            // Progress is reshaped by a cubic Bezier with control values 0, .5, .6 and 1 before it
            // drives the lerp.
            float smoothing = Inutil.Math.Bezier.CubicBezier(0, .5f, .6f, 1f, progress);
            transform.position = Vector3.Lerp(startPosition, animatePosition, smoothing);
            yield return null;
        }

        yield return new WaitForSeconds(waitTime);

        // The 2 s shrink and the 3 s spin run in parallel with the flight and do not stop when the
        // icon arrives.
        StartCoroutine(ScaleTowards(Vector3.one, Vector3.zero, .5f));
        StartCoroutine(RotateTowards(3, new Vector3(0, 0, targetRotation)));

        // A squared distance of 0.05 means the flight stops within about 0.22 units of the target.
        const float minDistSqr = .05f;
        while(Vector3.SqrMagnitude(targetPosition - transform.position) > minDistSqr) {
        	float step = toTargetSpeed * Time.deltaTime;
            transform.position = Vector3.MoveTowards(transform.position, targetPosition, step);
            yield return null;
        }

        yield return null;

        if(type == CurrencyType.Coin) {
			coinFrame.AddAnimatedCoin(value);
            coinCollected++;
            // The shared counter passes 5 on the sixth item of this type; it then restarts from
            // zero.
            if(coinCollected > 5) {
                coinCollected = 0;
	            bouncer.Bounce();
            }
        }
        else if(type == CurrencyType.Ruby) {
			coinFrame.AddAnimatedRuby(value);
            rubyCollected++;
            if(rubyCollected > 5) {
                rubyCollected = 0;
	            bouncer.Bounce();
            }
        }
        else if(type == CurrencyType.Sapphire) {
			coinFrame.AddAnimatedSapphire(value);
            sapphireCollected++;
            if(sapphireCollected > 5) {
                sapphireCollected = 0;
	            bouncer.Bounce();
            }
        }

        total--;
        // Only the last in-flight item, of any type, raises the refresh event.
        if(total == 0) {
            Inutil.Singleton<EventManager>.Instance.TriggerEvent(new RefreshCurrencyEvent());
        }

        Destroy(gameObject);
    }

}
