using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test: a fresh save folder, a seeded game, quiet output; fails if a script threw or the stand-in reported an error.</summary>
public abstract class Play : System.IDisposable
{
    readonly StringWriter err = new StringWriter(), log = new StringWriter();
    readonly TextWriter oldErr = System.Console.Error, oldOut = System.Console.Out;
    readonly string dir = Path.Combine(Path.GetTempPath(), "sg-test-" + System.Guid.NewGuid().ToString("N"));

    protected Play()
    {
        System.Console.SetError(err);
        System.Console.SetOut(log);
        UnityPurchasing.NextPurchasePays = false;
        Advertisement.NextResult = ShowResult.Finished;
        Restart();
    }

    /// <summary>Starts the game again on the same save folder, as a relaunch of the app.</summary>
    protected void Restart()
    {
        UnityEngine.Random.InitState(12345);
        Game.Start(dir);
    }

    /// <summary>Runs commands as typed; a press that finds no button fails the test. Returns the last screen.</summary>
    protected static string Do(params string[] commands)
    {
        string s = null;
        foreach (string c in commands)
        {
            s = Game.Do(c);
            Assert.False(s.StartsWith("No visible") || s.StartsWith("Button \"") || s.StartsWith("Unknown") || s.StartsWith("Usage"), c + ": " + s);
        }
        return s;
    }

    /// <summary>Runs the game half a second at a time until the screen shows the text, for at most the given seconds.</summary>
    protected static string Until(string text, float seconds)
    {
        string s = Game.Screen();
        for (float t = 0; t < seconds && !s.Contains(text); t += 0.5f) s = Do("wait 0.5");
        return s;
    }

    protected string Printed => log.ToString();
    protected static int DM => ResourceData.control.GetResourceValue();
    protected static FriendlyEntity Ship => GameControl._instance._inGameShip;

    /// <summary>Intro menu to the hangar, closing the first-time tutorial offer.</summary>
    protected static string Hangar() => Do("press OnButtonClickEnterHangar", "wait 1", "press OnButtonCloseClick");

    /// <summary>From the hangar: select the ship, launch, pick the game and level; returns once the level's scene is up.</summary>
    protected static string Fly(string game, int level) =>
        Do("press OnButtonSelectShip", "press OnButtonClickLaunch", "press " + game, "press " + level, "wait 0.1");

    /// <summary>Fits an item on the selected hangar ship, as activating it in the loadout does.</summary>
    protected static void Equip(string key) =>
        ActivatedObjects.instance.ActivateObject(UnlockManager.instance._unlockables.First(u => u._unlockKey == key).gameObject);

    protected static void KillInvaders()
    {
        foreach (EnemyEntity e in Spawner.instance._spawnedEnemies.GetComponentsInChildren<EnemyEntity>()) e.ApplyDamage(1000);
    }

    public void Dispose()
    {
        System.Console.SetError(oldErr);
        System.Console.SetOut(oldOut);
        try { Directory.Delete(dir, true); } catch (IOException) { }
        Assert.Equal("", err.ToString()); // a script's exception, or any other error the stand-in reports
    }
}
