/*
 * Plays the Main scene through typed commands: each test first passes the title, then draws a
 * course by clicking, makes it, builds the town from the top view and rides it. Draw, Ready and
 * Ride chain those stages, so later tests start from a ride-ready course or from the goal. Checks
 * read positions, which buttons are enabled, the controller's speed fields and the printed sound
 * lines.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class MainTests : GameTests
{
    /// <summary>
    /// 480,170 is the title's start button, which loads Main 0.5 s later (see TitleTests), so
    /// waiting 0.7 s leaves Main loaded before any test body.
    /// </summary>
    public MainTests() => Run("wait 0.3", "click 480 170", "wait 0.7");

    static Vector3 Pos(string name) => Find(name).transform.position;
    static jsKeyController Controller => (jsKeyController)Find("controller").GetComponent("jsKeyController");

    // n clicks zigzagging across the screen, clear of the buttons.
    string Draw(int n) => Run(Enumerable.Range(0, n).Select(k => $"click {100 + 700 * k / n} {200 + 120 * (k % 2)}").ToArray());

    /// <summary>
    /// Ten points is the default because the tenth point is the one that first shows btn1 (see the
    /// drawing test), and the next step clicks btn1.
    /// </summary>
    void Ready(int points = 10)
    {
        Draw(points);
        // Clicks btn1 at 870,50 to make the course, clicks to reach the top view and waits for it,
        // then clicks 870,50 again to go on to the ride.
        Run("wait 0.3", "click 870 50", "wait 1", "click 480 320", "wait 2", "click 870 50", "wait 0.5");
    }

    // From a ready course, rides to the goal.
    void Ride()
    {
        string log = Run("press 480 320", "release");
        // Polls in 0.5 s steps until a goal sound is printed, capped at 200 polls (100 s of game
        // time) so the loop always ends.
        for (int s = 0; s < 200 && !log.Contains("sndGoal"); s++) log += Run("wait 0.5");
    }

    [Fact]
    public void DrawingPutsPointsOnThePlaneJoinedByLines()
    {
        Assert.Equal("sound: sndLine1\nsound: sndLine2\nsound: sndLine3\n", Run("click 100 200", "click 200 300", "click 300 200"));
        GameObject[] points = All("TouchPoint(Clone)"), lines = All("Lines(Clone)");
        Assert.Equal(new[] { 60f, 55f, 50f }, points.Select(p => p.transform.position.z));
        Assert.Equal(2, lines.Length);
        // A line sits midway between its two points; comparing one-decimal strings absorbs float
        // rounding.
        Assert.Equal(Vector3.Lerp(points[1].transform.position, points[2].transform.position, 0.5f).ToString(), lines[1].transform.position.ToString());

        // Dragging lays points too: a 40 px drag adds the fourth, a further 60 px the fifth.
        Run("press 400 300", "drag 440 300");
        Assert.Equal(4, All("TouchPoint(Clone)").Length);
        Run("drag 500 300", "release");
        Assert.Equal(5, All("TouchPoint(Clone)").Length);
        // Five plus four is nine points, one short of the ten that show btn1.
        Draw(4);
        Assert.False(Shown("btn1"));
        Draw(1);
        Assert.True(Shown("btn1"));
    }

    [Fact]
    public void NoPointPastTheMaximum()
    {
        Draw(31);
        Assert.Equal(30, All("TouchPoint(Clone)").Length);
    }

    [Fact]
    public void MakingTheCourseCirclesTheCameraUpward()
    {
        Draw(10);
        Run("wait 0.3");
        Assert.Equal("sound: sndBtan\n", Run("click 870 50"));
        // The course sound follows the button sound within 0.4 s, and decy is placed on the last
        // point.
        Assert.Equal("sound: sndMkCst\n", Run("wait 0.4"));
        Assert.False(Shown("btn1"));
        Assert.Equal(All("TouchPoint(Clone)").Last().transform.position.ToString(), Pos("decy").ToString());
        Vector3 a = Pos("cam");
        Run("wait 1");
        Vector3 b = Pos("cam");
        // Within a second the camera climbs over 30 units while also moving sideways.
        Assert.True(b.y > a.y + 30);
        Assert.True(Mathf.Abs(b.x - a.x) > 5);
    }

    [Fact]
    public void TownIsBuiltFromTheTopView()
    {
        Draw(10);
        Run("wait 0.3", "click 870 50", "wait 1", "click 480 320", "wait 2");
        Assert.Equal(330, Pos("cam").y, 1);
        // A tiny negative component prints as -0.0, so it is normalised before comparing with
        // straight down.
        Assert.Equal("(0.0, -1.0, 0.0)", Find("cam").transform.forward.ToString().Replace("-0.0", "0.0"));
        Assert.True(new[] { "btn1", "btn2a", "btn2b", "btn2c", "btn2d" }.All(Shown));
        Assert.Equal(0.5f, Find("btn2a").guiTexture.color.a);
        Run("click 290 50");
        // Clicking 290,50 selects the third building button: it goes to 0.5 alpha and the others
        // dim to 0.2.
        Assert.Equal(new[] { 0.2f, 0.2f, 0.5f, 0.2f }, new[] { "btn2a", "btn2b", "btn2c", "btn2d" }.Select(n => Find(n).guiTexture.color.a));

        Assert.Equal("sound: sndMkObj\n", Run("click 480 320"));
        Transform building = Find("downObjParent").transform.Cast<Transform>().Single();
        Assert.StartsWith("downObj3", building.gameObject.name);
        // Its centre sits half its collider height plus 0.1 above zero.
        Assert.Equal(((BoxCollider)building.gameObject.collider).size.y / 2 + 0.1f, building.position.y, 3);

        Run("click 480 320", "wait 0.1");
        // A second click on the same spot removes the building within 0.1 s, leaving two crash
        // effects that are gone 3 s later.
        Assert.Empty(Find("downObjParent").transform.Cast<Transform>());
        Assert.Equal(2, All("downCrash(Clone)").Length);
        Run("wait 3");
        Assert.Empty(All("downCrash(Clone)"));
    }

    [Fact]
    public void RideRunsAlongTheRailFasterDownhillAndTheViewTurns()
    {
        Ready();
        Assert.True(Shown("btn3") && Shown("btn4") && !Shown("btn1"));
        var blinks = new HashSet<bool>();
        for (int f = 0; f < 60; f++)
        {
            Run("wait 0.0333");
            blinks.Add(Find("touchStartText").guiText.enabled);
        }
        // Over sixty frames the start text is seen both shown and hidden, so it blinks.
        Assert.Equal(2, blinks.Count);

        Vector3 start = Pos("gcam");
        Assert.Equal("sound: ride\n", Run("press 480 320", "release"));
        jsKeyController k = Controller;
        float fastest = 0;
        for (int f = 0; f < 150; f++)
        {
            Run("wait 0.0333");
            fastest = System.Math.Max(fastest, k.speedL);
            // Pitch maps speed linearly from 0.7 at MinSpeed to 1.3 at MaxSpeed; a speed halfway
            // between gives 1.0.
            Assert.Equal((k.speedL - k.MinSpeed) / (k.MaxSpeed - k.MinSpeed) * 0.6f + 0.7f, Find("gcam").audio.pitch, 4);
            Assert.InRange(Vector3.Distance(Pos("gcam"), Pos("tr2")), 0.01f, 2.01f);
        }
        Assert.True(Vector3.Distance(start, Pos("gcam")) > 10);
        Assert.True(fastest > k.MinSpeed);

        float yaw = Find("cam").transform.localRotation.eulerAngles.y;
        // A 5 px drag near the right edge, held for a second, turns the camera by more than 20
        // degrees.
        Run("press 950 320", "drag 955 320", "wait 1");
        Assert.True(Mathf.Abs(Find("cam").transform.localRotation.eulerAngles.y - yaw) > 20);
    }

    [Fact]
    public void ViewAndSpeedButtonsCycleAndWrap()
    {
        Ready();
        Transform cam = Find("cam").transform;
        Assert.Equal(Find("camPos1").transform.localPosition, cam.localPosition);
        foreach (string view in new[] { "camPos2", "camPos3", "camPos4", "camPos5", null, "camPos1" })
        {
            Assert.Equal("sound: sndBtan\n", Run("click 80 580"));
            // Six clicks run through camPos2 to camPos5, a view at local zero, then back to
            // camPos1.
            Assert.Equal(view == null ? Vector3.zero : Find(view).transform.localPosition, cam.localPosition);
        }
        jsKeyController k = Controller;
        Assert.Equal(k.MaxSpeed1, k.MaxSpeed);
        foreach ((float max, float min, string mesh) in new[] { (k.MaxSpeed2, k.MinSpeed2, "tglMesh1"), (k.MaxSpeed3, k.MinSpeed3, "tglMesh2"), (k.MaxSpeed1, k.MinSpeed1, "tglMesh0") })
        {
            Run("click 210 580");
            // Each click advances the speed pair and the btn4 texture together, wrapping from set
            // 3 back to set 1.
            Assert.Equal((max, min, mesh), (k.MaxSpeed, k.MinSpeed, Find("btn4").guiTexture.texture.name));
        }
    }

    [Fact]
    public void GoalStopsAtTheLastPointWithBalloonsFireworksThenButtons()
    {
        Ready();
        Ride();
        Vector3 goal = Pos("decyChild");
        Assert.True(Vector3.Distance(goal, Pos("gcam")) < 0.1f);
        // 1.2 s after the goal there are three fireworks and a balloon; btn5 is still hidden at
        // 3.7 s and shown by 4.2 s, while the camera stays on the goal.
        Run("wait 1.2");
        Assert.Equal(3, Player.Objects.Count(go => go.name.StartsWith("hanabi")));
        Assert.Contains(Player.Objects, go => go.name.StartsWith("bln"));
        Run("wait 2.5");
        Assert.False(Shown("btn5"));
        Run("wait 0.5");
        Assert.True(Shown("btn5") && Shown("btn6"));
        Assert.True(Vector3.Distance(goal, Pos("gcam")) < 0.1f);
    }

    [Fact]
    public void ReplayRidesFromTheStartAgain()
    {
        Ready();
        Vector3 start = Pos("gcam");
        Ride();
        // The 4.5 s wait lets the end buttons appear; 370,300 is replay, which hides them and puts
        // the camera back exactly at the start.
        Run("wait 4.5", "click 370 300", "wait 0.5");
        Assert.False(Shown("btn5") || Shown("btn6"));
        Assert.True(Shown("btn3") && Shown("btn4"));
        Assert.Equal(start, Pos("gcam"));
        Assert.Equal("sound: ride\n", Run("press 480 320", "release"));
    }

    [Fact]
    public void RestartClearsTheCourseAndTheTownForDrawing()
    {
        Draw(10);
        Run("wait 0.3", "click 870 50", "wait 1", "click 480 320", "wait 2", "click 480 320", "click 870 50", "wait 0.5");
        Assert.Single(Find("downObjParent").transform.Cast<Transform>());
        Ride();
        Run("wait 4.5", "click 590 300", "wait 0.1");
        Assert.Empty(All("TouchPoint(Clone)"));
        Assert.Empty(All("Lines(Clone)"));
        Assert.Empty(Find("downObjParent").transform.Cast<Transform>());
        Assert.False(Shown("btn5") || Shown("btn6"));
        Assert.Equal("sound: sndLine1\n", Run("click 100 200"));
        // Drawing starts over: the first point plays sndLine1 and sits at z 50.
        Assert.Equal(50, All("TouchPoint(Clone)").Single().transform.position.z);
    }

    [Fact]
    public void SignsFloatAndBalloonsRiseWhileRiding()
    {
        Ready(30);
        Run("press 480 320", "release");
        var seen = new HashSet<GameObject>();
        while (!Run("wait 0.0333").Contains("sndGoal"))
        {
            Assert.InRange(Pos("hikou").y, 28, 32);
            // Until the goal, hikou stays at x -20, z 120 and a height from 28 to 32; each balloon
            // first appears with z from 50 to 300 and stays below 150.
            Assert.Equal((-20f, 120f), (Pos("hikou").x, Pos("hikou").z));
            foreach (GameObject b in Player.Objects.Where(go => go.name.StartsWith("bln") && !seen.Contains(go)))
            {
                Assert.InRange(b.transform.position.z, 50, 300);
                seen.Add(b);
            }
            Assert.All(Player.Objects.Where(go => go.name.StartsWith("bln")), b => Assert.True(b.transform.position.y < 150));
        }
        Assert.NotEmpty(seen);
    }
}
