/*
 * Checks the end of a run: the zombie gauge and the random abilities it grants at each quarter,
 * their effects and their undoing, game over with its countdown of continues on Hard, what a
 * continue restores, and the game clear through the cure. Each test enters a difficulty through
 * Game.Enter, forces private state with Game.SetField or direct calls such as OnDamage, then
 * advances time with Game.Do. It asserts on UI text, sliders, images, played sounds and static
 * Player state.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;
using Xunit;

public class EndTests
{
    /// <summary>
    /// Enters the difficulty and sets the gauge straight to value.
    /// </summary>
    static Player Gauge(string difficulty, float value)
    {
        Game.Enter(difficulty);
        Player player = Game.Get<Player>("Player");
        Game.SetField(player, "zombieSliderValue", value);
        return player;
    }

    [Fact]
    public void TheGaugeRisesAQuarterASecondByTheRatiosAndGrantsAShownAbilityAtEachQuarter()
    {
        Player player = Gauge("Hard", 20);
        Game.Do("wait 2");
        // On Hard the gauge gains 0.25 a second times 1.25, so after two seconds 20 becomes
        // 20.625.
        Assert.Equal(20 + 2 * 0.25f * 1.25f, Game.Field<float>(player, "zombieSliderValue"), 1);

        var ids = Game.Field<int[]>(Game.Get<SpecialAbility>("Player"), "randomID");
        var states = ((Entity_Monster)Resources.Load("Data/AbnormalState")).param;
        foreach (int step in new[] { 25, 50, 75 })
        {
            // Sets the gauge just under each quarter, then lets it cross. Slot 0, 1 and 2 fill at
            // 25, 50 and 75.
            Game.SetField(player, "zombieSliderValue", step - 0.01f);
            Game.Do("wait 0.1");
            int slot = step / 25 - 1;
            int id = ids[slot];
            Assert.NotEqual(0, id);
            Assert.NotEqual((int)STATUS.ITEMEMISSION, id);
            // The new id must differ from every earlier slot: of the slot ids before it, all must
            // be different.
            Assert.Equal(slot, ids.Take(slot).Count(other => other != id));
            // Ids start at 1, so row id - 1 of the AbnormalState data gives the icon name, the
            // text and the tag. A Plus tag shows the text with green 255; any other tag gives 0.
            Entity_Monster.Param row = states[id - 1];
            Assert.Equal(row.name, Game.Get<Image>("State" + (slot + 1)).sprite.name);
            Text text = Game.Get<Text>("State" + (slot + 1) + "/StateText");
            Assert.Equal(row.description, text.text);
            Assert.Equal(row.tag == "Plus" ? 255 : 0, text.color.g);
            Assert.Contains("SE15", Game.Played());
            // Moves the gauge past the quarter it just crossed, to 26.01, 52.01 and 78.01, before
            // setting up the next one.
            Game.SetField(player, "zombieSliderValue", step / 25 * 26 + 0.01f);
            Game.Do("wait 0.1");
        }
        Assert.DoesNotContain(0, ids);
    }

    [Fact]
    public void EachAbilityChangesItsStatAndRestoringPutsItBack()
    {
        Game.Enter("Easy");
        SpecialAbility ability = Game.Get<SpecialAbility>("Player");
        var ids = Game.Field<int[]>(ability, "randomID");
        Slider hp = Game.Get<Slider>("HP_Slider");
        ItemStatus knife = Game.Hand.GetItemStatus();
        float speed = knife.GetAttackSpeed();
        // Pairs each ability with a check that is true only while its effect is on, compared
        // against the starting values: hp 100, power 0 and the knife's attack speed.
        var checks = new (STATUS status, System.Func<bool> applied)[]
        {
            (STATUS.LIFE_UP, () => hp.maxValue == 120 && Player.RandomState.life == 120),
            (STATUS.LIFE_DOWN, () => hp.maxValue == 80 && Player.RandomState.life == 80),
            (STATUS.POWER_UP, () => Player.RandomState.power == 10),
            (STATUS.POWER_DOWN, () => Player.RandomState.power == -10),
            (STATUS.ATTACKSPEED_UP, () => Game.Get<Animator>("RightArm").speed == speed + 1),
            (STATUS.ATTACKSPEED_DOWN, () => Game.Get<Animator>("RightArm").speed == speed - 1),
            (STATUS.NIGHTVISION, () => RenderSettings.ambientIntensity == 2),
            (STATUS.BLIND, () => Game.Get<Image>("BlindEffect").enabled),
            (STATUS.ZOMBIERATIOUP, () => Player.RandomState.zombieRatio == 2),
            (STATUS.ZOMBIERATIODOWN, () => Player.RandomState.zombieRatio == 0.5f),
        };
        foreach (var (status, applied) in checks)
        {
            // Draws until the ability comes, giving back each other one.
            for (int tries = 0; ids[0] != (int)status; tries++)
            {
                Assert.True(tries < 500);
                ability.RestoreState(1);
                ability.InitRandomID(1);
                ability.RandomGetAbility();
            }
            // Restoring slot 1 must undo the stat, so the check turns false again.
            Assert.True(applied(), status.ToString());
            ability.RestoreState(1);
            ability.InitRandomID(1);
            Assert.False(applied(), status.ToString());
        }
        // Once every ability has come and gone, maximum HP, power and zombieRatio are back at
        // their starting values.
        Assert.Equal(100, hp.maxValue);
        Assert.Equal(0, Player.RandomState.power);
        Assert.Equal(1, Player.RandomState.zombieRatio);
    }

    [Fact]
    public void AtNoHealthThePlayerStopsAndGameOverComesThreeSecondsLaterInRed()
    {
        Game.Enter("Normal");
        Player player = Game.Get<Player>("Player");
        // 150 damage on Normal empties the HP slider and turns the FirstPersonController off.
        player.OnDamage(150);
        Assert.Equal(0, Game.Get<Slider>("HP_Slider").value);
        Assert.False(Game.Get<FirstPersonController>("Player").enabled);
        // The game-over text is empty at 2.9 seconds and shown at 3.1. The GameOverEffect image is
        // then almost fully opaque, with no green.
        Game.Do("wait 2.9");
        Assert.Equal("", Game.Text("SystemText"));
        Game.Do("wait 0.2");
        Assert.Equal("ゲームオーバー\n左クリック:コンティニュー\n右クリック:タイトルへ戻る", Game.Text("SystemText"));
        Assert.Contains("BGM_MAOUDAMASHII_FANTASY02_JU_LOOP", Game.Played());
        Assert.True(Game.Get<Image>("GameOverEffect").color.a > 0.95f);
        Assert.Equal(0, Game.Get<Image>("GameOverEffect").color.g);
    }

    [Fact]
    public void OnHardTheContinuesCountDownAndTheTenthOnlyGoesBackToTitle()
    {
        Game.Enter("Hard");
        Player player = Game.Get<Player>("Player");
        // Ten deaths on Hard: the text counts down 9 continues left down to 1. The tenth shows
        // only the way back to Title, so its Fire1 click does not continue.
        for (int death = 1; death <= 10; death++)
        {
            player.OnDamage(200);
            Game.Do("wait 3.1");
            string left = death < 10 ? "左クリック:コンティニュー(残り" + (10 - death) + "回)\n" : "";
            Assert.Equal("ゲームオーバー\n" + left + "右クリック:タイトルへ戻る", Game.Text("SystemText"));
            Game.Do("click Fire1", "wait 1.1");
        }
        Assert.True(GameManager.gameOverFlg);
        Assert.Equal(0, Player.RandomState.life);
        // Fire2 goes back to the Title scene within 1.6 seconds.
        Game.Do("click Fire2", "wait 1.6");
        Assert.Equal("Title", Game.Scene);
    }

    [Fact]
    public void ContinueRestoresHealthOrClearsTheGaugeAndItsAbilities()
    {
        Game.Enter("Easy");
        Player player = Game.Get<Player>("Player");
        player.OnDamage(150);
        Game.Do("wait 3.1", "click Fire1");
        Assert.Equal(100, Player.RandomState.life);
        Assert.Equal(100, Game.Get<Slider>("HP_Slider").value);
        Assert.Equal("", Game.Text("SystemText"));
        Assert.True(Game.Get<FirstPersonController>("Player").enabled);
        // A continue also makes the player invincible for a while, and the 6-second wait passes
        // that time.
        Assert.True(Player.invincibly);

        Game.Do("wait 6");
        SpecialAbility ability = Game.Get<SpecialAbility>("Player");
        var ids = Game.Field<int[]>(ability, "randomID");
        // Fills slots 0 and 2 with POWER_UP and BLIND and applies their effects by hand, then
        // fills the gauge to 100. That alone stops the controller within 0.1 seconds.
        ids[0] = (int)STATUS.POWER_UP;
        Player.RandomState.power = 10;
        ids[2] = (int)STATUS.BLIND;
        Game.Get<Image>("BlindEffect").enabled = true;
        Game.SetField(player, "zombieSliderValue", 100f);
        Game.Do("wait 0.1");
        Assert.False(Game.Get<FirstPersonController>("Player").enabled);
        Game.Do("wait 3.1", "click Fire1");
        // This continue empties the gauge, clears every slot to 0 and undoes both effects.
        Assert.Equal(0, Game.Get<Slider>("ZOMBIE_Slider").value);
        Assert.Equal(new[] { 0, 0, 0 }, ids);
        Assert.Equal(0, Player.RandomState.power);
        Assert.False(Game.Get<Image>("BlindEffect").enabled);
        Assert.True(Game.Get<FirstPersonController>("Player").enabled);
    }

    [Fact]
    public void TheCureClearsTheGameWhiteThenBlackAndBackToTitle()
    {
        Game.Enter("Easy");
        // Loads Stage3 and touches the 特効薬 with FirstPersonCharacter. The Fire1 click that follows
        // must not stop the clear.
        Game.Do("load Stage3", "wait 1", "enter FirstPersonCharacter 特効薬", "click Fire1");
        Assert.Equal("ゲームクリア!!", Game.Text("SystemText"));
        Assert.Contains("BGM_MAOUDAMASHII_FANTASY06_FANTASYRPG11_LOOP2", Game.Played());
        Assert.False(Game.Get<FirstPersonController>("Player").enabled);
        Game.Do("wait 3.1");
        // The GameClearEffect fades to white by 3.1 seconds and to black by 6.2, while the scene
        // is still Stage3. Title comes 5.1 seconds later.
        Color white = Game.Get<Image>("GameClearEffect").color;
        Assert.True(white.a >= 1 && white.r > 0.9f);
        Game.Do("wait 3.1");
        Assert.True(Game.Get<Image>("GameClearEffect").color.r <= 0);
        Assert.Equal("Stage3", Game.Scene);
        Game.Do("wait 5.1");
        Assert.Equal("Title", Game.Scene);
    }
}
