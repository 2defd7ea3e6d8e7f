/*
 * Drives the game through the Game and Scenes helpers and checks combat in the tutorial scene: the
 * player's swings, heavy attacks and gun bullets against the ゾンビ enemy, death and drops, and the
 * AI scripts of placed enemies (AI, AI2, AI4, AI5) with their bullets. DamageTests then turns it
 * around and checks what enemies, traps and bullets do to the player: damage, the red flash, the
 * wait between hits and the state after a continue. Each test starts from Game.Enter, then
 * advances time and sends input and collision events as string steps to Game.Do before it asserts.
 * Private values such as life and the gauge are read and set through Game.Field and Game.SetField.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CombatTests
{
    /// <summary>The tutorial on easy, with the easy equipment, its enemy standing still before the player.</summary>
    static Enemy Tutorial(string difficulty = "Easy")
    {
        Game.Enter(difficulty, "toTutorial");
        Game.Do("wait 1");
        return Game.Get<Enemy>("ゾンビ");
    }

    static GameObject Spawn(int ai, float z = 10)
    {
        // Places a copy of the chosen enemy prefab at (0, 1.5, z), in front of the player, and
        // waits 0.0167 seconds, about one frame at 60 frames a second, so its Start has run before
        // the test uses it.
        GameObject enemy = Scenes.Place(Scenes.enemies[ai], 0, 1.5f, z);
        Game.Do("wait 0.0167");
        return enemy;
    }

    static int Life(Enemy enemy) => Game.Field<int>(enemy, "life");

    [Fact]
    public void ALightSwingHitsTheTouchedEnemyOnceInHalfASecondAndShowsItsLife()
    {
        // The ゾンビ starts at 75 life on Easy, so every expected life below is 75 minus the damage
        // taken.
        Enemy enemy = Tutorial();
        ItemStatus knife = Game.Hand.GetEquipWeapon().GetComponent<ItemStatus>();
        BoxCollider blade = knife.transform.GetChild(0).GetComponent<BoxCollider>();
        Game.Do("click Fire1");
        Assert.StartsWith("Base Layer.AttackS", Host.State(Game.Get<Animator>("RightArm")));
        // While a light swing runs, the blade's box is widened to 0.7 on x and turned on. Half a
        // second later it is back to 0.2 and off.
        Assert.Equal(0.7f, blade.size.x, 3);
        Assert.True(blade.enabled);

        Game.Do("enter ゾンビ Player");
        int damage = knife.GetDamage();
        Assert.Equal(75 - damage, Life(enemy));
        Assert.True(enemy.rb.velocity.sqrMagnitude > 0);
        Assert.Equal("ゾンビ", Game.Text("EnemyText"));
        Assert.Equal(75 - damage, Game.Get<Slider>("EnemyHPSlider").value);
        Assert.Equal(75, Game.Get<Slider>("EnemyHPSlider").maxValue);
        // A second touch within the same swing must not hit again, so life stays at 75 - damage.
        Game.Do("exit ゾンビ Player", "enter ゾンビ Player");
        Assert.Equal(75 - damage, Life(enemy));

        Game.Do("wait 0.5");
        Assert.Equal(0.2f, blade.size.x, 3);
        Assert.False(blade.enabled);
        // Touching the enemy long after the swing, with no new click, must not hurt it either.
        Game.Do("wait 1.5", "exit ゾンビ Player", "enter ゾンビ Player");
        Assert.Equal(75 - damage, Life(enemy));

        // The enemy HP bar under Canvas hides itself after a quiet spell. Here that is 1.1 seconds
        // after the last check.
        Game.Do("wait 1.1");
        Assert.False(Game.Find("Canvas/EnemyHPSlider").activeSelf);
    }

    [Fact]
    public void HoldingFire1SwingsHeavyForHalfAgainTheDamagePlusThePowerBonus()
    {
        Enemy enemy = Tutorial();
        ItemStatus knife = Game.Hand.GetEquipWeapon().GetComponent<ItemStatus>();
        int light = knife.GetDamage();
        // Power adds straight onto the heavy hit. With a light hit of 20, the heavy one is
        // (int)(20 * 1.5) + 10 = 40, which leaves 35 of 75.
        Player.RandomState.power = 10;
        // Holding Fire1 for 0.35 seconds is enough to reach the AttackL1 state. The hit lands
        // before the button is released.
        Game.Do("press Fire1", "wait 0.35");
        Assert.Equal("Base Layer.AttackL1", Host.State(Game.Get<Animator>("RightArm")));
        Game.Do("enter ゾンビ Player", "release Fire1");
        Assert.Equal(75 - ((int)(light * 1.5f) + 10), Life(enemy));
        Game.Do("wait 0.5");
        Assert.Equal(0.2f, knife.transform.GetChild(0).GetComponent<BoxCollider>().size.x, 3);
    }

    [Fact]
    public void AGunsBulletCarriesItsDamageIntoTheEnemy()
    {
        Enemy enemy = Tutorial();
        // Sends clickUI to Box2 to take the gun, waits 1.5 seconds and fires. The Bullet(Clone)
        // that touches the enemy deals the damage the held item's ItemStatus reports.
        Game.Do("send Box2 clickUI", "wait 1.5", "click Fire1");
        int damage = Game.Hand.GetItemStatus().GetDamage();
        Game.Do("enter ゾンビ Bullet(Clone)");
        Assert.Equal(75 - damage, Life(enemy));
        Assert.Contains("SE0", Game.Played("Sound2"));
        Assert.True(Game.Get<Shot>("Player").enabled);
        // Going back to Box1 turns the player's Shot component off again.
        Game.Do("wait 1", "send Box1 clickUI");
        Assert.False(Game.Get<Shot>("Player").enabled);
    }

    [Fact]
    public void AtNoLifeTheBodyFallsApartGoesInTwoSecondsAndDropsAnItemOnEasy()
    {
        Enemy enemy = Tutorial();
        // One life left, so the first hit kills.
        Game.SetField(enemy, "life", 1);
        int items = Host.SceneObjects().Count(g => g.GetComponent<ItemStatus>() != null);
        Game.Do("click Fire1", "enter ゾンビ Player");
        Assert.True(enemy.GetDeathFlg());
        Assert.False(enemy.GetComponent<Animator>().enabled);
        // On death the Animator stops and every body part gets a Rigidbody. On Easy exactly one
        // new ItemStatus object appears.
        Assert.All(enemy.bodyParts, p => Assert.NotNull(p.GetComponent<Rigidbody>()));
        Assert.Equal(items + 1, Host.SceneObjects().Count(g => g.GetComponent<ItemStatus>() != null));
        // A hit on the dead body 0.6 seconds later adds no second drop. At 2 seconds in all, the
        // enemy compares equal to null, which means it is destroyed.
        Game.Do("wait 0.6", "exit ゾンビ Player", "enter ゾンビ Player");
        Assert.Equal(items + 1, Host.SceneObjects().Count(g => g.GetComponent<ItemStatus>() != null));
        Game.Do("wait 1.4");
        Assert.True(enemy == null);
    }

    [Fact]
    public void DropsComeOneTimeInFourOnNormalAndOneInSevenOnHard()
    {
        foreach (var (difficulty, share) in new[] { ("Normal", 4), ("Hard", 7) })
        {
            Enemy enemy = Tutorial(difficulty);
            int before = Host.SceneObjects().Count(g => g.GetComponent<ItemStatus>() != null);
            // Calls the private Death method directly, 700 times per difficulty, to count drops
            // without fighting.
            var death = typeof(Enemy).GetMethod("Death", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            for (int i = 0; i < 700; i++) death.Invoke(enemy, null);
            int drops = Host.SceneObjects().Count(g => g.GetComponent<ItemStatus>() != null) - before;
            // One in four of 700 is 175, so Normal must drop 145 to 205 items. One in seven is
            // 100, so Hard must drop 70 to 130.
            Assert.InRange(drops, 700 / share - 30, 700 / share + 30);
        }
    }

    [Fact]
    public void UnderThirtyLifeAHitMayMakeItFleeFromThePlayerFacingTheTarget()
    {
        Enemy enemy = Tutorial();
        int fled = 0;
        for (int i = 0; i < 60; i++)
        {
            // Each round resets var and runFlg, then sets life so that one hit leaves exactly 29,
            // just under thirty.
            Game.SetField(enemy, "life", 1000);
            enemy.var = 0;
            enemy.runFlg = false;
            Game.SetField(enemy, "life", 29 + Game.Hand.GetItemStatus().GetDamage());
            // Waits 1.5 seconds first, so the next swing can start, and 0.6 seconds after the hit
            // for the enemy to decide.
            Game.Do("wait 1.5", "click Fire1", "enter ゾンビ Player", "exit ゾンビ Player", "wait 0.6");
            if (enemy.GetRunFlg()) fled++;
        }
        // Fleeing is random: out of 60 hits, between 3 and 20 must make it run.
        Assert.InRange(fled, 3, 20);

        enemy.runFlg = true;
        Transform player = Game.Find("Player").transform;
        float distance = (enemy.transform.position - player.position).magnitude;
        Game.Do("wait 1");
        // A fleeing enemy moves away from the player over one second. Its yaw matches the look
        // rotation toward the Target object, within one decimal.
        Assert.True((enemy.transform.position - player.position).magnitude > distance);
        Vector3 toTarget = Game.Find("Target").transform.position - enemy.transform.position;
        Assert.Equal(Quaternion.LookRotation(toTarget).eulerAngles.y, enemy.transform.eulerAngles.y, 1);
    }

    [Fact]
    public void AIStalksInItsZoneAndStrikesInTheCollisionZone()
    {
        Enemy enemy = Tutorial();
        Transform player = Game.Find("Player").transform;
        float distance = (enemy.transform.position - player.position).magnitude;
        Game.Do("enter ゾンビ Stalker", "wait 1");
        // One second inside the Stalker zone brings it 0.8 units closer, which is 0.8 per second
        // at one decimal.
        Assert.Equal(distance - 0.8f, (enemy.transform.position - player.position).magnitude, 1);
        // Inside the Collision zone the child Attack object turns on and the Animator enters Base
        // Layer.Attack. Leaving the zone turns Attack off again.
        Game.Do("enter ゾンビ Collision", "stay ゾンビ Collision");
        Assert.True(Game.Find("ゾンビ/Attack").activeSelf);
        Assert.Equal("Base Layer.Attack", Host.State(enemy.GetComponent<Animator>()));
        Game.Do("exit ゾンビ Collision");
        Assert.False(Game.Find("ゾンビ/Attack").activeSelf);
    }

    [Fact]
    public void AI2FacesThePlayerInItsZoneAndShootsEveryTwoSeconds()
    {
        Tutorial();
        GameObject wizard = Spawn(2);
        Game.Do("enter ウィザード EnemyShoot", "wait 1.9");
        // The wizard stands at z = 10, and a yaw of 180 means it faces back along -z.
        Assert.Equal(180, wizard.transform.eulerAngles.y, 1);
        Assert.Empty(Game.All("弾(Clone)"));
        // No bullet at 1.9 seconds, one at 2.1 and two at 4.1, which is one shot every two
        // seconds.
        Game.Do("wait 0.2");
        Assert.Single(Game.All("弾(Clone)"));
        Game.Do("wait 2");
        Assert.Equal(2, Game.All("弾(Clone)").Length);
    }

    [Theory]
    [InlineData(1, 1)]
    [InlineData(3, 2)]
    public void AI4EitherChasesOrShoots(int seed, int pattern)
    {
        Tutorial();
        GameObject gunner = Spawn(1);
        // The seed fixes the random choice: seed 1 picks pattern 1 and seed 3 picks pattern 2.
        Game.Do("seed " + seed, "enter ゾンビ(銃) Stalker", "wait 0.2");
        Assert.Equal(pattern, gunner.GetComponent<AI4>().pattern);
        Vector3 start = gunner.transform.position;
        Game.Do("wait 1.5");
        // Pattern 1 walks toward smaller z without shooting. Pattern 2 stands, fires one bullet
        // and sets the Animator's Shoot bool.
        if (pattern == 1)
        {
            Assert.Empty(Game.All("弾(Clone)"));
            Assert.True(gunner.transform.position.z < start.z);
        }
        else
        {
            Assert.Single(Game.All("弾(Clone)"));
            Assert.True(gunner.GetComponent<Animator>().GetBool("Shoot"));
        }
    }

    [Fact]
    public void AI5ShootsInItsZoneAttacksInItsAreaAndRollsItsSpeedWhileWandering()
    {
        Tutorial();
        GameObject ghost = Spawn(3);
        Game.Do("wait 1");
        // Even before it sees the player, AI5 has left pattern 0 after a second.
        Assert.NotEqual(0, ghost.GetComponent<AI5>().pattern);
        Game.Do("enter ゴースト Stalker", "wait 1.4");
        Assert.Single(Game.All("弾(Clone)"));
        Game.Do("enter ゴースト AttackArea");
        Assert.True(Game.Find("ゴースト/Attack").activeSelf);
        Game.Do("exit ゴースト AttackArea", "exit ゴースト Stalker", "wait 2");
        // After wandering for two seconds its speed is one of these four values.
        Assert.Contains(new[] { 50f, 111f, 75f, 91f }, s => s == ghost.GetComponent<AI5>().speed);
        Assert.True(Game.All("弾(Clone)").Length >= 2);
    }

    [Fact]
    public void EnemyBulletsGoAfterThreeSecondsOrOnThePlayerWhereId3OnlyHides()
    {
        Tutorial();
        Spawn(2);
        Game.Do("enter ウィザード EnemyShoot", "wait 2.1", "exit ウィザード EnemyShoot");
        GameObject shot = Game.All("弾(Clone)").Single();
        // The wizard's bullet has id 3. Hitting the player only turns it inactive; the object
        // still exists.
        Assert.Equal(3, shot.GetComponent<EnemyBullet>().id);
        Game.Do("enter Player 弾(Clone)");
        Assert.False(shot.activeSelf);
        Assert.False(shot == null);

        Spawn(1);
        // A bullet built from AI4's prefab still exists at 2.9 seconds and is gone at 3.1. A
        // second one is destroyed as soon as it touches the player.
        var bullet = (GameObject)Object.Instantiate(Scenes.enemies[1].GetComponent<AI4>().bullet, Vector3.zero, Quaternion.identity);
        Game.Do("wait 2.9");
        Assert.False(bullet == null);
        Game.Do("wait 0.2");
        Assert.True(bullet == null);
        bullet = (GameObject)Object.Instantiate(Scenes.enemies[1].GetComponent<AI4>().bullet, Vector3.zero, Quaternion.identity);
        Game.Do("wait 0.1", "enter Player 弾(Clone)");
        Assert.True(bullet == null);
    }
}

public class DamageTests
{
    static Player Tutorial()
    {
        Game.Enter("Easy", "toTutorial");
        Game.Do("wait 1");
        return Game.Get<Player>("Player");
    }

    /// <summary>
    /// One enemy strike: the ゾンビ stays in its Collision zone, and its Attack child touches the
    /// player and leaves.
    /// </summary>
    static void Strike() => Game.Do("stay ゾンビ Collision", "enter Player ゾンビ/Attack", "exit Player ゾンビ/Attack");

    [Fact]
    public void AnEnemysAttackTakesItsDamageThenThreeSecondsPassWithoutHitsAndOneWithTheFlash()
    {
        Tutorial();
        Strike();
        // Each strike costs 10 of the 100 life. The slider and the HPText label follow the same
        // value.
        Assert.Equal(90, Player.RandomState.life);
        Assert.Equal(90, Game.Get<Slider>("HP_Slider").value);
        Assert.Equal("90", Game.Text("HPText"));
        Assert.True(Game.Find("Canvas/DamageEffect").activeSelf);
        Game.Do("wait 1");
        Assert.False(Game.Find("Canvas/DamageEffect").activeSelf);
        // A strike one second after the last one does nothing. Three seconds after it, the next
        // strike counts again, going from 90 to 80.
        Strike();
        Assert.Equal(90, Player.RandomState.life);
        Game.Do("wait 2");
        Strike();
        Assert.Equal(80, Player.RandomState.life);
    }

    [Fact]
    public void TrapsTakeFiveBulletsTheirMonstersVariationAndPoisonSpeedsTheGauge()
    {
        Player player = Tutorial();
        Scenes.Place(Scenes.needleTrap, 0, 0, 4);
        // The needle's Bone collider costs 5 life, so 100 becomes 95.
        Game.Do("wait 0.0167", "enter 針トラップ Player", "enter Player 針トラップ/Vanish/Armature/Bone");
        Assert.Equal(95, Player.RandomState.life);

        // After the 3.1-second wait, an AI5 bullet costs 10, so 95 becomes 85.
        Game.Do("wait 3.1");
        Object.Instantiate(Scenes.enemies[3].GetComponent<AI5>().bullet, Vector3.zero, Quaternion.identity);
        Game.Do("wait 0.0167", "enter Player 弾(Clone)");
        Assert.Equal(85, Player.RandomState.life);

        Scenes.Place(Scenes.poisonTrap, 0, 0, 8);
        Game.Do("wait 0.0167", "enter 毒トラップ Player", "enter Player 毒トラップ/SmokePoison");
        Assert.Contains("SE11", Game.Played());
        // The poison smoke plays SE11 and sets zombieRatioUp to 10. The gauge then rises 0.25 * 10
        // * 0.75 = 1.875 a second on Easy.
        Assert.Equal(10f, Game.Field<float>(player, "zombieRatioUp"));
        float gauge = Game.Field<float>(player, "zombieSliderValue");
        Game.Do("wait 1");
        Assert.Equal(0.25f * 10 * 0.75f, Game.Field<float>(player, "zombieSliderValue") - gauge, 2);
        Game.Do("wait 2.1");
        // About three seconds later zombieRatioUp is back to 1.
        Assert.Equal(1f, Game.Field<float>(player, "zombieRatioUp"));
    }

    [Fact]
    public void NoDamageOnceTheGameIsOverAndNoneForFiveSecondsAfterAContinue()
    {
        Player player = Tutorial();
        // 100 damage empties life, and after that strikes leave it at 0.
        player.OnDamage(100);
        Game.Do("wait 3.1");
        Strike();
        Assert.Equal(0, Player.RandomState.life);

        // Fire1 continues the game with life back at 100. Strikes 3.1 seconds after the click are
        // still ignored, while one at 5.2 seconds costs 10.
        Game.Do("click Fire1", "wait 1.1");
        Assert.Equal(100, Player.RandomState.life);
        Game.Do("wait 2");
        Strike();
        Assert.Equal(100, Player.RandomState.life);
        Game.Do("wait 2.1");
        Strike();
        Assert.Equal(90, Player.RandomState.life);
    }

    [Fact]
    public void Damage01TakesDamageOnlyFromAttackAndJustFlashesForTheOthers()
    {
        Player player = Tutorial();
        // Replaces the player's Damage with Damage01. The effect is switched on by hand before the
        // swap.
        Object.Destroy(Game.Get<Damage>("Player"));
        Game.Do("wait 0.0167");
        Game.Find("Canvas/DamageEffect").SetActive(true);
        Game.Find("Player").AddComponent<Damage01>();
        Game.Do("wait 0.0167");
        // Touching the Swipe object, built with Attack3, only flashes; life stays at 100. An
        // Attack strike later still costs 10.
        GameObject other = Scenes.Obj("Swipe", null, "Attack3");
        other.AddComponent<BoxCollider>();
        Game.Do("enter Player Swipe");
        Assert.Equal(100, Player.RandomState.life);
        Assert.True(Game.Find("Canvas/DamageEffect").activeSelf);
        Game.Do("wait 3.1");
        Strike();
        Assert.Equal(90, Player.RandomState.life);
    }

    [Fact]
    public void TheNeedleHurtsAndThePoisonSmokesOnlyWhileThePlayerStandsOnTheTile()
    {
        Tutorial();
        Scenes.Place(Scenes.needleTrap, 0, 0, 4);
        Scenes.Place(Scenes.poisonTrap, 0, 0, 8);
        Game.Do("wait 0.0167");
        BoxCollider needle = Game.Get<BoxCollider>("針トラップ/Vanish/Armature/Bone");
        ParticleSystem smoke = Game.Get<ParticleSystem>("毒トラップ/SmokePoison");
        // Both traps start off: the needle's collider is disabled and the smoke is not playing.
        // Standing on a tile turns its part on, and stepping off turns it off again.
        Assert.False(needle.enabled);
        Assert.False(smoke.isPlaying);
        Game.Do("enter 針トラップ Player", "enter 毒トラップ Player");
        Assert.True(needle.enabled);
        Assert.True(smoke.isPlaying);
        Assert.True(Game.Get<BoxCollider>("毒トラップ/SmokePoison").enabled);
        Game.Do("exit 針トラップ Player", "exit 毒トラップ Player");
        Assert.False(needle.enabled);
        Assert.False(smoke.isPlaying);
        Assert.False(Game.Get<BoxCollider>("毒トラップ/SmokePoison").enabled);
    }
}
