public static class GC2
{
    //マップの最小値と最大値
    public const int MIN_ROOM_WIDTH = 4;           //部屋の最小横幅
    public const int MIN_ROOM_HEIGHT = 4;          //部屋の最小縦幅
    public const int MAX_ROOM_WIDTH = 5;           //部屋の最大横幅
    /// <summary>
    /// Rooms range only from 4 to 5 here, sized to the small 16 by 16 map.
    /// </summary>
    public const int MAX_ROOM_HEIGHT = 5;          //部屋の最大縦幅

    //マップの大きさ
    public const int MAP_WIDTH = 16;                //マップ全体の横幅
    public const int MAP_HEIGHT = 16;               //マップ全体の縦幅
    public const int MAP_SIZE = 4;                  //マップの継続数
}
