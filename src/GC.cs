/// <summary>
/// Room limits and map size for one generated map; GC1 and GC2 hold other sets of values.
/// </summary>
public static class GC
{
	//マップの最小値と最大値
	public const int MIN_ROOM_WIDTH = 4;           //部屋の最小横幅
	public const int MIN_ROOM_HEIGHT = 4;		   //部屋の最小縦幅
	public const int MAX_ROOM_WIDTH = 8;		   //部屋の最大横幅
	public const int MAX_ROOM_HEIGHT = 8;		   //部屋の最大縦幅

	//マップの大きさ
	public const int MAP_WIDTH = 38;				//マップ全体の横幅
	public const int MAP_HEIGHT = 25;               //マップ全体の縦幅
	/// <summary>
	/// Room sizes must fit inside MAP_WIDTH and MAP_HEIGHT; 8 fits within 38 by 25.
	/// </summary>
	public const int MAP_SIZE = 5;                  //マップの継続数
}
