/*
 * Plain data holder for a room rectangle: base corner, width and height.
 */
using UnityEngine;

public class RoomInfo
{
	//部屋は空間情報の中に存在するので，空間を分割して部屋情報を作る（マップも渡されるケースも考慮してこいつをいれた）
	public int baseX;
	public int baseY;
	public int width;
	public int height;		
}
