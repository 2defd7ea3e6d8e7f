/*
 * Checks input on one object that acts on another. Clicking a shortcut icon equips that slot's
 * item unless a drag began, and a tutorial tile pauses time once for its message until Fire1.
 */
using UnityEngine;
using Xunit;

public class JoinTests
{
    /// <summary>
    /// Enters the item's trigger, clicks to pick it up, and waits half a second before the next
    /// command.
    /// </summary>
    static void PickUp(string item)
    {
        Game.Do("enter FirstPersonCharacter " + item, "click Fire1", "wait 0.5");
    }

    [Fact]
    public void ClickingAShortcutIconPutsThatSlotsItemInHandButNotAfterADrag()
    {
        Game.Start();
        Game.Do("load Tutorial", "wait 1");
        PickUp("カタナ");
        PickUp("ハンドガン");
        Assert.StartsWith("カタナ", Game.Hand.GetEquipWeapon().name);

        Game.Do("send Box2 clickUI");
        Assert.StartsWith("ハンドガン(6)", Game.Hand.GetEquipWeapon().name);

        Game.Do("send Box1 dragBegin", "send Box1 clickUI");
        Assert.StartsWith("ハンドガン", Game.Hand.GetEquipWeapon().name);
    }

    [Fact]
    public void ATutorialTileShowsItsMessageOnceAndPausesUntilFire1()
    {
        Game.Start();
        Game.Do("load Tutorial", "enter TutorialTile3 Player");
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(GameManager.tutorialStr[3], Game.Text("Tutorial/TutorialText"));

        Game.Do("click Fire1");
        Assert.Equal(1, Time.timeScale);
        Assert.False(GameManager.TutorialImage.activeSelf);

        // Re-entering the tile does not pause again.
        Game.Do("exit TutorialTile3 Player", "enter TutorialTile3 Player");
        Assert.Equal(1, Time.timeScale);
    }
}
