// Each test starts the game as the example does (its scenes, Loader first) and plays it with the
// example's typed lines. The engine stand-in is static state, so tests run one at a time.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest
{
    readonly StringWriter output = new StringWriter();

    protected GameTest()
    {
        Console.SetOut(output);
        Scenes.Register();
        Player.Reset();
        Restart();
    }

    // A new start of the game: Loader, then the Menu.
    protected static void Restart()
    {
        Player.Start("Loader");
        Player.Run(2);
    }

    // Runs typed lines and returns what the game printed meanwhile.
    protected string Play(params string[] lines)
    {
        output.GetStringBuilder().Clear();
        foreach (var line in lines) Commands.Run(line);
        return output.ToString();
    }

    // From the Menu through each scene's own button to the named scene.
    protected void GoTo(string scene)
    {
        var steps = new[] { ("SelectCar", "Menu.StartGame"), ("Carwash", "SelectCar.StartCarwash"), ("Safkari", "Carwash.NextLevel"), ("Roghan", "Safkari.NextLevel"), ("Drive", "Roghan.NextLevel") };
        foreach (var (name, button) in steps.TakeWhile(s => Player.Scene != scene))
        {
            Play("call " + button, "wait 0.1");
            Assert.Equal(name, Player.Scene);
        }
    }

    protected static T Find<T>() => Player.Find<T>();

    protected static GameObject Obj(string name) => Player.Objects.First(o => o.name == name);

    protected static bool Shown(string name) => Player.Objects.Any(o => o.name == name && o.activeInHierarchy);

    protected static string Text(string name) => Obj(name).GetComponent<Text>().text;

    protected static int Coins => Find<CoinPanel>().GetCoin();
}
