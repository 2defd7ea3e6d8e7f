/*
 * Builds a random dungeon on a Unity scene from an integer grid indexed [row, column]. Start
 * repeatedly clears the grid, recursively cuts it into leaf spaces separated by MAP_BOUNDARY lines
 * (Split, SplitX, SplitY) and carves one walled room into each leaf (MakeRoom), retrying until the
 * layout has enough leaves and no oversized room. PutMap then joins every room to its neighbouring
 * boundary lines with corridors and doors, turns each grid cell into a prefab at world position
 * (row*5, height, column*5), opens a start and a goal on the outer edge, walls the remaining edge
 * boundary cells and scatters keys and traps. Every spawned object is parented under the object
 * tagged MAP.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;



public class Randam : MonoBehaviour {

	public MapID syurui;
	private int mapnum;
	/// <summary>
	/// Grid of MapID values cast to int, indexed [row, column]; every generation step reads and
	/// writes it.
	/// </summary>
	private int[,] g_map = new int[GC.MAP_HEIGHT,GC.MAP_WIDTH];  

    /// <summary>
    /// Root space covering the whole grid; Split reads it but never changes its own fields, so it
    /// is reused on every retry.
    /// </summary>
    Space g_space = new Space();         //区切られた空間
    /// <summary>
    /// Leaf spaces produced by Split, each holding one room; MakeRoom, MakeTrail and putObject all
    /// walk this list.
    /// </summary>
    List<Space> g_spaceVec = new List<Space>();

	public GameObject Player;
	public GameObject Enemy;
	public GameObject Wall;
	public GameObject Trail;
	public GameObject Room;
	public GameObject MapNotObject;
	public GameObject BoundAry;
	public GameObject StartRoom;
	public GameObject doorP;
	public GameObject door1;
	public GameObject door1_tate;
	public GameObject key;
	public GameObject fire_trap;
	public GameObject up_trap;
	/// <summary>
	/// Parent for all instantiated objects, found in Start.
	/// </summary>
	GameObject Map;
	/// <summary>
	/// Scratch reference for the most recently instantiated object.
	/// </summary>
	GameObject obj;



	int c=0;
	void Start () {
		Map=GameObject.FindGameObjectWithTag ("MAP").gameObject;

		for(int i=0;i< GC.MAP_HEIGHT;i++) {
			for(int j=0;j<GC.MAP_WIDTH;j++) {
				g_map[i,j] = 0;
			}
		}
		g_space.height = GC.MAP_HEIGHT;
		g_space.width = GC.MAP_WIDTH;
		
		bool tf=true;
		while(tf)
		{
			InitMap ();
			// Split only appends, so without clearing, leaves from a rejected attempt would stay
			// in the list.
			g_spaceVec.Clear ();
			MakeMap();
			c++;
			// Fewer than 20 leaves rejects the layout outright; otherwise the loop exits only if
			// no room's interior (size minus its two wall cells) exceeds the maximum.
			if (g_spaceVec.Count < 20) {
				continue;
			} else{
				int n = g_spaceVec.Count;
				tf = false;
				for (int j = 0; j < n; j++) {
					if (g_spaceVec [j].room.height - 2 > GC.MAX_ROOM_HEIGHT)
						tf = true;
					if (g_spaceVec [j].room.width - 2 > GC.MAX_ROOM_WIDTH)
						tf = true;
				}
			}
		}
		// Generation must finish before this point, because PutMap instantiates objects that
		// cannot be undone by a retry.
		PutMap ();						//迷路をマップにて表示
		// World (95, 1, 60) corresponds to grid row 19, column 12 under the cell*5 mapping.
		obj=Instantiate(Enemy,new Vector3(95f,1f,60f),Quaternion.Euler(0f,0f,0f)) as GameObject;
		obj.transform.parent=Map.transform;


	}
	

	void Update () {
	
	}









    //左右分割
    void SplitX(ref Space t_room, ref Space splited_room1, ref Space splited_room2)
    {
        if (t_room.width > GC.MIN_ROOM_WIDTH * 2)
        {
            // Both halves keep at least the minimum width. For example, with baseX 0, width 20 and
            // a minimum of 4, Random.Range(0, 12) gives 0..11, so spX is 4..15; the left half is
            // 4..15 wide and the right half 20-(spX+1), also 4..15.
            int spX = t_room.baseX + (Random.Range(0, t_room.width - GC.MIN_ROOM_WIDTH * 2) + GC.MIN_ROOM_WIDTH);

            for (int i = t_room.baseY; i < t_room.baseY + t_room.height; i++)
            {
                g_map[i,spX] = (int)MapID.MAP_BOUNDARY;
            }

            splited_room1.baseX  = t_room.baseX;
            splited_room1.baseY  = t_room.baseY;
            splited_room1.width  = spX - t_room.baseX;
            splited_room1.height = t_room.height;

            // The cut column itself belongs to neither half; it stays a MAP_BOUNDARY line that MakeTrail
            // corridors later cross.
            splited_room2.baseX  = spX + 1;
            splited_room2.baseY  = t_room.baseY;
            splited_room2.width  = t_room.width + t_room.baseX - (spX + 1);
            splited_room2.height = t_room.height;
        }
    }

    //上下分割
    void SplitY(ref Space t_room, ref Space splited_room1, ref Space splited_room2)
    {
        if (t_room.height > GC.MIN_ROOM_HEIGHT * 2)
        {
            // Same arithmetic as SplitX on the vertical axis, so both halves are at least the
            // minimum height.
            int spY = t_room.baseY + (Random.Range(0, t_room.height - GC.MIN_ROOM_HEIGHT * 2) + GC.MIN_ROOM_HEIGHT);

            for (int i = t_room.baseX; i < t_room.baseX + t_room.width; i++)
            {
                g_map[spY,i] = (int)MapID.MAP_BOUNDARY;
            }

            splited_room1.baseX  = t_room.baseX;
            splited_room1.baseY  = t_room.baseY;
            splited_room1.width  = t_room.width;
            splited_room1.height = spY - t_room.baseY;

            splited_room2.baseX = t_room.baseX;
            splited_room2.baseY = spY + 1;
            splited_room2.width = t_room.width;
            splited_room2.height = t_room.height + t_room.baseY - (spY + 1);
        }
    }

    //再帰分割関数
    void Split(ref Space t_room)
    {
        Space sp1 = new Space();
        Space sp2 = new Space();
        // Set to 1 only when a cut was made; it decides between recursing and recording a leaf.
        int pt = 0;

        // Only one randomly chosen axis is tried. If that axis is too small, the space becomes a
        // leaf even when the other axis could still be cut, which is how long strips arise that
        // Start later rejects.
        if (Random.Range(0, 2) == 1)
        {
            if (t_room.width > GC.MIN_ROOM_WIDTH * 2)
            {
                SplitX(ref t_room, ref sp1, ref sp2);
                pt = 1;
            }
        }
        else
        {
            if (t_room.height > GC.MIN_ROOM_HEIGHT * 2)
            {
                SplitY(ref t_room, ref sp1, ref sp2);
                pt = 1;
            }
        }

        if (pt == 1)
        {
            Split(ref sp1);
            Split(ref sp2);
        }
        else
        {
            g_spaceVec.Add(t_room);   //立てるのは末端の空間のみにする
        }
    }

    //部屋づくり
    void MakeRoom()
    {
        int n = g_spaceVec.Count;

        for (int i = 0; i < n; i++)
        {
            // Room sides range from 4 up to the full leaf size; the outer ring becomes MAP_WALL, so
            // the floor inside is 2 to size-2 cells.
            g_spaceVec [i].room.width =  Random.Range(0, g_spaceVec[i].width  - GC.MIN_ROOM_WIDTH + 1) + GC.MIN_ROOM_WIDTH;
            g_spaceVec [i].room.height = Random.Range(0, g_spaceVec[i].height - GC.MIN_ROOM_HEIGHT + 1) + GC.MIN_ROOM_HEIGHT;

            g_spaceVec [i].room.baseX = g_spaceVec[i].baseX + Random.Range(0, g_spaceVec[i].width  - g_spaceVec[i].room.width + 1);
            g_spaceVec [i].room.baseY = g_spaceVec[i].baseY + Random.Range(0, g_spaceVec[i].height - g_spaceVec[i].room.height + 1);

            for (int j = g_spaceVec[i].room.baseY; j < g_spaceVec[i].room.baseY + g_spaceVec[i].room.height; j++)
            {
                for (int k = g_spaceVec[i].room.baseX; k < g_spaceVec[i].room.baseX + g_spaceVec[i].room.width;  k++)
                {
                    // The outer ring of the rectangle is written as wall and the inside as floor.
                    if (j == g_spaceVec[i].room.baseY ||
                        j == g_spaceVec[i].room.baseY + g_spaceVec[i].room.height-1 ||
                        k == g_spaceVec[i].room.baseX ||
                        k == g_spaceVec[i].room.baseX + g_spaceVec[i].room.width-1)
                        g_map[j,k] = (int)MapID.MAP_WALL;
                    else
                        g_map[j,k] = (int)MapID.MAP_ROOM;
                }
            }
        }
    }

    //出力関数
    void DrawMap()
    {
        for (int i = 0; i < GC.MAP_HEIGHT; i++)
        {
            for (int j = 0; j < GC.MAP_WIDTH; j++)
            { 
                // Cells matching no listed case spawn nothing. Walls and empty cells sit at height
                // 5, floor-like cells at 0.
                switch (g_map[i,j])
                {
                case (int)MapID.MAP_BOUNDARY: //境界線
                        obj = Instantiate(BoundAry,new Vector3(i*5,0,j*5),Quaternion.identity) as GameObject;
						obj.transform.parent=Map.transform;
                        break;
                case (int)MapID.MAP_WALL://壁
                        obj = Instantiate(Wall,new Vector3(i*5,5,j*5),Quaternion.identity) as GameObject;
						obj.transform.parent=Map.transform;
                        break;
                case (int)MapID.MAP_ROOM: //部屋
                        obj = Instantiate(Room,new Vector3(i*5,0,j*5),Quaternion.identity) as GameObject;
						obj.transform.parent=Map.transform;
                            break;
                case (int)MapID.MAP_TRAIL://道
                        obj=Instantiate(Trail,new Vector3(i*5,0,j*5),Quaternion.identity) as GameObject;
						obj.transform.parent=Map.transform;
                        break;
				case (int)MapID.MAP_NOT_OBJECT:	//何もない
						obj=Instantiate(MapNotObject,new Vector3(i*5,5,j*5),Quaternion.identity) as GameObject;
						obj.transform.parent=Map.transform;
						break;
                default:break;
                }
            }
        }
    }

    //道を作る
    void MakeTrail()
    {
        int n = g_spaceVec.Count;
        for (int i = 0; i < n; i++)
        {
            int x=0,y=0;

            //左側の通路
            if (g_spaceVec[i].baseX > 0)//一番左の空間じゃない時
            {
                // Random.Range(1, height-1) picks an interior row only. For example, height 6
                // gives offsets 1..4, missing the walls at offsets 0 and 5.
                y = g_spaceVec[i].room.baseY + Random.Range(1, g_spaceVec[i].room.height - 2 + 1);

                // Runs leftward from the room's own wall cell, which becomes the opening, to
                // baseX-1, the boundary column that the leaf's split left of it.
                for (int j = g_spaceVec[i].room.baseX; j >= g_spaceVec[i].baseX - 1; j--)
                    g_map[y,j] = (int)MapID.MAP_TRAIL;

				// The door is placed at the room's wall column, offset half a cell along the row.
				obj=Instantiate(door1,new Vector3(y*5+2.5f,6f,g_spaceVec[i].room.baseX*5),Quaternion.Euler(0f,0f,0f)) as GameObject;
				obj.transform.parent=Map.transform;
             }

            //右側の通路
            if (g_spaceVec[i].baseX + g_spaceVec[i].width < GC.MAP_WIDTH)
            {
                x = g_spaceVec[i].room.baseX + g_spaceVec[i].room.width - 1;

                y = g_spaceVec[i].room.baseY + Random.Range(1, g_spaceVec[i].room.height - 2 + 1);

                // Runs from the right wall cell up to and including that boundary column.
                for (int j = x; j <= g_spaceVec[i].baseX + g_spaceVec[i].width; j++)
                    g_map[y,j] = (int)MapID.MAP_TRAIL;

				obj=Instantiate(door1,new Vector3(y*5+2.5f,6f,x*5),Quaternion.Euler(0f,0f,0f)) as GameObject;
				obj.transform.parent=Map.transform;
            }

            //上側の通路
            if (g_spaceVec[i].baseY > 0)
            {
                x = g_spaceVec[i].room.baseX + Random.Range(1, g_spaceVec[i].room.width - 2 + 1);

                for (int j = g_spaceVec[i].room.baseY; j >= g_spaceVec[i].baseY - 1; j--)
                    g_map[j,x] = (int)MapID.MAP_TRAIL;

				// door1_tate, turned 90 degrees, is used for the vertical corridors.
				obj=Instantiate(door1_tate,new Vector3(g_spaceVec[i].room.baseY*5,6f,x*5-2.5f),Quaternion.Euler(0,90f,0)) as GameObject;
				obj.transform.parent=Map.transform;
            }

            //下側の通路
            if (g_spaceVec[i].baseY + g_spaceVec[i].height < GC.MAP_HEIGHT)
            {
                x = g_spaceVec[i].room.baseX + Random.Range(1, g_spaceVec[i].room.width - 2 + 1);

                y = g_spaceVec[i].room.baseY + g_spaceVec[i].room.height - 1;

                // Ends on row baseY+height, the boundary row below this leaf.
                for (int j = y; j <= g_spaceVec[i].baseY + g_spaceVec[i].height; j++)
                    g_map[j,x] = (int)MapID.MAP_TRAIL;

				obj=Instantiate(door1_tate,new Vector3(y*5,6f,x*5-2.5f),Quaternion.Euler(0,90f,0)) as GameObject;
				obj.transform.parent=Map.transform;
            }
        }
    }

	/// <summary>
	/// The first MAP_BOUNDARY cell found on row 0 or row 24 is used; row 0 is checked before row 24 at each
	/// column.
	/// </summary>
	void DrawStart()
	{
		for(int i=0;i< GC.MAP_WIDTH;i++) {
			if (g_map[0,i] == (int)MapID.MAP_BOUNDARY) {
				// Row 0 maps to world x 0, so the start room sits just outside the grid at x -2,
				// with the player further out at -10 facing inward. The row-24 branch uses 120 =
				// 24*5.
				obj=Instantiate(StartRoom,new Vector3(-2f,0f,i*5),Quaternion.identity) as GameObject;
				obj.transform.parent=Map.transform;

				obj=Instantiate(Player,new Vector3(-10f,1f,i*5),Quaternion.Euler(0f,90f,0f))as GameObject;
				obj.transform.parent=Map.transform;

				// Marking the cell as MAP_ROAD stops DrawWall from putting a wall over the start
				// opening.
				g_map[0,i] =(int)MapID.MAP_ROAD;
				return;
			}
			if (g_map[24,i] == (int)MapID.MAP_BOUNDARY) {
				obj=Instantiate(StartRoom,new Vector3(120f,0f,i*5),Quaternion.Euler(0,180f,0))as GameObject;
				obj.transform.parent=Map.transform;

				obj=Instantiate(Player,new Vector3(130f,1f,i*5),Quaternion.Euler(0f,270f,0f))as GameObject;
				obj.transform.parent=Map.transform;

				g_map[24,i] =(int)MapID.MAP_ROAD;
				return;
			}
		}
	}
	/// <summary>
	/// The goal door goes on the first MAP_BOUNDARY cell in column 0 or column 37 (world z 0 or
	/// 185), column 0 checked first at each row. The cell is rewritten as MAP_ROOM so DrawWall
	/// leaves that opening unwalled.
	/// </summary>
	void DrawGoal()
	{
		for(int i=0;i< GC.MAP_HEIGHT;i++) {
			if (g_map[i,0] == (int)MapID.MAP_BOUNDARY) {
				obj=Instantiate(doorP,new Vector3(i*5+2,4f,0),Quaternion.Euler(0f,180f,0f))as GameObject;
				obj.transform.parent=Map.transform;
				g_map[i,0] =(int)MapID.MAP_ROOM;
				return;
			}
			if (g_map[i,37] == (int)MapID.MAP_BOUNDARY) {
				obj=Instantiate(doorP,new Vector3(i*5-2,4f,185f),Quaternion.Euler(0,0,0))as GameObject;
				obj.transform.parent=Map.transform;
				g_map[i,37] =(int)MapID.MAP_ROOM;
				return;
			}
		}
	
	}
	/// <summary>
	/// Puts a wall on every MAP_BOUNDARY cell still left in edge rows 0 and 24 and edge columns 0
	/// and 37. It must run after DrawStart and DrawGoal, whose rewritten cells it then skips; the
	/// walls stand over the boundary floor already spawned by DrawMap.
	/// </summary>
	void DrawWall()
	{
		for(int i=0;i< GC.MAP_HEIGHT;i++) {
			if (g_map[i,0] == (int)MapID.MAP_BOUNDARY) {
				obj=Instantiate(Wall,new Vector3(i*5,5,0),Quaternion.identity) as GameObject;
				obj.transform.parent=Map.transform;
			}			
			if (g_map[i,37] == (int)MapID.MAP_BOUNDARY) {
				obj=Instantiate(Wall,new Vector3(i*5,5,185),Quaternion.identity) as GameObject;
				obj.transform.parent=Map.transform;

			}
		}
		for(int i=0;i< GC.MAP_WIDTH;i++) {
			if (g_map[0,i] == (int)MapID.MAP_BOUNDARY) {
				obj=Instantiate(Wall,new Vector3(0,5,i*5),Quaternion.identity) as GameObject;
				obj.transform.parent=Map.transform;
			}			
			if (g_map[24,i] == (int)MapID.MAP_BOUNDARY) {
				obj=Instantiate(Wall,new Vector3(120,5,i*5),Quaternion.identity) as GameObject;
				obj.transform.parent=Map.transform;

			}
		}
	}
	void putObject(){
		int keynum = 0;
		int n = g_spaceVec.Count;
		//鍵
		for (int i = 0; i < n; i+=4) {
			// Here x is a row and y a column, matching the world mapping (x*5, 0, y*5);
			// Random.Range(1, size-1) keeps the item off the room's walls.
			int x = g_spaceVec[i].room.baseY + Random.Range(1, g_spaceVec[i].room.height - 1);
			int y = g_spaceVec[i].room.baseX + Random.Range(1, g_spaceVec[i].room.width - 1);
			obj=Instantiate(key,new Vector3(x*5,0f,y*5),Quaternion.identity) as GameObject;
			obj.transform.parent=Map.transform;
			keynum++;
			if (keynum == 5)
				break;
		}
		//トラップ
		for (int i = 0; i < n; i+=3) {
			int x = g_spaceVec[i].room.baseY + Random.Range(1, g_spaceVec[i].room.height - 1);
			int y = g_spaceVec[i].room.baseX + Random.Range(1, g_spaceVec[i].room.width - 1);
			obj=Instantiate(fire_trap,new Vector3(x*5,0.01f,y*5),Quaternion.identity) as GameObject;
			obj.transform.parent=Map.transform;
		}
		for (int i = 0; i < n; i+=3) {
			int x = g_spaceVec[i].room.baseY + Random.Range(1, g_spaceVec[i].room.height - 1);
			int y = g_spaceVec[i].room.baseX + Random.Range(1, g_spaceVec[i].room.width - 1);
			obj=Instantiate(up_trap,new Vector3(x*5,0.01f,y*5),Quaternion.identity) as GameObject;
			obj.transform.parent=Map.transform;
		}
		int toranum=0;
		// Seven more fire traps go on random room, trail or MAP_BOUNDARY cells; the loop retries until it
		// has placed seven.
		while (toranum < 7) {
			int x = Random.Range(0,GC.MAP_HEIGHT);
			int y = Random.Range(0,GC.MAP_WIDTH);
			// MAP_ROOM includes the goal cell DrawGoal rewrote, while the start cell, now
			// MAP_ROAD, is never picked.
			if (g_map[x,y] == (int)MapID.MAP_ROOM || g_map[x,y] == (int)MapID.MAP_TRAIL || g_map[x,y] == (int)MapID.MAP_BOUNDARY) {
				obj=Instantiate(fire_trap,new Vector3(x*5,0.01f,y*5),Quaternion.identity) as GameObject;
				obj.transform.parent=Map.transform;
				toranum++;
			}
			
		}
	}

	//初期化
	void InitMap()
	{
		for(int i=0;i< GC.MAP_HEIGHT;i++) {
			for(int j=0;j<GC.MAP_WIDTH;j++) {
				g_map[i,j] = 0;
			}
		}
	}
	
	//マップの作成
	void MakeMap()
	{
		// Split fills g_spaceVec with leaves, and MakeRoom then needs that list.
		Split(ref g_space);
		MakeRoom();

	}

	void PutMap()
	{
		// MakeTrail has to come before DrawMap so corridor cells render as trail. The edge-opening
		// steps run after DrawMap and before DrawWall, and putObject comes last so its random
		// traps see the final cell types.
		MakeTrail();
		DrawMap();
		DrawStart ();
		DrawGoal ();
		DrawWall ();
		putObject ();
	}
}
