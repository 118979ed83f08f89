/*
 * Manages the customers who walk to the shop's drop points and later leave. Handlers for game
 * phase, closing time and tutorial events set the open, spawning and boss flags, and they start,
 * pause or stop an arrival coroutine that is wrapped in a Task and keeps renewing itself. Each
 * spawn claims a free drop point, creates a walker and records it in the occupied list, the
 * customers table and a live count. The Customer reports back through DidLeaveShop and
 * SpaceVacated, which undo that bookkeeping. Once the shop is closed and empty, tips are collected
 * and, after a short delay, the outro starts.
 */
using UnityEngine;
using System.Collections;
using Inutil;
using System.Collections.Generic;

public class CustomerArea : MonoBehaviour, ICustomerDelegate
{
    public GameObject customerPrefab;
    public GameObject specialCustomerPrefab;

    [SerializeField]
    private Transform leftStart;
    [SerializeField]
    private Transform rightStart;
    [SerializeField]
    private Transform walkers;
    [SerializeField]
    private float walkSpeed = 5f;

    /// <summary>
    /// One entry per customer slot. occupied is built in Start with the same length, and every slot
    /// index refers to a position in both lists.
    /// </summary>
    public List<Transform> dropPoints;

    /// <summary>
    /// The number of live customers: it goes up on each spawn and down in DidLeaveShop when the
    /// object is destroyed.
    /// </summary>
    private int currentCustomerCount;
    /// <summary>
    /// The tutorial PauseCustomerWalkin event clears this flag so that departures and phase changes
    /// do not restart arrivals.
    /// </summary>
    private bool shouldSpawn = true;

    /// <summary>
    /// occupied[i] is true while drop point i is claimed. It is freed in SpaceVacated, separately
    /// from the count decrement in DidLeaveShop.
    /// </summary>
    private List<bool> occupied;
    /// <summary>
    /// Maps slot index to customer GameObject. Hashtable.Add throws on a duplicate key, so a slot
    /// must be removed in SpaceVacated before it is used again.
    /// </summary>
    private Hashtable customers;
    private Task customerTask;
    private bool storeIsOpen;
    /// <summary>
    /// Set on boss days, when only the special customer is spawned and any vacated slot ends the
    /// day.
    /// </summary>
    private bool bossMode;

    #region ICustomerDelegate
    void ICustomerDelegate.DidLeaveShop(Customer customer)
    {
        Destroy(customer.gameObject);
        currentCustomerCount--;
        // When the last customer leaves while the shop is open and walk-ins are allowed, a fresh
        // arrival loop replaces any pending one. The next batch therefore comes at once instead of
        // after the arrival delay.
        if (currentCustomerCount == 0 && storeIsOpen && shouldSpawn && !bossMode)
        {
            if (customerTask != null)
            {
                customerTask.Stop();
                customerTask = null;
            }
            customerTask = new Task(this, CustomerArrive(), true);
        }
        // Called on every departure so that tip collection after closing fires as soon as the
        // count reaches zero.
        GetUncollectedTips();
    }
    #endregion

    void OnEnable()
    {
        // These listeners are removed in OnDisable, which checks first that the singleton still
        // exists during teardown.
        Singleton<EventManager>.Instance.AddListener<GamePhaseEvent>(GamePhaseDidChange);
        Singleton<EventManager>.Instance.AddListener<TimeRoutineEvent>(OnFinishWait);
        Singleton<EventManager>.Instance.AddListener<TutorialActionEvent>(TutorialEventReceived);
    }

    void OnDisable()
    {
        if (Singleton<EventManager>.Instance != null)
        {
            Singleton<EventManager>.Instance.RemoveListener<GamePhaseEvent>(GamePhaseDidChange);
            Singleton<EventManager>.Instance.RemoveListener<TimeRoutineEvent>(OnFinishWait);
            Singleton<EventManager>.Instance.RemoveListener<TutorialActionEvent>(TutorialEventReceived);
        }
    }

    void GamePhaseDidChange(GamePhaseEvent eventPhase)
    {
        GamePhase currentPhase = eventPhase.phase;
        switch (currentPhase)
        {
            case GamePhase.Intro:
                storeIsOpen = true;
                break;
            case GamePhase.Game:
                // With 9 days played, (9 + 1) % 10 == 0, so this is a boss day; with 10 days
                // played the sum is 11, which gives a normal day.
                if ((PlayerData.Instance.GetDaysForCurrentVenue() + 1) % 10 == 0)
                {
                    bossMode = true;
                    SpecialCustomerArrive();
                }
                else
                {
                    bossMode = false;
                    if (shouldSpawn)
                    {
                        // An existing task is reused so that a paused loop resumes instead of a
                        // second loop starting.
                        if (customerTask == null)
                        {
                            customerTask = new Task(this, CustomerArrive(), true);
                        }
                        customerTask.StartOrResume();
                    }
                }
                break;
            case GamePhase.Pause:
                break;
            case GamePhase.Outro:
                break;
        }
    }

    void Awake()
    {
        customers = new Hashtable();
    }
    
	// Use this for initialization
	void Start ()
    {
        currentCustomerCount = 0;
        occupied = new List<bool>();
        // All slots start free. dropPoints must be filled before Start, because the length of
        // occupied is fixed here.
        for (int i = 0; i < dropPoints.Count; i++)
        {
            occupied.Add(false);
        }
	}

    /// <summary>
    /// Spawns one batch, waits for the arrival rate, then sets customerTask to a new Task running a
    /// fresh copy of this routine. The loop therefore continues until something stops or drops that
    /// task.
    /// </summary>
    IEnumerator CustomerArrive()
    {
        int customerQty = Singleton<GameManager>.Instance.GetCustomersPerArrival();
        var i = 0;
        while (i < customerQty)
        {
            int nextIndex = RandomAvailableIndex();
            // No free slot. For example, with a batch of 3 and two free points, two customers
            // spawn, and the third attempt reports one miss and ends the batch.
            if (nextIndex >= occupied.Count || nextIndex < 0)
            {
                Singleton<GameManager>.Instance.CustomerMissed();
                break;
            }
            GenerateCustomer(nextIndex, false);
            i++;
        }
        yield return new WaitForSeconds(Singleton<GameManager>.Instance.GetArrivalRate());
        customerTask = new Task(this, CustomerArrive(), true);
    }

    private void SpecialCustomerArrive()
    {
        // The boss customer always takes slot 1, so at least two drop points are required.
        var index = 1;
        GenerateCustomer(index, true);
        occupied[index] = true;
    }

    /// <summary>
    /// Picks uniformly among the free slots; integer Random.Range excludes its upper bound, so the
    /// pick is a valid position in availableIndices. Returns -1 when every slot is taken.
    /// </summary>
    private int RandomAvailableIndex()
    {
        List<int> availableIndices = new List<int>();
        for (int i = 0; i < occupied.Count; i++)
        {
            if (!occupied[i])
            {
                availableIndices.Add(i);
            }
        }

        if (availableIndices.Count > 0)
        {
            int randomIndex = Random.Range(0, availableIndices.Count);
            return availableIndices[randomIndex];
        }
        else
        {
            return -1;
        }
    }

    private Customer GenerateCustomer(int index, bool special)
    {
        var dropPoint = dropPoints[index];

        // Gives 0 or 1: 0 enters from the left and exits to the right, and 1 does the reverse.
        int entryIndex = Random.Range(0, 2);
        Transform start;
        Transform exit;
        if (entryIndex == 0)
        {
            start = leftStart;
            exit = rightStart;
        }
        else
        {
            exit = leftStart;
            start = rightStart;
        }

        Customer customer;
        GameObject customerObject;
        
        if (!special)
        {
            customerObject = Instantiate(customerPrefab, start.position, Quaternion.identity) as GameObject;
        }
        else
        {
            customerObject = Instantiate(specialCustomerPrefab, start.position, Quaternion.identity) as GameObject;
        }

        customerObject.transform.SetParent(walkers);

        var customerWalker = customerObject.GetComponent<CustomerWalker>();
        customerWalker.walkSpeed = walkSpeed;
        customerWalker.SetData(start.position, dropPoint.position, exit.position);

        customer = customerObject.GetComponent<Customer>();
        customer.customerDelegate = this;
        var raceKey = Singleton<GameManager>.Instance.GetRandomCustomerForCurrentVenue(special);
        customer.SetData(index, new CustomerKey(raceKey));
        customer.MakeOrder();
        // The index must not already be in customers, or Add throws.
        customers.Add(index, customerObject);
        occupied[index] = true;
        currentCustomerCount++;

        return customer;
    }

    /// <summary>
    /// Tutorial variant: always uses the regular prefab, and the caller chooses the slot,
    /// direction, customer key and preset order instead of leaving them to chance.
    /// </summary>
    private Customer GenerateCustomerAtPosition(int index, CustomerKey key, string orderPreset, bool isLTR)
    {
        var dropPoint = dropPoints[index];

        Transform start;
        Transform exit;
        if (isLTR)
        {
            start = leftStart;
            exit = rightStart;
        }
        else
        {
            exit = leftStart;
            start = rightStart;
        }

        Customer customer;
        GameObject customerObject;

        customerObject = Instantiate(customerPrefab, start.position, Quaternion.identity) as GameObject;
        customerObject.transform.SetParent(walkers);
        CustomerWalker customerWalker = customerObject.GetComponent<CustomerWalker>();
        customerWalker.walkSpeed = walkSpeed;
        customerWalker.SetData(start.position, dropPoint.position, exit.position);

        customer = customerObject.GetComponent<Customer>();
        customer.customerDelegate = this;
        customer.SetData(index, key);
        customer.MakeOrderWithPreset(orderPreset);
        customers.Add(index, customerObject);
        occupied[index] = true;
        currentCustomerCount++;
        return customer;
    }

    public void GetUncollectedTips()
    {
        // Runs after closing once no customers remain, or on every call in boss mode. It makes
        // each Tip object in the scene run CreateTip.
        if ((!storeIsOpen && currentCustomerCount == 0) || bossMode)
        {
            var allTips = FindObjectsOfType(typeof(Tip)) as Tip[];
            foreach (var tip in allTips)
            {
                tip.CreateTip();
            }

            // Day-end audio plays except in boss mode while the shop is still open, such as when
            // the boss customer leaves mid-day.
            if (!bossMode || !storeIsOpen)
            {
                Singleton<GameManager>.Instance.PlayDayEndAudio();
            }
        }
    }

    public void SpaceVacated(int position)
    {
        occupied[position] = false;
        customers.Remove(position);
        // A boss day ends as soon as any slot is freed.
        if (bossMode)
        {
            Singleton<GameManager>.Instance.ForceEndDay();
        }
        CheckIfEmpty();
    }

    void CheckIfEmpty()
    {
        var allVacant = true;
        foreach (bool isOccupied in occupied)
        {
            if (isOccupied)
            {
                allVacant = false;
                break;
            }
        }

        // The outro needs both closing time and every slot free. Whichever of SpaceVacated or
        // OnFinishWait first sees that state starts it.
        if (allVacant && !storeIsOpen)
        {
            StartCoroutine(CloseShopRoutine());
        }
    }

    IEnumerator CloseShopRoutine()
    {
        yield return new WaitForSeconds(0.4f);
        Singleton<GameManager>.Instance.StartOutro();
    }

    #region EventHandling
    public void OnFinishWait(TimeRoutineEvent routineEvent)
    {
        // Closing time: the arrival loop is stopped so no new customers spawn. The two checks
        // below then end the day if nobody is left.
        storeIsOpen = false;
        if (customerTask != null)
        {
            customerTask.Stop();
            customerTask = null;
        }
        GetUncollectedTips();
        CheckIfEmpty();
    }

    public void TutorialEventReceived(TutorialActionEvent tutorialEvent)
    {
        if (tutorialEvent.eventKey == "PauseCustomerWalkin")
        {
            var pauseFlag = tutorialEvent.table.GetValueForKey("IsPaused");
            bool isPaused;
            // TryParse yields false for a missing or invalid value, so anything other than a
            // parsable true resumes walk-ins.
            bool.TryParse(pauseFlag, out isPaused);
            if (isPaused)
            {
                shouldSpawn = false;
                if (customerTask != null)
                {
                    customerTask.Pause();
                }
            }
            else
            {
                shouldSpawn = true;
                if (customerTask != null)
                {
                    customerTask.StartOrResume();
                }
                else
                {
                    customerTask = new Task(this, CustomerArrive(), true);
                }
            }
        }
        else if (tutorialEvent.eventKey == "PauseCustomerPatience")
        {
            var pauseFlag = tutorialEvent.table.GetValueForKey("IsPaused");
            bool isPaused;
            bool.TryParse(pauseFlag, out isPaused);
            foreach (var value in customers.Values)
            {
                if (value != null)
                {
                    var go = (GameObject)value;
                    // value is compared by reference, while the GameObject comparison uses Unity's
                    // overloaded equality, which also treats destroyed objects as null.
                    if (go != null)
                    {
                        var customer = go.GetComponent<Customer>();
                        customer.Pause(isPaused);
                    }
                }
            }
        }
        else if (tutorialEvent.eventKey == "ActivateCustomerCups")
        {
            foreach (var value in customers.Values)
            {
                if (value != null)
                {
                    var go = (GameObject)value;
                    var customer = go.GetComponent<Customer>();
                    var isActiveFlag = tutorialEvent.table.GetValueForKey("IsActive");
                    bool isActive;
                    bool.TryParse(isActiveFlag, out isActive);
                    customer.ActivateCup(isActive);
                }
            }
        }
        else if (tutorialEvent.eventKey == "SpawnCustomer")
        {

            var index = tutorialEvent.table.GetValueForKey("Index");
            var presetKey = tutorialEvent.table.GetValueForKey("PresetKey");
            var raceKey = tutorialEvent.table.GetValueForKey("RaceKey");
            var key = new CustomerKey(raceKey, presetKey);
            var orders = tutorialEvent.table.GetValueForKey("Orders");
            var direction = tutorialEvent.table.GetValueForKey("Direction");
            var instantBoosterFlag = tutorialEvent.table.GetValueForKey("InstantBooster");
            var instant = false;
            // InstantBooster is optional; when it is absent or empty, instant stays false.
            if (instantBoosterFlag != null && instantBoosterFlag.Length > 0)
            {
                bool.TryParse(instantBoosterFlag, out instant);
            }
            int indexInt;
            // An Index that cannot be parsed falls back to slot 0.
            int.TryParse(index, out indexInt);
            // Any Direction other than exactly "LTR" walks right to left.
            var customer = GenerateCustomerAtPosition(indexInt, key, orders, direction == "LTR");
            customer.showBoosterInstantly = instant;
        }
    }
    #endregion
}
