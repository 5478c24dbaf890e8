/*
 * Plays the Drive scene through typed commands and checks its rules: which car appears, when the
 * help panel shows, how the camera and ground follow the car, when people are spawned and sent off
 * by the horn, how lives are lost, how background tiles are recycled, and how pausing works. Each
 * test reaches the scene with GoTo, then advances time with "wait" lines or DriveUntil. Assertions
 * read positions, shown objects, texts, coins and Time.timeScale straight from the running
 * objects.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class DriveTests : GameTest
{
    /// <summary>
    /// The Drive component is looked up on every read, so the property follows whichever scene is
    /// currently loaded.
    /// </summary>
    static Transform Car => Find<Drive>().carBody.transform;

    static void DriveUntil(System.Func<bool> done)
    {
        // The 3000-frame cap keeps a condition that never comes true from hanging the test, and
        // the assert below turns that case into a failure.
        for (int frame = 0; frame < 3000 && !done(); frame++) Player.Frame();
        Assert.True(done());
    }

    [Fact]
    public void TheChosenCarDrivesWithTheCameraAndHelpOnTheFirstDriveOnly()
    {
        GoTo("SelectCar");
        Play("call CoinPanel.SetCoin 1200");
        // Eight presses move the selection from Car1 to Car9, which the asserts below expect to be
        // the car that is shown.
        for (int i = 1; i < 9; i++) Play("call SelectCar.NextCarButton");
        Play("call SelectCar.BuyCar");
        GoTo("Drive");
        Play("wait 0.1");
        Assert.True(Shown("Car9"));
        Assert.False(Shown("Car1"));
        Assert.True(Shown("HelpPanel"));
        Play("call Drive.HideHelp", "call Drive.ForwardMoveSet true", "wait 1");
        Assert.False(Shown("HelpPanel"));
        Assert.InRange(Car.position.x, 5, 15);
        // The car is expected to stay 30% of the way across the view, checked to two decimals.
        Assert.Equal(0.3f, Camera.main.WorldToViewportPoint(Car.position).x, 2);
        Assert.Equal(Camera.main.transform.position.x, Obj("Ground").transform.position.x);
        float x = Car.position.x;
        Play("call Drive.ForwardMoveSet false", "wait 1");
        // The car is expected to stop as soon as forward is released, so its x must not change
        // during the second of waiting.
        Assert.Equal(x, Car.position.x);
        Play("call Drive.ForwardMoveSet true", "wait 0.5");
        Assert.True(Car.position.x > x);
        Assert.Contains("sound Sounds/Brakes", Play("call Drive.Brakes true"));
        x = Car.position.x;
        Play("wait 1");
        Assert.Equal(x, Car.position.x);
        Play("call Drive.RestarGame", "wait 0.1");
        GoTo("Drive");
        Play("wait 0.1");
        // The help panel is expected on the first drive only, so it must stay hidden on the second
        // visit.
        Assert.False(Shown("HelpPanel"));
    }

    [Fact]
    public void PeopleStepOntoTheRoadAheadEverySecond()
    {
        GoTo("Drive");
        Play("wait 2.1");
        // Spawned people are picked out by the "(Clone)" suffix that Instantiate gives to copies.
        var people = Player.Objects.Where(o => o.name.EndsWith("(Clone)") && o.activeSelf).ToList();
        Assert.Single(people);
        Assert.Equal(70, people[0].transform.position.x - Car.position.x, 2);
        Play("wait 3");
        var xs = Player.Objects.Where(o => o.name.EndsWith("(Clone)")).Select(o => o.transform.position.x).ToList();
        Assert.Equal(4, xs.Count);
        // Each pair of neighbouring positions, in object order, must be 40 to 69 apart.
        Assert.All(xs.Zip(xs.Skip(1)), p => Assert.InRange(p.Second - p.First, 40, 69));
    }

    [Fact]
    public void TheHornSendsOffOnlyAPersonLessThanTwentyAhead()
    {
        GoTo("Drive");
        Play("wait 2.1");
        var person = Player.Objects.First(o => o.name.EndsWith("(Clone)"));
        Assert.Contains("sound Sounds/Beep", Play("call Drive.Beep"));
        // A person more than 20 ahead earns nothing from the horn, so the balance stays 0.
        Assert.Equal(0, Coins);
        Play("call Drive.ForwardMoveSet true");
        DriveUntil(() => person.transform.position.x - Car.position.x < 19);
        Play("call Drive.ForwardMoveSet false", "call Drive.Beep", "wait 0.5");
        Assert.Equal(2, Coins);
        // A person who has been honked at is expected to stay above -0.15 in y after half a
        // second.
        Assert.True(person.transform.position.y > -0.15f);
        Play("wait 5");
        Assert.DoesNotContain(person, Player.Objects);
        Play("call Drive.ForwardMoveSet true", "wait 3");
        Assert.False(Shown("RewardPanel"));
        DriveUntil(() => Shown("RewardPanel"));
        Assert.Equal("2", Text("txtLevelCoin"));
    }

    [Fact]
    public void EachHitCostsALifeAndTheThirdEndsTheRun()
    {
        GoTo("Drive");
        var lives = Find<Drive>().arrLifeAnimator;
        Play("call Drive.ForwardMoveSet true");
        // With no horn, the car drives into people, and the life at index 2 is lost before the one
        // at index 1.
        DriveUntil(() => lives[2].GetInteger("Status") == 1);
        Assert.Equal(0, lives[1].GetInteger("Status"));
        Assert.True(Find<Drive>().audioScream.isPlaying);
        DriveUntil(() => lives[1].GetInteger("Status") == 1);
        Assert.False(Shown("RewardPanel"));
        DriveUntil(() => Shown("RewardPanel"));
        Assert.Equal("0", Text("txtLevelCoin"));
        Assert.False(Shown("Life1"));
        // A time scale of 0 freezes the car, which the following second of waiting confirms.
        Assert.Equal(0, Time.timeScale);
        float x = Car.position.x;
        Play("wait 1");
        Assert.Equal(x, Car.position.x);
        Play("call Drive.RestarGame", "wait 0.1");
        Assert.Equal("Menu", Player.Scene);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void ATileThatLeavesTheViewMovesOneWidthPastTheTileBeforeIt()
    {
        GoTo("Drive");
        var tiles = new[] { "Background1", "Background2", "Background3" }.Select(n => Obj(n).transform).ToArray();
        Play("call Drive.Brakes false", "call Drive.ForwardMoveSet true");
        DriveUntil(() => tiles[0].position.x != 0);
        // Tiles start at 0, 20 and 40, one width of 20 apart. The first tile moves to 40 + 20 =
        // 60, then 20 becomes 80 and 40 becomes 100.
        Assert.Equal(new[] { 60f, 20, 40 }, tiles.Select(t => t.position.x));
        DriveUntil(() => tiles[1].position.x != 20);
        Assert.Equal(new[] { 60f, 80, 40 }, tiles.Select(t => t.position.x));
        DriveUntil(() => tiles[2].position.x != 40);
        Assert.Equal(new[] { 60f, 80, 100 }, tiles.Select(t => t.position.x));
    }

    [Fact]
    public void PauseStopsTimeUntilCancelAndConfirmReturnsToTheMenu()
    {
        GoTo("Drive");
        Play("call Drive.ForwardMoveSet true", "call HomeButton.HomeButtonClick");
        Assert.True(Shown("ReturnMenu"));
        float x = Car.position.x;
        Play("wait 1");
        Assert.Equal(x, Car.position.x);
        Play("call HomeButton.Cancel", "wait 0.5");
        Assert.False(Shown("ReturnMenu"));
        Assert.True(Car.position.x > x);
        Play("call HomeButton.HomeButtonClick", "call HomeButton.Confirm", "wait 0.1");
        Assert.Equal("Menu", Player.Scene);
        Assert.Equal(1, Time.timeScale);
        foreach (var level in new[] { "Carwash", "Safkari", "Roghan" })
        {
            // Confirm returns to the Menu, and GoTo starts its chain of buttons from there.
            Play("call HomeButton.Confirm", "wait 0.1");
            GoTo(level);
            Play("call HomeButton.HomeButtonClick");
            Assert.Equal(0, Time.timeScale);
            Play("call HomeButton.Cancel");
            Assert.Equal(1, Time.timeScale);
        }
    }
}
