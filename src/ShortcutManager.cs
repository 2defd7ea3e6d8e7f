/*
 * Keeps six quick slots of item ids, moves the selection among them, and has the player's
 * PlayerItemBox hold the selected item. Start clears the slots, copies in
 * EquipSelect.initialEquipment, draws each slot and equips slot 0. SaveEquipment copies the slots
 * back for the next stage. The static item text is set in Start, so ChangeItemText needs an
 * instance that has started.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The six item slots (children "1" to "6" of this object, each holding "Box1" to "Box6") and the
/// selected one; ids are table ids, 0 an empty slot. The slots are static so that they outlive
/// the stage, and Start fills them from EquipSelect.initialEquipment.
/// </summary>
public class ShortcutManager : MonoBehaviour {

    public static int[] ShortcutItem = new int[6];
    public static ItemStatus.RandamItemState[] ShortcutRandamItemStatus = new ItemStatus.RandamItemState[6];

    //選択中のアイテム名を出すテキスト
    static Text itemText;

    PlayerItemBox playerItemBox;
    private int selectNum;

    // Use this for initialization
    void Start () {
        itemText = transform.FindChild("ItemText").GetComponent<Text>();
        playerItemBox = GameObject.FindWithTag("Player").GetComponent<PlayerItemBox>();
        playerItemBox.SetShortcutItemBox();
        selectNum = 0;
        // The slots are emptied each time, so a previous stage's items carry over only through
        // initialEquipment.
        ShortcutItem = new int[6];
        if (EquipSelect.initialEquipment != null)
        {
            EquipSelect.initialEquipment.CopyTo(ShortcutItem, 0);
        }
        for (int i = 0; i < ShortcutItem.Length; i++)
        {
            playerItemBox.SetUI(i, ShortcutItem[i]);
        }
        EquipSelected();
        if (IsPossessionTorch())
        {
            // With a torch in any slot, EquipTorch(11) puts it in hand as well as the selected
            // item.
            playerItemBox.EquipTorch(11);
        }
    }

    //アイテムボックスのセット
    public void setPlayerItemBox(PlayerItemBox p)
    {
        playerItemBox = p;
    }

    //次のステージにアイテムを持っていく
    public static void SaveEquipment()
    {
        EquipSelect.initialEquipment = (int[])ShortcutItem.Clone();
    }

    public static void ChangeItemText(string name)
    {
        itemText.text = name;
    }

    //マウスホイールで選択を移す
    public void changeShortcut(float scroll)
    {
        // Selection wraps around: up from 5 gives 0, and down from 0 gives (0 + 6 - 1) % 6 = 5. A
        // scroll of zero counts as down.
        if (scroll > 0)
        {
            selectShortcut((selectNum + 1) % ShortcutItem.Length);
        }
        else
        {
            selectShortcut((selectNum + ShortcutItem.Length - 1) % ShortcutItem.Length);
        }
    }

    //スロットを選び、そのアイテムに持ち替える
    public void selectShortcut(int num)
    {
        selectNum = num;
        playerItemBox.DeleteWeapon();
        EquipSelected();
    }

    //選択中のアイテムを手に持つ
    void EquipSelected()
    {
        ChangeItemText(GetSelectShortcutItemName());
        // The torch is left out here because it is held through EquipTorch instead.
        if (GetSelectShortcutItemName() != "たいまつ")
        {
            playerItemBox.Equip(ShortcutItem[selectNum], ShortcutRandamItemStatus[selectNum]);
        }
    }

    public int GetShortcutNum()
    {
        return selectNum;
    }

    public string GetSelectShortcutItemName()
    {
        if (ShortcutItem[selectNum] == 0)
        {
            return string.Empty;
        }
        // Table id n is stored at row n - 1.
        return GameManager.entityItem.param[ShortcutItem[selectNum] - 1].name;
    }

    public void deleteShortcut(int id, int num)
    {
        ShortcutItem[num] = 0;
        ShortcutRandamItemStatus[num] = null;
        // The slot is found by the "i" / "Box"+i layout, with i one more than the index.
        transform.FindChild((num + 1).ToString()).FindChild("Box" + (num + 1)).GetComponent<ShortcutZone>().ChangeUI(null);
        if (num == selectNum)
        {
            ChangeItemText(string.Empty);
        }
    }

    public bool IsPossessionTorch()
    {
        for (int i = 0; i < ShortcutItem.Length; i++)
        {
            if (ShortcutItem[i] != 0 && GameManager.entityItem.param[ShortcutItem[i] - 1].name == "たいまつ")
            {
                return true;
            }
        }
        return false;
    }
}
