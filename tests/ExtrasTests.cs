/*
 * Checks the extra level behaviours end to end. Each test enters a level through the Game base
 * class and drives it with text commands such as wait, speed, fire, key and gizmos. It then
 * inspects scene objects, components, PlayerPrefs or the text written to output. Most checks
 * follow a short wait, because the behaviour under test happens during the frames that the wait
 * runs.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

// Jobs 15-22: spray, FPS label, gizmos, minimap, bot, helpers, reset and random walkers.
public class ExtrasTests : Game
{
    [Fact]
    public void WaterSprayShowsAboveFiveKmhEitherWayAndTheWaypointFollowsNextStop()
    {
        EnterLevel(1);
        // Both 20 and -20 are above five in magnitude, so the spray shows for either direction,
        // while 3 hides it; each speed change gets a 0.02 s wait so that a frame runs before the
        // check.
        foreach (var (speed, shown) in new[] { (20, true), (-20, true), (3, false) })
        {
            Run("speed " + speed, "wait 0.02");
            Assert.Equal(shown, Showing("WaterSpray"));
        }
        // NextStop is written straight to PlayerPrefs, and one frame later only the waypoint with
        // that index, here Waypoint2, is active.
        PlayerPrefs.SetInt("NextStop", 2);
        Run("wait 0.02");
        Assert.True(Showing("Waypoint2") && !Showing("Waypoint0"));
    }

    [Fact]
    public void FpsLabelShowsTheSmoothedFrameTimeAtTheTopCentre()
    {
        EnterLevel(1);
        Run("wait 2", "show");
        // The two seconds let the smoothed value settle: 20.0 ms and 50 fps describe the same
        // frame time (1000 / 20 = 50), drawn in a label 1920 wide and 21 high at the top.
        Assert.Contains("GUI.Label (x:0.00, y:0.00, width:1920.00, height:21.00) UpperCenter: 20.0 ms (50 fps)", output.ToString());
    }

    [Fact]
    public void GizmosDrawThePathsTheRouteAndTheSelectedWorldSpace()
    {
        EnterLevel(1);
        var path = Find("Waypoint0").GetComponent<EditorPathScript>();
        // The path's points are the waypoint's first three children, in child order.
        Assert.Equal(new[] { path.transform.GetChild(0), path.transform.GetChild(1), path.transform.GetChild(2) }, path.paths);
        Run("gizmos WorldSpace");
        // Lines are trimmed so that the checks below can compare whole lines regardless of
        // indentation.
        var drawn = output.ToString().Split('\n').Select(l => l.Trim()).ToList();
        const string white = " RGBA(1.000, 1.000, 1.000, 1.000)", green = " RGBA(0.000, 1.000, 0.000, 1.000)";
        Assert.Contains("Gizmos.DrawLine (20.00, 0.00, 0.00) (10.00, 0.00, 0.00)" + white, drawn);
        // Exactly two radius-1 spheres are drawn, at x 10 and then at x 3.
        Assert.Equal(new[] { "Gizmos.DrawSphere (10.00, 0.00, 0.00) 1" + white, "Gizmos.DrawSphere (3.00, 0.00, 0.00) 1" + white },
            drawn.Where(l => l.Contains(" 1 RGBA")));
        Assert.Equal(4, drawn.Count(l => l.StartsWith("Gizmos.DrawSphere") && l.Contains(" 2 RGBA(0.000, 1.000, 1.000, 0.300)")));
        Assert.Equal(4, drawn.Count(l => l.StartsWith("Gizmos.DrawWireSphere") && l.Contains(" 20 RGBA")));
        Assert.Contains("Gizmos.DrawLine (0.00, 0.00, 0.00) (500.00, 0.00, 0.00)" + green, drawn);
        // (250, 0, -433) lies about 500 from the origin (250² + 433² = 249989 ≈ 500²), the same
        // length as the line along x above; this exact line appears twice.
        Assert.Equal(2, drawn.Count(l => l == "Gizmos.DrawLine (250.00, 0.00, -433.00) (0.00, 0.00, 0.00)" + green));
        Assert.Contains("Gizmos.DrawCube (0.00, 0.00, 0.00) (1200.00, 2.00, 1000.00) RGBA(1.000, 1.000, 1.000, 0.750)", drawn);

        // Switching the design changes the radius-1 marker at (3, 0, 0) from a sphere into a unit
        // cube after the next frame.
        path.design = EditorPathScript.Design.Cube;
        Run("wait 0.02", "gizmos");
        Assert.Contains("Gizmos.DrawCube (3.00, 0.00, 0.00) (1.00, 1.00, 1.00)" + white, output.ToString());
    }

    [Fact]
    public void MinimapMakesItemsWhereClicksHitAndFlashesOnH()
    {
        EnterLevel(1);
        // The click at (960, 1070) makes no item; the click at (100, 540) makes exactly one, on
        // the ground (y 0) with x between -12 and -2.
        Run("wait 0.1", "fire 960 1070");
        var map = Get<bl_MiniMap>();
        Assert.Empty(map.Items);
        Run("fire 100 540");
        var item = Assert.Single(map.Items);
        Assert.Equal(0, item.transform.position.y, 3);
        Assert.InRange(item.transform.position.x, -12, -2);
        Run("key H");
        // H raises the hit effect to an alpha between 0.5 and 1, and within 1.1 s it fades back to
        // exactly 0.
        Assert.InRange(map.HitEffectAlpha, 0.5f, 1f);
        Run("wait 1.1");
        Assert.Equal(0, map.HitEffectAlpha);
    }

    [Fact]
    public void WithoutAMinimapClicksAndKeysAreIgnored()
    {
        EnterLevel(1);
        var map = Get<bl_MiniMap>();
        // Only the component is destroyed, and the reference is kept so that its fields can still
        // be read; they stay empty and zero, so the click and key reached no minimap.
        UnityEngine.Object.Destroy(map);
        Run("wait 0.02", "fire 960 400", "key H");
        Assert.Empty(map.Items);
        Assert.Equal(0, map.HitEffectAlpha);
    }

    [Fact]
    public void RandomBotDrivesToRandomGroundPointsWithinItsRadius()
    {
        EnterLevel(1);
        Run("wait 0.1");
        var agent = Get<NavMeshAgent>();
        var start = agent.transform.position;
        var first = agent.destination;
        Assert.True(agent.hasPath);
        Assert.Equal(0, first.y);
        Assert.InRange(Vector3.Distance(start, first), 0, 50);
        // At speed 1000, each 0.02 s of frames moves the agent 20 units, so a target within 50 is
        // reached in a few waits. The loop ends as soon as a new destination is picked, or after
        // ten waits.
        agent.speed = 1000;
        for (int i = 0; i < 10 && agent.destination.x == first.x; i++) Run("wait 0.02");
        Assert.NotEqual(first.x, agent.destination.x);
        Assert.InRange(Vector3.Distance(first, agent.destination), 0, 50);
    }

    [Fact]
    public void MinimapHelpersMapViewportPointsAndFindMinimaps()
    {
        var anchor = new GameObject("Anchor").AddComponent<RectTransform>();
        anchor.sizeDelta = new Vector2(200, 100);
        // Viewport (0.75, 0.25) on a 200 × 100 anchor maps to (50, -25): (0.75 - 0.5) × 200 = 50
        // and (0.25 - 0.5) × 100 = -25.
        var point = bl_MiniMapUtils.CalculateMiniMapPosition(new Vector3(0.75f, 0.25f, 0), anchor);
        Assert.Equal((50f, -25f), (point.x, point.y));

        EnterLevel(1);
        Assert.Same(Get<bl_MiniMap>(), bl_MiniMapUtils.GetMiniMap(0));
        // The level holds a single minimap, so index 1 is out of range.
        Assert.Throws<IndexOutOfRangeException>(() => bl_MiniMapUtils.GetMiniMap(1));
    }

    [Fact]
    public void DeleteAllPlayerPrefsClearsEverySavedValue()
    {
        // Two saved values make sure that the delete has something to clear.
        Open(("Score", 5), ("Player", 2));
        ExtraCodeScript.Deleteallplayerpref();
        Assert.Empty(PlayerPrefs.Saved);
    }

    [Fact]
    public void RandomModeWalkersKeepWalkingToPointsOfTheirPath()
    {
        EnterLevel(1);
        var walker = Find("Walker").GetComponent<PathFollowToScriptEditor>();
        var jogger = Find("Jogger").GetComponent<PathFollowReturn>();
        var visited = new System.Collections.Generic.HashSet<int>();
        // Sixty waits of 0.5 s give 30 s of walking, in which the walker's current waypoint takes
        // all three values, and both walkers stay within their x bands.
        for (int i = 0; i < 60; i++)
        {
            Run("wait 0.5");
            visited.Add(walker.currentwaypointid);
            Assert.True(walker.walk && jogger.walk);
            Assert.InRange(walker.transform.position.x, -1, 21);
            Assert.InRange(jogger.transform.position.x, 2, 21);
        }
        Assert.Equal(3, visited.Count);
    }
}
