/*
 * Shows a text value on an expense sprite and, when its animation finishes, reports its own
 * GameObject to the ExpenseSpriter found by tag in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExpenseSprite : MonoBehaviour {

    [SerializeField]
    Text text;

    [SerializeField]
    Animator animator;

    ExpenseSpriter expenseSpriter;

    void Awake() {
        expenseSpriter = GameObject.FindWithTag("ExpenseSpriter").GetComponent<ExpenseSpriter>();
    }

    public void SetValue(string value) {
        text.text = value;
    }

    public void DidFinishAnimation() {
        expenseSpriter.DidAnimate(gameObject);
    }
}
