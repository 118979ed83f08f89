/*
 * Switches a dropdown entry between its selected look (pressed colour with outline on) and its
 * normal look (normal colour with outline off).
 */
using UnityEngine;
using UnityEngine.UI;

public class DropdownItem : MonoBehaviour {
    public Text text;
    public Outline outline;
    public Color colorNormal;
    public Color colorPressed;
    
    public void DropdownItemSelected(bool selected) {
        if(selected) {
            text.color = colorPressed;
            outline.enabled = true;
        }
        else {
            text.color = colorNormal;
            outline.enabled = false;
        }
    }
}
