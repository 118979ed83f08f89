/*
 * A customer variant that orders several items at once and spreads them over two order bubbles:
 * the first three orders go into a left main bubble and the rest into a right extra bubble.
 * MakeOrder builds both bubbles, the thumbnails and the serving cups while everything is hidden.
 * ShowOrdersAndCups later places and shows them, starts patience and plays the order voice. After
 * each served cup or snack, CheckOrderBubbleContents refills the main bubble from the extra one
 * and hides the extra bubble once it is empty.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class SpecialCustomer : Customer {
	[SerializeField] private GameObject orderBubbleExtraPrefab;
	private OrderBubble currentBubbleExtra;
	[SerializeField] private Transform orderBubbleLeftPosition;
	[SerializeField] private Transform orderBubbleRightPosition;
	private int remainingDrinks;
	private int snackIndex;
	private int ordersInMainBubble;
	/// <summary>
	/// thumbList, orderList and extraBubble are parallel lists: entry i of each describes the same
	/// order. extraBubble[i] stays true while that thumbnail sits in the extra bubble.
	/// </summary>
	private List<GameObject> thumbList;
	private List<OrderData> orderList;
	private List<bool> extraBubble;

	/// <summary>
	/// Placement uses each order's position i in the full list, so orders 0 to 2 go to the main
	/// bubble even when some entries are neither cup nor snack and are skipped.
	/// </summary>
	public override void MakeOrder(){
		currentBubble = MakeBubbleLeft();
        currentBubbleExtra = MakeBubbleRight();
		this.orders = Inutil.Singleton<GameManager>.Instance.GenerateSpecialOrderList(customerData.drinkPreference);
		remainingOrders = orders.Count;

		int cupOrderServingCupIndex = 0;
		thumbList = new List<GameObject>();
		orderList = new List<OrderData>();
		extraBubble = new List<bool>();

		for(int i = 0; i < orders.Count; i++)
		{
			OrderData data = orders[i];
            if (data.Type == OrderType.Cup) {
                DrinkOrderData cupData = (DrinkOrderData)data;
				// The serving-cup counter advances only on cup orders, so snacks between cups
				// leave no gaps among the serving cups.
				GenerateServingCup(cupOrderServingCupIndex++, cupData.CupDetail);

                OrderIndexItem item = new OrderIndexItem();
				GameObject thumbnail = GameObject.Instantiate(cupThumbPrefab);
                DisplayCup displayCup = thumbnail.GetComponent<DisplayCup>();
                displayCup.SetCupOrderData(cupData);
                item.thumbnailObject = thumbnail;
				if (i < 3) {
					ordersInMainBubble++;
					currentBubble.AddObjectForKey(thumbnail, data);
					extraBubble.Add(false);
				}
				else {
					currentBubbleExtra.AddObjectForKey(thumbnail, data);
					extraBubble.Add(true);
				}
				
				thumbList.Add(thumbnail);
				orderList.Add(data);
                orderIndices.Add(data, item);
            }
            else if (data.Type == OrderType.Snack) {
                SnackOrderData snackData = (SnackOrderData)data;
				
                OrderIndexItem item = new OrderIndexItem();
				GameObject thumbnail = GameObject.Instantiate(snackThumbPrefab);
                SnackDisplay snackDisplay = thumbnail.GetComponent<SnackDisplay>();
                snackDisplay.SetSnackOrderData(snackData);
                item.thumbnailObject = thumbnail;
				if (i < 3) {
					ordersInMainBubble++;
					currentBubble.AddObjectForKey(thumbnail, data);
					extraBubble.Add(false);
				}
				else {
					currentBubbleExtra.AddObjectForKey(thumbnail, data);
					extraBubble.Add(true);
				}
				
				thumbList.Add(thumbnail);
				orderList.Add(data);
                orderIndices.Add(data, item);
            }
		}

		// Both bubbles and the cup row stay hidden until ShowOrdersAndCups.
		currentBubble.HideInstantly ();
        currentBubbleExtra.HideInstantly ();

		cupPositions[0].parent.gameObject.SetActive (false);

		orderWasMade = true;
	}

    /// <summary>
    /// Adds one snack thumbnail straight into the extra bubble and registers it in orderIndices. It
    /// is not added to the parallel lists, so CheckOrderBubbleContents never counts or moves it.
    /// </summary>
    private void OrderNewSnack(SnackOrderData orderData) {
        OrderIndexItem item = new OrderIndexItem();
        GameObject thumbnail = GameObject.Instantiate(snackThumbPrefab);

        SnackDisplay snackDisplay = thumbnail.GetComponent<SnackDisplay>();
        snackDisplay.SetSnackOrderData(orderData);
        item.thumbnailObject = thumbnail;
		
		currentBubbleExtra.AddObjectForKey(thumbnail, orderData);
        orderIndices.Add(orderData, item);
    }

    /// <summary>
    /// Converts the anchor's world position to viewport space (0 to 1), then to an anchored
    /// position measured from the canvas centre. Example: viewport x 0.75 on a 1920-wide canvas
    /// gives 0.75 * 1920 - 960 = 480.
    /// </summary>
    private OrderBubble MakeBubbleLeft() {
        GameObject bubble = GameObject.Instantiate(orderBubblePrefab);
        bubble.transform.SetParent(Inutil.Singleton<GameManager>.Instance.WorldCanvas.transform);
        bubble.transform.localScale = Vector3.one;
        RectTransform bubbleRT = bubble.transform as RectTransform;
        Canvas canvas = Inutil.Singleton<GameManager>.Instance.WorldCanvas;
        RectTransform canvasRT = canvas.transform as RectTransform;
        Vector2 viewPoint = Camera.main.WorldToViewportPoint(orderBubbleLeftPosition.transform.position);
        Vector2 pos = new Vector2(viewPoint.x * canvasRT.sizeDelta.x - canvasRT.sizeDelta.x * 0.5f, viewPoint.y * canvasRT.sizeDelta.y - canvasRT.sizeDelta.y * 0.5f);
        bubbleRT.anchoredPosition = pos;
        return bubble.GetComponent<OrderBubble>();
    }

	/// <summary>
	/// Uses the same placement as MakeBubbleLeft, with the extra prefab and the right anchor.
	/// </summary>
	private OrderBubble MakeBubbleRight() {
        GameObject bubble = GameObject.Instantiate(orderBubbleExtraPrefab);
        bubble.transform.SetParent(Inutil.Singleton<GameManager>.Instance.WorldCanvas.transform);
        bubble.transform.localScale = Vector3.one;
        RectTransform bubbleRT = bubble.transform as RectTransform;
        Canvas canvas = Inutil.Singleton<GameManager>.Instance.WorldCanvas;
        RectTransform canvasRT = canvas.transform as RectTransform;
        Vector2 viewPoint = Camera.main.WorldToViewportPoint(orderBubbleRightPosition.transform.position);
        Vector2 pos = new Vector2(viewPoint.x * canvasRT.sizeDelta.x - canvasRT.sizeDelta.x * 0.5f, viewPoint.y * canvasRT.sizeDelta.y - canvasRT.sizeDelta.y * 0.5f);
        bubbleRT.anchoredPosition = pos;
        return bubble.GetComponent<OrderBubble>();
    }

	/// <summary>
	/// Resets patience to the maximum when the orders appear. It recomputes both bubble positions
	/// from the anchors' current world positions, using the same conversion as the bubble builders.
	/// </summary>
	public override void ShowOrdersAndCups(){
		Patience = customerData.maxPatience; 

		currentBubble.Show();
        currentBubbleExtra.Show();

        RectTransform currentRT = currentBubble.transform as RectTransform;
        RectTransform extraRT = currentBubbleExtra.transform as RectTransform;
        Canvas canvas = Inutil.Singleton<GameManager>.Instance.WorldCanvas;
        RectTransform canvasRT = canvas.transform as RectTransform;
        Vector2 viewPoint = Camera.main.WorldToViewportPoint(orderBubbleLeftPosition.transform.position);
        Vector2 pos = new Vector2(viewPoint.x * canvasRT.sizeDelta.x - canvasRT.sizeDelta.x * 0.5f, viewPoint.y * canvasRT.sizeDelta.y - canvasRT.sizeDelta.y * 0.5f);
        currentRT.anchoredPosition = pos;
        viewPoint = Camera.main.WorldToViewportPoint(orderBubbleRightPosition.transform.position);
        pos = new Vector2(viewPoint.x * canvasRT.sizeDelta.x - canvasRT.sizeDelta.x * 0.5f, viewPoint.y * canvasRT.sizeDelta.y - canvasRT.sizeDelta.y * 0.5f);
        extraRT.anchoredPosition = pos;

		cupPositions[0].parent.gameObject.SetActive (true);
		 
		// Only the first three serving-cup slots are read, so servingCups needs at least three
		// entries. Each cup starts at the customer and moves to its slot. index advances only for
		// non-null cups, so the delays run 0, 0.1 and 0.2 seconds without gaps.
		int index = 0;
		for (int i = 0; i < 3; i++) {
			ServingCup cup = servingCups[i];
			if(cup != null) {
				cup.transform.position = this.transform.position;
				StartCoroutine (ShowCup (cup.gameObject, cupPositions[i].transform.position, index * 0.1f));
				index++;
			}			
		}

		if (updatePatience) {
			_patienceTask.StartOrResume();
		}
		
		canReceiveOrder = true;

		audioSource.clip = customerData.voiceSet.orderVoice;
        audioSource.time = 0.0f;
        AudioManager.PlaySFX (audioSource);
	}

	public override void HideBubble () {
		currentBubble.Hide();
        currentBubbleExtra.Hide();
	}

	public override void DestroyBubble () {
        Destroy(currentBubble.gameObject);
        Destroy(currentBubbleExtra.gameObject);
	}

	public override void LeavePay () {
        // The tip object appears at the first cup slot.
        Vector3 tipPosition = new Vector3(cupPositions[0].position.x, cupPositions[0].position.y, cupPositions[0].position.z);
        GameObject tip = Object.Instantiate(tipPrefab, tipPosition, Quaternion.identity) as GameObject;
        int ratingIndex = customerData.SatisfactionRatingForPatience(Patience);
        // The bill is doubled before the tip is set. The tip is the rating's tip value plus the
        // GameManager's current tip bonus.
        currentBill *= 2.0f;

        float ratingTip = customerData.tipValues.GetFloatForLevel(ratingIndex);
        float tipBonus = Inutil.Singleton<GameManager>.Instance.GetCurrentTipBonus();
        float tipValue = ratingTip + tipBonus;    

        Debug.Log("WILL LEAVE PAYMENT: " + ratingIndex + " " + tipValue);

        Tip tipController = tip.GetComponent<Tip>();
        tipController.SetValue(currentBill, tipValue, ratingIndex);
        tipController.controller = this;

    } 

    /// <summary>
    /// The bubble check runs after base processing, so it counts thumbnails as they stand once the
    /// order has been handled.
    /// </summary>
    public override void ProcessOrderCup(OrderData data, int tablePosition) {
        base.ProcessOrderCup(data, tablePosition);

        CheckOrderBubbleContents();
    }

    public override void ProcessOrderSnack(OrderData data) {
        base.ProcessOrderSnack(data);

        CheckOrderBubbleContents();
    }

    /// <summary>
    /// Counts visible thumbnails still assigned to the main bubble; when there are fewer than
    /// three, one thumbnail is promoted from the extra bubble per call. The extra bubble is counted
    /// after that move and hidden when none of its thumbnails remain visible.
    /// </summary>
    public void CheckOrderBubbleContents() {
        int activeInMain = 0;
        int activeInExtra = 0;
        for (int i = 0; i < thumbList.Count; i++) {
            if (thumbList[i].activeInHierarchy && !extraBubble[i]) {
                activeInMain++;
            }
        }
        if (activeInMain < 3) {
            MoveOrderToMainBubble();
        }
        for (int i = 0; i < thumbList.Count; i++) {
            if (thumbList[i].activeInHierarchy && extraBubble[i]) {
                activeInExtra++;
            }
        }
        if (activeInExtra == 0) {
            currentBubbleExtra.Hide();
        }
    }

    /// <summary>
    /// Scans from the end of the list, so the latest remaining extra order is promoted first; with
    /// visible extra orders at 3, 4 and 5, order 5 moves.
    /// </summary>
    public void MoveOrderToMainBubble() {
        for (int i = thumbList.Count - 1; i >= 0; i--) {
            if (extraBubble[i] && thumbList[i].activeInHierarchy) {
                currentBubble.AddObjectForKey(thumbList[i], orderList[i]);
                ordersInMainBubble++;
                extraBubble[i] = false;
                break;
            }
        }
    }

	/// <summary>
	/// Hides the extra bubble for two seconds, then shows it again with orders[snackIndex] added,
	/// but only while snackIndex is inside the list. The cast throws if that entry is not a snack
	/// order.
	/// </summary>
	IEnumerator WaitToShowNextSnack() {
        currentBubbleExtra.Hide();
        yield return new WaitForSeconds(2.0f);
        if (snackIndex < orders.Count) {
            currentBubbleExtra.Show();
            OrderNewSnack((SnackOrderData)orders[snackIndex]);
        }
    }

}
