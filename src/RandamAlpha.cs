/*
 * Builds a random dungeon grid and spawns it into the scene once, from Start. The whole grid is
 * cut again and again into spaces by boundary lines, and each leaf space gets one walled room.
 * This cut-and-room pass repeats until there are at least 12 leaves and no room interior is larger
 * than the maximum size. PutMap then carves corridors from each room to the boundary lines,
 * instantiates one prefab per cell, and places the start room, player, edge walls, items, weapons
 * and enemies. g_map and g_Space1Vec are written by the generation steps and read by every
 * placement step, and every spawned object is parented under the object tagged MAP.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class RandamAlpha : MonoBehaviour
{
	public MapID1 syurui;
	/// <summary>
	/// Grid of MapID1 cell codes indexed [row, column]; when drawn, rows become world x and columns
	/// world z, at four units per cell.
	/// </summary>
	private int[,] g_map = new int[GC1.MAP_HEIGHT,GC1.MAP_WIDTH];

	/// <summary>
	/// Root space spanning the whole grid; Split starts from it on every attempt.
	/// </summary>
	private Space1    g_Space1    = new Space1();
	/// <summary>
	/// Leaf spaces left by Split, in depth-first order, each holding the room MakeRoom placed in
	/// it.
	/// </summary>
	private List<Space1> g_Space1Vec = new List<Space1>();

	private int mapnum;
	/// <summary>
	/// Counts the generation attempts made in Start.
	/// </summary>
	private int c = 0;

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

	public GameObject[] weapon;
	public GameObject[] item;
	
	GameObject Map;
	/// <summary>
	/// Scratch reference to the latest instantiated object, reused by every placement method.
	/// </summary>
	GameObject obj;
	
	/// <summary>
	/// The retry loop has no attempt limit; it runs until a layout passes both checks and only then
	/// builds the scene.
	/// </summary>
	private void Start()
	{
		//必ずその名前のゲームオブジェクトが親になるように設計
		Map = GameObject.FindGameObjectWithTag("MAP").gameObject;
		
		for (int i = 0; i < GC1.MAP_HEIGHT; i++)
		{
			for (int j = 0; j < GC1.MAP_WIDTH; j++)
			{
				g_map[i,j] = 0;
			}
		}

		// The root space covers the full grid so the first cut can use every row and column.
		g_Space1.height = GC1.MAP_HEIGHT;
		g_Space1.width  = GC1.MAP_WIDTH;

		bool branch = true; 
		while (branch)
		{

			// The grid must be cleared on each retry, because Split and MakeRoom leave boundary,
			// wall and room cells from the rejected attempt.
			InitMap();
			g_Space1Vec.Clear();
			MakeMap();
			c++;
			// An attempt with fewer than 12 leaves is rejected, and the placement counts in
			// SetObject and SetEnemy follow from this minimum.
			if (g_Space1Vec.Count < 12)
			{
				continue;
			}

			int vecSize = g_Space1Vec.Count;
			branch = false;
			for (int i = 0; i < vecSize; i++)
			{
				// Subtracting 2 removes the two wall cells, so the limit applies to the interior:
				// a room 10 cells high has an interior of 8.
				if (g_Space1Vec[i].room.height - 2 > GC1.MAX_ROOM_HEIGHT)
				{
					branch = true;
				}

				if (g_Space1Vec[i].room.width - 2 > GC1.MAX_ROOM_WIDTH)
				{
					branch = true;
				}
			}
		}

		PutMap();
	}
	
	private void Update()
	{

	}


	/// <summary>
	/// Cuts a space with one boundary column and writes the two halves to the ref arguments, each
	/// at least MIN_ROOM_WIDTH wide. With baseX 0, width 20 and MIN_ROOM_WIDTH 4, Range(0, 12)
	/// yields 0 to 11, so the cut lands on column 4 to 15. A cut at column 4 gives halves at
	/// columns 0 to 3 (width 4) and 5 to 19 (width 15).
	/// </summary>
	private void SplitX(ref Space1 t_room,ref Space1 splited_room1,ref Space1 splited_room2)
	{
		
		if (t_room.width > GC1.MIN_ROOM_WIDTH * 2)
		{	
			int splited_baseX = t_room.baseX + ((UnityEngine.Random.Range(0,t_room.width - GC1.MIN_ROOM_WIDTH * 2)) + GC1.MIN_ROOM_WIDTH);

			for (int i = t_room.baseY; i < t_room.baseY + t_room.height;i++)
			{
				// The boundary spans only this space's height, so later cuts inside a half stop at
				// the lines around it.
				g_map[i,splited_baseX]  = (int)MapID1.MAP_BOUNDARY;
			}
			
			splited_room1.baseX = t_room.baseX;
			splited_room1.baseY = t_room.baseY;
			splited_room1.width = (splited_baseX - t_room.baseX);
			splited_room1.height = t_room.height;

			// The cut column itself belongs to neither half.
			splited_room2.baseX = splited_baseX + 1;
			splited_room2.baseY = t_room.baseY;
			splited_room2.width = (t_room.width + t_room.baseX) - (splited_baseX + 1);
			splited_room2.height = t_room.height;

		}
	}

	/// <summary>
	/// Row counterpart of SplitX: one boundary row cuts the space, and each half keeps at least
	/// MIN_ROOM_HEIGHT rows.
	/// </summary>
	private void SplitY(ref Space1 t_room,ref Space1 splited_room1,ref Space1 splited_room2)
	{
		
		if (t_room.height > GC1.MIN_ROOM_HEIGHT * 2)
		{
			int splited_baseY = t_room.baseY + ((UnityEngine.Random.Range(0,t_room.height - GC1.MIN_ROOM_HEIGHT * 2)) + GC1.MIN_ROOM_HEIGHT);

			for (int i = t_room.baseX; i < t_room.baseX + t_room.width; i++){
				g_map[splited_baseY,i] = (int)MapID1.MAP_BOUNDARY;
			}

			splited_room1.baseX = t_room.baseX;
			splited_room1.baseY = t_room.baseY;
			splited_room1.width = t_room.width;
			splited_room1.height = splited_baseY - t_room.baseY;

			splited_room2.baseX = t_room.baseX;
			splited_room2.baseY = splited_baseY + 1;
			splited_room2.width = t_room.width;
			splited_room2.height = t_room.height + t_room.baseY - (splited_baseY + 1);

		}
	}
	
	/// <summary>
	/// Cuts spaces recursively and collects the ones that are not cut in g_Space1Vec. A coin flip
	/// picks the axis, and if that axis is too small the space becomes a leaf, even when the other
	/// axis could still be cut.
	/// </summary>
	private void Split(ref Space1 t_room)
	{
		
		Space1 splited_room1 = new Space1();
		Space1 splited_room2 = new Space1();


		int flag = 0;

		if (UnityEngine.Random.Range(0,2) == 1)
		{
			if (t_room.width > GC1.MIN_ROOM_WIDTH * 2)
			{
				SplitX(ref t_room,ref splited_room1,ref splited_room2);
				flag = 1;
			}
		}else if (t_room.height > GC1.MIN_ROOM_HEIGHT * 2)
		{
			SplitY(ref t_room,ref splited_room1,ref splited_room2);
			flag = 1;
		}

		if (flag == 1)
		{
			Split(ref splited_room1);
			Split(ref splited_room2);
		}else
		{
			g_Space1Vec.Add(t_room);
		}

	}

	/// <summary>
	/// Each leaf gets a room whose width and height run from the minimum up to the full space size,
	/// with + 1 because Range's upper bound is exclusive. The room is then shifted randomly within
	/// the space: for a space 15 wide, a room 10 wide gets an offset of 0 to 5.
	/// </summary>
	void MakeRoom()
	{
		
		int size = g_Space1Vec.Count;

		for (int i = 0; i < size; i++)
		{

			g_Space1Vec[i].room.width  = UnityEngine.Random.Range(0,g_Space1Vec[i].width - GC1.MIN_ROOM_WIDTH + 1) + GC1.MIN_ROOM_WIDTH;
			g_Space1Vec[i].room.height = UnityEngine.Random.Range(0,g_Space1Vec[i].height - GC1.MIN_ROOM_HEIGHT + 1) + GC1.MIN_ROOM_HEIGHT;

			g_Space1Vec[i].room.baseX = g_Space1Vec[i].baseX + UnityEngine.Random.Range(0,g_Space1Vec[i].width - g_Space1Vec[i].room.width + 1);
			g_Space1Vec[i].room.baseY = g_Space1Vec[i].baseY + UnityEngine.Random.Range(0,g_Space1Vec[i].height - g_Space1Vec[i].room.height + 1);


			for (int j = g_Space1Vec[i].room.baseY; j < g_Space1Vec[i].room.baseY + g_Space1Vec[i].room.height;j++)
			{
				for (int k = g_Space1Vec[i].room.baseX; k < g_Space1Vec[i].room.baseX + g_Space1Vec[i].room.width; k++)
				{
                    
					// Perimeter cells become walls and the rest become room floor.
					if (j == g_Space1Vec[i].room.baseY || j == g_Space1Vec[i].room.baseY + g_Space1Vec[i].room.height - 1 ||
					    k == g_Space1Vec[i].room.baseX || k == g_Space1Vec[i].room.baseX + g_Space1Vec[i].room.width  - 1)
					{
                        
						g_map[j,k] = (int)MapID1.MAP_WALL;

					}else
					{
					
						g_map[j,k] = (int)MapID1.MAP_ROOM;
					
					}

				}
			}

		}  
	}

	/// <summary>
	/// Spawns one prefab per cell by its code: walls and MAP_NOT_OBJECT cells sit 4 units up, the
	/// others sit at ground level, and unlisted codes spawn nothing. Because MakeTrail runs first,
	/// corridor cells have already replaced the wall and boundary cells they cross.
	/// </summary>
	void DrawMap(){
		
		for (int i = 0; i < GC1.MAP_HEIGHT; i++)
		{
			for (int j = 0; j < GC1.MAP_WIDTH; j++)
			{
				if (g_map[i, j] == (int)MapID1.MAP_BOUNDARY)
				{
					obj = Instantiate(BoundAry, new Vector3(i * 4, 0, j * 4), Quaternion.identity)as GameObject;
					obj.transform.parent = Map.transform;
				}
				else if(g_map[i, j] == (int)MapID1.MAP_WALL)
				{
					//壁　天井
					obj = Instantiate(Wall,new Vector3(i * 4, (0 + 4), j * 4),Quaternion.identity)as GameObject;
					obj.transform.parent = Map.transform;
				}
				else if(g_map[i, j] == (int)MapID1.MAP_ROOM)
				{
					obj = Instantiate(Room, new Vector3(i * 4, 0, j * 4), Quaternion.identity)as GameObject;
					obj.transform.parent = Map.transform;
				}
				else if(g_map[i, j] == (int)MapID1.MAP_TRAIL)
				{
					obj = Instantiate(Trail, new Vector3(i * 4, 0, j * 4), Quaternion.identity)as GameObject;
					obj.transform.parent = Map.transform;
				}
				else if(g_map[i, j] == (int)MapID1.MAP_NOT_OBJECT)
				{
					obj = Instantiate(MapNotObject, new Vector3(i * 4, (0 + 4), j * 4), Quaternion.identity)as GameObject;
					obj.transform.parent = Map.transform;
				}
			}
		}

	}

	/// <summary>
	/// Carves one straight corridor per room toward each side of its space that is not on the map
	/// edge. Each corridor starts at a random non-corner cell of the room wall, runs out to the
	/// boundary line just past the space, and gets a door at the wall.
	/// </summary>
	void MakeTrail()
	{
		int dx = 0;
		int dy = 0;
		int tmp = g_Space1Vec.Count;

		for (int i = 0; i < tmp; i++){

			// A space with baseX above 0 came from a column cut, so column baseX - 1 is a
			// boundary.
			if (g_Space1Vec[i].baseX > 0)
			{
				// Range(1, height - 1) picks a row offset from 1 to height - 2, which skips the
				// top and bottom wall rows.
				dy = g_Space1Vec[i].room.baseY + (UnityEngine.Random.Range(1,(g_Space1Vec[i].room.height - 2) + 1));
			
				// For a space at baseX 5 with its room at baseX 7, columns 7, 6, 5 and 4 become
				// trail.
				for (int j = g_Space1Vec[i].room.baseX; j >= g_Space1Vec[i].baseX - 1;j--)
				{										
					g_map[dy,j] = (int)MapID1.MAP_TRAIL;
				}

				obj = Instantiate(door1, new Vector3(dy * 4 + 2.5f, 0 + 6, g_Space1Vec[i].room.baseX * 4),Quaternion.Euler(0,0,0))as GameObject;
				obj.transform.parent = Map.transform;
			}
			
			// The column just past the right edge of the space is a boundary whenever it still
			// lies inside the grid.
			if (g_Space1Vec[i].baseX + g_Space1Vec[i].width < GC1.MAP_WIDTH)
			{
				
				dx = g_Space1Vec[i].room.baseX + g_Space1Vec[i].room.width - 1;
				dy = g_Space1Vec[i].room.baseY + ((UnityEngine.Random.Range(1,(g_Space1Vec[i].room.height - 2) + 1)));

				for (int j = dx; j <= g_Space1Vec[i].baseX + g_Space1Vec[i].width; j++)
				{
					g_map[dy, j] = (int)MapID1.MAP_TRAIL;
				}

				obj = Instantiate(door1, new Vector3(dy * 4 + 2.5f, 0 + 6, dx * 4),Quaternion.Euler(0,0,0))as GameObject;
				obj.transform.parent = Map.transform;
			}

			if (g_Space1Vec[i].baseY > 0)
			{

				dx = g_Space1Vec[i].room.baseX + ((UnityEngine.Random.Range(1,(g_Space1Vec[i].room.width - 2) + 1)));
			
				for (int j = g_Space1Vec[i].room.baseY; j >= g_Space1Vec[i].baseY - 1; j--)
				{
					g_map[j,dx] = (int)MapID1.MAP_TRAIL;
				}

				// Doors in horizontal walls use the second door prefab, turned 90 degrees and
				// offset by -2.5 in z rather than +2.5 in x.
				obj = Instantiate(door1_tate, new Vector3(g_Space1Vec[i].room.baseY * 4, 0 + 6, dx * 4 - 2.5f),Quaternion.Euler(0,90,0))as GameObject;
				obj.transform.parent = Map.transform;
			}

			if (g_Space1Vec[i].baseY + g_Space1Vec[i].height < GC1.MAP_HEIGHT)
			{
				dx = g_Space1Vec[i].room.baseX + ((UnityEngine.Random.Range(1,(g_Space1Vec[i].room.width - 2) + 1)));
				dy = g_Space1Vec[i].room.baseY + g_Space1Vec[i].room.height - 1;
				
				for (int j = dy; j <= g_Space1Vec[i].baseY + g_Space1Vec[i].height; j++)
				{
					g_map[j, dx] = (int)MapID1.MAP_TRAIL;
				}

				obj = Instantiate(door1_tate, new Vector3(dy * 4, 0 + 6, dx * 4 - 2.5f),Quaternion.Euler(0,90,0))as GameObject;
				obj.transform.parent = Map.transform;
			}

		}

	}

	/// <summary>
	/// Takes the first column where row 0 or row 19 holds a boundary cell, checking row 0 first,
	/// and places the start room and player just outside that edge. The cell is marked MAP_ROAD
	/// after DrawMap has run, so the drawn tile stays the same, but DrawWall no longer walls that
	/// opening.
	/// </summary>
	void DrawStart()
	{

		for(int i = 0; i < GC1.MAP_WIDTH; i++)
		{
			if (g_map[0, i] == (int)MapID1.MAP_BOUNDARY)
			{
			
				obj = Instantiate(StartRoom, new Vector3(-2, 0, i * 4),Quaternion.identity)as GameObject;
				obj.transform.parent = Map.transform;
				obj = Instantiate(Player, new Vector3(-10, 0 + 1, i * 4),Quaternion.Euler(0,90,0))as GameObject;
				obj.transform.parent = Map.transform;
				g_map[0, i] = (int)MapID1.MAP_ROAD;
				break;
			}
			else if (g_map[19, i] == (int)MapID1.MAP_BOUNDARY)
			{
				// Row 19 lies at world x 76 (19 × 4), and the start room and player are turned 180
				// and 270 degrees to face back into the map.
				obj = Instantiate(StartRoom, new Vector3(76, 0, (i * 4)), Quaternion.Euler(0,180,0))as GameObject;
				obj.transform.parent = Map.transform;
				obj = Instantiate(Player, new Vector3(76 + 10, 0 + 1, (i * 4)), Quaternion.Euler(0,270,0))as GameObject;
				obj.transform.parent = Map.transform;
				g_map[19, i] = (int)MapID1.MAP_ROAD;
				break;
			}
		}

	}

	/// <summary>
	/// Puts the goal door at the first row whose column 0 or column 19 holds a boundary cell, and
	/// changes that cell to MAP_ROOM.
	/// </summary>
	void DrawGoal()
	{

		for (int i = 0; i < GC1.MAP_HEIGHT; i++){

			if (g_map[i, 0] == (int)MapID1.MAP_BOUNDARY)
			{
				obj = Instantiate(doorP, new Vector3((i * 4) + 2, 0 + 4, 0), Quaternion.Euler(0,180,0))as GameObject;
				obj.transform.parent = Map.transform;
				g_map[i, 0] = (int)MapID1.MAP_ROOM;
				break;	
			}
			else if (g_map[i, 19] == (int)MapID1.MAP_BOUNDARY)
			{
				obj = Instantiate(doorP, new Vector3((i * 4) - 2, 0 + 4, 76 + 19), Quaternion.Euler(0,0,0))as GameObject;
				obj.transform.parent = Map.transform;
				g_map[i, 19] = (int)MapID1.MAP_ROOM;
				break;
			}
		}

	}

	/// <summary>
	/// Raises a wall 4 units up over each boundary cell in rows 0 and 19 and columns 0 and 19.
	/// </summary>
	void DrawWall(){
		
		for (int i = 0; i < GC1.MAP_HEIGHT; i++)
		{
			if (g_map[i, 0] == (int)MapID1.MAP_BOUNDARY)
			{
				obj = Instantiate(Wall, new Vector3(i * 4, (0 + 4), 0),Quaternion.identity)as GameObject;
				obj.transform.parent = Map.transform;
			}
			
			if (g_map[i, 19] == (int)MapID1.MAP_BOUNDARY)
			{
				obj = Instantiate(Wall, new Vector3(i * 4, (0 + 4), 76),Quaternion.identity)as GameObject;
				obj.transform.parent = Map.transform;
			}

		}
		for (int i = 0; i < GC1.MAP_WIDTH; i++)
		{
			if (g_map[0, i] == (int)MapID1.MAP_BOUNDARY)
			{
				obj = Instantiate(Wall, new Vector3(0, (0 + 4), i * 4),Quaternion.identity)as GameObject;
				obj.transform.parent = Map.transform;
			}
			
			if (g_map[19, i] == (int)MapID1.MAP_BOUNDARY)
			{
				obj = Instantiate(Wall, new Vector3(76, (0 + 4), i * 4),Quaternion.identity)as GameObject;
				obj.transform.parent = Map.transform;
			}
		}
	}

	/// <summary>
	/// Places items and then weapons at random interior cells of every other leaf room (indices 0,
	/// 2, 4 and so on), stopping at five of each. Start guarantees at least 12 leaves, so six rooms
	/// qualify and exactly five of each are placed, with items and weapons in the same rooms.
	/// </summary>
	void SetObject(){

		int object_ = 0;

		// itemの配置
		int tmp = g_Space1Vec.Count;
		// object_ counts up to 5 items here, then again from 0 up to 5 weapons below.
		for (int i = 0; i < tmp; i += 2){
			
			int baseY = g_Space1Vec[i].room.baseY + UnityEngine.Random.Range(1, (g_Space1Vec[i].room.height - 1));
			int baseX = g_Space1Vec[i].room.baseX + UnityEngine.Random.Range(1, (g_Space1Vec[i].room.width - 1));

			int random = UnityEngine.Random.RandomRange(0, item.Length);
			obj = Instantiate(item[random], new Vector3(baseY * 4, 0 + 3, baseX * 4), Quaternion.identity)as GameObject;
			// Renaming to the prefab name drops the "(Clone)" suffix that Instantiate adds.
			obj.name = item[random].name;
			obj.transform.parent = Map.transform;

			object_++;
			if (object_ == 5)
			{
				break;
			}
		}
		
		// weaponの配置
		object_ = 0;
		for (int i = 0; i < tmp; i += 2){
			
			int baseY = g_Space1Vec[i].room.baseY + UnityEngine.Random.Range(1, (g_Space1Vec[i].room.height - 1));
			int baseX = g_Space1Vec[i].room.baseX + UnityEngine.Random.Range(1, (g_Space1Vec[i].room.width - 1));

			int random = UnityEngine.Random.RandomRange(0, weapon.Length);
			obj = Instantiate(weapon[random], new Vector3(baseY * 4, 0 + 5, baseX * 4), Quaternion.identity)as GameObject;
			// Turns each weapon by a random whole number of degrees, from 0 to 359, on every axis.
			obj.transform.Rotate(new Vector3(UnityEngine.Random.RandomRange(0,360), UnityEngine.Random.RandomRange(0,360), UnityEngine.Random.RandomRange(0,360)));
			obj.name = weapon[random].name;
			obj.transform.parent = Map.transform;

			object_++;
			if (object_ == 5)
			{
				break;
			}
		}
		
	}
	
	void InitMap(){

		for (int i = 0; i < GC1.MAP_HEIGHT; i++)
		{
			for (int j = 0; j < GC1.MAP_WIDTH; j++)
			{
				g_map[i,j] = 0;
			}
		}
	}

	private void MakeMap()
	{

		//分割
		Split(ref g_Space1);

		MakeRoom();

	}

	/// <summary>
	/// Order matters here: corridors must be in g_map before DrawMap reads it, and DrawStart must
	/// mark the entrance before DrawWall scans the edges.
	/// </summary>
	void PutMap(){

		MakeTrail();
		DrawMap();
		DrawStart();

		DrawWall();

		SetObject();

		//enemyの配置
		SetEnemy();

	}

	/// <summary>
	/// Places an Enemy at a random interior cell of every other leaf room, up to eight. With the
	/// minimum of 12 leaves only six rooms qualify, and eight enemies need 15 or more leaves.
	/// </summary>
	void SetEnemy()
	{

		int object_ = 0;

		// Enemyの配置
		int tmp = g_Space1Vec.Count;

		for (int i = 0; i < tmp; i += 2){
			
			int baseY = g_Space1Vec[i].room.baseY + UnityEngine.Random.Range(1, (g_Space1Vec[i].room.height - 1));
			int baseX = g_Space1Vec[i].room.baseX + UnityEngine.Random.Range(1, (g_Space1Vec[i].room.width - 1));

			int random = UnityEngine.Random.RandomRange(0, 3);
			obj = Instantiate(Enemy, new Vector3(baseY * 4, 0 + 3, baseX * 4), Quaternion.identity)as GameObject;

			obj.name = Enemy.name;
			obj.transform.parent = Map.transform;

			object_++;
			if (object_ == 8)
			{
				break;
			}
		}

	}
}
