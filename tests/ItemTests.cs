/*
 * Items are placed with Drop or come from the difficulty's start slots, and are picked up by
 * entering their trigger and clicking Fire1. Results are checked through
 * ShortcutManager.ShortcutItem, the Box icons, TouchText, ItemText and the hand's equipped item.
 * Slot indices are 0-based, so Easy's 7, 4, 2, 2, 1, 11 puts the gun (4) at index 1 in Box2.
 * GimmickTests covers doors, the lever grate and generated item boxes.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ItemTests
{
    /// <summary>
    /// Loads an item prefab from Resources and places it with Scenes.Place, so every dropped item
    /// lands at the same spot.
    /// </summary>
    static GameObject Drop(string item) => Scenes.Place((GameObject)Resources.Load("Prefab/Item/" + item), 0, 1, 40);

    static ItemStatus InHand => Game.Hand.GetEquipWeapon().GetComponent<ItemStatus>();

    [Fact]
    public void PickingUpFillsTheFirstEmptySlotUntilAllSixAreFull()
    {
        Game.Enter("Normal");
        GameObject katana = Drop("カタナ");
        Game.Do("wait 0.1", "enter FirstPersonCharacter カタナ");
        Assert.StartsWith("左クリック : カタナ", Game.Text("TouchText"));
        Assert.EndsWith("を拾う", Game.Text("TouchText"));
        Game.Do("click Fire1");
        // Normal starts with 7, 2, 1, 11, 0, 0, so the pickup takes index 4, the first empty slot,
        // shown in Box5. Unity's overloaded == makes the destroyed floor object compare equal to
        // null.
        Assert.Equal(new[] { 7, 2, 1, 11, 3, 0 }, ShortcutManager.ShortcutItem);
        Assert.Equal("カタナ", Game.Get<Image>("Box5").sprite.name);
        Assert.True(katana == null);
        Assert.Equal("", Game.Text("TouchText"));

        Game.Do("wait 0.5");
        Drop("回復薬");
        Drop("血清");
        // The first item fills index 5, the last free slot. The second finds none, so TouchText
        // shows the full message and the item stays on the floor.
        Game.Do("wait 0.1", "enter FirstPersonCharacter 回復薬", "click Fire1", "wait 0.5", "enter FirstPersonCharacter 血清", "click Fire1");
        Assert.Equal("アイテムがいっぱいです", Game.Text("TouchText"));
        Assert.Single(Game.All("血清"));
        Game.Do("exit FirstPersonCharacter 血清");
        Assert.Equal("", Game.Text("TouchText"));
    }

    [Fact]
    public void TheWheelMovesTheSelectionRoundAndChangesTheHandButNotMidSwing()
    {
        Game.Enter("Easy");
        // The axis moves the selection one slot for each frame it is held, so one frame up goes
        // from 0 to 1, the gun.
        Game.Do("axis Mouse ScrollWheel 1", "wait 0.0167", "axis Mouse ScrollWheel 0");
        Assert.StartsWith("ハンドガン(6)", Game.Hand.GetEquipWeapon().name);
        Assert.Equal(Game.Hand.GetEquipWeapon().name, Game.Text("ItemText"));

        // Two frames down step from 1 to 0 and then wrap to 5, the torch slot. Its name shows in
        // ItemText while the hand holds nothing.
        Game.Do("axis Mouse ScrollWheel -1", "wait 0.0333", "axis Mouse ScrollWheel 0");
        Assert.Equal(5, Game.Hand.GetShortcutNum());
        Assert.Equal("たいまつ", Game.Text("ItemText"));
        Assert.True(Game.Hand.GetEquipWeapon() == null);

        // Up from 5 wraps to 0; once the attack starts, further wheel input leaves the selection
        // at 0.
        Game.Do("axis Mouse ScrollWheel 1", "wait 0.0167", "axis Mouse ScrollWheel 0", "wait 1.5", "click Fire1");
        Assert.True(Game.Get<Player>("Player").isAttack());
        Game.Do("axis Mouse ScrollWheel 1", "wait 0.0167", "axis Mouse ScrollWheel 0");
        Assert.Equal(0, Game.Hand.GetShortcutNum());
    }

    [Fact]
    public void Fire2DropsTheItemInHandAheadWithItsQualityAndEmptiesItsSlot()
    {
        Game.Enter("Easy");
        Game.Do("axis Mouse ScrollWheel 1", "wait 0.0167", "axis Mouse ScrollWheel 0", "wait 1.5", "click Fire1");
        string gun = Game.Hand.GetEquipWeapon().name;
        Assert.StartsWith("ハンドガン(5)", gun);
        // Fire2 empties slot 1 and its icon. The dropped object keeps the full name, bullet count
        // included, and lies 2.5 units from the player.
        Game.Do("wait 2", "click Fire2", "wait 1.5");
        Assert.Equal(0, ShortcutManager.ShortcutItem[1]);
        Assert.Null(Game.Get<Image>("Box2").sprite);
        GameObject dropped = Game.Find("ハンドガン");
        Assert.Equal(gun, dropped.name);
        Vector3 player = Game.Find("Player").transform.position;
        Assert.Equal(2.5f, (dropped.transform.position - player).magnitude, 2);

        // Picking it back up refills index 1, the first empty slot. Reselecting Box2 restores the
        // same name, so the count survived the drop.
        Game.Do("enter FirstPersonCharacter ハンドガン", "click Fire1");
        Assert.Equal(4, ShortcutManager.ShortcutItem[1]);
        Game.Do("wait 0.5", "send Box2 clickUI");
        Assert.Equal(gun, Game.Hand.GetEquipWeapon().name);
    }

    [Fact]
    public void TorchesAreDroppedByNameThrownWithFire1AndReplacedFromAnotherSlot()
    {
        Game.Enter("Easy");
        GameObject torch = Drop("たいまつ");
        // Box3 holds id 2 on Easy, and using it with Fire1 empties index 2; the torch placed
        // earlier reports a damage of 0.
        Game.Do("wait 0.1", "send Box3 clickUI", "click Fire1", "wait 1.5");
        Assert.Equal(0, torch.GetComponent<ItemStatus>().GetDamage());
        Game.Do("enter FirstPersonCharacter たいまつ", "click Fire1", "wait 0.5");
        // The picked-up torch takes index 2, the slot just emptied.
        Assert.Equal(11, ShortcutManager.ShortcutItem[2]);
        Assert.Equal("たいまつ", Game.Text("ItemText"));

        Game.Do("click Fire2", "wait 0.1");
        Assert.Equal(0, ShortcutManager.ShortcutItem[2]);
        Assert.Single(Named("たいまつ"));
        Assert.Equal(1, Game.Find("TorchPoint").transform.childCount);

        // Selecting Box6 and clicking throws the other torch: index 5 empties, two torches lie
        // within reach with one still moving, and TorchPoint has no child.
        Game.Do("send Box6 clickUI", "click Fire1", "wait 0.1");
        Assert.Equal(0, ShortcutManager.ShortcutItem[5]);
        Assert.Equal(2, Named("たいまつ").Count());
        Assert.Contains(Named("たいまつ"), g => g.GetComponent<Rigidbody>().velocity.magnitude > 0);
        Assert.Equal(0, Game.Find("TorchPoint").transform.childCount);
    }

    /// <summary>Those on the floor within reach of the player.</summary>
    static System.Collections.Generic.IEnumerable<GameObject> Named(string name) => Game.All(name).Where(g => g.transform.root.tag != "Player"
        && (g.transform.position - Game.Find("Player").transform.position).magnitude < 3);

    [Fact]
    public void ACureHealsUpToTheMaximumAndIsUsedUp()
    {
        Game.Enter("Easy");
        // Life after 5 damage is 95, and the Box3 cure restores it only to 100; then its slot
        // empties and the hand is empty.
        Game.Get<Player>("Player").OnDamage(5);
        Game.Do("send Box3 clickUI", "wait 1.5", "click Fire1");
        Assert.Equal(100, Player.RandomState.life);
        Assert.Equal("100", Game.Text("HPText"));
        Assert.Equal(0, ShortcutManager.ShortcutItem[2]);
        Assert.True(Game.Hand.GetEquipWeapon() == null);

        // After 50 damage the Box4 cure adds exactly its GetHeal value, so 30 gives 80 on both
        // life and HP_Slider.
        Game.Get<Player>("Player").OnDamage(50);
        Game.Do("send Box4 clickUI");
        int heal = InHand.GetHeal();
        Game.Do("wait 0.1", "click Fire1");
        Assert.Equal(50 + heal, Player.RandomState.life);
        Assert.Equal(50 + heal, Game.Get<Slider>("HP_Slider").value);
        Assert.Equal(0, ShortcutManager.ShortcutItem[3]);
    }

    [Fact]
    public void SerumLowersTheGaugeAndRemovesTheAbilityOfEachStepItCrosses()
    {
        Game.Enter("Easy");
        Player player = Game.Get<Player>("Player");
        SpecialAbility ability = Game.Get<SpecialAbility>("Player");
        // Reflection patches the ability ids: index 0 holds POWER_UP with power 10 and index 1
        // holds BLIND with its effect on. The zombie gauge starts at 61.
        var ids = Game.Field<int[]>(ability, "randomID");
        ids[0] = (int)STATUS.POWER_UP;
        ids[1] = (int)STATUS.BLIND;
        Player.RandomState.power = 10;
        Game.Get<Image>("BlindEffect").enabled = true;
        Game.SetField(player, "zombieSliderValue", 61f);
        Game.Do("wait 0.1", "send Box5 clickUI");
        int serum = InHand.GetZombieHeal();
        Game.Do("wait 1.5", "click Fire1");
        // BLIND is always removed, but POWER_UP goes only when the serum exceeds 36. A serum of 40
        // leaves 21 and clears both, returning power to 0; a serum of 30 leaves 31 and keeps power
        // 10.
        Assert.Equal(61 - serum, Game.Get<Slider>("ZOMBIE_Slider").value, 0);
        Assert.Equal(0, ids[1]);
        Assert.False(Game.Get<Image>("BlindEffect").enabled);
        Assert.Equal(serum > 36, ids[0] == 0);
        Assert.Equal(serum > 36 ? 0 : 10, Player.RandomState.power);
        Assert.Contains("SE16", Game.Played());
        Assert.Equal(0, ShortcutManager.ShortcutItem[4]);
    }

    [Fact]
    public void EachNewItemRollsAQualityAndAGunShowsAndSpendsItsBullets()
    {
        Game.Start();
        var seen = new System.Collections.Generic.HashSet<string>();
        for (int i = 0; i < 60; i++)
        {
            // Damage equals heal in -15..15. The suffix is empty for 0, otherwise a space, a plus
            // sign for positive values, and damage / 5 truncated, so 10 gives " +2" and -5 gives "
            // -1".
            var state = new ItemStatus.RandamItemState();
            state.Init();
            Assert.Equal(state.damage, state.heal);
            Assert.InRange(state.damage, -15, 15);
            Assert.Equal(state.damage == 0 ? "" : (state.damage > 0 ? " +" : " ") + state.damage / 5, state.qualityName);
            seen.Add(state.qualityName);
        }
        Assert.Equal(7, seen.Count);

        Game.Enter("Easy");
        Game.Do("send Box2 clickUI");
        ItemStatus gun = InHand;
        // A gun's damage is a base of 25 plus the rolled damage, and every bullet fired carries
        // it.
        Assert.Equal(25 + gun.GetRandomState().damage, gun.GetDamage());
        for (int shot = 6; shot > 0; shot--)
        {
            Assert.StartsWith("ハンドガン(" + shot + ")", gun.name);
            Game.Do("wait 1.5", "click Fire1");
            Assert.Equal(gun.GetDamage(), Game.All("Bullet(Clone)").Last().GetComponent<Bullet>().damage);
        }
        Assert.StartsWith("ハンドガン(0)", gun.name);
        // With 0 bullets, a click after 3.1 seconds leaves the count at 0, and no bullet objects
        // remain.
        Game.Do("wait 3.1", "click Fire1", "wait 0.1");
        Assert.StartsWith("ハンドガン(0)", gun.name);
        Assert.Empty(Game.All("Bullet(Clone)"));
    }

    [Fact]
    public void AShortcutIconDragsBackOrIsClearedOnTheDropZone()
    {
        Game.Enter("Easy");
        Game.Do("send Box4 clickUI");
        Assert.Equal(2, InHand.id);
        Transform box = Game.Find("Box4").transform;
        Vector3 home = box.position;
        Input.mousePosition = new Vector3(300, 200, 0);
        // Down, drag begin and drag move the icon to the mouse at (300, 200); up and drag end snap
        // it back to its start.
        Game.Do("send Box4 downUI", "send Box4 dragBegin", "send Box4 dragUI");
        Assert.Equal(new Vector3(300, 200, 0), box.position);
        Game.Do("send Box4 upUI", "send Box4 dragEnd");
        Assert.Equal(home, box.position);

        // Dropping on DropZone clears index 3, its icon, the hand and ItemText, and leaves the
        // item 2.5 units away, as Fire2 does.
        Game.Do("send Box4 downUI", "send Box4 dragBegin", "send DropZone dropUI");
        Assert.Null(Game.Get<Image>("Box4").sprite);
        Assert.Equal(new[] { 7, 4, 2, 0, 1, 11 }, ShortcutManager.ShortcutItem);
        Assert.True(Game.Hand.GetEquipWeapon() == null);
        Assert.Equal("", Game.Text("ItemText"));
        Assert.Equal(2.5f, (Game.Find("回復薬").transform.position - Game.Find("Player").transform.position).magnitude, 2);
    }

    [Fact]
    public void TheWeaponInHandIsHeldAtTheArm()
    {
        Game.Enter("Easy");
        Game.Do("axis Vertical 1", "wait 1", "axis Vertical 0");
        Assert.Equal(Game.Find("RightArm").transform.position, Game.Hand.GetEquipWeapon().transform.position);
    }
}

public class GimmickTests
{
    [Fact]
    public void DoorsAndLeversOpenOnAClickButNotWhileMoving()
    {
        Game.Start();
        Game.Do("load Tutorial");
        Scenes.Place(Scenes.grate, 4, 0, 64);
        Game.Do("wait 1.2", "enter FirstPersonCharacter ドア/ドアノブ");
        Assert.Equal("左クリック : ドアを開く", Game.Text("TouchText"));
        // The second immediate click is ignored while the door is moving, so the door stays open;
        // after 1.1 seconds a click closes it.
        Game.Do("click Fire1", "click Fire1");
        Assert.False(Game.Get<BoxCollider>("ドア").enabled);
        Assert.True(Game.Get<Animator>("ドア").GetBool("Change"));
        Assert.Contains("SE_DOOR", Game.Played());
        Game.Do("wait 1.1", "click Fire1");
        Assert.True(Game.Get<BoxCollider>("ドア").enabled);
        Assert.False(Game.Get<Animator>("ドア").GetBool("Change"));

        // One click on the lever opens the grate and flips both levers, with the sound played on
        // Sound2.
        Game.Do("exit FirstPersonCharacter ドア/ドアノブ", "enter FirstPersonCharacter 鉄格子&レバー/レバー2");
        Assert.Equal("左クリック : レバーを操作する", Game.Text("TouchText"));
        Game.Do("click Fire1");
        Assert.False(Game.Get<BoxCollider>("鉄格子&レバー").enabled);
        Assert.True(Game.Get<Animator>("鉄格子&レバー").GetBool("Change"));
        Assert.True(Game.Get<Animator>("鉄格子&レバー/レバー1").GetBool("Change"));
        Assert.True(Game.Get<Animator>("鉄格子&レバー/レバー2").GetBool("Change"));
        Assert.Contains("SE_OPENING", Game.Played("Sound2"));
    }

    [Fact]
    public void AGeneratedItemBoxOpensStaysOpenAndGivesUpItsItem()
    {
        Game.Enter("Hard");
        Game.Do("enter FirstPersonCharacter アイテムボックス");
        Assert.Equal("左クリック : アイテムボックスを開く", Game.Text("TouchText"));
        Vector3 box = Game.Find("アイテムボックス").transform.position;
        Assert.Equal(box + new Vector3(1.25f, 0.5f, 0), Game.Find("カタナ").transform.position);
        Game.Do("wait 1", "click Fire1");
        Assert.True(Game.Get<Animator>("アイテムボックス").GetBool("Change"));
        Assert.False(Game.Get<BoxCollider>("アイテムボックス").enabled);
        // The trigger is left and re-entered before the pickup. Hard's 7, 11 start means カタナ lands
        // at index 2.
        Game.Do("exit FirstPersonCharacter カタナ", "enter FirstPersonCharacter カタナ", "click Fire1");
        Assert.Equal(new[] { 7, 11, 3, 0, 0, 0 }, ShortcutManager.ShortcutItem);
    }
}
