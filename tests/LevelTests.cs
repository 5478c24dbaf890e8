/*
 * Drives the three work scenes through scripted pointer commands passed to Play, reading progress
 * events, sprite alpha and shown objects to judge each step. Carwash tools clear dirt layers in
 * stages, Safkari tools fade repair spots, and Roghan tools fill gauges that end in a true or
 * false sign. Each scene test finishes by pressing NextLevel and checking the next scene name. The
 * side tests check that pressing without taking a tool, releasing too early or holding a tool on
 * the wrong spot changes nothing.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
    /// <summary>
    /// Sweeps the car in three horizontal passes at heights 1.1, 0.5 and -0.1, alternating
    /// direction so each pass starts where the last ended; one full sweep lifts progress past 0.7
    /// below.
    /// </summary>
    static readonly string[] Body = { "move -2.5 1.1", "move 2.5 1.1", "move 2.5 0.5", "move -2.5 0.5", "move -2.5 -0.1", "move 2.5 -0.1", "up" };

    // Takes a car wash tool, presses on the tool box, then drags along the given moves.
    string Wash(string tool, params string[] moves) =>
        Play(new[] { "call Carwash." + tool, "down 0 -3.5" }.Concat(moves).ToArray());

    static float Alpha(GameObject o) => o.GetComponent<SpriteRenderer>().color.a;

    /// <summary>
    /// Order matters: a single water pass leaves hose progress between 0.3 and 0.7 and the Body
    /// sweep finishes it, then bubbles held three seconds become opaque, and only water can rinse
    /// them off.
    /// </summary>
    [Fact]
    public void CarwashToolsCleanTheLayersThenTheNextButtonOpensSafkari()
    {
        GoTo("Carwash");
        Assert.NotNull(Find<Carwash>().CarSprite.sprite);
        float hose = 0, bubbles = 0;
        // Locals keep the latest reported progress and stay 0 until an event fires.
        Find<Carwash>().hoseProgress.OnProgress += p => hose = p;
        Find<Carwash>().scotchProgress.OnProgress += p => bubbles = p;
        Wash("Tire", "move -2.5 -0.8", "move 2.5 -0.8", "up");
        Wash("Glass", "move -0.5 1.6", "move 1.5 1.6", "up");
        Assert.Contains("sound Sounds/Water", Wash("Water", "move -2.5 0.5", "move 2.5 0.5", "up"));
        Assert.InRange(hose, 0.3f, 0.7f);
        Wash("Water", Body);
        Assert.True(hose > 0.7f);
        Assert.Contains("sound Sounds/Bubble", Wash("Bubble", "move 0 0.5", "wait 3", "up"));
        Assert.True(Alpha(Find<Carwash>().bubbleSprite.gameObject) >= 1);
        // Scotch progress is still 0 while bubbles are fully shown, because only the water that
        // follows counts toward it.
        Assert.Equal(0, bubbles);
        Wash("Water", "move -2.5 0.5", "move 2.5 0.5", "up");
        Assert.InRange(bubbles, 0.3f, 0.7f);
        Assert.False(Shown("NextLevel"));
        Wash("Water", Body);
        Assert.True(Shown("NextLevel"));
        Play("call Carwash.NextLevel", "wait 0.1");
        Assert.Equal("Safkari", Player.Scene);
    }

    /// <summary>
    /// The first drag presses on the car at -2.5 0.5 instead of the box, so the tool is never taken
    /// and progress stays 0; after a wash the hose icon sits back at the box position (0, -3.5), so
    /// pressing on the car again adds nothing.
    /// </summary>
    [Fact]
    public void CarwashLayersStayLockedUnlessAToolIsTakenFromTheBox()
    {
        GoTo("Carwash");
        float hose = 0;
        Find<Carwash>().hoseProgress.OnProgress += p => hose = p;
        Play(new[] { "call Carwash.Water", "down -2.5 0.5" }.Concat(Body).ToArray());
        Assert.Equal(0, hose);
        Wash("Water", "move 0 0.5", "up");
        Assert.Equal(new Vector3(0, -3.5f, 0), Find<Carwash>().objHoseMouse.transform.position);
        float before = hose;
        Play(new[] { "down -2.5 0.5" }.Concat(Body).ToArray());
        Assert.Equal(before, hose);
    }

    /// <summary>
    /// Once bubbles are washed off, taking the tool again resets alpha and progress to 0, and one
    /// second of holding yields a partial alpha.
    /// </summary>
    [Fact]
    public void BubblesStartAnewWhenTakenAgainAfterTheyWereWashedOff()
    {
        GoTo("Carwash");
        float bubbles = 0;
        Find<Carwash>().scotchProgress.OnProgress += p => bubbles = p;
        var bubble = Find<Carwash>().bubbleSprite.gameObject;
        Wash("Bubble", "move 0 0.5", "wait 3", "up");
        Wash("Water", Body);
        Assert.True(bubbles > 0.7f);
        // No move follows the press on the box, so the reset comes from taking the tool alone; the
        // next Play continues the same held press.
        Wash("Bubble", "wait 0.1");
        Assert.Equal(0, Alpha(bubble));
        Assert.Equal(0, bubbles);
        Play("move 0 0.5", "wait 1", "up");
        Assert.InRange(Alpha(bubble), 0.2f, 0.6f);
    }

    // Takes a body-work tool and holds its icon on each spot until it is gone.
    void Repair(string tool, params string[] spots)
    {
        // The three-second wait on each spot is the hold the tests rely on to finish that spot.
        Play("call Safkari.SelectTools " + tool, "call Safkari.SetMouseIcon " + tool + "Mouse", "down 0 -3.5");
        foreach (var spot in spots) Play("move " + spot, "wait 3");
        Play("up");
    }

    /// <summary>
    /// Hammer completes the Holes1 spots and clears both arrows while the Colors1 colliders stay
    /// disabled; NextLevel appears only after the fourth tool.
    /// </summary>
    [Fact]
    public void SafkariToolsFadeTheirSpotsThenTheNextButtonOpensRoghan()
    {
        GoTo("Safkari");
        Play("wait 0.1", "call Safkari.SelectTools Hammer");
        var holes = GameObject.Find("Holes1").GetComponentsInChildren<BoxCollider2D>();
        Assert.All(holes, h => Assert.True(h.enabled));
        Assert.All(GameObject.Find("Colors1").GetComponentsInChildren<BoxCollider2D>(), c => Assert.False(c.enabled));
        Assert.Equal(2, Player.Objects.Count(o => o.name == "ArrowMain(Clone)" && o.activeSelf));
        Repair("Hammer", "-2 0.5", "2 0.5");
        Assert.All(holes, h => Assert.True(h.GetComponent<ObjectStatus>().IsCompeleted));
        Assert.Equal(0, Player.Objects.Count(o => o.name == "ArrowMain(Clone)" && o.activeSelf));
        Repair("Pen", "-1 1.3", "1 1.3");
        Repair("Welding", "-1 -0.1", "1 -0.1");
        Assert.False(Shown("NextLevel"));
        Repair("Glass", "-0.6 1.7", "0.6 1.7");
        Assert.True(Shown("NextLevel"));
        Play("call Safkari.NextLevel", "wait 0.1");
        Assert.Equal("Roghan", Player.Scene);
    }

    [Fact]
    public void ASafkariToolLeavesOtherSpotsAlone()
    {
        GoTo("Safkari");
        Repair("Hammer", "-1 1.3");
        var color = GameObject.Find("Colors1").GetComponentInChildren<SpriteRenderer>();
        Assert.Equal(1, color.color.a);
        Assert.False(color.GetComponent<ObjectStatus>().IsCompeleted);
    }

    // Takes a service tool and holds it on a point for some seconds.
    string Hold(string tool, string icon, string point, float seconds) =>
        Play("call Roghan.SelectTools " + tool, "call Roghan.SetMouseIcon " + icon, "down 0 -3.5", "move " + point, "wait " + seconds, "up");

    /// <summary>
    /// The oil gauge shows after 1 s and gives way to the true sign by about 3.1 s, which hides 2.1
    /// s after release.
    /// </summary>
    [Fact]
    public void RoghanFillsOilFuelAndAirThenTheNextButtonOpensDrive()
    {
        GoTo("Roghan");
        Play("wait 0.1", "call Roghan.SelectTools Oil", "call Roghan.SetMouseIcon OilMouse", "down 0 -3.5", "move 2 1.3", "wait 1");
        Assert.True(Shown("OilGuage"));
        Play("wait 2.1");
        Assert.False(Shown("OilGuage"));
        Assert.True(Shown("TrueSign"));
        Play("up", "wait 2.1");
        Assert.False(Shown("TrueSign"));
        Assert.Contains("sound Sounds/Gass", Hold("Gass", "GassMouse", "-2.5 0.8", 3.2f));
        Assert.False(Shown("NextLevel"));
        Hold("Comperesoor", "CompressorMouse", "2 -0.5", 2);
        Assert.True(Shown("TrueSign"));
        Assert.True(Shown("NextLevel"));
        Play("call Roghan.NextLevel", "wait 0.1");
        Assert.Equal("Drive", Player.Scene);
    }

    /// <summary>
    /// The oil is released at 2 s and the compressor held at -2 -0.5 instead of 2 -0.5, so
    /// NextLevel stays hidden although gas gets its full 3.2 s.
    /// </summary>
    [Fact]
    public void AnEarlyReleaseFillsNothing()
    {
        GoTo("Roghan");
        Hold("Oil", "OilMouse", "2 1.3", 2);
        Assert.False(Shown("OilGuage"));
        Assert.False(Shown("TrueSign"));
        Hold("Gass", "GassMouse", "-2.5 0.8", 3.2f);
        Hold("Comperesoor", "CompressorMouse", "-2 -0.5", 2);
        Assert.False(Shown("NextLevel"));
    }

    /// <summary>
    /// The count reads 10 after one second, so a 2 s hold lands near 20, inside the range, and 2.8
    /// s near 28, over 25; releasing at 10 shows the false sign and resets the count to 0.
    /// </summary>
    [Fact]
    public void TyreAirIsRightOnlyBetweenFifteenAndTwentyFive()
    {
        GoTo("Roghan");
        Play("call Roghan.SelectTools Comperesoor", "call Roghan.SetMouseIcon CompressorMouse", "down 0 -3.5", "move 2 -0.5", "wait 1");
        Assert.Equal("10", Text("txtWindProgress"));
        Play("up");
        Assert.True(Shown("FalseSign"));
        Assert.Equal("0", Text("txtWindProgress"));
        Hold("Comperesoor", "CompressorMouse", "2 -0.5", 2.8f);
        Assert.True(Shown("FalseSign"));
        Assert.False(Shown("TrueSign"));
        // Lets the false sign clear so the next asserts see only the following hold.
        Play("wait 2.1");
        Hold("Comperesoor", "CompressorMouse", "2 -0.5", 2);
        Assert.True(Shown("TrueSign"));
        Assert.False(Shown("FalseSign"));
    }
}
