/*
 * Scripted play sessions check scene flow, difficulty setup, level generation, cameras, pause and
 * stage changes. Each test restarts through Game.Start or Game.Enter, which reset the game's
 * statics and seed UnityEngine.Random. It then feeds typed commands such as click, key, axis,
 * wait, send, load and enter through Game.Do, and reads the resulting static state, such as
 * ShortcutManager.ShortcutItem and GameManager's fields. That state is shared, so the tests rely
 * on the assembly attribute in TitleTests to run them one at a time.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FlowTests
{
    [Fact]
    public void TitleThroughSelectStartsStage1WithTheChosenEquipment()
    {
        // The two-second waits outlast the scene fade: the Title test below shows Select becomes
        // active between 1 and 1.5 seconds after the click.
        Game.Start();
        Game.Do("click Fire1", "wait 2");
        Assert.Equal("Select", Game.Scene);

        Game.Do("send Canvas SelectHardEquip", "send Canvas toBataScene", "wait 2");
        Assert.Equal("Stage1", Game.Scene);
        // Slots run Box1 to Box6 in array order and 0 means empty. Hard's ids 7 and 11 therefore
        // show as the first two icons, Box3 has no sprite, and id 7 is also what the hand holds.
        Assert.Equal(new[] { 7, 11, 0, 0, 0, 0 }, ShortcutManager.ShortcutItem);
        Assert.Equal("ナイフ", Game.Get<Image>("Box1").sprite.name);
        Assert.Equal("たいまつ", Game.Get<Image>("Box2").sprite.name);
        Assert.Null(Game.Get<Image>("Box3").sprite);
        Assert.Equal(7, Game.Hand.GetEquipWeapon().GetComponent<ItemStatus>().id);
        Assert.Equal(1, Game.Find("TorchPoint").transform.childCount);
        Assert.Equal(100, Game.Get<Slider>("HP_Slider").value);
        Assert.Equal(0, Game.Get<Slider>("ZOMBIE_Slider").value);
        Assert.False(Game.Find("Canvas/PauseText").activeSelf);
        Assert.False(Game.Find("Canvas/EnemyHPSlider").activeSelf);
        Assert.Equal(0, Host.Errors);
    }

    [Fact]
    public void TitleClickFadesOutToSelectWhichFadesInAndTitleResetsTheDeathCount()
    {
        Game.Start();
        GameManager.count = 4;
        GameManager.Survival = true;
        Game.Do("load Title");
        Assert.Equal(0, GameManager.count);
        Assert.False(GameManager.Survival);

        // Timeline: the click plays SE8 at once, and the scene is still Title one second later.
        // Select is active by 1.5 seconds with the fade image nearly opaque, and 1.6 seconds after
        // that the fade has cleared to alpha 0.
        Game.Do("click Fire1", "wait 1");
        Assert.Contains("SE8", Game.Played());
        Assert.Equal("Title", Game.Scene);
        Game.Do("wait 0.5");
        Assert.Equal("Select", Game.Scene);
        Assert.True(Game.Get<Image>("ScreenFade").color.a > 0.9f);
        Game.Do("wait 1.6");
        Assert.Equal(0, Game.Get<Image>("ScreenFade").color.a);
    }

    [Fact]
    public void EscapeQuitsOnTitleAndSelectButPausesOnAStage()
    {
        Game.Start();
        Game.Do("key Escape");
        Assert.True(Host.QuitRequested);

        // The later checks rely on each restart clearing the previous quit request.
        Game.Start();
        Game.Do("load Select", "key Escape");
        Assert.True(Host.QuitRequested);

        Game.Enter("Easy");
        Game.Do("key Escape");
        Assert.False(Host.QuitRequested);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void EachDifficultySetsItsStartItemsAndRatios()
    {
        // Start items in slot order, plus the enemy and zombie ratios for each difficulty;
        // Survival is expected only for Hard.
        var expected = new Dictionary<string, (int[] items, float enemy, float zombie)>
        {
            ["Easy"] = (new[] { 7, 4, 2, 2, 1, 11 }, 0.75f, 0.75f),
            ["Normal"] = (new[] { 7, 2, 1, 11, 0, 0 }, 1f, 1f),
            ["Hard"] = (new[] { 7, 11, 0, 0, 0, 0 }, 1.5f, 1.25f),
        };
        foreach (var pair in expected)
        {
            Game.Enter(pair.Key);
            Assert.Equal(pair.Value.items, ShortcutManager.ShortcutItem);
            Assert.Equal(pair.Value.enemy, GameManager.enemyDifficultRatio);
            Assert.Equal(pair.Value.zombie, GameManager.zombieDifficultRatio);
            Assert.Equal(pair.Key == "Hard", GameManager.Survival);
        }
    }

    [Fact]
    public void ToTutorialLoadsTheTutorial()
    {
        Game.Enter("Normal", "toTutorial");
        Assert.Equal("Tutorial", Game.Scene);
        Assert.Equal(new[] { 7, 2, 1, 11, 0, 0 }, ShortcutManager.ShortcutItem);
    }

    /// <summary>
    /// Blocks lie side by side along x in 64-unit strips, so block 1 covers 64 &lt;= x &lt; 128.
    /// Inactive objects, and anything whose parent or root is tagged Player, are left out, so
    /// carried items are not counted.
    /// </summary>
    static IEnumerable<GameObject> InBlock(int block, System.Func<GameObject, bool> kind) =>
        Host.SceneObjects().Where(g => g.activeInHierarchy && g.transform.parent?.tag != "Player" && kind(g)
            && g.transform.position.x >= 64 * block && g.transform.position.x < 64 * block + 64 && g.transform.root.tag != "Player");

    [Fact]
    public void RandamBetaBuildsEachBlockByItsRules()
    {
        // Seed 3 plays Hard and the others Easy; Hard doubles the enemies per room and adds 7
        // needle traps instead of 4.
        foreach (int seed in new[] { 1, 2, 3 })
        {
            Game.Start(seed);
            Game.Do("click Fire1", "wait 2", "send Canvas Select" + (seed == 3 ? "Hard" : "Easy") + "Equip", "send Canvas toBataScene", "wait 2");
            for (int block = 0; block < 3; block++)
            {
                // The index is cast to GameManager.Difficult, and its name completes the object
                // name, as with Block_easy below.
                RandamBeta beta = Game.Get<RandamBeta>("Block_" + (GameManager.Difficult)block);
                var rooms = Game.Field<List<Space2>>(beta, "g_Space2Vec");
                var map = Game.Field<int[,]>(beta, "g_map");
                // Private layout fields are read by reflection; each room's width and height, less
                // 2, must be at most 5.
                Assert.All(rooms, r => Assert.True(r.room.width - 2 <= 5 && r.room.height - 2 <= 5));
                // On the 16 by 16 map, the first row and the last row must each hold at least one
                // cell with value 5.
                Assert.Contains(Enumerable.Range(0, 16), j => map[0, j] == 5);
                Assert.Contains(Enumerable.Range(0, 16), j => map[15, j] == 5);

                int enemies = InBlock(block, g => g.tag == "Enemy").Count();
                Assert.Equal(rooms.Count * (seed == 3 ? 2 : 1), enemies);
                Assert.InRange(InBlock(block, g => g.tag != "Weapon" && g.GetComponent<ItemStatus>() != null && g.transform.position.y > 1).Count(), 1, 5);
                Assert.NotEmpty(InBlock(block, g => g.tag == "Weapon" && g.transform.position.y > 1));
                Assert.NotEmpty(InBlock(block, g => g.name == "アイテムボックス"));
                Assert.NotEmpty(InBlock(block, g => g.name == "Wall(Clone)"));
                // Rounds rooms/3 up: 7 rooms give (7 + 2) / 3 = 3, so Easy expects 3 + 4 = 7
                // needle traps and 3 poison traps in that block.
                int perThird = (rooms.Count + 2) / 3;
                Assert.Equal(perThird + (seed == 3 ? 7 : 4), InBlock(block, g => g.name == "針トラップ").Count());
                Assert.Equal(perThird, InBlock(block, g => g.name == "毒トラップ").Count());
                // Only the block whose index equals the chosen difficulty's numeric value has
                // stairs.
                bool chosen = (int)GameManager.difficult == block;
                Assert.Equal(chosen, InBlock(block, g => g.name == "階段").Any());
            }
            // Each child of TrailMesh supplies 4 vertices to the shared mesh, so 10 floor pieces
            // give 40, and every piece ends up inactive.
            int floors = Host.SceneObjects().Count(g => g.transform.parent?.name == "TrailMesh");
            Assert.Equal(floors * 4, Game.Get<MeshFilter>("TrailMesh").sharedMesh.vertices.Length);
            Assert.All(Host.SceneObjects().Where(g => g.transform.parent?.name == "TrailMesh"), g => Assert.False(g.activeSelf));
        }

        // Start and exit on one side: that side's opening is enough.
        var copy = (GameObject)Object.Instantiate(Game.Find("Block_easy"), Vector3.zero, Quaternion.identity);
        RandamBeta oneSide = copy.GetComponent<RandamBeta>();
        oneSide.start = oneSide.exit = StartExitDirection.UP;
        // The frame runs on a background thread joined with a 10-second limit. A build that does
        // not finish then fails the assertion instead of stalling the run, and the thread cannot
        // keep the process alive.
        var build = new System.Threading.Thread(() => Game.Do("wait 0.0167")) { IsBackground = true };
        build.Start();
        Assert.True(build.Join(10000));
        Assert.Contains(Enumerable.Range(0, 16), j => Game.Field<int[,]>(oneSide, "g_map")[0, j] == 5);
    }

    [Fact]
    public void Stage3HoldsTheCureInsteadOfStairs()
    {
        Game.Enter("Normal");
        Game.Do("load Stage3");
        Assert.NotEmpty(Game.All("特効薬"));
        Assert.Empty(Game.All("階段"));
        Assert.All(Game.All("特効薬"), g => Assert.InRange(g.transform.position.x, 64, 128));
    }

    [Fact]
    public void RandamAndRandamAlphaPlaceTheirMapsWithAPlayerAtTheStart()
    {
        Game.Start();
        // The main scene must hold one player, one goal door, one start room and between 1 and 5
        // keys.
        Game.Do("load main");
        Assert.Single(Game.All("Player1(Clone)"));
        Assert.Single(Game.All("GoalDoor(Clone)"));
        Assert.Single(Game.All("StartRoom(Clone)"));
        Assert.InRange(Game.All("鍵(Clone)").Length, 1, 5);
        Assert.NotEmpty(Game.All("Wall(Clone)"));
        Assert.NotEmpty(Game.All("ドア(Clone)"));
        Assert.NotEmpty(Game.All("Enemy(Clone)"));

        // Reseeding just before loading demo makes the RandamAlpha layout repeatable.
        Game.Do("seed 1", "load demo");
        Assert.Single(Game.All("Player(Clone)"));
        var map = Game.Field<int[,]>(Game.Get<RandamAlpha>("RandamAlpha"), "g_map");
        // The first column index with a 5 in row 0 or row 19 of the 20 by 20 map sets the start
        // room's z at 4 units per cell, so index 3 puts it at z = 12.
        int opening = Enumerable.Range(0, 20).First(j => map[0, j] == 5 || map[19, j] == 5);
        Assert.Equal(opening * 4, Game.All("StartRoom(Clone)").Single().transform.position.z);
        Assert.Equal(5, Host.SceneObjects().Count(g => g.tag == "Weapon" && g.transform.parent?.name == "MAP"));
        Assert.InRange(Game.All("ゾンビ").Length, 1, 8);
        Assert.True(Host.SceneObjects().Count(g => g.GetComponent<ItemStatus>() != null && g.transform.root.tag != "Player") >= 2);
        Assert.NotEmpty(Game.All("Wall(Clone)"));
        Assert.Equal(0, Host.Errors);
    }

    [Fact]
    public void TheMinimapCameraFollowsThePlayersPlaceAndYaw()
    {
        Game.Enter("Easy");
        Transform player = Game.Find("Player").transform;
        // One frame of Mouse X turns the player, then a second of Vertical input moves it. The
        // minimap camera must match x and z to 3 decimals and yaw to 1.
        Game.Do("axis Mouse X 45", "wait 0.0167", "axis Mouse X 0", "axis Vertical 1", "wait 1", "axis Vertical 0");
        Transform mini = Game.Find("MiniMapCamera").transform;
        Assert.Equal(player.position.x, mini.position.x, 3);
        Assert.Equal(player.position.z, mini.position.z, 3);
        Assert.Equal(player.eulerAngles.y, mini.eulerAngles.y, 1);
    }

    [Fact]
    public void Player1TurnsAndWalksAndItsCameraFollows()
    {
        Game.Start();
        Game.Do("load main");
        Transform player = Game.Find("Player1(Clone)").transform;
        float yaw = player.eulerAngles.y;
        // Horizontal input turns Player1 at 60 degrees a second; the modulo wraps, so a yaw of 330
        // is expected to reach 30. A second of Vertical input then moves it 10 units.
        Game.Do("axis Horizontal 1", "wait 1", "axis Horizontal 0");
        Assert.Equal((yaw + 60) % 360, player.eulerAngles.y, 0);
        Vector3 start = player.position;
        Game.Do("axis Vertical 1", "wait 1");
        Assert.Equal(10, (player.position - start).magnitude, 1);
        Transform cam = Game.Find("Player1(Clone)/Camera").transform;
        Assert.Equal(player.position.x, cam.position.x, 3);
        Assert.Equal(player.eulerAngles.y, cam.eulerAngles.y, 1);
    }

    [Fact]
    public void TheCameraIsLetterboxedAndTheMinimapDrawnInItsRect()
    {
        Game.Start();
        // Screen size is set before each Title load so the camera rect is worked out for it.
        // Portrait 1080 by 1920 leaves bars of 0.078, about 150 pixels each, around a height of
        // 0.844; landscape starts the view 600 of 1920 pixels in.
        Screen.width = 1080;
        Screen.height = 1920;
        Game.Do("load Title");
        Rect rect = Camera.main.rect;
        Assert.Equal(0.078f, rect.y, 3);
        Assert.Equal(0.844f, rect.height, 3);
        Screen.width = 1920;
        Screen.height = 1080;
        Game.Do("load Title");
        Assert.Equal(0.3125f, Camera.main.rect.x, 3);

        Game.Do("load Stage1");
        // On Stage1 the minimap is drawn 0.03 of the width in (57.6 px) and 0.28 of the height
        // tall (302.4 px).
        Assert.Equal(0.03f * 1920, Graphics.lastDrawn.x, 2);
        Assert.Equal(0.28f * 1080, Graphics.lastDrawn.height, 2);
    }

    [Fact]
    public void PauseStopsTimeUntilPressedAgainOrReleasedAndNotDuringGameOver()
    {
        Game.Enter("Easy");
        // P pauses with the cursor shown, and Escape while paused resumes.
        Game.Do("key P");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Game.Find("Canvas/PauseText").activeSelf);
        Assert.True(Cursor.visible);
        Game.Do("key Escape");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Game.Find("Canvas/PauseText").activeSelf);

        // Escape pauses again, and the PauseRelease message resumes play and hides the cursor.
        Game.Do("key Escape", "send GameManager PauseRelease");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Cursor.visible);

        Game.Do("key P", "send GameManager toTitleScene", "wait 2");
        Assert.Equal("Title", Game.Scene);

        Game.Enter("Easy");
        // With gameOverFlg set, Escape no longer pauses.
        GameManager.gameOverFlg = true;
        Game.Do("key Escape");
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void StairsLeadToTheNextStageWithTheSlotsAndTheTutorialsToSelect()
    {
        Game.Enter("Easy");
        string knife = Game.Hand.GetEquipWeapon().name;
        // Entering the stairs trigger and clicking plays SE_STAGECHANGE at once. After two seconds
        // Stage2 is active, with the slots and the hand's item name unchanged.
        Game.Do("enter FirstPersonCharacter 階段", "click Fire1");
        Assert.Contains("SE_STAGECHANGE", Game.Played());
        Game.Do("wait 2");
        Assert.Equal("Stage2", Game.Scene);
        Assert.Equal(new[] { 7, 4, 2, 2, 1, 11 }, ShortcutManager.ShortcutItem);
        Assert.Equal(knife, Game.Hand.GetEquipWeapon().name);
        Game.Do("enter FirstPersonCharacter 階段", "click Fire1", "wait 2");
        Assert.Equal("Stage3", Game.Scene);

        // Stairs in Tutorial lead back to Select instead of to another stage.
        Game.Do("load Tutorial", "wait 1", "enter FirstPersonCharacter 階段", "click Fire1", "wait 2");
        Assert.Equal("Select", Game.Scene);
    }

    [Fact]
    public void SceneButtonsLoadTheirScenes()
    {
        Game.Start();
        var buttons = new[] { ("toStageSelectScene", "stageselect"), ("toStage1", "Stage1"), ("toStage2", "Stage2"), ("toStage3", "Stage3"),
            ("toMainScene", "main"), ("toDemoScene", "demo"), ("toTitleScene", "Title") };
        foreach (var (button, scene) in buttons)
        {
            // Each button is pressed from a freshly loaded stageselect scene.
            Game.Do("load stageselect", "send Canvas " + button, "wait 2");
            Assert.Equal(scene, Game.Scene);
        }
    }
}
