/*
 * Plays each player job from a fresh start through Play's typed commands (Do, Hangar, Fly, Until),
 * then asserts on the returned screen text and on game singletons such as GameStateManager,
 * ResourceData.control and ObjectData.control. In the screen text a pressable button appears in
 * brackets with its label in quotes, and other elements as Name "value" pairs, so asserting a
 * bracket checks that a button is visible. Most tests begin with Hangar(), which enters the hangar
 * and closes the first-time tutorial offer, and Fly() then takes the selected ship into a level.
 * Some steps set state directly, such as dark matter or unlocked objects, to reach a case quickly.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

/// <summary>One test per job of DESIGN.md section 6, played through typed commands from the start.</summary>
public class Jobs : Play
{
    [Fact]
    public void J01_IntroFadesToHangarAndOffersTutorial()
    {
        // Before any command the intro screen is up, and its enter button is one that press can
        // reach.
        Assert.Contains("[OnButtonClickEnterHangar]", Game.Screen());
        // Pressing starts a fade to black; waiting one second lets it finish, and the game
        // switches to the Menu state with the intro gone.
        Assert.Contains("FadeBlackout", Do("press OnButtonClickEnterHangar"));
        string s = Do("wait 1");
        Assert.Equal(GameState.Menu, GameStateManager.GameState);
        Assert.DoesNotContain("UIIntroMenu", s);
        Assert.DoesNotContain("FadeBlackout", s);
        // A first visit offers the tutorial and shows Starling, the first ship of the hangar.
        Assert.Contains("UIGameSelectionTutorial: Question", s);
        Assert.Contains("Name \"Starling\"", s);
    }

    [Fact]
    public void J02_BrowseShipsWithKeysSwipesAndArrows()
    {
        string s = Hangar();
        // The first ship has no left arrow, since nothing lies to its left.
        Assert.DoesNotContain("OnButtonClickLeftArrow", s);
        s = Do("key Right");
        Assert.Contains("Name \"Raptor\" | Class \"Fighter\" | Health \"120\"", s);
        Assert.Contains("[OnButtonClickLeftArrow]", s);
        // A left swipe goes back one ship, so Raptor gives way to Starling again.
        Assert.Contains("Name \"Starling\"", Do("swipe Left"));
        // Three right presses from Starling reach Javelin, the last ship; there the right arrow is
        // gone and key Right stays on it.
        s = Do("press OnButtonClickRightArrow", "press OnButtonClickRightArrow", "press OnButtonClickRightArrow");
        Assert.Contains("Name \"Javelin\"", s);
        Assert.DoesNotContain("OnButtonClickRightArrow", s);
        Assert.Contains("Name \"Javelin\"", Do("key Right"));
    }

    [Fact]
    public void J03_SelectUnlockAndBuyShips()
    {
        Hangar();
        // Starling is already owned, so selecting it turns the button into Launch.
        Assert.Contains("[OnButtonClickLaunch \"Launch\"]", Do("press OnButtonSelectShip"));
        // Raptor is locked; its select button shows the unlock price of 300, and with too little
        // dark matter the press leaves it locked.
        string s = Do("key Right", "press OnButtonSelectShip");
        Assert.Contains("[OnButtonSelectShip \"Unlock: 300\"]", s);
        Assert.False(ObjectData.control.GetUnlockedObject("ship-raptor"));
        // With 350, one press unlocks Raptor and takes 300, leaving 50, and the button becomes
        // Select.
        ResourceData.control.SetResourceValue(350);
        s = Do("press OnButtonSelectShip");
        Assert.Contains("[OnButtonSelectShip \"Select\"]", s);
        Assert.Contains("DarkMatter \"50\"", s);
        Assert.True(ObjectData.control.GetUnlockedObject("ship-raptor"));
        // The next ship is only for sale: its button reads Buy and opens the shop, leaving the
        // ship locked and the 50 dark matter untouched.
        Assert.Contains("[OnButtonSelectShip \"Buy\"]", Do("key Right"));
        s = Do("press OnButtonSelectShip");
        Assert.Contains("UIShop:", s);
        Assert.False(ObjectData.control.GetUnlockedObject("ship-chimera"));
        Assert.Equal(50, DM);
    }

    [Fact]
    public void J04_LoadoutUnlockActivateAndFirstItemTutorials()
    {
        Hangar();
        ResourceData.control.SetResourceValue(200);
        // The primary slot lists only primary items; Missile Pod, a secondary item, is left out.
        string s = Do("press Primary");
        Assert.Contains("UIShipLoadoutSelection: Title \"Choose an item\" | [Pulse Laser", s);
        Assert.DoesNotContain("Missile Pod", s);
        // The item view shows its unlock price of 100 and its damage range.
        s = Do("press Pulse Laser");
        Assert.Contains("Name \"Pulse Laser\"", s);
        Assert.Contains("[OnUnlockButtonClick \"Unlock: 100\"]", s);
        Assert.Contains("Stat1Head \"Damage\" | Stat1 \"2-5\"", s);
        // The first press unlocks the item, taking 100 of the 200, and the same button then offers
        // Activate.
        Assert.Contains("[OnUnlockButtonClick \"Activate\"]", Do("press OnUnlockButtonClick"));
        Assert.Equal(100, DM);
        // The second press fits the item on Starling, stored by ship name in LoadoutData, and
        // shows the first-primary-weapon tip.
        s = Do("press OnUnlockButtonClick");
        Assert.Contains("UITutorialFirstPrimaryWeapon: Tip", s);
        Assert.Contains("[Primary <pulse-laser>]", s);
        Assert.Equal("weapon-pulse-laser", LoadoutData.control.GetPrimaryUnlockKey("Starling"));
        // OK closes the tip; the Deflector then takes the remaining 100 to unlock, and its
        // activation shows the first-shield tip.
        s = Do("press OnButtonClickOK", "press Shield", "press Deflector", "press OnUnlockButtonClick", "press OnUnlockButtonClick");
        Assert.Contains("UITutorialFirstShield: Tip", s);
        Assert.Contains("[Shield <deflector>]", s);
        Assert.Equal(0, DM);
        // Saved per ship: another unlocked ship has its own, empty loadout.
        ObjectData.control.AddToObject("ship-raptor");
        // OK closes the tip before key Right moves to Raptor, whose primary slot is still empty;
        // key Left shows Starling's laser again.
        Assert.Contains("[Primary <empty>]", Do("press OnButtonClickOK", "key Right"));
        Assert.Contains("[Primary <pulse-laser>]", Do("key Left"));
    }

    [Fact]
    public void J05_TapTogglesUnlockViewBySlot()
    {
        Hangar();
        // A tap on the hangar ship swaps its detail view for the unlock view, which lists the
        // items under one header per slot.
        string s = Do("tap");
        Assert.Contains("UIShipUnlock: PrimaryHeader \"PRIMARY\" | [Pulse Laser] | SecondaryHeader \"SECONDARY\" | [Missile Pod] | DefenceHeader \"DEFENCE\" | [Deflector]", s);
        Assert.DoesNotContain("UIShipDetail", s);
        // A second tap swaps back to the detail view.
        s = Do("tap");
        Assert.DoesNotContain("UIShipUnlock:", s);
        Assert.Contains("UIShipDetail:", s);
        // Closed by its return button, the view opens again on the next tap.
        Assert.DoesNotContain("UIShipUnlock:", Do("tap", "press OnButtonClickReturn"));
        Assert.Contains("UIShipUnlock:", Do("tap"));
    }

    [Fact]
    public void J06_LaunchChoosesGameAndLevel()
    {
        Hangar();
        // Starling has no weapon fitted, so choosing Invaders shows a warning instead of a
        // playable choice.
        Assert.Contains("WeaponRequired \"Equip a weapon to play Invaders\"", Do("press OnButtonSelectShip", "press OnButtonClickLaunch", "press Invaders"));
        // With a score of 40 saved for level 1, the Highway list shows that level with its score
        // and icon, and level 2 follows with score 0.
        HighwayLevelData.control.AddToLevels(1, 40);
        string s = Do("press Highway");
        Assert.Contains("[1] (Level \"1\", Score \"40\", Icon <highway>) | [2] (Level \"2\", Score \"0\"", s);
        // After the press fpsEnabled is true and the button reads FPS OFF.
        Assert.Contains("FPS OFF", Do("press OnButtonClickFPSMode"));
        Assert.True(GameControl._instance.fpsEnabled);
        // Choosing level 2 starts the loading readout at 0; it reads 0.33 after 0.02 s, and by 0.1
        // s the lanes scene runs in its Intro state.
        Assert.Contains("Loading 0", Do("press 2"));
        Assert.Contains("Loading 0.33", Do("wait 0.02"));
        Assert.StartsWith("== Game-Lanes | state Intro", Do("wait 0.1"));
        // Level 2 needs 250, twice the 125 of level 1, and the camera rides as a child of the
        // ship.
        Assert.Equal(250f, GameControl._instance.GetDistance());
        Assert.Same(Ship.transform, Camera.main.transform.parent);
    }

    [Fact]
    public void J07_HighwayLevelFliesLanesAndWinsAtDistance()
    {
        Hangar();
        // The level opens on a 3 second countdown.
        string s = Fly("Highway", 1);
        Assert.Contains("Countdown \"3\"", s);
        // During the countdown the lane keys do nothing: the ship stays at x 0.
        Assert.Contains("x 0 z 0", Do("key Left"));
        // Once the countdown ends the game is in Playing, and key Left moves the ship half a unit
        // left within 0.3 s.
        s = Do("wait 3", "key Left", "wait 0.3");
        Assert.Equal(GameState.Playing, GameStateManager.GameState);
        Assert.Contains("x -0.5", s);
        // A pickup and a portal in the ship's lane: flying through collects one and switches the scenery.
        string scenery = global::Environment.instance._activeEnvironment.name;
        // The pickup goes 1 unit and the portal 2.5 units ahead on the ship's line, so one second
        // of flight reaches both.
        Vector3 p = Ship.transform.position;
        ObjectPoolManager.Spawn(Spawner.instance.CollectableObjects[0], p + new Vector3(0, 0, 1), Quaternion.identity);
        ObjectPoolManager.Spawn(Spawner.instance.PortalObjects[0], p + new Vector3(0, 0, 2.5f), Quaternion.identity);
        s = Do("wait 1");
        // The pickup adds 5 to the dark matter readout, and the scenery name from before the
        // portal no longer appears.
        Assert.Contains("DarkMatter \"5 dm\"", s);
        Assert.DoesNotContain("scenery " + scenery, s);
        // Ten more seconds put the distance between 10 and 99 m, and enemies have spawned by then.
        Assert.Matches("Distance \"[1-9][0-9] m\"", Do("wait 10"));
        Assert.True(Spawner.instance._spawnedEnemies.childCount > 0);
        int enemies = 0;
        // Counts enemies spawned while the run goes on to the won screen, for at most 60 seconds
        // of game time, then removes the handler.
        Spawner.EnemySpawnedHandler count = e => enemies++;
        Spawner.onEnemySpawnedE += count;
        s = Until("UIWonGUI", 60);
        Spawner.onEnemySpawnedE -= count;
        Assert.True(enemies > 0);
        Assert.Contains("UIWonGUI: Title \"LEVEL COMPLETE\"", s);
        // The level ends at its distance of 125 m with the warp readout at 100%, and level 1 is
        // saved as played.
        Assert.Contains("Distance \"125 m\" | Warp \"100%\"", s);
        Assert.Contains(HighwayLevelData.control.RetrieveLevels(), l => l.level == 1);
    }

    [Fact]
    public void J08_InvadersGridMarchesAndIsWonWhenAllDestroyed()
    {
        Hangar();
        // Invaders needs a weapon, so the laser is fitted first.
        Equip("weapon-pulse-laser");
        Fly("Invaders", 1);
        string s = Do("wait 3");
        Assert.Equal(GameState.Playing, GameStateManager.GameState);
        // After the countdown the field has seven blockades and a grid of invaders, some of which
        // may be elite.
        Assert.Contains("Blockade x7", s);
        Assert.Matches("Invader( Elite)? x[0-9]+", s);
        // Front gives the smallest z among the invaders, the edge of the grid nearest the ship.
        float front = Front();
        // A tap fires the laser, dropping the ammo readout from full to 0.97.
        Assert.Contains("Ammo 0.97", Do("tap"));
        Do("wait 8");
        // Eight seconds later the grid has marched toward the ship, to a lower z.
        Assert.True(Front() < front);
        Assert.Equal(0.3f, EnemyInvadersControl.instance._shootChance); // level 1 scales each volley's chance, not the set one
        // An invader that stays past a side limit while it turns back steps forward once.
        EnemyEntity edge = Spawner.instance._spawnedEnemies.GetComponentsInChildren<EnemyEntity>()[0];
        // Moves one invader to x 3.5; over the next 2 s its z may fall by at most 0.26, a single
        // step forward, with a small margin below zero.
        edge.transform.position = new Vector3(3.5f, edge.transform.position.y, edge.transform.position.z);
        float z = edge.transform.position.z;
        Do("wait 2");
        Assert.InRange(z - edge.transform.position.z, -0.01f, 0.26f);
        // An enemy shot hurts by its own range each time: 2-5 × level 1 × 0.1.
        ShootObject shot = Object.Instantiate(edge._weaponObj.GetComponent<Weapon>()._shootObj, new Vector3(0, 0, -50), Quaternion.identity).GetComponent<ShootObject>();
        shot.ShootBullet(edge);
        float health = Ship._currentHealth;
        for (int i = 0; i < 3; i++) shot.HitCheck(Ship.GetComponent<Collider>());
        Assert.InRange(health - Ship._currentHealth, 0.6f, 1.5f);
        // With every invader destroyed the level is won within 2 s and level 1 is saved.
        KillInvaders();
        s = Do("wait 2");
        Assert.Equal(GameState.Won, GameStateManager.GameState);
        Assert.Contains("UIWonGUI: Title \"LEVEL COMPLETE\"", s);
        Assert.Contains(InvadersLevelData.control.RetrieveLevels(), l => l.level == 1);
    }

    static float Front()
    {
        // Starts at 100 as a ceiling, so with no invaders left Front returns 100.
        float z = 100;
        foreach (EnemyEntity e in Spawner.instance._spawnedEnemies.GetComponentsInChildren<EnemyEntity>()) z = Mathf.Min(z, e.transform.position.z);
        return z;
    }

    [Fact]
    public void J09_TutorialTakesNoDamageAndExitsToMenu()
    {
        // Hangar() is not used here, because the tutorial offer must stay open so its button can
        // be pressed.
        Do("press OnButtonClickEnterHangar", "wait 1");
        string s = Do("press OnButtonTutorialClick", "wait 0.1");
        Assert.StartsWith("== Tutorial-Lanes | state Tutorial", s);
        // Damages the ship by 50; three seconds later it shows full health.
        Object.FindObjectOfType<FriendlyEntity>().ApplyDamage(50);
        Assert.Contains("health 100/100", Do("wait 3"));
        // Leaving the tutorial returns to the hangar in the Menu state without offering the
        // tutorial again.
        s = Do("press OnButtonExitTutorial", "wait 1");
        Assert.StartsWith("== Hangar | state Menu", s);
        Assert.DoesNotContain("UIGameSelectionTutorial", s);
    }

    [Fact]
    public void J10_DeadScreenSavesAndOffersAdRestartAndMenu()
    {
        Hangar();
        Fly("Highway", 1);
        Do("wait 5");
        // Damage far beyond the ship's health kills it, and the dead screen shows within 0.1 s.
        Ship.ApplyDamage(1000);
        string s = Do("wait 0.1");
        Assert.Contains("UIDeadGUI: Title \"GAME OVER\" | Score \"" + ScoreManager._score + "m\"", s);
        Assert.True(ScoreManager._score > 0);
        // The run's score is stored as the lanes high score.
        Assert.Equal(ScoreManager._score, PlayerPrefs.GetFloat("highScoreLanes"));
        // The reward is the coins plus whole metres times coins divided by 250 in integers; for
        // example 300 m and 5 coins give 5 + 1500 / 250 = 11.
        Assert.Equal(ScoreManager._coins + (int)ScoreManager._score * ScoreManager._coins / 250, DM);
        // NextResult sets the outcome of the next ad: skipped and failed give no reward and keep
        // the button, finished raises stats by 25% and hides it.
        Advertisement.NextResult = ShowResult.Skipped;
        s = Do("press OnButtonWatchAd");
        Assert.Contains("AdResult \"Video skipped: no reward\"", s);
        Assert.Contains("[OnButtonWatchAd]", s);
        Advertisement.NextResult = ShowResult.Failed;
        Assert.Contains("AdResult \"Video failed: no reward\"", Do("press OnButtonWatchAd"));
        Advertisement.NextResult = ShowResult.Finished;
        s = Do("press OnButtonWatchAd");
        Assert.Contains("AdResult \"Thanks for watching: Stats increased by 25%\"", s);
        Assert.DoesNotContain("[OnButtonWatchAd]", s);
        // Restart reloads the lanes level, and the ad's reward shows as 125/125 health, 25% above
        // 100.
        s = Do("press OnButtonRestart", "wait 0.1");
        Assert.StartsWith("== Game-Lanes | state Intro", s);
        Assert.Contains("health 125/125", s);
        // Dying again brings back the dead screen, whose menu button returns to the hangar.
        Ship.ApplyDamage(1000);
        s = Do("wait 0.1", "press OnButtonMainMenu", "wait 1");
        Assert.StartsWith("== Hangar | state Menu", s);
    }

    [Fact]
    public void J11_WonScreenAdNextLevelAndMenu()
    {
        Hangar();
        // Owns Raptor and moves to it, giving the selection 0.2 s to settle.
        ObjectData.control.AddToObject("ship-raptor");
        Do("key Right", "wait 0.2");
        // Multiplier 3 makes level 1 short enough to win within 15 s.
        GameControl._instance.distanceMultiplier = 3;
        Fly("Highway", 1);
        Assert.Contains("UIWonGUI: Title \"LEVEL COMPLETE\"", Until("UIWonGUI", 15));
        // On the won screen a finished ad gives dark matter instead of stats.
        Assert.Matches("AdResult \"Thanks for watching: [0-9]+ dm earned\"", Do("press OnButtonWatchAd"));
        // Restart after a win starts the next level, 2, whose distance is 6: multiplier 3 times
        // level 2, as J06's 250 matches 125 times 2.
        string s = Do("press OnButtonRestart", "wait 0.1");
        Assert.StartsWith("== Game-Lanes | state Intro", s);
        Assert.Equal(2, GameControl._instance.gameLevel);
        Assert.Equal(6f, GameControl._instance.GetDistance());
        Assert.Contains("UIWonGUI", Until("UIWonGUI", 15));
        Assert.Contains(HighwayLevelData.control.RetrieveLevels(), l => l.level == 2);
        s = Do("press OnButtonMainMenu", "wait 1");
        Assert.StartsWith("== Hangar | state Menu", s);
        Assert.Contains("Name \"Raptor\"", s); // the hangar opens on the chosen ship
    }

    [Fact]
    public void J12_SuspendPausesAndDialogMutesAndResumes()
    {
        Hangar();
        Fly("Highway", 1);
        // Waits past the 3 s countdown, so the ship is moving.
        Do("wait 3.5");
        // The pause command stops game time and opens the pause dialog; the ship's z then holds
        // through a second of waiting.
        string s = Do("pause");
        Assert.Contains("time stopped", s);
        Assert.Contains("UIPause: Title \"PAUSED\" | [OnMuteButtonClick \"MUTE\"]", s);
        float z = Ship.transform.position.z;
        Do("wait 1");
        Assert.Equal(z, Ship.transform.position.z);
        // Mute sets the listener volume to 0, saves SpaceVolume as 0 and relabels the button
        // UNMUTE.
        Assert.Contains("[OnMuteButtonClick \"UNMUTE\"]", Do("press OnMuteButtonClick"));
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal(0, PlayerPrefs.GetInt("SpaceVolume"));
        // Resume ends the suspension and the dialog's pause button closes it; the ship then moves
        // on within half a second.
        s = Do("resume", "press OnButtonClickPause");
        Assert.DoesNotContain("time stopped", s);
        Assert.DoesNotContain("UIPause", s);
        Do("wait 0.5");
        Assert.True(Ship.transform.position.z > z);
    }

    [Fact]
    public void J13_SettingsDialog()
    {
        Hangar();
        string s = Do("press OnButtonHome");
        // The home button opens settings with graphics at HIGH; one press switches to LOW, which
        // is quality level 0.
        Assert.Contains("UIMenuDialog: Title \"SETTINGS\" | [OnGraphicsButtonClick \"HIGH\"]", s);
        Assert.Contains("[OnGraphicsButtonClick \"LOW\"]", Do("press OnGraphicsButtonClick"));
        Assert.Equal(0, QualitySettings.GetQualityLevel());
        Assert.Contains("[OnMuteButtonClick \"UNMUTE\"", Do("press OnMuteButtonClick"));
        Assert.Equal(0, PlayerPrefs.GetInt("SpaceVolume"));
        Assert.Equal(0f, AudioListener.volume);
        // Restore purchases and the other-games button only print, the latter the developer store
        // page, and the test reads that output from Printed.
        Do("press OnRestorePurchasesButtonClick", "press OnOtherGamesButtonClick");
        Assert.Contains("RestorePurchases", Printed);
        Assert.Contains("OpenURL: https://play.google.com/store/apps/developer?id=", Printed);
        // The tutorial button opens the tutorial offer; closing it and pressing rate swaps
        // settings for the rate question.
        Assert.Contains("UIGameSelectionTutorial: Question", Do("press OnButtonTutorialClick"));
        s = Do("press OnButtonCloseClick", "press OnRateButtonClick");
        Assert.Contains("UIRate: Question", s);
        Assert.DoesNotContain("UIMenuDialog", s);
        // Maybe closes the rate question; settings opened again lead to the promo dialog.
        Assert.Contains("UIPromo: Title", Do("press OnButtonClickMaybe", "press OnButtonHome", "press OnButtonPromoClick"));
        Assert.Contains("UIShop: Title \"SHOP\"", Do("press OnButtonClose", "press OnShopButtonClick"));
        // Return closes the shop, and closing settings opened once more leaves the hangar's ship
        // detail.
        s = Do("press OnButtonReturn", "press OnButtonHome", "press OnCloseButtonClick");
        Assert.DoesNotContain("UIMenuDialog", s);
        Assert.Contains("UIShipDetail:", s);
    }

    [Fact]
    public void J14_ShopTilesDetailAndUnpaidPurchase()
    {
        Hangar();
        string s = Do("press OnButtonAddCoins"); // the add button beside the dark matter count
        // The shop lists dark matter packs and ships as tiles, each with icon, title and price;
        // here every price is 0.00.
        Assert.Contains("[100DM] (Icon <100dm-icon>, Title \"100DM\", Price \"0.00\")", s);
        Assert.Contains("[Javelin] (Icon <javelin-icon>, Title \"Javelin\", Price \"0.00\")", s);
        s = Do("press 100DM");
        Assert.Contains("UIShopDetail: Title \"100DM\"", s);
        // The detail view adds the currency code to the price.
        Assert.Contains("Price \"0.00 XXX\"", s);
        // Play sets NextPurchasePays false, so buying fails, the buy button stays and no dark
        // matter is given.
        Assert.Contains("Result \"Purchase Failed!\" | [OnButtonClickBuyProduct]", Do("press OnButtonClickBuyProduct"));
        Assert.Equal(0, DM);
    }

    [Fact]
    public void J15_PromotionalCodes()
    {
        Hangar();
        // Opens promo from settings and types a code into its field.
        Do("press OnButtonHome", "press OnButtonPromoClick", "type WELCOME");
        // A valid code is used once and adds 100 dark matter.
        Assert.Contains("Result \"WELCOME successfully used\"", Do("press OnButtonSubmit"));
        Assert.Equal(100, DM);
        // An unknown code is refused, and a used one is refused again with the count still 100.
        Assert.Contains("Result \"BOGUS does not exist\"", Do("type BOGUS", "press OnButtonSubmit"));
        Assert.Contains("Result \"WELCOME has already been claimed\"", Do("type WELCOME", "press OnButtonSubmit"));
        Assert.Equal(100, DM);
    }

    [Fact]
    public void J16_RatingRequestAfterThreeVisitsYesRewards()
    {
        // Hangar() is the first visit; each Restart followed by entering the hangar adds one more.
        Hangar();
        Restart();
        Assert.DoesNotContain("UIRate", Do("press OnButtonClickEnterHangar", "wait 1"));
        Restart();
        // The third visit asks for a rating; Yes closes it, gives 50, opens the store page and
        // records the rating.
        Assert.Contains("UIRate: Question", Do("press OnButtonClickEnterHangar", "wait 1"));
        Assert.DoesNotContain("UIRate", Do("press OnButtonClickYes"));
        Assert.Equal(50, DM);
        Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=example.spacegame", Printed);
        Assert.True(RatingData.control.GetRating());
    }

    [Fact]
    public void J17_ShareToTwitter()
    {
        Hangar();
        // The tweet uses the saved lanes high score, 42, as the distance flown.
        PlayerPrefs.SetFloat("highScoreLanes", 42);
        Do("press OnButtonClickShareToTwitter");
        Assert.Contains("Tweet composed by @player: I flew 42 m down the Highway! Can you beat that? #spacegame #highway", Printed);
    }

    [Fact]
    public void J18_OtherGamesPage()
    {
        // Pressed on the intro screen, before any hangar visit.
        Do("press OpenURLOtherGamesAndroid");
        Assert.Contains("OpenURL: https://play.google.com/store/apps/developer?id=", Printed);
    }

    [Fact]
    public void J19_SavedProgressSurvivesRestart()
    {
        Hangar();
        // Uses NOVA500, mutes in settings, and unlocks and fits the laser on Starling, all before
        // a relaunch.
        Do("press OnButtonHome", "press OnButtonPromoClick", "type NOVA500", "press OnButtonSubmit", "press OnButtonClose",
           "press OnMuteButtonClick", "press OnCloseButtonClick",
           "press Primary", "press Pulse Laser", "press OnUnlockButtonClick", "press OnUnlockButtonClick", "press OnButtonClickOK");
        Restart();
        string s = Do("press OnButtonClickEnterHangar", "wait 1");
        // After the relaunch there is no tutorial offer, since it was closed before, and 400 dark
        // matter remains: the code's 500 less the laser's 100.
        Assert.DoesNotContain("UIGameSelectionTutorial", s);
        Assert.Contains("DarkMatter \"400\"", s);
        Assert.Contains("[Primary <pulse-laser>]", s);
        Assert.True(ObjectData.control.GetUnlockedObject("weapon-pulse-laser"));
        Assert.True(TutorialManager.instance.GetTutorialCompletedStatus(TutorialManager.TutorialKey.PrimaryWeapon));
        // Mute also holds, and the code is still refused as claimed.
        Assert.Contains("[OnMuteButtonClick \"UNMUTE\"", Do("press OnButtonHome"));
        Assert.Equal(0f, AudioListener.volume);
        Assert.Contains("NOVA500 has already been claimed", Do("press OnButtonPromoClick", "type NOVA500", "press OnButtonSubmit"));
    }
}
