using UnityEngine;
/// <summary>
/// A room's rectangle in grid cells; its outer ring of cells is wall.
/// </summary>
public class RoomInfo1 {

    //部屋の左座標
    public int baseX;

    //部屋の上座標
    public int baseY;

    //部屋の幅
    public int width;

    //部屋の高さ
    public int height;
}
