using UnityEngine;
/// <summary>
/// A rectangle of grid cells produced by splitting, together with the room placed inside it.
/// </summary>
public class Space1 {

	public int baseX;    //左の座標
    public int baseY;    //上の座標
    public int width;    //幅
    public int height;   //高さ

    public RoomInfo1 room=new RoomInfo1();   //部屋情報
}
