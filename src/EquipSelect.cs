/*
 * Holds the starting item IDs for a run in a static six-slot array. Start clears the array and
 * allocates a six-entry shortcut state array. One of the Select...Equip handlers then records the
 * difficulty in GameManager and writes that difficulty's item IDs into the leading slots.
 */
using UnityEngine;

public class EquipSelect : MonoBehaviour
{
    //easy:7, 4, 2, 2, 1, 11
    //normal:7, 2, 1, 11
    //hard:7, 11

    // Start is called before the first frame update
    public static int[] initialEquipment;
    /// <summary>
    /// Both static arrays are replaced here, so choices made before this object starts are
    /// discarded.
    /// </summary>
    void Start()
    {
        ShortcutManager.ShortcutRandamItemStatus = new ItemStatus.RandamItemState[6];

        //‰ŠúƒAƒCƒeƒ€‚ÌÝ’è
        #region
        //easy:7, 4, 2, 2, 1, 11
        //normal:7, 2, 1, 11
        //hard:7, 11

        initialEquipment = new int[6]; //0

        for(int i = 0; i < initialEquipment.Length; i++)
        {
            initialEquipment[i] = 0;
        }
        #endregion
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SelectEasy()
    {

    }
    public void SelectNormal()
    {

    }
    public void SelectHard()
    {

    }

    /// <summary>
    /// Fills all six slots, giving 7, 4, 2, 2, 1, 11.
    /// </summary>
    public void SelectEasyEquip()
    {
        GameManager.difficult = GameManager.Difficult.easy;

        //‰ŠúƒAƒCƒeƒ€‚ÌÝ’è
        initialEquipment[0] = 7;
        initialEquipment[1] = 4;
        initialEquipment[2] = 2;
        initialEquipment[3] = 2;
        initialEquipment[4] = 1;
        initialEquipment[5] = 11;
    }
    /// <summary>
    /// Writes only slots 0 to 3, so slots 4 and 5 keep their earlier values. From a freshly cleared
    /// array the result is 7, 2, 1, 11, 0, 0.
    /// </summary>
    public void SelectNormalEquip()
    {
        GameManager.difficult = GameManager.Difficult.normal;
        //‰ŠúƒAƒCƒeƒ€‚ÌÝ’è
        initialEquipment[0] = 7;
        initialEquipment[1] = 2; 
        initialEquipment[2] = 1; 
        initialEquipment[3] = 11;
    }
    /// <summary>
    /// Writes only slots 0 and 1. From a freshly cleared array the result is 7, 11, 0, 0, 0, 0.
    /// </summary>
    public void SelectHardEquip()
    {
        GameManager.difficult = GameManager.Difficult.hard;
        //‰ŠúƒAƒCƒeƒ€‚ÌÝ’è
        initialEquipment[0] = 7;
        initialEquipment[1] = 11;
    }
}
