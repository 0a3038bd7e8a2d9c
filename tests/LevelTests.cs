/*
 * Checks play inside a level, from entering it through picking up and dropping off passengers to
 * finishing or leaving it. Most tests start with EnterLevel and advance time with waits. PickUp
 * and DriveRoute from the base class bring the bus to the route's stops in order, so the leg
 * timer, saved stops and score reflect a played route. Some tests write PlayerPrefs or component
 * fields directly to reach a state without driving there.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Jobs 8-14: playing a level.
public class LevelTests : Game
{
    [Fact]
    public void TypedSessionGoesFromTheMenuIntoALevel()
    {
        Open();
        Run("click Play", "click Level1", "wait 0.5", "show");
        var shown = output.ToString();
        // The show dump names the scene as "scene 1," and lists top-level objects indented by two
        // spaces; one to three passengers appear.
        Assert.Contains("scene 1,", shown);
        Assert.Contains("\n  Bus0\n", shown);
        Assert.Contains("\n  BusStop0\n", shown);
        Assert.Matches("\n  Passenger[123]\n", shown);
    }

    [Fact]
    public void LevelStartsWithTheSavedBusAtTheRoutesFirstStopAndItsPassengers()
    {
        // Player 2 selects the third bus, so only Bus2 is active, and the camera, minimap and
        // level UI all point at it.
        EnterLevel(2, ("Player", 2));
        Run("wait 0.1");
        var bus = Find("Bus2");
        Assert.True(bus.activeSelf && !Find("Bus0").activeSelf && !Find("Bus1").activeSelf && !Find("Bus3").activeSelf);
        Assert.Same(bus.transform, Get<RCC_Camera>().playerCar);
        Assert.Same(bus, Get<bl_MiniMap>().m_Target);
        Assert.Same(bus, Get<LevelUi>().Bus1);
        // Level 2's route is 1, 2, 0.
        Assert.Equal(new[] { false, true, false, false }, Bus.BusStops.Select(s => s.activeSelf));
        Assert.Equal(new[] { false, true, false, false }, Bus.allicon.Select(i => i.IconShown));
        Assert.Equal(new[] { false, true, false, false }, Get<ExtraCodeScript>().WayPoints.Select(w => w.activeSelf));
        var passengers = Passengers();
        // Two or three passengers spawn with distinct names; they walk at first and stand once the
        // four seconds have passed.
        Assert.InRange(passengers.Length, 2, 3);
        Assert.Equal(passengers.Length, passengers.Select(p => p.name).Distinct().Count());
        Assert.All(passengers, p => Assert.Equal("Walk", p.GetComponent<Animator>().trigger));
        Assert.True(Showing("Pause"));
        Assert.False(Showing("PausedPanel") || Showing("DrivingModePanel") || Showing("GameOverPanel") || Showing("LevelCompletePanel") || Showing("Timer"));
        Run("wait 4");
        Assert.All(passengers, p => Assert.Equal("Stand", p.GetComponent<Animator>().trigger));
    }

    [Fact]
    public void StoppedBusTakesThePassengersOnAndTheRouteMovesOn()
    {
        EnterLevel(1);
        // The bus sits at the stop at speed 5, and nobody boards until it is stopped.
        Run("wait 4", "goto BusStop0", "speed 5", "wait 0.5");
        Assert.False(Bus.readytoin);
        Assert.All(Passengers(), p => Assert.True(p.activeSelf));
        Run("speed 0", "wait 0.02");
        // One frame at speed 0 makes the bus ready, and the next frame hides the passengers and
        // parents them to the bus at the PlayerPos height.
        Assert.True(Bus.readytoin);
        Run("wait 0.02");
        Assert.All(Passengers(), p => Assert.False(p.activeSelf));
        Assert.All(Passengers(), p => Assert.Same(Find("Bus0").transform, p.transform.parent));
        Assert.Equal(Find("PlayerPos").transform.position.y, Passengers()[0].transform.position.y);
        Run("wait 0.1");
        // After boarding, the leg runs from stop 0 to stop 1: the next stop and its icon turn on,
        // and the leg timer starts.
        Assert.Equal((0, 1), (Saved("LastStop"), Saved("NextStop")));
        Assert.True(Find("BusStop1").activeSelf && !Find("BusStop0").activeSelf && Bus.allicon[1].IconShown);
        Assert.True(Get<Score_Time>().timer);
        Run("wait 0.5");
        // Half a second later, the next stop and the two Up markers carry drop-off tags.
        Assert.Equal(new[] { "Down", "Down1", "Down2" }, new[] { "BusStop1", "Up1", "Up2" }.Select(n => Find(n).tag));
    }

    [Fact]
    public void BusThatLeavesTheStopTakesNobody()
    {
        EnterLevel(1);
        Run("goto BusStop0", "wait 1");
        Assert.True(Bus.readytoin);
        // Leaving the stop before the passengers arrive clears the ready flag, so they stay
        // outside.
        Run("goto BusStop1", "wait 4");
        Assert.False(Bus.readytoin);
        Assert.All(Passengers(), p => Assert.True(p.activeSelf));
    }

    [Fact]
    public void LegTimerCountsDownFrozenWhilePausedAndEndsTheGame()
    {
        EnterLevel(1);
        PickUp();
        var timer = Get<Score_Time>();
        // The 0 to 1 leg gets 42 to 47 s, depending on the time spent in PickUp.
        Assert.InRange(timer.totalTime, 42f, 47f);
        Run("click Pause", "wait 1");
        var paused = timer.totalTime;
        Run("wait 1");
        // While paused, the remaining time does not change, and the label shows it as 00:40 to
        // 00:47.
        Assert.Equal(paused, timer.totalTime);
        Assert.Matches("^00:4[0-7]$", timer.time_text.text);
        // 48 s is longer than the at most 47 s left, so the leg runs out: the bus is hidden and
        // the game-over panel shows.
        Run("click Resume", "wait 48");
        Assert.True(Showing("GameOverPanel"));
        Assert.False(Find("Bus0").activeSelf || timer.timer);
    }

    [Theory]
    [InlineData(0, 1, 43, 47)]
    [InlineData(2, 3, 50, 50)]
    [InlineData(0, 3, 60, 64)] // stop 3 moved 1300 away
    public void LegTimerComesFromTheDistanceBand(int last, int next, int min, int max)
    {
        EnterLevel(1);
        PlayerPrefs.SetInt("LastStop", last);
        PlayerPrefs.SetInt("NextStop", next);
        // A min of 60 marks the third case, where stop 3 is moved to z 1300 to put the leg in the
        // longest band.
        if (min == 60) Bus.BusStops[3].transform.position = new Vector3(0, 0, 1300);
        var timer = Get<Score_Time>();
        // The stops are set directly and set_time is called, so the band depends only on the
        // distance between those two stops.
        timer.set_time();
        Assert.InRange(timer.totalTime, min, max);
        Assert.True(timer.timer);
    }

    [Fact]
    public void LegTimerStaysOffOutsideTheBands()
    {
        EnterLevel(1);
        var timer = Get<Score_Time>();
        // With the default stops, the distance falls in no band, so the request stays pending and
        // the timer stays off.
        timer.call_timer_fn = true;
        Run("wait 0.1");
        Assert.False(timer.timer);
        Assert.True(timer.call_timer_fn);
    }

    [Fact]
    public void StoppedBusDropsTheRidersOffAndNewPassengersCome()
    {
        EnterLevel(1);
        PickUp();
        var riders = Passengers();
        // Within 0.04 s at the next stop, the timer stops and the first rider reappears.
        Run("goto BusStop1", "wait 0.04");
        Assert.False(Get<Score_Time>().timer);
        Assert.Equal(1, riders.Count(r => r.activeSelf));
        Run("wait 0.3");
        // After 0.3 s more, every rider is back in the scene and no longer parented to the bus.
        Assert.All(riders, r => Assert.True(r.activeSelf && r.transform.parent == null));
        Run("wait 0.3");
        Assert.Equal("Up", Find("BusStop1").tag);
        // The stop flips to a pick-up tag, and two or three new passengers spawn.
        Assert.InRange(Passengers().Length - riders.Length, 2, 3);
        Run("wait 2");
        // The riders then walk away past x 503, and 18 s later every one of them compares equal to
        // null.
        Assert.All(riders, r => Assert.True(r.transform.position.x > 503));
        Run("wait 18");
        Assert.All(riders, r => Assert.True(r == null));
    }

    [Fact]
    public void LastStopCompletesTheLevelWithTheScore()
    {
        EnterLevel(1, ("Score", 1000));
        PickUp();
        DriveRoute();
        Assert.False(Bus.readytoin);
        var timer = Get<Score_Time>();
        Assert.True(Showing("LevelCompletePanel") && Showing("Next"));
        // Whole seconds left are worth 100 each, plus 200, added to the saved 1000; for example,
        // 30.7 s left gives 1000 + 3000 + 200 = 4200.
        int score = 1000 + (int)timer.totalTime * 100 + 200;
        Assert.Equal(score, Saved("Score"));
        Assert.Equal(score.ToString(), Find("LevelCompletePanel").transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text);
        // A replay of an earlier level keeps the later levels unlocked.
        Assert.Equal(14, Saved("Unlock_Next_Level"));
    }

    [Fact]
    public void LastLevelHidesTheNextButton()
    {
        // Level 15 is on the second page, so EnterLevel clicks NextPage first.
        EnterLevel(15);
        PickUp();
        DriveRoute();
        Assert.True(Showing("LevelCompletePanel"));
        // On the last level, the Next button is hidden and the unlock count is saved as 15.
        Assert.False(Showing("Next"));
        Assert.Equal(15, Saved("Unlock_Next_Level"));
    }

    [Fact]
    public void PauseAndDrivingModeStopAndResumeTime()
    {
        EnterLevel(1);
        Run("click Pause");
        // Pausing stops time, and every later path that leaves a panel brings timeScale back to 1.
        Assert.Equal(0, Time.timeScale);
        Assert.True(Showing("PausedPanel") && !Showing("Pause"));
        Run("click DrivingMode");
        Assert.True(Showing("DrivingModePanel"));
        Run("click Drive");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Showing("DrivingModePanel"));
        Run("click Pause", "click Resume");
        Assert.Equal(1, Time.timeScale);
        Assert.True(Showing("Pause") && !Showing("PausedPanel") && Find("Bus0").activeSelf);
    }

    [Fact]
    public void RestartNextMissionAndHomeLoadTheirScenes()
    {
        EnterLevel(1);
        PickUp();
        DriveRoute();
        Run("click Next", "wait 0.1");
        // Next from level 1 loads scene 1 again with Level 1 saved, and that level's route is 1,
        // 2, 0.
        Assert.Equal((1, 1), (Scene, Saved("Level")));
        Assert.Equal(new[] { 1, 2, 0 }, Bus.templist);
        PickUp();
        Run("click Pause", "click Restart");
        // Restart removes NextStop before the reload, and the reload saves the route's first stop
        // again.
        Assert.False(PlayerPrefs.Saved.ContainsKey("NextStop"));
        Run("wait 0.1");
        Assert.Equal((1, 1), (Scene, Saved("NextStop")));
        Assert.True(Showing("BusStop1") && Showing("Pause"));
        Run("click Pause", "click Home", "wait 0.02");
        // Home loads the menu scene at build index 0.
        Assert.Equal(0, Scene);
    }
}
