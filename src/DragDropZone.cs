/*
 * Drop target for slot icons: a drop forwards to the icon last pressed through Drag.downUI, and
 * Equip selects a shortcut slot by zero-based index on the object tagged Shortcut.
 */
using UnityEngine;

public class DragDropZone : MonoBehaviour {

    public static GameObject touchObj;
    PlayerItemBox playerItemBox;

	// Use this for initialization
	void Start () {
	}

    public void enterUI()
    {
    }


    public void exitUI()
    {
    }

    //ドロップ時
    public void dropUI()
    {
        touchObj.GetComponent<Drag>().dropChangeUI();
    }

    public void Equip(int id)
    {
        //クリックしたスロットを選び、そのアイテムを装備する
        GameObject.FindWithTag("Shortcut").GetComponent<ShortcutManager>().selectShortcut(id);
    }

    //アイテムボックスのセット
    public void setPlayerItemBox(PlayerItemBox p)
    {
        playerItemBox = p;
    }
}
