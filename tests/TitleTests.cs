/*
 * Checks the title scene as played: the logo's layout and its culture-chosen texture, the floating
 * and bobbing props and rising balloons, and the start button's half-second delay before Main.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class TitleTests : GameTests
{
    [Fact]
    public void LogoIsScaledCentredAtTheTopInTheMachinesLanguage()
    {
        Run("wait 0.1");
        GUITexture logo = Find("logo").guiTexture;
        Assert.Equal(new Rect(240, 520, 480, 120), logo.pixelInset);
        Assert.Equal("MeshEng", logo.texture.name);

        CultureInfo ui = CultureInfo.CurrentUICulture;
        CultureInfo.CurrentUICulture = new CultureInfo("ja-JP");
        try
        {
            // The texture is picked when the scene loads, so Title is reloaded under ja-JP; the
            // finally restores the culture for the other tests.
            Player.Load("Title");
            Run("wait 0.1");
            Assert.Equal("logo", Find("logo").guiTexture.texture.name);
        }
        finally { CultureInfo.CurrentUICulture = ui; }
    }

    [Fact]
    public void TitleFloatsSlidesBobsAndLetsBalloonsRise()
    {
        Run("wait 1");
        Vector3 kikyu = Find("kikyu1").transform.position;
        Assert.Equal((-6f, 15f), (kikyu.x, kikyu.z));
        Assert.InRange(kikyu.y, 4.5f, 5.5f);
        Assert.Equal(new Rect(330, 120, 300, 99), Find("btnt1").guiTexture.pixelInset);

        var coneHeights = new HashSet<float>();
        var seen = new HashSet<GameObject>();
        for (int i = 0; i < 600; i++)
        {
            Run("wait 0.0333");
            coneHeights.Add(Find("cst2").transform.position.y);
            Assert.InRange(coneHeights.Last(), -0.031f, 0.031f);
            foreach (GameObject b in Player.Objects.Where(go => go.name.StartsWith("bln")))
            {
                Assert.InRange(b.transform.position.y, 20, 40);
                seen.Add(b);
            }
        }
        Assert.True(coneHeights.Count > 10);
        // At least one balloon seen during the 20 s has since been removed.
        Assert.Contains(seen, b => !Player.Objects.Contains(b));
    }

    [Fact]
    public void StartButtonSoundsThenLoadsMainHalfASecondLater()
    {
        // A click away from the button prints nothing, and the scene stays Title.
        Assert.Equal("", Run("wait 1", "click 100 300", "wait 1"));
        Assert.Equal("Title", Scene);

        Assert.Equal("sound: sndBtn\n", Run("click 480 170", "wait 0.4"));
        Assert.Equal("Title", Scene);
        Run("wait 0.2");
        // The button sound comes at once, yet Main replaces Title only between 0.4 and 0.6 s
        // later.
        Assert.Equal("Main", Scene);
        Assert.NotNull(Find("controller"));
    }
}
