/*
 * Keeps a text label showing the customer count from the latest CustomerServeEvent, listening only
 * while the component is enabled.
 */
using TalnoRa;
using UnityEngine;
using UnityEngine.UI;

public class CustomerPanel : MonoBehaviour
{
    // Inspector Assigned

    [SerializeField]
    private Text customerText;

    private void OnEnable()
    {
        // Listen to event

        EventManager.Instance.AddListener<CustomerServeEvent>(DidServeCustomer);
    }

    /// <summary>
    /// Removes the listener; the null check lets this run when no EventManager instance remains.
    /// </summary>
    private void OnDisable()
    {
        // Remove listener

        if (EventManager.Instance != null)
        {
            EventManager.Instance.RemoveListener<CustomerServeEvent>(DidServeCustomer);
        }
    }

    // Methods
    private void DidServeCustomer(CustomerServeEvent serveEvent)
    {
        int customers = serveEvent.customers;

        customerText.text = "" + customers;
    }
}
