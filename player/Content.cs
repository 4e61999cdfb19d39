/*
 * Holds every prefab and shared sound or sprite in static fields that Build fills, plus small
 * helpers that make objects, colliders, UI elements and buttons in code. Build must run before any
 * scene builder, because the scene code copies these fields into the objects it creates. Order
 * inside Build matters. Sounds and sprites come first. Weapons come before the items that link
 * them. Ships come before the items that list them as compatible, and environments before the
 * obstacles that list them. ShipEntities is cleared at the start, so a second Build does not add
 * the ships twice.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The prefabs (made once per start) and small helpers for building objects in code.
/// Ships: Starling (starter, unlocked), Raptor (300 dark matter), Chimera and Javelin (purchase only).
/// </summary>
static class Content
{
    public static AudioClip Click, Fail, Shot, Pickup, Count, Go, Boom, Warp;
    public static Sprite Empty, Blackout, Lock, Equipped;
    public static GameObject AudioObj, Explosion, WarpFx, Debris, LockedVisual, FpsCamera;
    /// <summary>
    /// Filled in Build. The arrays keep the order they are listed in there, so Ships[0] is the
    /// Starling and lines up with ShipEntities[0].
    /// </summary>
    public static GameObject[] Ships, Obstacles, Collectables, Environments, Invaders;
    public static GameObject PrimaryItem, SecondaryItem, ShieldItem, LaserWeapon, MissileWeapon, EnemyWeapon;
    public static GameObject EnemyShip, PortalObj, Blockade, BonusInvader, UnlockButton, LevelButton;
    /// <summary>
    /// Holds the FriendlyEntity of each Ships prefab, in the same order. Scenes.Hangar indexes it
    /// alongside Ships, and MakeItem copies it into each item's compatible ships.
    /// </summary>
    public static readonly List<FriendlyEntity> ShipEntities = new List<FriendlyEntity>();

    /// <summary>
    /// SetParent with false keeps local values, so with a parent x, y and z are offsets from it.
    /// Without a parent they are the world position.
    /// </summary>
    public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    public static T Add<T>(GameObject go) where T : Component => go.AddComponent<T>();
    /// <summary>
    /// The new object takes the component's type name, so Mk&lt;ScoreManager&gt;() yields an object
    /// called ScoreManager with that script on it.
    /// </summary>
    public static T Mk<T>() where T : Component => Obj(typeof(T).Name).AddComponent<T>();

    /// <summary>Sets a field (also a private [SerializeField] one) as the inspector would.</summary>
    public static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);

    /// <summary>
    /// Shots, pickups, obstacles and the portal get trigger boxes; ships and enemies get solid
    /// ones.
    /// </summary>
    public static void Box(GameObject go, float sx, float sy, float sz, bool trigger)
    {
        var c = go.AddComponent<BoxCollider>();
        c.size = new Vector3(sx, sy, sz);
        c.isTrigger = trigger;
    }

    static GameObject P(string name) => Engine.CreatePrefab(name);

    /// <summary>
    /// AudioObj is given a null clip, so it carries an AudioSource with no sound set.
    /// </summary>
    static GameObject WithSound(GameObject go, AudioClip clip)
    {
        go.AddComponent<AudioSource>().clip = clip;
        return go;
    }

    public static void Build()
    {
        // Cleared first, so the list ends each Build holding exactly the ships made below.
        ShipEntities.Clear();
        Click = new AudioClip("click", 0.1f); Fail = new AudioClip("fail", 0.3f); Shot = new AudioClip("shot", 0.2f);
        Pickup = new AudioClip("pickup", 0.2f); Count = new AudioClip("beep", 0.2f); Go = new AudioClip("go", 0.5f);
        Boom = new AudioClip("explosion", 2f); Warp = new AudioClip("warp", 1f);
        Empty = new Sprite("empty"); Blackout = new Sprite("blackout"); Lock = new Sprite("lock"); Equipped = new Sprite("equipped");

        // Effects are made before ships and enemies, because MakeShip and MakeEnemy copy Explosion
        // and WarpFx into every entity.
        AudioObj = WithSound(P("AudioObject"), null);
        Explosion = WithSound(P("Explosion"), Boom);
        WarpFx = WithSound(P("WarpEffect"), Warp);
        Debris = P("Debris");
        // LockedVisual gets LockVisuals here and becomes every ship's locked look through its
        // Unlockable.
        LockedVisual = P("LockedVisuals"); Add<LockVisuals>(LockedVisual);
        FpsCamera = P("FPSCamera"); Add<Camera>(FpsCamera);

        // MakeShot's numbers are speed, minimum damage, maximum damage and splash radius. The
        // laser flies at 10 and deals 2 to 5 with radius 0.2; the missile flies at 8 and deals 10
        // to 15 with radius 1.
        LaserWeapon = MakeWeapon("PulseLaser", MakeShot("LaserShot", 10, 2, 5, 0.2f), false, 30);
        // The ammo argument sets both the current and the maximum count, so the missile launcher
        // starts full with 5.
        MissileWeapon = MakeWeapon("MissileLauncher", MakeShot("Missile", 8, 10, 15, 1f), true, 5);
        // The enemy shot has a splash radius of 0, and the blaster carries 100000 rounds.
        EnemyWeapon = MakeWeapon("EnemyBlaster", MakeShot("EnemyShot", 10, 2, 5, 0f), false, 100000);

        // After the type come cost, class, health, shield and speed. The Starling costs 0, the
        // Raptor 300, and the two IAPShip entries also carry cost 0.
        Ships = new[]
        {
            MakeShip(P("Starling"), "Starling", "ship-starling", Unlockable.UnlockType.Ship, 0, "Scout", 100, 10, 5f),
            MakeShip(P("Raptor"), "Raptor", "ship-raptor", Unlockable.UnlockType.Ship, 300, "Fighter", 120, 15, 5.5f),
            MakeShip(P("Chimera"), "Chimera", "ship-chimera", Unlockable.UnlockType.IAPShip, 0, "Interceptor", 150, 20, 6f),
            MakeShip(P("Javelin"), "Javelin", "ship-javelin", Unlockable.UnlockType.IAPShip, 0, "Striker", 140, 25, 6.5f),
        };
        // Read back from the finished prefabs, so ShipEntities matches Ships index for index,
        // which MakeItem just below relies on.
        foreach (GameObject s in Ships) ShipEntities.Add(s.GetComponent<FriendlyEntity>());

        // The three stat pairs are hand-written display strings and are not read from the weapon,
        // so a change to MakeShot's numbers needs a matching change here.
        PrimaryItem = MakeItem("Pulse Laser", "weapon-pulse-laser", Unlockable.UnlockType.Primary, 100, LaserWeapon,
            "Fires rapid energy bolts straight ahead.", "Damage", "2-5", "Ammo", "30", "Speed", "10");
        SecondaryItem = MakeItem("Missile Pod", "weapon-missile-pod", Unlockable.UnlockType.Secondary, 150, MissileWeapon,
            "Heavy missiles that splash nearby enemies.", "Damage", "10-15", "Ammo", "5", "Splash", "1");
        // The shield item passes no weapon, so its Unlockable gets no linked Weapon. Its Shield
        // component is added just after.
        ShieldItem = MakeItem("Deflector", "shield-deflector", Unlockable.UnlockType.Shield, 100, null,
            "Absorbs damage until it breaks.", "Strength", "30", "Regen", "none", "Type", "Standard");
        var sh = Add<Shield>(ShieldItem);
        // The shield's working values live on this component: strength 30 and regen 5 per interval
        // of 1. They are separate from the display strings above.
        sh._shieldType = Shield.ShieldType.Standard; sh._defaultShield = 30; sh._shieldRegenRate = 5; sh._shieldRegenInterval = 1;

        // Made before the obstacles, because MakeObstacle lists every environment as compatible.
        Environments = new[] { P("Nebula"), P("DeepSpace") };
        foreach (GameObject e in Environments) Add<EnvironmentScene>(e);

        // After the kind come damage, health, minimum level and whether it breaks into Debris. The
        // asteroid deals 10, has 10 health and breaks. The force field and black hole have 1000
        // health, and the black hole needs level 2.
        Obstacles = new[]
        {
            MakeObstacle("Asteroid", SpawnedObject.ObjectType.Enemy, 10, 10, 1, true),
            MakeObstacle("ForceField", SpawnedObject.ObjectType.ForceField, 5, 1000, 1, false),
            MakeObstacle("BlackHole", SpawnedObject.ObjectType.InstaDeath, 0, 1000, 2, false),
        };

        // Each entry gives a value and a spawn chance from 0 to 1. Dark matter is worth 5 at
        // chance 1, a repair kit 25 at 0.35, and a missile pack 2 at 0.25.
        Collectables = new[]
        {
            MakeCollectable("DarkMatter", Collectable.CollectableType.Score, 5, 1f),
            MakeCollectable("RepairKit", Collectable.CollectableType.Health, 25, 0.35f),
            MakeCollectable("AmmoPack", Collectable.CollectableType.StandardAmmo, 15, 0.35f),
            MakeCollectable("MissilePack", Collectable.CollectableType.SpecialAmmo, 2, 0.25f),
            MakeCollectable("ShieldCell", Collectable.CollectableType.Shield, 15, 0.3f),
        };

        PortalObj = P("Portal");
        // The portal keeps the warp clip and gets a trigger box 0.4 wide and 1 tall, like the
        // obstacles.
        Add<Portal>(PortalObj)._portalClip = Warp;
        Box(PortalObj, 0.4f, 1f, 0.4f, true);

        // MakeEnemy's numbers are health, score, box size in x, y and z, and whether it is armed.
        // The Marauder has 6 health, scores 10 and carries the enemy blaster.
        EnemyShip = MakeEnemy(P("Marauder"), EnemyEntity.SubClass.Enemy, 6, 10, 0.6f, 3f, 0.6f, true);
        EnemyShip.GetComponent<EnemyEntity>()._chargeTime = 0.5f;
        // _duration is set by name through Set, which also reaches non-public fields, unlike the
        // plain assignment of _chargeTime above.
        Set(EnemyShip.GetComponent<EnemyEntity>(), "_duration", 1.5f);
        // Only the Marauder among the enemies gets a Rigidbody.
        Add<Rigidbody>(EnemyShip);

        Invaders = new[]
        {
            MakeEnemy(P("Invader"), EnemyEntity.SubClass.Enemy, 10, 10, 0.4f, 1f, 1f, true),
            MakeEnemy(P("Invader Elite"), EnemyEntity.SubClass.Enemy, 16, 20, 0.4f, 1f, 1f, true),
        };
        // The blockade is an Environment subclass, unarmed, and scores 0. The mothership is
        // unarmed, scores 50, and gets BonusInvadersEnemy moving at 0.2 with WarpFx as its spawn
        // effect.
        Blockade = MakeEnemy(P("Blockade"), EnemyEntity.SubClass.Environment, 20, 0, 0.8f, 1f, 0.4f, false);
        BonusInvader = MakeEnemy(P("Mothership"), EnemyEntity.SubClass.Enemy, 5, 50, 0.6f, 1f, 0.5f, false);
        var bonus = Add<BonusInvadersEnemy>(BonusInvader);
        bonus._movementSpeed = 0.2f; bonus._spawnCollideEffect = WarpFx;

        // This is the item button prefab for the unlock and loadout lists. Its Lock and Equipped
        // child images start hidden, and Game.ButtonName names these buttons by _objName when that
        // is set.
        UnlockButton = P("ItemButton");
        Add<RectTransform>(UnlockButton); Add<Image>(UnlockButton); Add<Button>(UnlockButton);
        var ub = Add<UIShipUnlockButton>(UnlockButton);
        ub._lockIcon = Lock;
        ub._lock = Img(UnlockButton.transform, "Lock", Lock).gameObject; ub._lock.SetActive(false);
        ub._selectedObj = Img(UnlockButton.transform, "Equipped", Equipped).gameObject; ub._selectedObj.SetActive(false);

        // The level button has no Image of its own. Its level and score texts start empty and its
        // icon has no sprite.
        LevelButton = P("LevelButton");
        Add<RectTransform>(LevelButton); Add<Button>(LevelButton);
        var lb = Add<UIGameSelectionLevelsButton>(LevelButton);
        lb.levelText = Txt(LevelButton.transform, "Level", "");
        lb.scoreText = Txt(LevelButton.transform, "Score", "");
        lb.icon = Img(LevelButton.transform, "Icon", null);
        lb.highwaysImage = new Sprite("highway"); lb.invadersImage = new Sprite("invaders");
    }

    static GameObject MakeShot(string name, float speed, float min, float max, float aoe)
    {
        GameObject go = P(name);
        var s = Add<ShootObject>(go);
        s._shootSpeed = speed; s._shootMinDamage = min; s._shootMaxDamage = max; s._aoeRadius = aoe;
        // Every shot gets a trigger box 0.15 by 0.15 by 0.3, longest along z.
        Box(go, 0.15f, 0.15f, 0.3f, true);
        return go;
    }

    static GameObject MakeWeapon(string name, GameObject shot, bool special, int ammo)
    {
        GameObject go = P(name);
        var w = Add<Weapon>(go);
        // Every weapon plays the same Shot clip, and _ammo starts equal to _maxAmmo.
        w._shootObj = shot; w._shootClip = Shot; w._specialWeapon = special; w._ammo = ammo; w._maxAmmo = ammo;
        return go;
    }

    /// <summary>A ship: FriendlyEntity and Unlockable on the root, mounts and barrels facing +z.</summary>
    public static GameObject MakeShip(GameObject root, string name, string key, Unlockable.UnlockType type, int cost,
        string cls, float health, float shield, float speed)
    {
        // Used both for the prefabs in Build and for fresh objects in Scenes, where the hangar and
        // the tutorial build new roots from stored values. Current health and shield start equal
        // to their defaults.
        var fe = Add<FriendlyEntity>(root);
        var un = Add<Unlockable>(root);
        Box(root, 0.4f, 0.4f, 0.4f, false);
        Add<Rigidbody>(root);
        Transform t = root.transform;
        GameObject model = Obj("Model", t);
        fe._entityName = name; fe._entityClass = cls;
        fe._defaultHealth = fe._currentHealth = health;
        fe._defaultShield = fe._currentShield = shield;
        // A single stat entry holds the speed; the hangar reads it back as _entityStats[0].
        fe._entityStats = new List<EntityStat> { new EntityStat { _defaultMovementSpeed = speed, _currentMovementSpeed = speed } };
        // The icon name is the lowered ship name plus -icon, so Raptor gives raptor-icon. The
        // Unlockable reuses this same sprite.
        fe._entityIcon = new Sprite(name.ToLower() + "-icon");
        // Mount offsets: primary 0.1 ahead, secondary 0.1 below, barrels 0.3 ahead. The barrel
        // list holds the same transform as _barrelObj, while the special barrel is a separate
        // object at the same spot.
        fe._primaryWeaponTransforms = new List<Transform> { Obj("PrimaryMount", t, 0, 0, 0.1f).transform };
        fe._secondaryWeaponTransforms = new List<Transform> { Obj("SecondaryMount", t, 0, -0.1f, 0).transform };
        fe._shieldTransform = Obj("ShieldMount", t).transform;
        fe._barrelObj = Obj("Barrel", t, 0, 0, 0.3f).transform;
        fe._barrelObjs = new List<Transform> { fe._barrelObj };
        fe._specialBarrelObjs = new List<Transform> { Obj("SpecialBarrel", t, 0, 0, 0.3f).transform };
        fe._rescaledObjects = new[] { model.transform };
        fe._deadEffectObj = Explosion; fe._warpEffect = WarpFx;
        // Every ship built here starts with its shield unlocked.
        fe._shieldUnlocked = true;
        un._displayName = name; un._unlockKey = key; un._unlockType = type; un._cost = cost;
        un._icon = fe._entityIcon; un._lockedVisuals = LockedVisual;
        // The description comes from the class, so the Starling reads Scout class ship.
        un._description = cls + " class ship.";
        return root;
    }

    static GameObject MakeItem(string name, string key, Unlockable.UnlockType type, int cost, GameObject weapon,
        string desc, string h1, string s1, string h2, string s2, string h3, string s3)
    {
        GameObject go = P(name);
        var u = Add<Unlockable>(go);
        u._displayName = name; u._unlockKey = key; u._unlockType = type; u._cost = cost;
        // The icon name drops everything up to the first hyphen, so weapon-pulse-laser gives
        // pulse-laser. A key with no hyphen keeps its whole text, because IndexOf returns -1 and
        // the substring starts at 0.
        u._icon = new Sprite(key.Substring(key.IndexOf('-') + 1));
        // A copy of ShipEntities, so every item fits every ship built so far. ShipEntities must be
        // filled before this runs.
        u._compatibleShips = new List<FriendlyEntity>(ShipEntities);
        if (weapon != null) u._linkedWeaponObj = weapon.GetComponent<Weapon>();
        u._description = desc;
        u._stats1head = h1; u._stats1 = s1; u._stats2head = h2; u._stats2 = s2; u._stats3head = h3; u._stats3 = s3;
        return go;
    }

    static GameObject MakeObstacle(string name, SpawnedObject.ObjectType kind, float damage, float health, int minLevel, bool breaks)
    {
        GameObject go = P(name);
        var e = Add<EnemyEntity>(go);
        // Every obstacle is an Environment-subclass EnemyEntity, whatever its kind. The ObjectType
        // on SpawnedObject is what tells the kinds apart.
        e._subClass = EnemyEntity.SubClass.Environment; e._entityType = Entity.EntityType.Enemy; e._entityName = name;
        e._defaultHealth = e._currentHealth = health; e._minimumLevelToSpawn = minLevel;
        var s = Add<SpawnedObject>(go);
        s._ObjectType = kind; s._damageCaused = damage;
        // Only obstacles that break get the Debris effect.
        if (breaks) s._particleEffect = Debris;
        var env = Add<EnvironmentEnemy>(go);
        env._compatibleEnvironments = new List<EnvironmentScene>();
        // Reads Environments, so those prefabs must exist before any obstacle is made.
        foreach (GameObject en in Environments) env._compatibleEnvironments.Add(en.GetComponent<EnvironmentScene>());
        Box(go, 0.4f, 1f, 0.4f, true);
        return go;
    }

    static GameObject MakeCollectable(string name, Collectable.CollectableType kind, int value, float chance)
    {
        GameObject go = P(name);
        var c = Add<Collectable>(go);
        // Every collectable plays the Pickup clip and gets a trigger box 0.3 wide and 1 tall.
        c._collectableType = kind; c._value = value; c._chanceOfSpawning = chance; c._collectedClip = Pickup;
        Box(go, 0.3f, 1f, 0.3f, true);
        return go;
    }

    /// <summary>An enemy: EnemyEntity, a collider, and when armed a blaster with a barrel facing -z.</summary>
    static GameObject MakeEnemy(GameObject go, EnemyEntity.SubClass sub, float health, float score, float sx, float sy, float sz, bool armed)
    {
        // The name comes from the object, as given to P. Current health starts at the default, and
        // Explosion is the death effect.
        var e = Add<EnemyEntity>(go);
        e._subClass = sub; e._entityType = Entity.EntityType.Enemy; e._entityName = go.name;
        e._defaultHealth = e._currentHealth = health; e._scoreValue = score;
        e._deadEffectObj = Explosion;
        e._rescaledObjects = new[] { Obj("Model", go.transform).transform };
        if (armed)
        {
            GameObject barrel = Obj("Barrel", go.transform, 0, 0, -0.3f);
            // A 180-degree turn about y points the barrel's forward axis along -z, opposite the
            // ships' barrels.
            barrel.transform.localRotation = Quaternion.Euler(0, 180, 0);
            e._barrelObj = barrel.transform;
            e._barrelObjs = new List<Transform> { barrel.transform };
            // All armed enemies share EnemyWeapon, so it must be built before the first MakeEnemy
            // call.
            e._weaponObj = EnemyWeapon;
        }
        // The collider is solid and sized per enemy: the blockade is 0.8 wide, the invaders 0.4.
        Box(go, sx, sy, sz, false);
        return go;
    }

    /// <summary>
    /// Txt, Img and Sld each make a child object with one UI component and set its text, sprite or
    /// value. Game.Element prints these by object name.
    /// </summary>
    public static Text Txt(Transform parent, string name, string text)
    {
        var t = Add<Text>(Obj(name, parent));
        t.text = text;
        return t;
    }

    public static Image Img(Transform parent, string name, Sprite sprite)
    {
        var i = Add<Image>(Obj(name, parent));
        i.sprite = sprite;
        return i;
    }

    public static Slider Sld(Transform parent, string name, float value = 0)
    {
        var s = Add<Slider>(Obj(name, parent));
        s.value = value;
        return s;
    }

    /// <summary>A button named after its handler on target; label (optional) is a Text on the same object.</summary>
    public static Button B(Transform parent, object target, string handler, string label = null) =>
        Btn(parent, handler, (UnityEngine.Events.UnityAction)System.Delegate.CreateDelegate(typeof(UnityEngine.Events.UnityAction), target, handler), label);


    /// <summary>
    /// B builds its handler with Delegate.CreateDelegate, which throws unless target has a matching
    /// parameterless void method of that name. The button is named after the handler, so press with
    /// that method name finds it. With a null handler, Btn leaves onClick empty.
    /// </summary>
    public static Button Btn(Transform parent, string name, UnityEngine.Events.UnityAction handler, string label = null)
    {
        GameObject go = Obj(name, parent);
        var b = Add<Button>(go);
        if (handler != null) b.onClick.AddListener(handler);
        // The label Text sits on the button's own object, which is where Game.Element and
        // Scenes.Labelled read it back from.
        if (label != null) Add<Text>(go).text = label;
        return b;
    }
}
