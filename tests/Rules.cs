/*
 * Checks the rules the player jobs depend on by calling game objects directly once Play's commands
 * have set up the scene: shields, health and regeneration, the Highway win and its saved score,
 * spawn interval scaling, unlock prices, rating prompts, ammo, touch input, the object pool, saved
 * data and purchases. Tests often set fields or saved values directly, such as regeneration rates,
 * _enemySpawned, the rate count or dark matter, to reach a case without playing it out, and one
 * calls a private Spawner method through reflection. Screen text is checked only where a rule
 * shows on screen.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>The rules the jobs rest on, checked on the live objects of a started game.</summary>
public class Rules : Play
{
    [Fact]
    public void DamageGoesThroughShieldIntoHealthRegeneratesAndKills()
    {
        Hangar();
        // Fitting the Deflector gives the ship a 30 point shield when the level loads.
        Equip("shield-deflector");
        Assert.Contains("shield 30/30", Fly("Highway", 1));
        FriendlyEntity ship = Ship;
        // The shield takes hits only once activated: 10 damage leaves health at 100 and the shield
        // at 20.
        ship.ActivateShield();
        ship.ApplyDamage(10);
        Assert.Equal((100f, 20f), (ship._currentHealth, ship._currentShield));
        ship.ApplyDamage(25); // 20 absorbed, 5 through; the shield breaks
        Assert.Equal(95f, ship._currentHealth);
        Assert.False(ship._shieldActivated);
        ship.ApplyDamage(10); // no shield up: all to health
        Assert.Equal(85f, ship._currentHealth);
        // Sets regeneration to 10 health and 5 shield per second, each for a 1 s window after a
        // hit.
        ship._healthRegenRate = 10;
        ship._healthInterval = 1;
        ship._shieldRegenRate = 5;
        ship._shieldInterval = 1;
        ship.ApplyDamage(10); // 75, then 10 per second for the 1 s window after the hit
        Do("wait 2");
        Assert.InRange(ship._currentHealth, 84.5f, 85.5f);
        Assert.InRange(ship._currentShield, 4.5f, 5.5f); // the broken shield, too, only in its 1 s window: 5 per second
        // Restoring 50 to 85 health stops at the 100 maximum.
        ship.RestoreHealth(50);
        Assert.Equal(100f, ship._currentHealth);
        // No time has passed since Fly, so the countdown still holds the Intro state.
        Assert.Equal(GameState.Intro, GameStateManager.GameState);
        int destroyed = 0;
        Entity.DestroyedHandler count = e => destroyed++;
        Entity.onDestroyedE += count;
        // The 100 damage kills the ship at full health; the destroyed event counts once, the state
        // becomes Dead and the screen marks the ship destroyed.
        ship.ApplyDamage(100);
        ship.ApplyDamage(10); // a hit on the wreck does not kill it again
        Entity.onDestroyedE -= count;
        Assert.Equal(1, destroyed);
        Assert.True(ship._dead);
        Assert.Equal(GameState.Dead, GameStateManager.GameState);
        Assert.Contains("| destroyed", Do("wait 0.1"));
    }

    [Fact]
    public void HighwayWinsAtLevelDistanceAndKeepsBestScoreTimesCoins()
    {
        Hangar();
        Fly("Highway", 1);
        Do("wait 3");
        Assert.Equal(GameState.Playing, GameStateManager.GameState);
        // Level 1 of Highway needs 125.
        Assert.Equal(125f, GameControl._instance.GetDistance());
        // Three coins are collected, then the score is set to 124, one short of the goal, with no
        // enemy alive, so play goes on.
        ScoreManager.ApplyCoins(3);
        Spawner.instance._enemySpawned = false;
        ScoreManager.ApplyScore(124 - ScoreManager._score);
        Assert.Equal(GameState.Playing, GameStateManager.GameState);
        Spawner.instance._enemySpawned = true; // a live enemy holds off the win
        // At 125 a live enemy still blocks the win; ApplyScore(0) checks again with no enemy, and
        // the level is won.
        ScoreManager.ApplyScore(1);
        Assert.Equal(GameState.Playing, GameStateManager.GameState);
        Spawner.instance._enemySpawned = false;
        ScoreManager.ApplyScore(0);
        Assert.Equal(GameState.Won, GameStateManager.GameState);
        HighwayLevel saved = HighwayLevelData.control.RetrieveLevels().Single(l => l.level == 1);
        // The saved score is 375, the distance 125 times 3 coins.
        Assert.Equal(375f, saved.score);
        // A lower score of 100 keeps the saved 375; a higher 400 replaces it.
        HighwayLevelData.control.AddToLevels(1, 100);
        Assert.Equal(375f, saved.score);
        HighwayLevelData.control.AddToLevels(1, 400);
        Assert.Equal(400f, HighwayLevelData.control.RetrieveLevels().Single(l => l.level == 1).score);
    }

    [Fact]
    public void SpawnIntervalsShrinkWithLevelUpToTheCap()
    {
        Hangar();
        Fly("Highway", 1);
        // GetNewPercentageValue is private, so it is found through reflection and called with a
        // base of 2.
        MethodInfo scale = typeof(Spawner).GetMethod("GetNewPercentageValue", BindingFlags.Instance | BindingFlags.NonPublic);
        // The expected values fit a cut of 2.5% per level held at 25%: 2 × 0.975 = 1.95 at level
        // 1, 2 × 0.9 = 1.8 at level 4, and 1.5 from level 10 on, compared to 4 decimal places.
        foreach ((int level, float expected) in new[] { (1, 1.95f), (4, 1.8f), (10, 1.5f), (20, 1.5f) })
        {
            GameControl._instance.gameLevel = level;
            Assert.Equal(expected, (float)scale.Invoke(Spawner.instance, new object[] { 2f }), 4);
        }
    }

    [Fact]
    public void UnlockNeedsEnoughDarkMatterOnceAndPurchaseOnlyShipsSkipIt()
    {
        Hangar();
        GameObject raptor = UnlockManager.instance._unlockables.First(u => u._unlockKey == "ship-raptor").gameObject;
        // 299 is one short of Raptor's 300, so the unlock is refused and nothing is taken; exactly
        // 300 succeeds and leaves 0.
        ResourceData.control.SetResourceValue(299);
        Assert.False(UnlockManager.instance.UnlockObject(raptor));
        Assert.Equal(299, DM);
        ResourceData.control.SetResourceValue(300);
        Assert.True(UnlockManager.instance.UnlockObject(raptor));
        Assert.Equal(0, DM);
        ResourceData.control.SetResourceValue(500);
        Assert.False(UnlockManager.instance.UnlockObject(raptor)); // owned: not charged again
        Assert.Equal(500, DM);
        UnlockManager.instance.UnlockObject("ship-chimera"); // what a paid purchase does
        Assert.True(ObjectData.control.GetUnlockedObject("ship-chimera"));
        Assert.Equal(500, DM);
    }

    [Fact]
    public void RatingAsksAfterIntervalMaybeResetsNoStops()
    {
        Hangar(); // visit 1
        // Each request counts toward the prompt; with the visit, the second request makes three
        // and shows the question after a frame.
        RatingManager.instance.RequestRating();
        Assert.DoesNotContain("UIRate", Game.Screen());
        RatingManager.instance.RequestRating();
        Assert.Contains("UIRate: Question", Do("wait 0.02"));
        // Maybe resets the count to 0, so the question returns only at the third request after it.
        Do("press OnButtonClickMaybe");
        Assert.Equal(0, RatingData.control.GetRateCount());
        RatingManager.instance.RequestRating();
        RatingManager.instance.RequestRating();
        Assert.DoesNotContain("UIRate", Do("wait 0.02"));
        RatingManager.instance.RequestRating();
        // No records the rating as settled: four more requests ask nothing and no dark matter is
        // given.
        Do("press OnButtonClickNo");
        for (int i = 0; i < 4; i++) RatingManager.instance.RequestRating();
        Assert.DoesNotContain("UIRate", Do("wait 0.02"));
        Assert.True(RatingData.control.GetRating());
        Assert.Equal(0, DM);
    }

    [Fact]
    public void AmmoIsSpentCappedAndPickedUpOnlyWithTheWeapon()
    {
        Hangar();
        Equip("weapon-pulse-laser");
        Fly("Highway", 1);
        FriendlyEntity ship = Ship;
        Weapon laser = ship._weaponObj.GetComponent<Weapon>();
        // Fifteen shots halve the readout, so the laser holds 30; twenty more empty it and stop at
        // 0.
        for (int i = 0; i < 15; i++) ship.ShootWeapon();
        Assert.Contains("Ammo 0.5", Do("wait 0.02"));
        for (int i = 0; i < 20; i++) ship.ShootWeapon();
        Assert.Equal(0, laser._ammo);
        // _IncreaseAmmo gives 10 from empty; a standard pack then adds 15, and a second one is
        // capped at 30.
        laser._IncreaseAmmo(10);
        Assert.Equal(10, laser._ammo);
        GameObject[] packs = Spawner.instance.CollectableObjects;
        Collectable ammo = Pick(packs, Collectable.CollectableType.StandardAmmo);
        ship.ObtainCollectable(ammo); // +15
        Assert.Equal(25, laser._ammo);
        ship.ObtainCollectable(Pick(packs, Collectable.CollectableType.StandardAmmo));
        Assert.Equal(30, laser._ammo);
        Collectable missiles = Pick(packs, Collectable.CollectableType.SpecialAmmo);
        ship.ObtainCollectable(missiles); // no secondary weapon fitted: InvalidCollect
        Do("wait 0.02");
        // The refused pack is still taken out of play, and the readout shows a full laser and no
        // special ammo.
        Assert.False(missiles.gameObject.activeSelf);
        Assert.Null(ship._specialWeaponObj);
        Assert.Contains("Ammo 1 | Special 0", Game.Screen());
    }

    static Collectable Pick(GameObject[] prefabs, Collectable.CollectableType type)
    {
        GameObject prefab = prefabs.First(p => p.GetComponent<Collectable>()._collectableType == type);
        // Takes the first collectable prefab of the type and spawns it from the pool 50 units
        // ahead of the origin.
        return ObjectPoolManager.Spawn(prefab, new Vector3(0, 0, 50), Quaternion.identity).GetComponent<Collectable>();
    }

    [Fact]
    public void SwipeIsNotATapButAShortTouchIs()
    {
        Hangar();
        // A right swipe moves to Raptor and does not count as a tap, so the unlock view stays
        // closed.
        string s = Do("swipe Right");
        Assert.Contains("Name \"Raptor\"", s);
        Assert.DoesNotContain("UIShipUnlock:", s);
        Assert.Contains("UIShipUnlock:", Do("tap"));
        // Closes the unlock view and starts the tutorial through settings: the first press opens
        // the offer, the second takes it.
        Do("tap", "press OnButtonHome", "press OnButtonTutorialClick", "press OnButtonTutorialClick", "wait 0.1");
        // In the tutorial a tap fires only the primary weapon, while an upward swipe fires the
        // special one.
        s = Do("tap");
        Assert.Contains("Ammo 0.97", s);
        Assert.DoesNotContain("Special 0.", s);
        Assert.Contains("Ammo 0.97 | Special 0.8", Do("swipe Up"));
        // A left swipe changes lane without firing, so both readouts stay as they were.
        s = Do("swipe Left", "wait 0.2");
        Assert.Contains("x -0.5", s);
        Assert.Contains("Ammo 0.97 | Special 0.8", s);
        // A downward swipe shows the ship as raised.
        Assert.Contains("(raised)", Do("swipe Down"));
    }

    [Fact]
    public void PoolReusesUnspawnedObjectsButNotDestroyedOnes()
    {
        Hangar();
        GameObject prefab = AudioManager.instance._audioObj;
        GameObject a = ObjectPoolManager.Spawn(prefab, Vector3.zero, Quaternion.identity);
        // Unspawning deactivates the object, and the next Spawn reuses it, active, at the new
        // position.
        ObjectPoolManager.Unspawn(a);
        Assert.False(a.activeSelf);
        GameObject b = ObjectPoolManager.Spawn(prefab, new Vector3(1, 2, 3), Quaternion.identity);
        Assert.Same(a, b);
        Assert.True(b.activeSelf);
        Assert.Equal(new Vector3(1, 2, 3), b.transform.position);
        // With that copy in use, a second Spawn builds a new one.
        GameObject c = ObjectPoolManager.Spawn(prefab, Vector3.zero, Quaternion.identity);
        Assert.NotSame(b, c);
        ObjectPoolManager.Unspawn(c);
        Fly("Highway", 1); // the scene switch destroys both copies
        // Unity's overloaded == reports a destroyed object as null, and the pool then hands out a
        // new live copy instead.
        Assert.True(c == null);
        GameObject d = ObjectPoolManager.Spawn(prefab, Vector3.zero, Quaternion.identity);
        Assert.NotSame(c, d);
        Assert.True(d != null && d.activeInHierarchy);
    }

    [Fact]
    public void LevelsRatingAndHighScoresSurviveRestart()
    {
        Hangar();
        HighwayLevelData.control.AddToLevels(3, 70);
        InvadersLevelData.control.AddToLevels(2, 40);
        RatingData.control.SetRateCount(2);
        PlayerPrefs.SetFloat("highScoreLanes", 321);
        PlayerPrefs.SetFloat("highScoreInvaders", 55);
        // Fits the Missile Pod as secondary on the second unlocked ship, Raptor.
        LoadoutData.control.AddToLoadout(GameControl._instance._unlockedShips[1], UnlockManager.instance._unlockables.First(u => u._unlockKey == "weapon-missile-pod"));
        Restart();
        // After the relaunch the rate count, the Invaders high score and Raptor's loadout are read
        // back from the save.
        Assert.Equal(2, RatingData.control.GetRateCount());
        Assert.Equal(55f, ScoreManager.GetHighScoreInvaders());
        Assert.Equal("weapon-missile-pod", LoadoutData.control.GetSecondaryUnlockKey("Raptor"));
        string s = Do("press OnButtonClickEnterHangar", "wait 1");
        // Entering the hangar shows the saved lanes high score.
        Assert.Contains("BestDistance \"321\"", s);
        Assert.Contains("UIRate: Question", s); // the third visit
        // After the rating is declined, the Highway list shows level 3 with its score of 70, then
        // level 4.
        Assert.Contains("[3] (Level \"3\", Score \"70\", Icon <highway>) | [4]", Do("press OnButtonClickNo", "press OnButtonSelectShip", "press OnButtonClickLaunch", "press Highway"));
        Assert.Contains(InvadersLevelData.control.RetrieveLevels(), l => l.level == 2 && l.score == 40);
        // A save file swapped for another one is refused before its contents are built.
        File.Copy(Application.persistentDataPath + "/qs-resource.dat", Application.persistentDataPath + "/qs-tutorial.dat", true);
        Assert.Throws<SerializationException>(() => TutorialData.control.Load());
    }

    [Fact]
    public void PurchasePaysOnlyWhenTheTestSaysAndGrantsDarkMatterOrShip()
    {
        Hangar();
        // OnButtonShop opens the shop from the hangar, and 100DM opens that product.
        Do("press OnButtonShop", "press 100DM");
        // NextPurchasePays covers one purchase: this one succeeds and adds 1000 dark matter, and
        // the next fails and adds none.
        UnityPurchasing.NextPurchasePays = true;
        Assert.Contains("Result \"Purchase Successful!\"", Do("press OnButtonClickBuyProduct"));
        Assert.Equal(1000, DM);
        Assert.Contains("Result \"Purchase Failed!\"", Do("press OnButtonClickBuyProduct"));
        Assert.Equal(1000, DM);
        UnityPurchasing.NextPurchasePays = true;
        // A paid Chimera unlocks the ship without touching dark matter, and two ships to the right
        // the hangar then offers Select on it.
        Assert.Contains("Purchase Successful!", Do("press OnButtonClickCancel", "press Chimera", "press OnButtonClickBuyProduct"));
        Assert.True(ObjectData.control.GetUnlockedObject("ship-chimera"));
        Assert.Equal(1000, DM);
        string s = Do("press OnButtonClickCancel", "press OnButtonReturn", "key Right", "key Right");
        Assert.Contains("Name \"Chimera\"", s);
        Assert.Contains("[OnButtonSelectShip \"Select\"]", s);
    }
}
