/*
 * Another copy of the MapID cell kinds, declared as its own type.
 */
using UnityEngine;

//マップの種類
//未設定(初めから設定されていないことを確認するため!!)・外壁・内壁・部屋・通路・道
public enum MapID2
{
    MAP_NOT_OBJECT,
    MAP_BOUNDARY,
    MAP_WALL,
    MAP_ROOM,
    MAP_TRAIL,
    MAP_ROAD,
    MAP_MAX
};
