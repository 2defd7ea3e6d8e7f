/*
 * Cell kinds for the map grid, and the four edges a start or exit can use.
 */
using UnityEngine;

//マップの種類
//未設定(初めから設定されていないことを確認するため!!)・外壁・内壁・部屋・通路・道
public enum MapID
{
    MAP_NOT_OBJECT,
    MAP_BOUNDARY,
    MAP_WALL,
    MAP_ROOM,
    MAP_TRAIL,
    MAP_ROAD,
    MAP_MAX
};

//出発地点・脱出地点
public enum StartExitDirection
{
	UP,
	DOWN,
	LEFT,
	RIGHT,
};
