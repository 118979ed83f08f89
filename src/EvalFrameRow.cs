/*
 * A labelled row with a title, a value text and a thumbnail. SetValues replaces all three, and
 * value is public so EvalFrame can update the number directly during its count-up.
 */
using UnityEngine;
using UnityEngine.UI;

public class EvalFrameRow : MonoBehaviour {

    [SerializeField]
    private Text title;
    [SerializeField]
    public Text value;
    [SerializeField]
    private Image thumbnail;
    [SerializeField]
    private RectTransform valueParent;

    [SerializeField]
    private float spacing = 10f;

    public void SetValues(string title, string value, Sprite thumbnail) {
        this.thumbnail.sprite = thumbnail;
        this.title.text       = title;
        this.value.text       = value;
    }

    void Start() {
    }

    void Update() {
    }
}
