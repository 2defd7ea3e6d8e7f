using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One shortcut box (Box1 to Box6): shows the icon of the item in its slot.
/// </summary>
public class ShortcutZone : MonoBehaviour {

    public void ChangeUI(Sprite sprite)
    {
        gameObject.GetComponent<Image>().sprite = sprite;
    }
}
