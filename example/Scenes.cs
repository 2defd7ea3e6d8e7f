// The host's scenes and prefabs, built in code as the scene and prefab files would hold them:
// each holds just what the scripts look up, with their names and tags. Art (meshes, sprites,
// clips, materials) is a blank placeholder named as the code matches it.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;

public static class Scenes
{
    /// <summary>
    /// Prefabs are set by MakePrefabs and read by the scene builders, so they must exist before any
    /// scene is built.
    /// </summary>
    public static GameObject wall, wall2, wall3, trail, room, notObject, boundary, startRoom, goalDoor, door, grate, key,
        needleTrap, poisonTrap, itemBox, stairs, cure, bullet, player1, plainEnemy;
    public static GameObject[] items, enemies;
    /// <summary>
    /// There is one sprite per table row, in table order.
    /// </summary>
    static Sprite[] itemSprites, stateSprites;
    static Material itemMaterial = new Material("ItemMaterial");

    /// <summary>Adds every prefab and scene; the game starts at Title.</summary>
    public static void Setup()
    {
        // The host is reset, then the prefabs are made, then the builders are registered. Stage1
        // to Stage3 share one builder.
        Host.Reset();
        MakePrefabs();
        Host.AddScene("Title", Title);
        Host.AddScene("Select", Select);
        Host.AddScene("stageselect", StageSelect);
        Host.AddScene("Tutorial", Tutorial);
        Host.AddScene("Stage1", Stage);
        Host.AddScene("Stage2", Stage);
        Host.AddScene("Stage3", Stage);
        Host.AddScene("main", MainScene);
        Host.AddScene("demo", Demo);
    }

    /// <summary>
    /// The position is set before parenting, so under Unity's parent setter x, y and z stay world
    /// coordinates, not offsets from the parent.
    /// </summary>
    public static GameObject Obj(string name, GameObject parent = null, string tag = null, float x = 0, float y = 0, float z = 0)
    {
        var go = new GameObject(name);
        if (tag != null) go.tag = tag;
        go.transform.position = new Vector3(x, y, z);
        if (parent != null) go.transform.parent = parent.transform;
        return go;
    }

    static T Add<T>(GameObject go) where T : Component, new() => go.AddComponent<T>();

    /// <summary>
    /// Returns the same object so calls can be chained, as in Box(Obj(...)).
    /// </summary>
    static GameObject Box(GameObject go, float sx = 1, float sy = 1, float sz = 1)
    {
        Add<BoxCollider>(go).size = new Vector3(sx, sy, sz);
        return go;
    }

    static GameObject Tile(string name)
    {
        var go = Obj(name);
        // A flat 4 by 4 quad at y 0, named after its kind, matching the 4-unit cell Map uses
        // outside "main".
        Add<MeshFilter>(go).sharedMesh = new Mesh { name = name, vertices = new[] { new Vector3(-2, 0, -2), new Vector3(2, 0, -2), new Vector3(-2, 0, 2), new Vector3(2, 0, 2) } };
        Add<MeshRenderer>(go);
        return Prefab(go);
    }

    /// <summary>
    /// Registers the object through Host.AddAsset under the given path, or null when none is given,
    /// and returns what AddAsset returns.
    /// </summary>
    static GameObject Prefab(GameObject go, string path = null) => Host.AddAsset(path, go);

    static Text Label(string name, GameObject parent, string text = "", string tag = null)
    {
        Text t = Add<Text>(Obj(name, parent, tag));
        t.text = text;
        return t;
    }

    static Image Picture(string name, GameObject parent, float alpha, string tag = null)
    {
        Image i = Add<Image>(Obj(name, parent, tag));
        i.color = new Color(1, 1, 1, alpha);
        return i;
    }

    static Slider Gauge(string name, GameObject parent, float max, float value)
    {
        Slider s = Add<Slider>(Obj(name, parent));
        s.maxValue = max;
        s.value = value;
        return s;
    }

    /// <summary>
    /// The order matters here. The item box and every enemy read items, so the items must be built
    /// before them.
    /// </summary>
    static void MakePrefabs()
    {
        wall = Tile("Wall");
        wall2 = Tile("Wall2");
        wall3 = Tile("Wall3");
        trail = Tile("Trail");
        room = Tile("Room");
        notObject = Tile("MapNotObject");
        boundary = Tile("BoundAry");
        startRoom = Tile("StartRoom");
        goalDoor = Tile("GoalDoor");
        key = Prefab(Obj("鍵"));

        // アイテム: one prefab for each row of the Item table, found by Resources.Load.
        var table = (Entity_Monster)Resources.Load("Data/Item");
        // Table tags map as WEAPON to Weapon, CURE to Cure, and anything else to Item. Each item
        // gets a 0.5 box, an ItemStatus carrying the row id, a Rigidbody and a child "Collider".
        // That child is tagged Gun only for ハンドガン and マグナム.
        items = table.param.Select(row =>
        {
            string tag = row.tag == "WEAPON" ? "Weapon" : row.tag == "CURE" ? "Cure" : "Item";
            GameObject item = Box(Obj(row.name, null, tag), 0.5f, 0.5f, 0.5f);
            Add<ItemStatus>(item).id = row.id;
            Add<Rigidbody>(item);
            Box(Obj("Collider", item, row.name == "ハンドガン" || row.name == "マグナム" ? "Gun" : null), 0.2f, 1f, 0.2f);
            return Prefab(item, "Prefab/Item/" + row.name);
        }).ToArray();
        itemSprites = table.param.Select(row => new Sprite(row.name)).ToArray();
        stateSprites = ((Entity_Monster)Resources.Load("Data/AbnormalState")).param.Select(row => new Sprite(row.name)).ToArray();

        bullet = Box(Obj("Bullet", null, "Bullet"), 0.1f, 0.1f, 0.1f);
        Add<Bullet>(bullet);
        Add<Rigidbody>(bullet);
        Prefab(bullet);

        // 敵: one for each AI, named as the rows of the Monster table.
        enemies = new[] { Enemy<AI>("ゾンビ", 1), Enemy<AI4>("ゾンビ(銃)", 2), Enemy<AI2>("ウィザード", 3), Enemy<AI5>("ゴースト", 4) };
        // plainEnemy is a bare object with no components, used only by the main scene.
        plainEnemy = Prefab(Obj("Enemy"));

        door = Box(Obj("ドア"), 4, 4, 0.5f);
        Add<Animator>(door);
        // The Gimmick-tagged knob child is a thicker box than the door's own.
        Box(Obj("ドアノブ", door, "Gimmick"), 4, 4, 1);
        Prefab(door);

        grate = Box(Obj("鉄格子&レバー"), 4, 4, 0.5f);
        Add<Animator>(grate);
        Add<Grate>(grate);
        // The two levers sit either side of the grate, at x -2.5 and 2.5 and height 1.
        for (int i = 1; i <= 2; i++)
        {
            GameObject lever = Box(Obj("レバー" + i, grate, "Gimmick", i == 1 ? -2.5f : 2.5f, 1, 0), 0.5f, 1, 0.5f);
            Add<Animator>(lever);
        }
        Prefab(grate);

        needleTrap = Box(Obj("針トラップ"), 4, 0.2f, 4);
        Add<Animator>(needleTrap);
        Add<TrapTileNeedle>(needleTrap);
        GameObject vanish = Obj("Vanish", needleTrap);
        Add<Animator>(vanish);
        // The Trap-tagged collider sits three levels down, under Vanish/Armature/Bone.
        Box(Obj("Bone", Obj("Armature", vanish), "Trap"), 4, 1, 4);
        Prefab(needleTrap);

        poisonTrap = Box(Obj("毒トラップ"), 4, 0.2f, 4);
        Add<Animator>(poisonTrap);
        Add<TrapTilePoison>(poisonTrap);
        GameObject smoke = Box(Obj("SmokePoison", poisonTrap, "Trap"), 4, 3, 4);
        Add<ParticleSystem>(smoke);
        Prefab(poisonTrap);

        itemBox = Box(Obj("アイテムボックス", null, "Gimmick"), 2, 1, 1);
        Add<Animator>(itemBox);
        // Each item box holds the third table row's prefab.
        Add<ItemBox>(itemBox).obj = items[2];
        Prefab(itemBox);

        stairs = Prefab(Box(Obj("階段", null, "Gimmick"), 4, 2, 4));
        cure = Prefab(Box(Obj("特効薬", null, "Gimmick"), 0.5f, 0.5f, 0.5f));

        player1 = Obj("Player1", null, "Player");
        Add<Player1>(player1);
        // The camera child sits 10 units above, and FollowCharacter targets the Player1 root.
        GameObject follow = Obj("Camera", player1, "MainCamera", 0, 10, 0);
        Add<Camera>(follow);
        Add<FollowCharacter>(follow).MainTarget = player1.transform;
        Prefab(player1);
    }

    static GameObject Enemy<T>(string name, int id) where T : MonoBehaviour, new()
    {
        GameObject enemy = Box(Obj(name, null, "Enemy"), 1, 2, 1);
        Add<Animator>(enemy);
        Add<Rigidbody>(enemy);
        Add<AudioSource>(enemy);
        Enemy script = Add<Enemy>(enemy);
        script.dropItem = items;
        script.audioclips = new[] { new AudioClip("うめき声1"), new AudioClip("うめき声2") };
        // The head, body and legs points sit at heights 1.5, 1 and 0.5.
        script.bodyParts = new[] { Obj("Head", enemy, null, 0, 1.5f, 0), Obj("Body", enemy, null, 0, 1, 0), Obj("Legs", enemy, null, 0, 0.5f, 0) };
        GameObject attack = Box(Obj("Attack", enemy, "Attack", 0, 1, 1));
        // The Attack box starts inactive.
        attack.SetActive(false);
        GameObject muzzle = Obj("muzzle", enemy, null, 0, 1.5f, 1);
        GameObject spawn = Obj("Spawn", enemy, null, 0, 1, 1);
        // Each enemy gets its own bullet prefab carrying its id.
        GameObject shot = Box(Obj("弾", null, "EnemyBullet"), 0.2f, 0.2f, 0.2f);
        Add<Rigidbody>(shot);
        Add<EnemyBullet>(shot).id = id;
        Prefab(shot);

        T ai = Add<T>(enemy);
        // The switch fills only the fields each AI type has; the four types used above are the
        // cases handled.
        switch (ai)
        {
            case AI a: a.Attack = attack; break;
            case AI2 a: a.bullet = shot; a.muzzle = muzzle; a.spawn = spawn.transform; break;
            case AI4 a: a.Attack = attack; a.bullet = shot; a.muzzle = muzzle; a.Spawn = spawn; a.spawn = spawn.transform; break;
            case AI5 a: a.Attack = attack; a.attack1 = attack; a.bullet = shot; a.muzzle = muzzle; a.spawn = spawn.transform; break;
        }
        return Prefab(enemy);
    }

    /// <summary>Sound and Sound2 with a blank clip for every number they play.</summary>
    static void Sounds()
    {
        GameObject sound = Obj("Sound", null, "Sound");
        Add<AudioSource>(sound);
        // Sound gets 17 clips and Sound2 gets 4. Each clip is named after the enum label at that
        // index, or "SE" plus the index when the enum has no name for it.
        Add<Sound>(sound).clips = Enumerable.Range(0, 17).Select(i => new AudioClip(Enum.GetName(typeof(Sound.SOUND_LABEL), i) ?? "SE" + i)).ToArray();
        GameObject sound2 = Obj("Sound2");
        Add<AudioSource>(sound2);
        Add<Sound2>(sound2).clips = Enumerable.Range(0, 4).Select(i => new AudioClip(Enum.GetName(typeof(Sound2.SOUND_LABEL), i) ?? "SE" + i)).ToArray();
    }

    static void Camera(string name = "Main Camera")
    {
        // The default name is "Main Camera", and the tag is always MainCamera.
        GameObject cam = Obj(name, null, "MainCamera");
        Add<Camera>(cam);
        Add<Fixed_Aspect_Ratio>(cam);
    }

    static void Title()
    {
        Sounds();
        Camera();
        GameObject canvas = Obj("Canvas");
        Add<Scene>(canvas);
        Add<Blinker>(Label("PressText", canvas, "左クリックでスタート").gameObject);
    }

    static void Select()
    {
        Sounds();
        Camera();
        GameObject canvas = Obj("Canvas");
        Add<Scene>(canvas);
        Add<EquipSelect>(canvas);
        Label("SelectText", canvas, "難易度を選んでください");
    }

    static void StageSelect()
    {
        Sounds();
        Camera();
        Add<Scene>(Obj("Canvas"));
    }

    /// <summary>
    /// What GameManager, Player and their helpers find: the manager, the player with its camera,
    /// arm and trigger zones, the UI, the target, the map and the minimap.
    /// </summary>
    static GameObject Level(float x, float z, Action generator = null, bool tutorial = false)
    {
        Sounds();
        Add<GameManager>(Obj("GameManager"));

        // A player is built only when no generator is given. Otherwise the generator runs in its
        // place and Level returns null, as Demo expects.
        GameObject player = generator == null ? Player(x, z) : null;
        generator?.Invoke();

        GameObject canvas = Obj("Canvas");
        // EnemyText sits inside the enemy HP slider.
        Label("EnemyText", Add<Slider>(Obj("EnemyHPSlider", canvas)).gameObject);
        Label("PauseText", canvas, "ポーズ中 (Escape/P で戻る)");
        Label("SystemText", canvas);
        Label("HPText", Gauge("HP_Slider", canvas, 100, 100).gameObject, "100");
        Label("ZOMBIEText", Gauge("ZOMBIE_Slider", canvas, 100, 0).gameObject, "0");
        // The effects start fully transparent, so Screen leaves them out until their alpha rises.
        Picture("GameOverEffect", canvas, 0).color = new Color(1, 0, 0, 0);
        Picture("GameClearEffect", canvas, 0);
        Picture("ZombieEffect", canvas, 0);
        // BlindEffect is opaque but disabled.
        Picture("BlindEffect", canvas, 1).enabled = false;
        for (int i = 1; i <= 3; i++)
        {
            // Each of the three state icons holds its own StateText.
            Label("StateText", Picture("State" + i, canvas, 0).gameObject);
        }
        // DamageEffect starts as half-transparent red.
        Picture("DamageEffect", canvas, 0.5f, "DamageEffect").color = new Color(1, 0, 0, 0.5f);
        Label("TouchText", canvas, "", "TouchText");
        GameObject shortcut = Obj("Shortcut", canvas, "Shortcut");
        Add<ShortcutManager>(shortcut);
        // Each slot is laid out as child "i" holding "Box" plus i, tagged ITEMBOX: the path
        // ShortcutManager.deleteShortcut walks.
        for (int i = 1; i <= 6; i++)
        {
            GameObject box = Obj("Box" + i, Obj(i.ToString(), shortcut), "ITEMBOX");
            Add<Image>(box);
            Add<ShortcutZone>(box);
            Add<Drag>(box);
        }
        Label("ItemText", shortcut);
        Add<DragDropZone>(Obj("DropZone", canvas));
        if (tutorial)
        {
            // The tutorial panel and its text exist only in the tutorial.
            Label("TutorialText", Picture("Tutorial", canvas, 0.8f).gameObject);
        }

        // The Target sits 20 units ahead of the start along z.
        Obj("Target", null, "Target", x, 0, z + 20);
        GameObject map = Obj("MAP", null, "MAP");
        // MAP holds the two mesh objects, each with its CombineScript disabled.
        foreach (string name in new[] { "WallMesh", "TrailMesh" })
        {
            GameObject mesh = Obj(name, map);
            Add<MeshFilter>(mesh);
            Add<MeshRenderer>(mesh);
            Add<CombineScript>(mesh).enabled = false;
        }
        GUIManager gui = Add<GUIManager>(Obj("MiniMap"));
        gui.MiniMapTexture = new RenderTexture();
        gui.MiniMapMaterial = new Material("MiniMap");
        // The minimap camera sits 30 above the start, pitched 90 degrees to look down, and follows
        // only a player built here.
        GameObject miniCamera = Obj("MiniMapCamera", null, null, x, 30, z);
        miniCamera.transform.eulerAngles = new Vector3(90, 0, 0);
        Add<Camera>(miniCamera);
        if (player != null)
        {
            Add<miniCameraScript>(miniCamera).MiniMapTarget = player.transform;
        }
        return player;
    }

    /// <summary>The player tagged Player, with its camera, right arm, equip points and the trigger zones that the AIs test for.</summary>
    static GameObject Player(float x, float z)
    {
        // The player root stands at height 1.5.
        GameObject player = Obj("Player", null, "Player", x, 1.5f, z);
        Add<CharacterController>(player);
        Box(player, 1, 2, 1);
        Add<Player>(player);
        PlayerItemBox itemBox = Add<PlayerItemBox>(player);
        SpecialAbility ability = Add<SpecialAbility>(player);
        Shot shot = Add<Shot>(player);
        Add<Damage>(player);
        Add<FirstPersonController>(player);
        itemBox.UISprite = itemSprites;
        ability.UISprite = stateSprites;
        ability.itemMaterials = new[] { itemMaterial };
        shot.bullet = bullet;
        // Shot starts disabled.
        shot.enabled = false;

        // The eye sits at 2.3 and carries the GetItem component.
        GameObject eye = Box(Obj("FirstPersonCharacter", player, "MainCamera", x, 2.3f, z), 1, 2, 3);
        Add<Camera>(eye);
        Add<GetItem>(eye);
        // The arm and weapon point sit 0.4 right and 0.5 ahead of the start; the torch point is
        // 0.4 left.
        GameObject arm = Obj("RightArm", eye, null, x + 0.4f, 2, z + 0.5f);
        Add<Animator>(arm);
        itemBox.WeponEquipPoint = Obj("WeaponPoint", arm, null, x + 0.4f, 2, z + 0.5f);
        itemBox.TorchEquipPoint = Obj("TorchPoint", eye, null, x - 0.4f, 2, z + 0.5f);
        // The zones are nested boxes around the player, 20, 16, 4 and 2 wide, each with its own
        // tag.
        Box(Obj("Stalker", player, "Stalker", x, 1.5f, z), 20, 4, 20);
        Box(Obj("EnemyShoot", player, "EnemyShoot", x, 1.5f, z), 16, 4, 16);
        Box(Obj("AttackArea", player, "AttackArea", x, 1.5f, z), 4, 4, 4);
        Box(Obj("Collision", player, "Collision", x, 1.5f, z), 2, 4, 2);
        return player;
    }

    /// <summary>
    /// Three generated blocks along x, one for each difficulty, each holding the clear object
    /// when its difficulty is the chosen one: the exit side of each meets the start of the next.
    /// </summary>
    static void Stage()
    {
        Level(-6, 30);
        foreach (GameManager.Difficult difficult in Enum.GetValues(typeof(GameManager.Difficult)))
        {
            RandamBeta block = Add<RandamBeta>(Obj("Block_" + difficult));
            // Blocks line up along x at 64 times the difficulty's numeric value, e.g. x 64 for
            // value 1.
            block.MakePointX = 64 * (int)difficult;
            block.start = StartExitDirection.UP;
            block.exit = StartExitDirection.DOWN;
            block.isClearObject = true;
            block.difficut = difficult;
            block.BasicWall = wall;
            block.VariantWall = new[] { wall2, wall3 };
            block.Trail = trail;
            block.Room = room;
            block.MapNotObject = notObject;
            block.BoundAry = boundary;
            block.StartRoom = startRoom;
            block.doorP = goalDoor;
            block.door = door;
            block.grate = grate;
            block.key = key;
            block.needle_trap = needleTrap;
            block.poison_trap = poisonTrap;
            block.enemy = enemies;
            // Weapon-tagged prefabs are split from all other items.
            block.weapon = items.Where(i => i.tag == "Weapon").ToArray();
            block.item = items.Where(i => i.tag != "Weapon").ToArray();
            block.objects = new[] { itemBox };
            block.clearObject = new[] { stairs, cure };
        }
    }

    /// <summary>A copy of the prefab standing in the scene under its own name.</summary>
    public static GameObject Place(GameObject prefab, float x, float y, float z)
    {
        // The copy is renamed to the prefab's name, so Find, List and Map match it without
        // "(Clone)".
        var go = (GameObject)UnityEngine.Object.Instantiate(prefab, new Vector3(x, y, z), Quaternion.identity);
        go.name = prefab.name;
        return go;
    }

    /// <summary>
    /// First throws when no item has that name.
    /// </summary>
    static GameObject Item(string name) => items.First(i => i.name == name);

    /// <summary>The hand-set level that the fourteen messages walk through, along z.</summary>
    static void Tutorial()
    {
        Level(0, 0, null, true);
        Place(Item("カタナ"), 0, 1, 16);
        Place(Item("ハンドガン"), 0, 1, 24);
        Place(enemies[0], 0, 1.5f, 44);
        Place(door, 0, 0, 64);
        Place(Item("たいまつ"), 2, 2, 72);
        Place(Item("回復薬"), 0, 1, 80);
        Place(Item("血清"), 0, 1, 96);
        Place(stairs, 0, 0, 112);
        // There are fourteen trigger tiles at these z positions, numbered 0 to 13 in order.
        float[] tiles = { 8, 12, 20, 28, 32, 40, 48, 52, 60, 68, 76, 88, 92, 104 };
        for (int i = 0; i < tiles.Length; i++)
        {
            Add<TutorialTile>(Box(Obj("TutorialTile" + i, null, null, 0, 0, tiles[i]), 4, 0.2f, 4)).number = i;
        }
    }

    /// <summary>Randam's 25 by 38 map, with a Player1 player followed by its camera.</summary>
    static void MainScene()
    {
        // No Level is built here, so there is no UI and no GameManager. The player comes from
        // Randam, which is given the Player1 prefab.
        Sounds();
        Obj("Target", null, "Target");
        Obj("MAP", null, "MAP");
        Randam randam = Add<Randam>(Obj("Randam"));
        randam.Player = player1;
        randam.Enemy = plainEnemy;
        randam.Wall = wall;
        randam.Trail = trail;
        randam.Room = room;
        randam.MapNotObject = notObject;
        randam.BoundAry = boundary;
        randam.StartRoom = startRoom;
        randam.doorP = goalDoor;
        randam.door1 = door;
        // The same door prefab serves both fields.
        randam.door1_tate = door;
        randam.key = key;
        randam.fire_trap = needleTrap;
        randam.up_trap = poisonTrap;
    }

    /// <summary>RandamAlpha's 20 by 20 map; its player is a copy of the stage player.</summary>
    static void Demo()
    {
        // The player is built in this scene and also registered as a prefab, before Level runs
        // with a generator so that Level builds no player of its own.
        GameObject player = Prefab(Player(0, 0));
        RandamAlpha alpha = null;
        // The lambda runs inside Level, so alpha is set by the time the fields below are filled.
        Level(0, 0, () => alpha = Add<RandamAlpha>(Obj("RandamAlpha")));
        alpha.Player = player;
        alpha.Enemy = enemies[0];
        alpha.Wall = wall;
        alpha.Trail = trail;
        alpha.Room = room;
        alpha.MapNotObject = notObject;
        alpha.BoundAry = boundary;
        alpha.StartRoom = startRoom;
        alpha.doorP = goalDoor;
        alpha.door1 = door;
        alpha.door1_tate = door;
        alpha.key = key;
        alpha.fire_trap = needleTrap;
        alpha.up_trap = poisonTrap;
        alpha.weapon = items.Where(i => i.tag == "Weapon").ToArray();
        alpha.item = items.Where(i => i.tag != "Weapon").ToArray();
    }
}
