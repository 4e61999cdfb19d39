/*
 * Supplies the scene builders the engine runs on load: one for the hangar, and one shared builder
 * for the three play scenes, chosen by an invaders flag and a tutorial flag. Each builder creates
 * scripts and their objects, then fills the scripts' fields directly with Content's prefabs, clips
 * and helper-made UI elements. Buttons come from B, so each button's object is named after the
 * method it calls, the name Game's press command uses. Content.Build must have run first, because
 * every builder reads its static fields.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Content;

/// <summary>
/// The four scenes, built in code. Objects are created in the order their scripts' Awake and
/// Start calls read each other; every UI panel starts active so its Awake sets its instance.
/// </summary>
static class Scenes
{
    /// <summary>
    /// The flag pair for an invaders tutorial is never registered, so only these four scene names
    /// can load.
    /// </summary>
    public static void Register()
    {
        Engine.RegisterScene("Hangar", Hangar);
        Engine.RegisterScene("Game-Lanes", () => Game(false, false));
        Engine.RegisterScene("Game-Invaders", () => Game(true, false));
        Engine.RegisterScene("Tutorial-Lanes", () => Game(false, true));
    }

    /// <summary>
    /// The RectTransform added first is what Game.Collect uses to tell a nested panel from a plain
    /// child, so every panel made here gets one.
    /// </summary>
    static T Panel<T>(Transform parent, string name, out Transform t) where T : Component
    {
        GameObject go = Obj(name, parent);
        go.AddComponent<RectTransform>();
        t = go.transform;
        return go.AddComponent<T>();
    }

    /// <summary>
    /// B puts the label Text on the button's own object, so it is read back from there. An Image is
    /// added beside it and handed out together with the text.
    /// </summary>
    static Button Labelled(Transform t, object target, string name, string label, out Text text, out Image image)
    {
        Button b = B(t, target, name, label);
        text = b.GetComponent<Text>();
        image = Add<Image>(b.gameObject);
        return b;
    }

    /// <summary>
    /// Each scene makes its own audio, control and swipe managers and its own event system. The
    /// swipe threshold of 50 sits well under the 200-unit swipe that Game sends.
    /// </summary>
    static AudioManager Managers()
    {
        var audio = Obj("AudioManager");
        Add<AudioSource>(audio);
        var am = Add<AudioManager>(audio);
        am._audioObj = AudioObj;
        Mk<ControlManager>();
        Mk<SwipeManager>()._minSwipeDistance = 50f;
        Mk<EventSystem>();
        return am;
    }

    // ------------------------------------------------------------------ Hangar
    static void Hangar()
    {
        // Persistent managers first (a later copy destroys itself in Awake).
        var gc = Mk<GameControl>();
        // Every ship counts as unlocked in GameControl, while ObjectData starts with only the
        // starling's key in its unlocked list.
        gc._unlockedShips = new List<FriendlyEntity>(ShipEntities);
        gc.fpsCamera = FpsCamera.GetComponent<Camera>();
        gc._gameInvadersMovementConstraints = 3;
        gc.gameLevel = 1;
        Mk<GraphicsManager>(); Mk<PerkManager>();
        Mk<ObjectData>()._unlockedObjects = new List<UnlockableObject> { new UnlockableObject { _name = "ship-starling" } };
        Mk<ResourceData>(); Mk<LoadoutData>(); Mk<HighwayLevelData>(); Mk<InvadersLevelData>();
        Mk<TutorialData>(); Mk<PromotionalData>(); Mk<RatingData>();

        // The hangar's audio manager is kept to hand to the settings dialog further down.
        AudioManager audio = Managers();
        GameObject intro = Obj("IntroEnvironment"), hangarModel = Obj("HangarModel"), ships = Obj("Ships");
        var positions = new List<Transform>();
        for (int i = 0; i < Ships.Length; i++)
        {
            // The hangar's ships stand at z = 0, one position per ship, each with its own Unlockable.
            FriendlyEntity p = ShipEntities[i];
            Unlockable u = Ships[i].GetComponent<Unlockable>();
            // New roots spaced 3 apart on x (0, 3, 6, 9) are built from each prefab's stored
            // values, so the hangar ships match the prefabs without being copies of them.
            positions.Add(MakeShip(Obj(p._entityName, ships.transform, i * 3f), p._entityName, u._unlockKey, u._unlockType,
                u._cost, p._entityClass, p._defaultHealth, p._defaultShield, p._entityStats[0]._defaultMovementSpeed).transform);
        }
        // The menu camera stands 1.5 up and 4 behind the ships, and gets the ship positions in
        // Ships order.
        GameObject cam = Obj("Main Camera", null, 0, 1.5f, -4f);
        Add<Camera>(cam);
        Add<CameraMenu>(cam)._cameraShipPositions = positions;

        Mk<ActivatedObjects>();
        var um = Mk<UnlockManager>();
        um._unlockables = new List<Unlockable>();
        // The unlock list holds the four ships first, then the primary, secondary and shield
        // items, seven in all.
        foreach (GameObject s in Ships) um._unlockables.Add(s.GetComponent<Unlockable>());
        foreach (GameObject s in new[] { PrimaryItem, SecondaryItem, ShieldItem }) um._unlockables.Add(s.GetComponent<Unlockable>());
        Mk<TutorialManager>();
        var rm = Mk<RatingManager>();
        rm._androidAppStoreURL = "https://play.google.com/store/apps/details?id=example.spacegame";
        // The reward of 50 matches the 50 promised in UIRate's question text, which is a separate
        // literal.
        rm._ratingRequestInterval = 3; rm._ratingReward = 50;
        Mk<IAPManager>();
        Mk<AdManager>();
        // Three promo codes, with rewards of 100, 250 and 500.
        Mk<PromotionalManager>()._availableCodes = new List<CodeReward>
        {
            new CodeReward { _code = "WELCOME", _reward = 100 },
            new CodeReward { _code = "STARDUST", _reward = 250 },
            new CodeReward { _code = "NOVA500", _reward = 500 },
        };
        Mk<URLLoader>();
        var sm = Mk<SocialManager>();
        sm._consumerKey = "local-consumer-key"; sm._consumerSecret = "local-consumer-secret";
        sm._shareMessage = "I flew {0} m down the Highway! Can you beat that?";
        sm._hashtags = new[] { "spacegame", "highway" };

        // UIMenu and UITutorial sit on the canvas. Panels that share a button name are ordered so the
        // one on top comes first (the tutorial offer before the settings dialog, the level list before
        // the hangar's unlock view).
        GameObject canvas = Obj("Canvas");
        Transform c = canvas.transform, t;
        // UIMenu and UITutorial live on the canvas object itself, which Game.Screen never lists as
        // an element, since it only walks the canvas's children.
        var menu = Add<UIMenu>(canvas);
        var tut = Add<UITutorial>(canvas);
        menu._buttonClip = Click; menu._buttonClipFail = Fail;
        // The fade blackout is the canvas's first child and starts hidden, so Screen shows it only
        // once something activates it.
        menu._blackout = Img(c, "FadeBlackout", Blackout);
        menu._blackoutObj = menu._blackout.gameObject;
        menu._blackoutObj.SetActive(false);

        var gt = Panel<UIGameSelectionTutorial>(c, "UIGameSelectionTutorial", out t);
        Txt(t, "Question", "New pilot? Fly the tutorial.");
        foreach (string n in new[] { "OnButtonTutorialClick", "OnButtonCloseClick" }) B(t, gt, n);
        gt._loadSlider = Sld(t, "Loading");
        // Made before the overlays, because Overlay copies tut._blackoutObj into each one, so all
        // four share this one object.
        tut._blackoutObj = Img(c, "TutorialBlackout", Blackout).gameObject;
        Overlay<UITutorialFirstPrimaryWeapon>(c, tut, "Tap the screen to fire your primary weapon.");
        Overlay<UITutorialFirstSecondaryWeapon>(c, tut, "Swipe up to fire your secondary weapon.");
        Overlay<UITutorialFirstShield>(c, tut, "Swipe down to raise your shield.");
        Overlay<UITutorialSwipe>(c, tut, "Swipe left or right to change lanes.");

        var dialog = Panel<UIMenuDialog>(c, "UIMenuDialog", out t);
        Txt(t, "Title", "SETTINGS");
        // The graphics button's Image is discarded. The mute button hands both its Text and Image
        // to the dialog, together with the mute colours.
        Labelled(t, dialog, "OnGraphicsButtonClick", "GRAPHICS", out dialog.graphicsButtonText, out _);
        Labelled(t, dialog, "OnMuteButtonClick", "MUTE", out dialog._audioButtonText, out dialog._audioButtonImage);
        dialog._muteColor = Color.white; dialog._unmuteColor = Color.black; dialog._audioManager = audio;
        foreach (string n in new[] { "OnShopButtonClick", "OnRestorePurchasesButtonClick", "OnOtherGamesButtonClick", "OnRateButtonClick", "OnButtonPromoClick", "OnButtonTutorialClick", "OnCloseButtonClick" }) B(t, dialog, n);

        // Shop: six product tiles, a restore tile (hidden by UIShop) and a scrollbar.
        var shop = Panel<UIShop>(c, "UIShop", out t);
        // The Scrollbar child prints nothing, because Element recognises none of its components.
        shop.panelRectTransform = t.GetComponent<RectTransform>();
        Txt(t, "Title", "SHOP");
        Add<Scrollbar>(Obj("Scrollbar", t));
        // Tiles pass the product ids held in IAPManager's static fields. The tile name only names
        // the object and its icon, so 100DM gives the sprite 100dm-icon.
        Tile(t, "100DM", IAPManager._consumable1000DarkMatter);
        Tile(t, "250DM", IAPManager._consumable2500DarkMatter);
        Tile(t, "500DM", IAPManager._consumable5000DarkMatter);
        Tile(t, "1000DM", IAPManager._consumable10000DarkMatter);
        Tile(t, "Chimera", IAPManager._nonConsumableChimera);
        Tile(t, "Javelin", IAPManager._nonConsumableJavelin);
        // The restore tile has an empty product id and the restore flag, so Tile wires its click
        // to OnButtonRestoreTransactions instead of the detail view.
        UIShopButton restore = Tile(t, "OnButtonRestoreTransactions", "", true);
        // Both the stored title and the visible Title text are set, since the text would otherwise
        // start empty.
        restore._localisedTitle = restore._productTitleText.text = "Restore Purchases";
        shop._restoreTransactionsButton = restore.gameObject;
        B(t, shop, "OnButtonReturn");

        var sd = Panel<UIShopDetail>(c, "UIShopDetail", out t);
        sd._localisedTitle = Txt(t, "Title", ""); sd._localisedDescription = Txt(t, "Description", "");
        sd._localisedPrice = Txt(t, "Price", ""); sd._productImage = Img(t, "Icon", null);
        sd._resultText = Txt(t, "Result", ""); sd._resultObj = sd._resultText.gameObject;
        sd._purchaseButton = B(t, sd, "OnButtonClickBuyProduct");
        B(t, sd, "OnButtonClickCancel");

        var promo = Panel<UIPromo>(c, "UIPromo", out t);
        Txt(t, "Title", "Enter a promo code");
        // The only InputField any scene here creates, so Game's type command fills this one
        // whenever the promo panel is visible.
        promo._inputField = Add<InputField>(Obj("Code", t));
        promo._outputText = Txt(t, "Result", ""); promo._outputObj = promo._outputText.gameObject;
        B(t, promo, "OnButtonSubmit");
        B(t, promo, "OnButtonClose");

        var rate = Panel<UIRate>(c, "UIRate", out t);
        Txt(t, "Question", "Enjoying the game? Rate it and get 50 dark matter.");
        foreach (string n in new[] { "OnButtonClickYes", "OnButtonClickMaybe", "OnButtonClickNo" }) B(t, rate, n);

        var gs = Panel<UIGameSelection>(c, "UIGameSelection", out t);
        gs.panelRectTransform = t.GetComponent<RectTransform>();
        Txt(t, "Title", "Choose a game");
        // The two game buttons get no listener from Btn. Each carries UIGameSelectionButton with
        // its game type, and press Highway or press Invaders finds it by object name.
        Add<UIGameSelectionButton>(Btn(t, "Highway", null).gameObject)._gameType = GameControl.GameType.Highway;
        Add<UIGameSelectionButton>(Btn(t, "Invaders", null).gameObject)._gameType = GameControl.GameType.Invaders;
        gs._weaponRequiredTextObj = Txt(t, "WeaponRequired", "Equip a weapon to play Invaders").gameObject;
        gs._loadSlider = Sld(t, "Loading");
        B(t, gs, "OnButtonReturn");

        var lv = Panel<UIGameSelectionLevels>(c, "UIGameSelectionLevels", out t);
        // The LevelButton prefab is handed over for the level list, and the Levels child made
        // below serves as its content transform.
        lv.uiGameSelectionLevelsButtonObj = LevelButton;
        lv.titleText = Txt(t, "Title", "");
        // The FPS toggle hands over both its Text and Image, plus the on and off colours.
        Labelled(t, lv, "OnButtonClickFPSMode", "FPS ON", out lv.fpsTextObj, out lv.fpsButtonColor);
        lv.fpsOnColor = Color.white; lv.fpsOffColor = Color.black;
        // Panel's out parameter writes the Levels transform straight into lv.contentTransform.
        Panel<RectTransform>(t, "Levels", out lv.contentTransform);
        lv.rectTransform = lv.contentTransform.GetComponent<RectTransform>();
        lv.loadingBar = Sld(t, "Loading");
        B(t, lv, "OnButtonClickReturn");

        // The hangar panel and the ship panels inside it (hidden together with it).
        var hangar = Panel<UIHangar>(c, "UIHangar", out Transform h);
        // _hangarObj and _environmentObj both point at the same HangarModel object.
        hangar._shipObj = ships; hangar._hangarObj = hangarModel; hangar._environmentObj = hangarModel;

        var overlay = Panel<UIMenuOverlay>(h, "UIMenuOverlay", out t);
        // UISocial shares the overlay's object, so its share button is a child of the overlay like
        // the others.
        var social = Add<UISocial>(overlay.gameObject);
        overlay._txtUICoins = Txt(t, "DarkMatter", "0");
        overlay._txtUIHighScore = Txt(t, "BestDistance", "0");
        overlay.leftArrowObj = B(t, overlay, "OnButtonClickLeftArrow").gameObject;
        overlay.rightArrowObj = B(t, overlay, "OnButtonClickRightArrow").gameObject;
        foreach (string n in new[] { "OnButtonHome", "OnButtonShop", "OnButtonAddCoins" }) B(t, overlay, n);
        B(t, social, "OnButtonClickShareToTwitter");

        var detail = Panel<UIShipDetail>(h, "UIShipDetail", out t);
        detail._shipIcon = Img(t, "Icon", null);
        detail._shipName = Txt(t, "Name", ""); detail._shipClass = Txt(t, "Class", "");
        detail._shipHealth = Txt(t, "Health", ""); detail._shipShield = Txt(t, "Shield", ""); detail._shipSpeed = Txt(t, "Speed", "");
        // Select and Launch carry labels. The Select label's Text goes to the detail panel, and
        // Launch is passed on as an object.
        detail._selectButtonText = B(t, detail, "OnButtonSelectShip", "Select").GetComponent<Text>();
        detail._playButton = B(t, detail, "OnButtonClickLaunch", "Launch").gameObject;
        detail._loadoutButton = B(t, detail, "OnButtonLoadout").gameObject;
        detail._loadSlider = Sld(t, "Loading");

        var entry = Panel<UILoadoutEntryButtons>(h, "UILoadoutEntryButtons", out t);
        entry._emptyImage = Empty;
        // Each loadout slot is a button named Primary, Secondary or Shield, with an Empty image
        // and a UIShipLoadoutButton of the matching type. The images are returned to the entry
        // panel.
        entry._primaryImage = SlotButton(t, "Primary", Unlockable.UnlockType.Primary);
        entry._secondaryImage = SlotButton(t, "Secondary", Unlockable.UnlockType.Secondary);
        entry._defenceImage = SlotButton(t, "Shield", Unlockable.UnlockType.Shield);

        var loadout = Panel<UIShipLoadout>(h, "UIShipLoadout", out t);
        loadout._primaryImage = Img(t, "PrimaryIcon", Empty);
        loadout._secondaryImage = Img(t, "SecondaryIcon", Empty);
        loadout._defenceImage = Img(t, "ShieldIcon", Empty);
        B(t, loadout, "OnButtonClickReturn");

        var sel = Panel<UIShipLoadoutSelection>(h, "UIShipLoadoutSelection", out t);
        Txt(t, "Title", "Choose an item");
        sel._spacer = Obj("Items", t).transform;
        // The selection list and the unlock list below both get Content's shared item button
        // prefab.
        sel._button = UnlockButton;
        B(t, sel, "OnButtonClickReturn");

        var ud = Panel<UIShipUnlockDetail>(h, "UIShipUnlockDetail", out t);
        ud._name = Txt(t, "Name", ""); ud._icon = Img(t, "Icon", null);
        ud._stats = Txt(t, "Attributes", ""); ud._description = Txt(t, "Description", "");
        ud._stats1head = Txt(t, "Stat1Head", ""); ud._stats1 = Txt(t, "Stat1", "");
        ud._stats2head = Txt(t, "Stat2Head", ""); ud._stats2 = Txt(t, "Stat2", "");
        ud._stats3head = Txt(t, "Stat3Head", ""); ud._stats3 = Txt(t, "Stat3", "");
        // The unlock button's own Text, made by B from its label, is kept so the detail panel can
        // change the caption.
        ud._unlockButtonObj = B(t, ud, "OnUnlockButtonClick", "Unlock").gameObject;
        ud._unlockButtonText = ud._unlockButtonObj.GetComponent<Text>();
        B(t, ud, "OnReturnButtonClick");

        var unlock = Panel<UIShipUnlock>(h, "UIShipUnlock", out t);
        unlock._uiShipUnlockButton = UnlockButton;
        Txt(t, "PrimaryHeader", "PRIMARY"); unlock._primarySpacer = Obj("PrimaryItems", t).transform;
        Txt(t, "SecondaryHeader", "SECONDARY"); unlock._secondarySpacer = Obj("SecondaryItems", t).transform;
        Txt(t, "DefenceHeader", "DEFENCE"); unlock._defenceSpacer = Obj("DefenceItems", t).transform;
        B(t, unlock, "OnButtonClickReturn");

        // The intro menu last: on a return from a game its Start enters the hangar at once.
        var im = Panel<UIIntroMenu>(c, "UIIntroMenu", out t);
        // A second script on the intro menu's object supplies the third button's handler. The
        // menu's environment is the IntroEnvironment object made at the top.
        var other = Add<AndroidOtherGames>(im.gameObject);
        im._environmentObj = intro;
        Txt(t, "Title", "SPACE RUN");
        B(t, im, "OnButtonClickEnterHangar");
        B(t, im, "OnButtonEnterStore");
        B(t, other, "OpenURLOtherGamesAndroid");
    }

    static Image SlotButton(Transform parent, string name, Unlockable.UnlockType type)
    {
        Button b = Btn(parent, name, null);
        Add<UIShipLoadoutButton>(b.gameObject)._unlockType = type;
        var img = Add<Image>(b.gameObject);
        img.sprite = Empty;
        return img;
    }

    /// <summary>
    /// Builds a shop tile by hand rather than with B, so it can choose between two handlers on the
    /// tile's own UIShopButton. The Icon, Title and Price children start empty.
    /// </summary>
    static UIShopButton Tile(Transform parent, string name, string productId, bool restore = false)
    {
        GameObject go = Obj(name, parent);
        var b = Add<Button>(go);
        var t = Add<UIShopButton>(go);
        t._productId = productId;
        t._restorePurchases = restore;
        t._productIcon = new Sprite(name.ToLower() + "-icon");
        t._productImage = Img(go.transform, "Icon", null);
        t._productTitleText = Txt(go.transform, "Title", "");
        t._productPriceText = Txt(go.transform, "Price", "");
        b.onClick.AddListener(restore ? t.OnButtonRestoreTransactions : t.OnButtonClickShowDetail);
        return t;
    }

    static T Overlay<T>(Transform canvas, UITutorial tut, string text) where T : UITutorial
    {
        // Each overlay is a panel named after its type, with a tip and an OK button. It reads
        // tut._blackoutObj, so that must be set before the first call.
        T o = Panel<T>(canvas, typeof(T).Name, out Transform t);
        o._blackoutObj = tut._blackoutObj;
        Txt(t, "Tip", text);
        B(t, o, "OnButtonClickOK");
        return o;
    }

    // ------------------------------------------------------------------ game scenes
    static void Game(bool invaders, bool tutorial)
    {
        // Builds a play scene. The flags choose lanes or invaders, and whether the tutorial's
        // fixed ship replaces the ShipLoader.
        AudioManager audio = Managers();
        Mk<ScoreManager>();
        if (tutorial) Mk<TutorialLanes>();
        if (invaders) MakeSpawner(true); // before the ship, so it hears onShipSpawned
        if (tutorial)
        {
            // The tutorial's own ship, armed with every item.
            FriendlyEntity s = MakeShip(Obj("Starling"), "Starling", "ship-starling", Unlockable.UnlockType.Ship, 0, "Scout", 100, 30, 5f)
                .GetComponent<FriendlyEntity>();
            // The tutorial ship has shield 30 instead of the Starling's 10. Every weapon and item
            // is attached directly, with the item prefabs as the visible meshes.
            s._weaponObj = LaserWeapon; s._weaponMesh = PrimaryItem;
            s._specialWeaponObj = MissileWeapon; s._specialWeaponMesh = SecondaryItem;
            s._shieldObj = ShieldItem;
        }
        else
        {
            var loader = Mk<ShipLoader>();
            // Outside the tutorial a ShipLoader is made instead, with the beep and go clips for
            // its countdown.
            loader._countdownNumber = Count; loader._countdownGo = Go;
        }
        // The follow camera sits 1.5 up and 3 behind, closer than the hangar camera's 4.
        GameObject cam = Obj("Main Camera", null, 0, 1.5f, -3f);
        Add<Camera>(cam);
        Add<CameraFollow>(cam);
        if (invaders)
        {
            var eic = Mk<EnemyInvadersControl>();
            eic._spawnedEnemies = new List<EnemyEntity>();
            // Invaders get a fresh enemy list and a shoot chance of 0.3; the lanes use Environment
            // and the obstacle spawner instead.
            eic._shootChance = 0.3f;
        }
        else
        {
            // Environment before the Spawner: its Start picks the scenery the first obstacle pick reads.
            Mk<global::Environment>()._sceneEnvironments = new List<GameObject>(Environments);
            MakeSpawner(false);
        }

        // Each play scene has its own Canvas, which is how Game.Do notices the scene switch.
        Transform c = Obj("Canvas").transform, t;
        var play = Panel<UIPlayGUI>(c, "UIPlayGUI", out t);
        play._distance = Txt(t, "Distance", ""); play.warpPercentage = Txt(t, "Warp", ""); play._consumable = Txt(t, "DarkMatter", "");
        // Health starts full at 1, and the other sliders start at 0.
        play._healthSlider = Sld(t, "Health", 1f); play._shieldSlider = Sld(t, "Shield");
        play._standardAmmoSlider = Sld(t, "Ammo"); play._specialAmmoSlider = Sld(t, "Special");
        play._gameMessageText = Txt(t, "Message", "");
        play._levelText = Txt(t, "LevelText", ""); play._levelTextObj = play._levelText.gameObject;
        Text countdown = Txt(t, "Countdown", "");
        // These four start hidden, so at build time the play panel lists only distance, warp, dark
        // matter and the health, ammo and special sliders.
        foreach (Component x in new Component[] { play._shieldSlider, play._gameMessageText, play._levelText, countdown }) x.gameObject.SetActive(false);

        var dead = Panel<UIDeadGUI>(c, "UIDeadGUI", out t);
        // Both end screens get the same fields through EndScreen; only the title and the restart
        // label differ.
        EndScreen(dead, t, "GAME OVER", "Retry");
        var won = Panel<UIWonGUI>(c, "UIWonGUI", out t);
        EndScreen(won, t, "LEVEL COMPLETE", "Next Level");

        var pause = Panel<UIPause>(c, "UIPause", out t);
        Txt(t, "Title", "PAUSED");
        Labelled(t, pause, "OnMuteButtonClick", "MUTE", out pause._audioButtonText, out pause._audioButtonImage);
        pause._muteColor = Color.white; pause._unmuteColor = Color.black; pause._audioManager = audio;
        B(t, pause, "OnButtonClickPause");

        if (tutorial)
        {
            var tg = Panel<UITutorialGame>(c, "UITutorialGame", out t);
            Txt(t, "Tip", "Swipe to change lanes, tap to fire, swipe up for missiles, down for the shield.");
            B(t, tg, "OnButtonExitTutorial");
        }
        Add<UI>(Obj("UI", c))._countdownTimer = countdown; // after UIPlayGUI: its Awake shows the play panel
    }

    // The dead and won screens share their field names.
    static void EndScreen(MonoBehaviour panel, Transform t, string title, string again)
    {
        // The panel is typed MonoBehaviour so both screen types fit, and its fields are set by
        // name through Content.Set. A name missing on either type makes GetField return null, and
        // building the scene throws.
        Txt(t, "Title", title);
        Set(panel, "_distanceScore", Txt(t, "Score", ""));
        Set(panel, "_darkMatterCollected", Txt(t, "DarkMatter", ""));
        Set(panel, "_watchVideoTextObj", Txt(t, "WatchVideo", "Watch a video for a bonus").gameObject);
        Set(panel, "_watchAdsButton", B(t, panel, "OnButtonWatchAd").gameObject);
        Text result = Txt(t, "AdResult", "");
        Set(panel, "_watchAdsOutcomeText", result);
        Set(panel, "_watchAdsOutcomeObj", result.gameObject);
        // The three outcome messages are stored as plain strings, while the AdResult text starts
        // empty.
        Set(panel, "_outcomeCompletedText", "Thanks for watching");
        Set(panel, "_outcomeSkippedText", "Video skipped: no reward");
        Set(panel, "_outcomeFailedText", "Video failed: no reward");
        // Only the restart button carries a label, Retry or Next Level.
        B(t, panel, "OnButtonRestart", again);
        B(t, panel, "OnButtonMainMenu");
    }

    static void MakeSpawner(bool invaders)
    {
        GameObject go = Obj("Spawner");
        var s = Add<Spawner>(go);
        Transform t = go.transform;
        // These five containers are the ones Game.Ship scans for its Ahead and Field lines. A
        // container added here is not listed there unless Game.Ship scans it too.
        s._spawnedEnemies = Obj("Enemies", t).transform; s._spawnedCollectables = Obj("Collectables", t).transform;
        s._spawnedEnvironments = Obj("Environments", t).transform; s._spawnedPortal = Obj("Portals", t).transform;
        s._spawnedBonusEnemy = Obj("BonusEnemies", t).transform;
        s.CollectableObjects = Collectables;
        s.PortalObjects = new[] { PortalObj };
        // Invaders spawns the invader ships plus the blockade and the mothership; the lanes spawn
        // the Marauder and the obstacles. Each mode leaves the other mode's arrays unset.
        s.EnemyShipObjects = invaders ? Invaders : new[] { EnemyShip };
        if (invaders) { s.BlockadeObjects = new[] { Blockade }; s.BonusEnemyShipObjects = new[] { BonusInvader }; }
        else s.EnemyObjects = Obstacles;
    }
}
