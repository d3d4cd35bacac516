/*
 * Checks two flows without a built scene: gotoMainMenu fades out before building scene 0, and
 * DataManager.setScore keeps the best score per sector while the highest sector only rises.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SceneFlowTests
{
    [Fact]
    public void GotoMainMenuFadesOutAndLoadsSceneZero()
    {
        int loaded = -1;
        Host.Reset(Path.GetTempFileName());
        // The builder only records the requested scene number, so the test sees when a load
        // happens.
        Host.SceneBuilder = n => loaded = n;
        GameObject cam = new GameObject("Main Camera") { tag = "MainCamera" };
        cam.AddComponent<Camera>();
        cam.AddComponent<AudioListener>();
        FadeScript fade = new GameObject("Fade").AddComponent<FadeScript>();
        fade.startAlpha = 0;
        Host.Frame(1 / 60f);
        GameManager.gotoMainMenu();
        Host.Frame(1 / 60f);
        // One frame after the call no scene has loaded; the load comes within the next five
        // seconds of the fade.
        Assert.Equal(-1, loaded);
        Host.Run(5);
        Assert.Equal(0, loaded);
        Assert.False(MouseLook.mouseEnabled);
    }

    [Fact]
    public void SetScoreKeepsHigherScoreAndRaisesHighestSector()
    {
        Host.Reset(Path.GetTempFileName());
        DataManager.setScore(3, 1500);
        // The lower 900 leaves 1500 in place, and a score for sector 2 leaves the highest sector
        // at 3.
        DataManager.setScore(3, 900);
        Assert.Equal(1500, DataManager.getScore(3));
        Assert.Equal(3, DataManager.getHighestSubLevel());
        DataManager.setScore(2, 100);
        Assert.Equal(3, DataManager.getHighestSubLevel());
    }
}
