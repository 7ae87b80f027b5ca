/*
 * Checks the screen trails under the main camera: they sit on a plane 6.3 in front of it, each
 * touch pressed or dragged on DragDetector moves its own trail, and a released trail fades and
 * rests before reuse. Input goes through Scene.send, and Time.time is set directly so press and
 * release times are known.
 */
using UnityEngine;
using Xunit;
using static Scene;

public class ScreenTrailsTests
{
    /// <summary>
    /// Half-height of the trail plane at distance 6.3 for a 30-degree half angle; width scales it
    /// by the 800x480 screen, so the right edge maps to x = width.
    /// </summary>
    static readonly float height = Mathf.Tan(30 * Mathf.Deg2Rad) * 6.3f;
    static readonly float width = height * 800 / 480;

    static Transform trail(int index)
    {
        return GameObject.Find("/Stage/Main Camera/Trails").transform.GetChild(index);
    }

    [Fact]
    public void startPlacesTheTrailsBeforeTheCameraAndListens()
    {
        MatchScene.load(0);
        Assert.Equal(6.3f, trail(0).parent.localPosition.z, 4);

        Time.time = 1;
        // A press at the corner (800, 480) lands at (width, height), while the centre (400, 240)
        // maps to 0.
        send("DragDetector", "OnPress", 1, 800, 480, true);
        Assert.Equal(width, trail(0).localPosition.x, 3);
        Assert.Equal(height, trail(0).localPosition.y, 3);
    }

    [Fact]
    public void startWithoutCameraOrDetectorLogsErrors()
    {
        MatchScene.load(0);
        GameObject.scene.Remove(GameObject.Find("Stage"));
        // With Stage removed, Start on a new ScreenTrails finds neither the camera nor the
        // detector and logs both errors.
        string errors = log(() => new GameObject("Trails").AddComponent<ScreenTrails>().gameObject.SendMessage("Start"));
        Assert.Contains("Error: can not find main camera by path:/Stage/Main Camera", errors);
        Assert.Contains("Error: dragDetector is null", errors);
    }

    [Fact]
    public void swipeDrawsATrailUnderTheFingerAndHidesItAfterRelease()
    {
        MatchScene.load(0);
        TrailRenderer first = trail(0).GetComponent<TrailRenderer>();
        Time.time = 1;

        send("DragDetector", "OnPress", 1, 400, 240, true);
        // On press the trail time is 0, so nothing is drawn from the old spot; the drag sets it to
        // 0.5 and moves the trail under the finger.
        Assert.Equal(0, first.time);
        Assert.Equal(0, trail(0).localPosition.x);
        send("DragDetector", "OnDrag", 1, 800, 240, new Vector2(400, 0));
        Assert.Equal(0.5f, first.time);
        Assert.Equal(width, trail(0).localPosition.x, 3);

        // A second touch takes the next trail, and x 0 maps to -width.
        send("DragDetector", "OnPress", 2, 0, 0, true);
        Assert.Equal(-width, trail(1).localPosition.x, 3);

        send("DragDetector", "OnPress", 1, 400, 480, false);
        Assert.Equal(height, trail(0).localPosition.y, 3);
        Assert.True(first.enabled);
        // The released trail stays enabled for a while and is switched off within 0.4 s.
        frames(0.4f);
        Assert.False(first.enabled);
    }

    [Fact]
    public void aUsedTrackRestsAndIgnoresOtherTouches()
    {
        MatchScene.load(0);
        Time.time = 1;
        send("DragDetector", "OnPress", 1, 400, 240, true);
        // Trail 0 belongs to touch 1, so a drag from touch 2 leaves it at the centre.
        send("DragDetector", "OnDrag", 2, 800, 240, new Vector2(400, 0));
        Assert.Equal(0, trail(0).localPosition.x);
        send("DragDetector", "OnPress", 1, 400, 240, false);

        // 0.3 s after release trail 0 is still resting, so touch 3 gets trail 1.
        Time.time = 1.3f;
        send("DragDetector", "OnPress", 3, 800, 480, true);
        Assert.Equal(0, trail(0).localPosition.x);
        Assert.Equal(width, trail(1).localPosition.x, 3);
    }
}
