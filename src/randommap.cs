using UnityEngine;

public class RoomInfo2
{
    
    public int baseX;    // ルーム左上のX座標
    public int baseY;    // ルーム左上のY座標
    public int width;    // ルームの幅
    public int height;   // ルームの高さ

};

/// <summary>
/// A split area of the grid, holding the room placed inside it. The room always lies within the
/// area's bounds.
/// </summary>
public class Space2 
{
	public int baseX;    // ルーム左上のX座標
	public int baseY;    // ルーム左上のY座標
	public int width;    // ルームの幅
	public int height;   // ルームの高さ
	public RoomInfo2 room = new RoomInfo2();
}
