public static class GC1
{
    //マップの最小値と最大値
    public const int MIN_ROOM_WIDTH = 4;           //部屋の最小横幅
    public const int MIN_ROOM_HEIGHT = 4;          //部屋の最小縦幅
    public const int MAX_ROOM_WIDTH = 8;           //部屋の最大横幅
    public const int MAX_ROOM_HEIGHT = 8;          //部屋の最大縦幅

    //マップの大きさ
    public const int MAP_WIDTH = 20;                //マップ全体の横幅
    public const int MAP_HEIGHT = 20;               //マップ全体の縦幅
    /// <summary>
    /// A 20 by 20 map with rooms up to 8 leaves little space, so rooms must fit with their walls.
    /// </summary>
    public const int MAP_SIZE = 4;                  //マップの継続数
}
