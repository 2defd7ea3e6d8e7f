/*
 * Holds one space rectangle and the RoomInfo room placed inside it.
 */
using UnityEngine;

public class Space
{
	//部屋を包含できる空間分割のステータス
	public int baseX;
	public int baseY;
	public int width;
	public int height;
	public RoomInfo room = new RoomInfo();		//部屋情報 空間に包含される
}
