/*
 * Shows the thumbnail for a snack order in a UI Image. It looks the sprite up by the order
 * detail's thumbnail key and resizes the Image to the sprite's native size.
 */
using Lanretor.AssetLoader;
using Lanretor.Touch;
using UnityEngine;
using UnityEngine.UI;

public class SnackDisplay : MonoBehaviour {
    [SerializeField] private Image spriteDisplay;

    private SnackOrderData orderData;

    public void SetSnackOrderData(SnackOrderData orderData) {
        this.orderData = orderData;

        Sprite thumb = AssetLoader.Instance.ObjectForKey<Sprite>(orderData.Detail.bundle.thumbnail, typeof(Sprite));
        spriteDisplay.sprite = thumb;

        spriteDisplay.SetNativeSize();
    }
}
