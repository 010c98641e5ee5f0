/*
 * Runs single scripts on scenes built in code: Load registers a build delegate with the player at
 * 960x640 and loads it, and Step advances fixed 1/30 s frames, so the timings below count frames.
 * The Receiver records messages the scripts send, Click as positions and Pushed as a coroutine
 * that sets its flag 0.1 s later. Parallel runs are disabled because the player and console output
 * are shared by all tests.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The scripts on small scenes of their own, run by the stand-in player.
public class ScriptTests
{
    // A receiver for the scripts' messages.
    class Receiver : MonoBehaviour
    {
        public readonly List<Vector3> clicks = new List<Vector3>();
        public bool pushed;

        IEnumerator Pushed()
        {
            yield return new WaitForSeconds(0.1f);
            pushed = true;
        }

        void Click(Vector3 position) => clicks.Add(position);
    }

    static void Load(System.Action build)
    {
        Player.SetScreen(960, 640);
        Player.Register("test", build);
        Player.Load("test");
    }

    static void Step(int frames = 1)
    {
        for (int i = 0; i < frames; i++) Player.Step(1f / 30);
    }

    static GameObject Find(string name) => Player.Objects.FirstOrDefault(go => go.name == name);

    [Fact]
    public void ButtonSlidesInShiftsWhilePressedAndCallsBack()
    {
        Receiver target = null;
        jsButton button = null;
        Load(() =>
        {
            target = new GameObject("target").AddComponent<Receiver>();
            var go = new GameObject("button");
            go.AddComponent<GUITexture>().pixelInset = new Rect(100, 50, 100, 40);
            button = go.AddComponent<jsButton>();
            (button.baseX, button.call_PushBtn, button.call_Message) = (480, target.gameObject, "Pushed");
            button.tglMesh2 = new Texture2D { name = "two" };
        });
        Step();
        GUITexture g = button.gameObject.guiTexture;
        Assert.False(g.enabled);
        button.DispButton();
        Step();
        Assert.True(g.pixelInset.y < 100);
        Step(10);
        // The inset starts lower and ends at exactly twice the authored one: (100,50,100,40)
        // becomes (200,100,200,80).
        Assert.Equal(new Rect(200, 100, 200, 80), g.pixelInset);

        Player.Press(300, 150);
        Step();
        // While pressed, the button shifts 3 px right and 3 px down.
        Assert.Equal((203f, 97f), (g.pixelInset.x, g.pixelInset.y));
        Player.Release();
        Step();
        Assert.Equal((200f, 100f), (g.pixelInset.x, g.pixelInset.y));
        Assert.False(target.pushed);
        Step(4);
        // The message arrives after Pushed's 0.1 s wait: not after one frame, but within five.
        Assert.True(target.pushed);

        button.HideButton();
        Assert.False(g.enabled);
        button.DispButton(2);
        Assert.True(g.enabled);
        // DispButton(2) shows the button at once, with the tglMesh2 texture.
        Assert.Equal("two", g.texture.name);
    }

    [Fact]
    public void FullScreenButtonSendsClicksAndDragsByType()
    {
        Receiver target = null;
        jsButtonAll all = null;
        Load(() =>
        {
            target = new GameObject("target").AddComponent<Receiver>();
            var go = new GameObject("all");
            go.AddComponent<GUITexture>();
            all = go.AddComponent<jsButtonAll>();
            all.call_PushBtn = target.gameObject;
        });
        Step();
        Player.Press(100, 100);
        Step();
        Player.Move(140, 100);
        Step();
        Player.Move(160, 100);
        Step();
        // The press sends a click; a move 40 px from it sends nothing, and one 60 px from it sends
        // the next.
        Assert.Equal(new[] { 100f, 160f }, target.clicks.Select(c => c.x));
        Assert.True(all.isClicking);
        Assert.Equal(160, all.DrugPos.x);

        all.setClickType2();
        Player.Move(400, 100);
        Step();
        Assert.Equal(2, target.clicks.Count);
        // Click type 2 stops clicks, while DrugPos still follows the pointer.
        Assert.Equal(400, all.DrugPos.x);
        Player.Release();
        Step();
        Assert.False(all.isClicking);
    }

    [Fact]
    public void ColliderBurstsOnAnythingButEarthAndTheBurstGoes()
    {
        Load(() =>
        {
            var earth = new GameObject("earth") { tag = "Earth" };
            earth.AddComponent<BoxCollider>();
            var house = new GameObject("house");
            house.transform.position = new Vector3(0, 0.9f, 0);
            house.AddComponent<BoxCollider>();
            house.AddComponent<jsCollider>().particle = Player.Prefab("crash");
        });
        Step(2);
        // The house rests on the tagged earth for two frames and survives.
        Assert.NotNull(Find("house"));

        var rock = new GameObject("rock");
        rock.transform.position = new Vector3(0.5f, 1.5f, 0);
        rock.AddComponent<BoxCollider>();
        Step();
        Assert.Null(Find("house"));
        // An overlapping rock bursts it, and the crash effect appears where the house stood.
        Assert.Equal(new Vector3(0, 0.9f, 0).ToString(), Find("crash(Clone)").transform.position.ToString());
        Step(89);
        Assert.NotNull(Find("crash(Clone)"));
        Step(2);
        // The effect lasts just over 90 frames, about 3 s.
        Assert.Null(Find("crash(Clone)"));
    }

    [Fact]
    public void FlowingHidesThenBobsAtItsPlace()
    {
        jsFlowing f = null;
        Load(() =>
        {
            f = new GameObject("sign").AddComponent<jsFlowing>();
            (f.X, f.Y, f.Z, f.UpDownLen) = (3, 10, 40, 2);
        });
        Step();
        // Before Disp, the sign is parked far out of view.
        Assert.Equal("(0.0, -100.0, -10000.0)", f.transform.position.ToString());
        f.Disp();
        var heights = new List<float>();
        for (int i = 0; i < 300; i++)
        {
            Step();
            Assert.Equal((3f, 40f), (f.transform.position.x, f.transform.position.z));
            heights.Add(f.transform.position.y);
        }
        Assert.InRange(heights.Min(), 8, 10);
        Assert.InRange(heights.Max(), 10, 12);
        // Afterwards it bobs around Y 10 by up to UpDownLen 2, while X and Z stay fixed.
        Assert.True(heights.Max() - heights.Min() > 1);
    }
}
