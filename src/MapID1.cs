/*
 * The same cell kinds as MapID, declared as a separate enum type.
 */
using UnityEngine;

//マップの種類
//未設定(初めから設定されていないことを確認するため!!)・外壁・内壁・部屋・通路・道
public enum MapID1
{
    MAP_NOT_OBJECT,
    MAP_BOUNDARY,
    MAP_WALL,
    MAP_ROOM,
    MAP_TRAIL,
    MAP_ROAD,
    MAP_MAX
};
