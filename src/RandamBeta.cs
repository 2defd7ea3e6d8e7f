/*
 * Builds a randomly generated dungeon on a 16×16 cell grid and fills it with Unity objects when
 * the scene starts. Start zeroes g_map and recursively splits the whole grid into leaf spaces
 * separated by one-cell boundary lines. It then carves one walled room into each leaf, retrying
 * until there are at least four leaves, no room interior exceeds the GC2 limits, and each
 * requested start or exit edge is crossed by a boundary line. PutMap then runs once: it cuts
 * trails from each room to the surrounding boundary lines, instantiates floor and wall pieces for
 * every cell, opens the entrance edges, walls off the remaining edge crossings, and places items,
 * traps and enemies. All steps share g_map and the leaf list g_Space2Vec, and cell (row, column)
 * maps to world position (row × 4, height, column × 4) plus MakePoint.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;




public class RandamBeta : MonoBehaviour {
	
	// マップを歪ませるために生成位置を変更可能にする
	public int MakePointX;
	public int MakePointZ;
	/// <summary>
	/// Built in Start from MakePointX and MakePointZ and added to most instantiated positions,
	/// shifting the map in world X and Z.
	/// </summary>
	private Vector3 MakePoint;


	//入口出口の方向
	public StartExitDirection start;
	/// <summary>
	/// Each edge named by start or exit must be crossed by a boundary line for an attempt to be
	/// accepted, and DrawStart opens that crossing.
	/// </summary>
	public StartExitDirection exit;

	// 特殊オブジェクトを置くかどうか
	public bool isClearObject;

	// 置く条件
	public GameManager.Difficult difficut;

	//ステージ１～5のID
	private MapID2 syurui;

	//大まかな壁を作る
	// 2:房の外枠
	// 3:房の内部
	// 0:どこでもない（床にも壁にもならない部分）

	// タイルは16×16分割
	// 1マス4×4

	int[,] g_map = new int[GC2.MAP_HEIGHT, GC2.MAP_WIDTH];

	/// <summary>
	/// Root space covering the whole grid; Start sets its size, and Split never changes its bounds,
	/// so it is reused on every attempt.
	/// </summary>
	Space2 g_Space2 = new Space2();
	/// <summary>
	/// Leaf spaces in the order Split's depth-first recursion reaches them; every later step finds
	/// rooms through this list.
	/// </summary>
	List<Space2> g_Space2Vec = new List<Space2>();

	/// <summary>
	/// Number of requested edges that showed a boundary crossing in the current attempt.
	/// </summary>
	int regeneratecount;

	private bool mapNotObjectFlg;
	private int mapnum;

	//オブジェクト格納変数
	public GameObject BasicWall;
	/// <summary>
	/// DrawMap picks index 0 or 1 at random, so at least two variants are read.
	/// </summary>
	public GameObject[] VariantWall;
	public GameObject Trail;
	public GameObject Room;
	public GameObject MapNotObject;
	public GameObject BoundAry;
	public GameObject StartRoom;
	public GameObject doorP;
	public GameObject door;
	public GameObject grate;
	public GameObject key;
	public GameObject needle_trap;
	public GameObject poison_trap;
	public GameObject[] enemy;
	public GameObject[] weapon;
	public GameObject[] item;
	public GameObject[] objects;
	public GameObject[] clearObject;

	//マップ親格納変数
	GameObject Map;
	//生成オブジェクト一時格納
	GameObject obj;

	GameObject WallMesh;
	GameObject TrailMesh;

	/// <summary>
	/// Incremented once per generation attempt in Start.
	/// </summary>
	int c;
	// Use this for initialization
	void Start () {
		MakePoint = new Vector3(MakePointX, 0, MakePointZ);
		regeneratecount = 0;

		// A MAP-tagged object with WallMesh and TrailMesh children must exist, or these lookups
		// throw.
		this.Map = GameObject.FindGameObjectWithTag ("MAP").gameObject;//マップの親オブジェクト格納
		WallMesh = this.Map.transform.FindChild ("WallMesh").gameObject;
		TrailMesh = this.Map.transform.FindChild ("TrailMesh").gameObject;
		//g_mapの初期化
		for (int i = 0; i < GC2.MAP_HEIGHT; i++) {
			for (int j = 0; j < GC2.MAP_WIDTH; j++) {
				g_map [i, j] = 0;

			}
		}

		//tileの数を格納
		g_Space2.height = GC2.MAP_HEIGHT;
		g_Space2.width = GC2.MAP_WIDTH;


		bool Judgment = true;
		// Each pass builds a fresh layout; any failed check sets Judgment back to true and the
		// whole layout is discarded.
		while (Judgment) {

			//g_mapの初期化
			InitMap ();
			//格納変数の初期化
			g_Space2Vec.Clear ();
			//マップの設定
			MakeMap ();
			c++;
			// Fewer than four leaves means the split stopped early; retry without the other
			// checks.
			if (g_Space2Vec.Count < 4) {
				continue;
			}


			int max = g_Space2Vec.Count;
			Judgment = false;

			for (int i = 0; i < max; i++) {
				// room.height includes its two wall rows, so this tests the interior: a 7-high
				// room has interior 5 and forces a retry only if 5 exceeds MAX_ROOM_HEIGHT.
				if (g_Space2Vec[i].room.height - 2 > GC2.MAX_ROOM_HEIGHT) {
					Judgment = true;
				}
				if (g_Space2Vec[i].room.width - 2 > GC2.MAX_ROOM_WIDTH) {
					Judgment = true;
				}
			}

			regeneratecount = 0;
			int n = 0;
			// A boundary cell on an outer row or column is where a split line reaches that edge;
			// the first one from the left of the top row is recorded in n.
			for (int i = 0; i < GC2.MAP_WIDTH; i++) {
				if (start == StartExitDirection.UP || exit == StartExitDirection.UP) {
					if (g_map [0, i] == (int)MapID2.MAP_BOUNDARY) {
						n = i;

						regeneratecount++;
						break;
					}
				}

			}


			// The bottom row is scanned from column 15 down to 1, and a hit in column n from the
			// top scan is passed over while the scan continues.
			for (int i = 15; i > 0; i--) {
				if (start == StartExitDirection.DOWN || exit == StartExitDirection.DOWN) {
					if (g_map [15, i] == (int)MapID2.MAP_BOUNDARY) {
						if (i != n) {
							regeneratecount++;
							break;
						}
					}
				}
			}

			// Left edge: the first boundary row from the top, overwriting n for the right-edge
			// scan.
			for (int i = 0; i < GC2.MAP_HEIGHT; i++) {
				if (start == StartExitDirection.LEFT || exit == StartExitDirection.LEFT) {
					if (g_map [i, 0] == (int)MapID2.MAP_BOUNDARY) {
						n = i;
						regeneratecount++;
						break;
					}
				}
			}

			// Right column scanned from row 15 down to 1, skipping row n from the left scan.
			for (int i = 15; i > 0; i--) {
				if (start == StartExitDirection.RIGHT || exit == StartExitDirection.RIGHT) {
					if (g_map [i, 15] == (int)MapID2.MAP_BOUNDARY) {
						if (i != n) {
							regeneratecount++;
							break;
						}
					}
				}
			}
			// Both requested sides must have produced a hit; with start and exit on the same side
			// that side's one hit is enough.
			if (regeneratecount < (start == exit ? 1 : 2)) {
				Judgment = true;
			}

		}




		// Runs only once a layout has passed every check.
		PutMap ();
		// Enabled only after PutMap has placed every piece.
		WallMesh.GetComponent<CombineScript> ().enabled = true;
		TrailMesh.GetComponent<CombineScript> ().enabled = true;
	}

	// Update is called once per frame
	void Update () {

	}


	/// <summary>
	/// X方向に部屋(長方形)を分割する
	/// </summary>
	/// <param name="t_room"></param>
	/// <param name="splited_room1"></param>
	/// <param name="splited_room2"></param>
	void SplitX(ref Space2 t_room, ref Space2 splited_room1, ref Space2 splited_room2) {
		//関数のキャスティング問題が有り処理的に正しそうな関数を作成
		if (t_room.width > GC2.MIN_ROOM_WIDTH * 2) {
			// s is the new boundary column, chosen so both halves keep at least MIN_ROOM_WIDTH
			// columns: for baseX 0, width 16 and a minimum of 4, Random.Range(0, 8) gives 0..7 and
			// s falls in 4..11.
			int s = t_room.baseX + Random.Range (0, t_room.width - GC2.MIN_ROOM_WIDTH * 2) + GC2.MIN_ROOM_WIDTH;
			// 壁を置く(ダンジョンは0、壁は1)
			for (int i = t_room.baseY; i < t_room.baseY + t_room.height; i++) {
				// The line spans only this space's rows, so it stops at the split lines that bound
				// the space.
				g_map [i, s] = (int)MapID2.MAP_BOUNDARY;
			}

			splited_room1.baseX = t_room.baseX;
			splited_room1.baseY = t_room.baseY;
			splited_room1.width = s - t_room.baseX;
			splited_room1.height = t_room.height;

			// The boundary column belongs to neither half: with s = 6 in a 16-wide space at baseX
			// 0, room1 is columns 0..5 and room2 is columns 7..15, width 9.
			splited_room2.baseX = s + 1;
			splited_room2.baseY = t_room.baseY;
			splited_room2.width = t_room.width + t_room.baseX - (s + 1);
			splited_room2.height = t_room.height;
		}
	}


	/// <summary>
	/// Y方向に部屋(長方形)を分割する
	/// </summary>
	/// <param name="t_room"></param>
	/// <param name="splited_room1"></param>
	/// <param name="splited_room2"></param>
	void SplitY(ref Space2 t_room, ref Space2 splited_room1, ref Space2 splited_room2) {
		//関数のキャスティング問題が有り処理的に正しそうな関数を作成
		if (t_room.height > GC2.MIN_ROOM_HEIGHT * 2) {
			// Same rule along rows: both halves keep at least MIN_ROOM_HEIGHT rows and row s
			// becomes the boundary.
			int s = t_room.baseY + Random.Range (0, t_room.height - GC2.MIN_ROOM_HEIGHT * 2) + GC2.MIN_ROOM_HEIGHT;
			// 壁を置く(ダンジョンは0、壁は1)
			for (int i = t_room.baseX; i < t_room.baseX + t_room.width; i++) {
				g_map [s, i] = (int)MapID2.MAP_BOUNDARY;
			}

			splited_room1.baseX = t_room.baseX;
			splited_room1.baseY = t_room.baseY;
			splited_room1.width = t_room.width;
			splited_room1.height = s - t_room.baseY;

			splited_room2.baseX = t_room.baseX;
			splited_room2.baseY = s + 1;
			splited_room2.width = t_room.width;
			splited_room2.height = t_room.height + t_room.baseY - (s + 1);
		}
	}
	//何回かかもしれないけど
	//与えられた部屋(長方形)を分割する
	void Split(ref Space2 t_room) {
		// Fresh objects per call, so each recursion level fills its own pair of halves.
		Space2 splited_room1 = new Space2();
		Space2 splited_room2 = new Space2();

		int splited = 0;
		// The axis is picked by a coin flip and the other axis is not tried, so a space too small
		// along the chosen axis becomes a leaf even if it could split the other way.
		if (Random.Range(0, 2) == 1) {
			if (t_room.width > GC2.MIN_ROOM_WIDTH * 2) {
				SplitX (ref t_room, ref splited_room1, ref splited_room2);
				splited = 1;
			}
		} else {
			if (t_room.height > GC2.MIN_ROOM_HEIGHT * 2) {
				SplitY (ref t_room, ref splited_room1, ref splited_room2);
				splited = 1;
			}
		}

		// Recursion continues until every branch ends in a leaf, which is appended to g_Space2Vec.
		if (splited == 1) {
			Split (ref splited_room1);
			Split (ref splited_room2);
		} else {
			g_Space2Vec.Add (t_room);
		}
	}
	//小部屋の形成を作成する
	void MakeRoom() {

		int tileCount = g_Space2Vec.Count;
		for (int i = 0; i < tileCount; i++) {
			//横縦の個数を計算
			g_Space2Vec [i].room.width = Random.Range (0, g_Space2Vec [i].width - GC2.MIN_ROOM_WIDTH + 1) + GC2.MIN_ROOM_WIDTH;
			// Range's upper bound is exclusive, so width falls in MIN_ROOM_WIDTH..leaf width and
			// height likewise; a room may fill its whole leaf.
			g_Space2Vec [i].room.height = Random.Range (0, g_Space2Vec[i].height - GC2.MIN_ROOM_HEIGHT + 1) + GC2.MIN_ROOM_HEIGHT;

			// The offset keeps the room inside its leaf: a 5-wide room in a 9-wide leaf at baseX 7
			// starts at column 7..11.
			g_Space2Vec [i].room.baseX = g_Space2Vec [i].baseX + Random.Range (0, g_Space2Vec [i].width - g_Space2Vec [i].room.width + 1);
			g_Space2Vec [i].room.baseY = g_Space2Vec [i].baseY + Random.Range (0, g_Space2Vec [i].height - g_Space2Vec [i].room.height + 1);






			// The room's outer ring becomes MAP_WALL and the rest MAP_ROOM, so the walls lie
			// inside the room rectangle and the walkable interior is two cells smaller each way.
			for (int j = g_Space2Vec [i].room.baseY; j < g_Space2Vec [i].room.baseY + g_Space2Vec [i].room.height; j++) {
				for (int k = g_Space2Vec [i].room.baseX; k < g_Space2Vec [i].room.baseX + g_Space2Vec [i].room.width; k++) {
					if (j == g_Space2Vec [i].room.baseY || j == g_Space2Vec [i].room.baseY + g_Space2Vec [i].room.height - 1 ||
						k == g_Space2Vec [i].room.baseX || k == g_Space2Vec [i].room.baseX + g_Space2Vec [i].room.width - 1) {
						g_map [j, k] = (int)MapID2.MAP_WALL;
					} else {
						g_map [j, k] = (int)MapID2.MAP_ROOM;
					}
				}
			}
		}
	}

	//map情報を変更
	void DrawMap() {

		// Wall cells stand at height 4, while boundary, room and trail cells become floor pieces
		// at height 0 under TrailMesh, so split lines act as walkable corridors.
		for (int i = 0; i < GC2.MAP_HEIGHT; i++) {
			for (int j = 0; j < GC2.MAP_WIDTH; j++) {
				switch (g_map [i, j]) {
				case (int)MapID2.MAP_WALL:
					// Edge cells and cells whose four neighbours are all wall get BasicWall; the
					// edge test must come first because isAdjacentWall reads i±1 and j±1.
					if (i == 0 || i == 15 || j == 0 || j == 15|| isAdjacentWall(i,j)) {
						obj = (GameObject)Instantiate (BasicWall, new Vector3 (i * 4, 4, j * 4) + MakePoint, Quaternion.identity);

					} else {

						// With integer bounds the upper bound is excluded, so wallKind is 0 or 1
						// and the rotation is 0 or 90 degrees with equal chance.
						int wallKind = Random.RandomRange (0, 2);
						float kaiten = 0;
						if (UnityEngine.Random.RandomRange (0, 2) == 1) {
							kaiten = 90;
						}
						obj = (GameObject)Instantiate (VariantWall[wallKind], new Vector3 (i * 4, 4, j * 4) + MakePoint, Quaternion.Euler (0, kaiten, 0));
					}
					break;
				case (int)MapID2.MAP_NOT_OBJECT:
					if (i == 0 || i == 15 || j == 0 || j == 15 || isAdjacentWall(i, j)) {

						obj = (GameObject)Instantiate (MapNotObject, new Vector3 (i * 4, 4, j * 4) + MakePoint, Quaternion.identity);

					} else {
						int wallKind = Random.RandomRange (0, 2);
						float kaiten = 0;
						if (UnityEngine.Random.RandomRange (0, 2) == 1) {
							kaiten = 90;
						}
						obj = (GameObject)Instantiate (VariantWall [wallKind], new Vector3 (i * 4, 4, j * 4) + MakePoint, Quaternion.Euler (0, kaiten, 0));
					}
					break;

				case (int)MapID2.MAP_BOUNDARY:
					obj = (GameObject)Instantiate (BoundAry, new Vector3 (i * 4, 0, j * 4) + MakePoint, Quaternion.identity);
					obj.transform.parent = TrailMesh.transform;//ゲームオブジェクト配置マスの格納先
					break;
				case (int)MapID2.MAP_ROOM:
					obj = (GameObject)Instantiate (Room, new Vector3 (i * 4, 0, j * 4) + MakePoint, Quaternion.identity);
					obj.transform.parent = TrailMesh.transform;//ゲームオブジェクト配置マスの格納先
					break;
				case (int)MapID2.MAP_TRAIL:
					obj = (GameObject)Instantiate (Trail, new Vector3 (i * 4, 0, j * 4) + MakePoint, Quaternion.identity);
					obj.transform.parent = TrailMesh.transform;//ゲームオブジェクト配置マスの格納先
					break;
				}
			}
		}
	}
	//通路の開通作成
	void MakeTrail() {
		int max = g_Space2Vec.Count;

		// Each leaf opens a trail on every side that is not a map edge, running from the room's
		// wall to the boundary line beyond the leaf and turning those cells, wall and boundary
		// included, into MAP_TRAIL.
		for (int i = 0; i < max; i++) {

			if (g_Space2Vec [i].baseX > 0) {
				// The row is drawn from room.baseY+1..room.baseY+height-2, so the opening never
				// lands on a wall corner.
				int j = g_Space2Vec [i].room.baseY + Random.Range (1, g_Space2Vec [i].room.height - 2 + 1);

				// Runs leftward from the room's left wall to column baseX-1, the boundary line on
				// the leaf's left.
				for (int k = g_Space2Vec [i].room.baseX; k >= g_Space2Vec [i].baseX - 1; k--) {
					g_map [j, k] = (int)MapID2.MAP_TRAIL;
				}

				// Values 0..7: a door with chance 1/8, a grate with 1/8, otherwise an open gap;
				// openings in left and right walls use rotation 0, those in top and bottom walls
				// 90.
				int doorKind = Random.RandomRange (0, 8);
				if (doorKind == 0) {
					obj = (GameObject)Instantiate (door, new Vector3 (j * 4, 0, g_Space2Vec [i].room.baseX * 4) + MakePoint, Quaternion.Euler (0, 0, 0));
					obj.name = door.name;
				} else if (doorKind == 1) {
					obj = (GameObject)Instantiate (grate, new Vector3 (j * 4, 0, g_Space2Vec [i].room.baseX * 4) + MakePoint, Quaternion.Euler (0, 0, 0));
					obj.name = grate.name;
				}

			}
			if (g_Space2Vec [i].baseX + g_Space2Vec [i].width < GC2.MAP_WIDTH) {
				//３個目の四角の出口作成
				int y = g_Space2Vec [i].room.baseX + g_Space2Vec [i].room.width - 1;
				int x = g_Space2Vec [i].room.baseY + Random.Range (1, g_Space2Vec [i].room.height - 2 + 1);

				for (int j = y; j <= g_Space2Vec [i].baseX + g_Space2Vec [i].width; j++) {
					g_map [x, j] = (int)MapID2.MAP_TRAIL;
				}

				int doorKind = Random.RandomRange (0, 8);
				if (doorKind == 0) {
					obj = (GameObject)Instantiate (door, new Vector3 (x * 4, 0, y * 4) + MakePoint, Quaternion.Euler (0, 0, 0));
					obj.name = door.name;
				} else if (doorKind == 1) {
					obj = (GameObject)Instantiate (grate, new Vector3 (x * 4, 0, y * 4) + MakePoint, Quaternion.Euler (0, 0, 0));
					obj.name = grate.name;
				}
			}

			if (g_Space2Vec [i].baseY > 0) {
				// Upward trail: x is an interior column, carved from the room's top wall up to row
				// baseY-1.
				int x = g_Space2Vec [i].room.baseX + Random.Range (1, g_Space2Vec [i].room.width - 2 + 1);

				for (int j = g_Space2Vec [i].room.baseY; j >= g_Space2Vec [i].baseY - 1; j--) {
					g_map [j, x] = (int)MapID2.MAP_TRAIL;
				}

				int doorKind = Random.RandomRange (0, 8);
				if (doorKind == 0) {
					obj = (GameObject)Instantiate (door, new Vector3 (g_Space2Vec [i].room.baseY * 4, 0, x * 4) + MakePoint, Quaternion.Euler (0, 90, 0));
					obj.name = door.name;
				} else if (doorKind == 1) {
					obj = (GameObject)Instantiate (grate, new Vector3 (g_Space2Vec [i].room.baseY * 4, 0, x * 4) + MakePoint, Quaternion.Euler (0, 90, 0));
					obj.name = grate.name;
				}
			}

			if (g_Space2Vec [i].baseY + g_Space2Vec [i].height < GC2.MAP_HEIGHT) {

				//４個目の四角の出口作成

				int x = g_Space2Vec [i].room.baseX + Random.Range (1, g_Space2Vec [i].room.width - 2 + 1);
				// y is the bottom wall row; carving reaches row baseY+height, the boundary line
				// below the leaf.
				int y = g_Space2Vec [i].room.baseY + g_Space2Vec [i].room.height - 1;

				for (int j = y; j <= g_Space2Vec [i].baseY + g_Space2Vec [i].height; j++) {
					g_map [j, x] = (int)MapID2.MAP_TRAIL;
				}

				int doorKind = Random.RandomRange (0, 8);
				if (doorKind == 0) {
					obj = (GameObject)Instantiate (door, new Vector3 (y * 4, 0, x * 4) + MakePoint, Quaternion.Euler (0, 90, 0));
					obj.name = door.name;
				} else if (doorKind == 1) {
					obj = (GameObject)Instantiate (grate, new Vector3 (y * 4, 0, x * 4) + MakePoint, Quaternion.Euler (0, 90, 0));
					obj.name = grate.name;
				}
			}
		}

	}

	/// <summary>
	/// Turns the first boundary crossing on each requested edge into MAP_ROAD; PutMap calls it
	/// after DrawMap has laid floor there and before DrawWall, so these cells keep their floor but
	/// get no edge wall.
	/// </summary>
	void DrawStart(){
		//start座標
		//上に見る
		for (int i = 0; i < GC2.MAP_WIDTH; i++) {
			if (start == StartExitDirection.UP || exit == StartExitDirection.UP) {
				if (g_map [0, i] == (int)MapID2.MAP_BOUNDARY) {
					g_map [0, i] = (int)MapID2.MAP_ROAD;
					break;
				}
			}
		}
		//下見る
		for (int i = 15; i > 0; i--) {
			if (start == StartExitDirection.DOWN || exit == StartExitDirection.DOWN) {
				if (g_map [15, i] == (int)MapID2.MAP_BOUNDARY) {
					g_map [15, i] = (int)MapID2.MAP_ROAD;
					break;
				}
			}
		}
		//左見る
		for (int i = 0; i < GC2.MAP_HEIGHT; i++) {
			if (start == StartExitDirection.LEFT || exit == StartExitDirection.LEFT) {
				if (g_map [i, 0] == (int)MapID2.MAP_BOUNDARY) {
					g_map [i, 0] = (int)MapID2.MAP_ROAD;
					break;
				}
			}
		}
		//右見る
		for (int i = 15; i > 0; i--) {
			if (start == StartExitDirection.RIGHT || exit == StartExitDirection.RIGHT) {
				if (g_map [i, 15] == (int)MapID2.MAP_BOUNDARY) {
					g_map [i, 15] = (int)MapID2.MAP_ROAD;
					break;
				}
			}
		}
	}
	/// <summary>
	/// Handles only the first row with a boundary cell on the left or right edge, checking left
	/// first, places one doorP there and marks the cell MAP_ROOM; its positions are not offset by
	/// MakePoint.
	/// </summary>
	void DrawGoal(){
		for (int i = 0; i < GC2.MAP_HEIGHT; i++) {
			if (g_map [i, 0] == (int)MapID2.MAP_BOUNDARY) {
				obj = (GameObject)Instantiate (doorP, new Vector3 (i * 4 + 2 , 4, 0), Quaternion.Euler (0, 180, 0));
				obj.transform.parent = Map.transform;
				g_map [i, 0] = (int)MapID2.MAP_ROOM;
				return;
			}
			if (g_map [i, 15] == (int)MapID2.MAP_BOUNDARY) {
				obj = (GameObject)Instantiate (doorP, new Vector3 (i * 4-2, 4, 75), Quaternion.Euler (0, 0, 0));
				obj.transform.parent = Map.transform;
				g_map [i, 15] = (int)MapID2.MAP_ROOM;
				return;
			}
		}
	}

	/// <summary>
	/// Places a BasicWall over every edge cell still marked MAP_BOUNDARY, closing each split line
	/// where it meets the border; cells DrawStart changed to MAP_ROAD stay open.
	/// </summary>
	void DrawWall() {
		print ("maog;");
		for (int i = 0; i < GC2.MAP_HEIGHT; i++) {
			if (g_map [i, 0] == (int)MapID2.MAP_BOUNDARY) {
				obj = (GameObject)Instantiate (BasicWall, new Vector3 (i * 4, 4, 0) + MakePoint, Quaternion.identity);
				obj.transform.parent = Map.transform;
			}
			if (g_map [i, 15] == (int)MapID2.MAP_BOUNDARY) {
				obj = (GameObject)Instantiate (BasicWall, new Vector3 (i * 4, 4, 4 * 15) + MakePoint, Quaternion.identity);
				obj.transform.parent = Map.transform;
			}
		}
		for (int i = 0; i < GC2.MAP_WIDTH; i++) {
			if (g_map [0, i] == (int)MapID2.MAP_BOUNDARY) {
				obj = (GameObject)Instantiate (BasicWall, new Vector3 (0, 4, i * 4) + MakePoint, Quaternion.identity);
				obj.transform.parent = Map.transform;
			}
			if (g_map [15, i] == (int)MapID2.MAP_BOUNDARY) {
				obj = (GameObject)Instantiate (BasicWall, new Vector3 (4 * 15, 4, i * 4) + MakePoint, Quaternion.identity);
				obj.transform.parent = Map.transform;
			}
		}
	}
	//オブジェクトの配置
	void SetObject() {
		Debug.Log(g_Space2Vec.Count);
		// num is shared by the item, weapon and object loops and only compared for equality with
		// 5.
		int num=0;
		int max = g_Space2Vec.Count;
		//アイテム
		for (int i = 0; i < max; i+=2) {
			int j = g_Space2Vec [i].room.baseY + Random.Range (1, g_Space2Vec [i].room.height - 1);
			int k = g_Space2Vec [i].room.baseX + Random.Range (1, g_Space2Vec [i].room.width - 1);
			int ran = Random.RandomRange (0, item.Length);
			obj = (GameObject)Instantiate (item [ran], new Vector3 (j * 4, 3, k * 4)+MakePoint, Quaternion.identity);
			obj.name = item[ran].name;
			obj.transform.parent = Map.transform;
			num++;
			if (num == 5) {
				break;
			}
		}
		// With 6 leaves the item loop leaves num at 3, so this loop places two weapons and stops
		// at 5; if items already reached 5, num passes 5 and this loop and the next run through
		// every second leaf.
		for (int i = 0; i < max; i+=2) {
			int j = g_Space2Vec [i].room.baseY + Random.Range (1, g_Space2Vec [i].room.height - 1);
			int k = g_Space2Vec [i].room.baseX + Random.Range (1, g_Space2Vec [i].room.width - 1);
			int ran = Random.RandomRange (0, weapon.Length);
			obj = (GameObject)Instantiate (weapon [ran], new Vector3 (j * 4, 5, k * 4)+MakePoint, Quaternion.identity);
			obj.transform.Rotate (new Vector3 (Random.RandomRange (0, 360), Random.RandomRange (0, 360), Random.RandomRange (0, 360)));
			obj.name = weapon[ran].name;
			obj.transform.parent = Map.transform;
			num++;
			if (num == 5) {
				break;
			}
		}
		for (int i = 0; i < max; i+=2) {
			// Range(2, height-2) gives offsets 2..height-3, keeping the object one interior cell
			// away from the wall ring.
			int j = g_Space2Vec [i].room.baseY + Random.Range (2, g_Space2Vec [i].room.height - 2);
			int k = g_Space2Vec [i].room.baseX + Random.Range (2, g_Space2Vec [i].room.width - 2);
			obj = (GameObject)Instantiate (objects[0] , new Vector3 (j * 4, 0, k * 4)+MakePoint, Quaternion.identity);
			obj.transform.Rotate (new Vector3 (0, Random.RandomRange (0, 360), 0));
			obj.name = objects[0].name;
			num++;
			if (num == 5) {
				break;
			}
		}

		// Every third leaf gets a needle trap, and the same leaves then get a poison trap, both
		// set 0.01 above the floor at 0.
		for (int i = 0; i < max; i+=3) {
			int j = g_Space2Vec [i].room.baseY + Random.Range (1, g_Space2Vec [i].room.height - 1);
			int k = g_Space2Vec [i].room.baseX + Random.Range (1, g_Space2Vec [i].room.width - 1);
			obj = (GameObject)Instantiate (needle_trap,new Vector3 (j * 4, 0.01f, k * 4)+MakePoint,Quaternion.identity);
			obj.name = needle_trap.name;
			obj.transform.parent = Map.transform;
		}
		for (int i = 0; i < max; i+=3) {
			int j = g_Space2Vec [i].room.baseY + Random.Range (1, g_Space2Vec [i].room.height - 1);
			int k = g_Space2Vec [i].room.baseX + Random.Range (1, g_Space2Vec [i].room.width - 1);
			obj = (GameObject)Instantiate (poison_trap,new Vector3 (j * 4, 0.01f, k * 4)+MakePoint,Quaternion.identity);
			obj.name = poison_trap.name;
			obj.transform.parent = Map.transform;
		}

		int num2 = 0;

		// Draws random cells until a floor cell (room, trail or boundary) turns up; seven traps
		// normally, but on easy each placement counts twice, giving four (2, 4, 6, 8).
		while(num2<7){
			int j = Random.Range(0,GC2.MAP_HEIGHT);
			int k = Random.Range(0,GC2.MAP_WIDTH);
			if(g_map[j,k]==(int)MapID2.MAP_ROOM||g_map[j,k]==(int)MapID2.MAP_TRAIL||g_map[j,k]==(int)MapID2.MAP_BOUNDARY){
				obj = (GameObject)Instantiate (needle_trap,new Vector3 (j * 4, 0.01f, k * 4)+MakePoint,Quaternion.identity);
				obj.name = needle_trap.name;
				obj.transform.parent = Map.transform;
				num2++;
				if (GameManager.difficult == GameManager.Difficult.easy) {
					num2++;
				}
			}
		}

		// Clear objects appear only when enabled and the global difficulty matches difficut, one
		// per every second leaf; scene Stage3 uses the second prefab at height 3.
		if (isClearObject && GameManager.difficult == difficut) {
			for (int i = 0; i < max; i+=2) {
				int j = g_Space2Vec [i].room.baseY + Random.Range (1, g_Space2Vec [i].room.height - 1);
				int k = g_Space2Vec [i].room.baseX + Random.Range (1, g_Space2Vec [i].room.width - 1);
				if (SceneManager.GetActiveScene ().name == "Stage3") {
					obj = (GameObject)Instantiate (clearObject [1], new Vector3 (j * 4, 3, k * 4) + MakePoint, Quaternion.identity);
					obj.name = clearObject [1].name;
				} else {
					obj = (GameObject)Instantiate (clearObject [0], new Vector3 (j * 4, 0.15f, k * 4) + MakePoint, Quaternion.identity);
					obj.name = clearObject [0].name;
				}
			}
		}
	}
	//マップの初期化（16×16初期値0）
	void InitMap(){
		// Clears marks from a rejected attempt so new split lines and rooms are not layered over
		// them.
		for (int i = 0; i < GC2.MAP_HEIGHT; i++) {
			for (int j = 0; j < GC2.MAP_WIDTH; j++) {
				g_map [i, j] = 0;
			}
		}
	}
	//分割系関数、部屋生成関数　処理部分纏め
	void MakeMap() {
		//16×16分割
		Split (ref g_Space2);
		//mas折の部屋を生成する。(今回4×4)
		MakeRoom ();

	}
	//処理部分纏め２
	void PutMap() {
		// Order matters: trails must be in g_map before DrawMap, DrawStart must follow DrawMap and
		// precede DrawWall so openings get floor but no wall, and placement needs the finished
		// rooms.
		MakeTrail ();
		DrawMap ();
		DrawStart ();
		DrawWall ();
		SetObject ();
		SetEnemy ();
	}


	/// <summary>
	/// One enemy per leaf at height 1.5 on a random interior cell, two on hard; the total is
	/// printed.
	/// </summary>
	void SetEnemy() {
		//エネミー
		int count = 0;
		int max = g_Space2Vec.Count;

		for (int i = 0; i < max; i++) {
			int j = g_Space2Vec [i].room.baseY + Random.Range (1, g_Space2Vec [i].room.height - 1);
			int k = g_Space2Vec [i].room.baseX + Random.Range (1, g_Space2Vec [i].room.width - 1);
			int ran = Random.RandomRange (0, enemy.Length);
			obj = (GameObject)Instantiate (enemy [ran], new Vector3 (j * 4, 1.5f, k * 4) + MakePoint, Quaternion.identity);
			obj.name = enemy [ran].name;
			count++;

			if (GameManager.difficult == GameManager.Difficult.hard) {
				j = g_Space2Vec [i].room.baseY + Random.Range (1, g_Space2Vec [i].room.height - 1);
				k = g_Space2Vec [i].room.baseX + Random.Range (1, g_Space2Vec [i].room.width - 1);
				int ran2 = Random.RandomRange (0, enemy.Length);
				obj = (GameObject)Instantiate (enemy [ran2], new Vector3 (j * 4, 1.5f, k * 4) + MakePoint, Quaternion.identity);
				obj.name = enemy [ran2].name;
				count++;
			}
		}
		print (count + "てきkkkkkkkkkkkkkkkkkkkk");
	}

	/// <summary>
	/// True when all four orthogonal neighbours are MAP_WALL or MAP_NOT_OBJECT; it reads both
	/// neighbours on each axis, so edge cells must be excluded before calling.
	/// </summary>
	bool isAdjacentWall(int i, int j){
		if ((g_map [i - 1, j] == (int)MapID2.MAP_WALL || g_map [i - 1, j] == (int)MapID2.MAP_NOT_OBJECT) && (g_map [i + 1, j] == (int)MapID2.MAP_WALL || g_map [i + 1, j] == (int)MapID2.MAP_NOT_OBJECT) && (g_map [i, j - 1] == (int)MapID2.MAP_WALL || g_map [i, j - 1] == (int)MapID2.MAP_NOT_OBJECT) && (g_map [i, j + 1] == (int)MapID2.MAP_WALL || g_map [i, j + 1] == (int)MapID2.MAP_NOT_OBJECT)) {
			return true;
		} else {
			return false;
		}
	}
}
