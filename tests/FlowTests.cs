using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FlowTests
{
    [Fact]
    public void TitleThroughSelectStartsStage1WithTheChosenEquipment()
    {
        Game.Start();
        Game.Do("click Fire1", "wait 2");
        Assert.Equal("Select", Game.Scene);

        Game.Do("send Canvas SelectHardEquip", "send Canvas toBataScene", "wait 2");
        Assert.Equal("Stage1", Game.Scene);
        Assert.Equal(new[] { 7, 11, 0, 0, 0, 0 }, ShortcutManager.ShortcutItem);
        Assert.Equal("ナイフ", Game.Get<Image>("Box1").sprite.name);
        Assert.Equal("たいまつ", Game.Get<Image>("Box2").sprite.name);
        Assert.Null(Game.Get<Image>("Box3").sprite);
        Assert.Equal(7, Game.Hand.GetEquipWeapon().GetComponent<ItemStatus>().id);
        Assert.Equal(100, Game.Get<Slider>("HP_Slider").value);
        Assert.Equal(0, Game.Get<Slider>("ZOMBIE_Slider").value);
        Assert.NotEmpty(Game.All("ゾンビ").Concat(Game.All("ゾンビ(銃)")).Concat(Game.All("ウィザード")).Concat(Game.All("ゴースト")));
        Assert.Equal(0, Host.Errors);
    }
}
