/*
 * Drives one inventory slot icon: it follows the pointer while dragged, snaps back to its recorded
 * position on release, and selects its slot on click. When dropped on the drop zone it resets its
 * sprite, selects the slot and drops that item. InitStatus should run first so the home position
 * and default sprite are recorded.
 */
using UnityEngine;
using UnityEngine.UI;

public class Drag : MonoBehaviour {

    private Vector3 firstPosition = new Vector3(0, 0, 0);
    private Sprite defSprite;
    private bool isDragBegin;

    // Use this for initialization
    void Start () {
        //装備アイコンの位置を初期化
        firstPosition = transform.position;
    }
	
	// Update is called once per frame
	void Update () {
 
    }

    public void upUI()
    {
        transform.position = firstPosition;
    }

    public void downUI()
    {
        DragDropZone.touchObj = this.gameObject;
        // Registers this icon as the one DragDropZone.dropUI will act on, and moves it to sibling
        // index 8 so it draws over the other slot icons.
        this.gameObject.transform.SetSiblingIndex(8);
    }

    //ドラッグ開始
    public void dragBegin()
    {
        isDragBegin = true;
    }

    //ドラッグ中
    public void dragUI()
    {
        transform.position = Input.mousePosition;
    }

    //ドラッグ終了
    public void dragEnd()
    {
        isDragBegin = false;
    }

    public void clickUI()
    {
        //ドラッグと判別された場合は以下の処理をしない
        if (isDragBegin == false)
        {
            //装備するアイテムを切り換える
            int i = int.Parse(transform.name.Substring(3, 1));
            // The fourth character of the object name is read as a one-digit slot number, so a
            // name with '3' there becomes slot index 2.
            i--;
            GameObject.Find("DropZone").gameObject.GetComponent<DragDropZone>().Equip(i);
        }
    }

    public void dropChangeUI()
    {
        this.gameObject.GetComponent<Image>().sprite = defSprite;
        int i = int.Parse(transform.name.Substring(3, 1));
        i--;
        //落としたスロットを選び、そのアイテムを捨てる
        GameObject.Find("DropZone").gameObject.GetComponent<DragDropZone>().Equip(i);
        GameObject.FindWithTag("Player").GetComponent<PlayerItemBox>().DropItem();
    }

    public void InitStatus()
    {
        firstPosition = transform.position;
        defSprite = this.gameObject.GetComponent<Image>().sprite;
    }

}
