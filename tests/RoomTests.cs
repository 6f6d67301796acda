/*
 * Drives the room's camera rig and the pieces around it. Number keys ease the camera to each
 * station and lock free look while it moves, and the mouse turns and clamps the view. Right clicks
 * either zoom or return to the default view, and clicking a tagged object disables its collider
 * and frees the cursor. The music crossfades between two sources, and the frame counter label
 * shows smoothed frame time. Each test starts a fresh game, steps time with Play.Run and checks
 * camera poses with AssertAt.
 */
using UnityEngine;
using Xunit;

public class RoomTests
{
    static CameraMovement Rig() { return Object.FindObjectOfType<CameraMovement>(); }

    /// <summary>
    /// Accepts a camera within 0.05 units of the station and facing within 0.01 of its forward
    /// vector; each failure message names the station.
    /// </summary>
    static void AssertAt(Transform station)
    {
        Transform cam = Camera.main.transform;
        Assert.True(Vector3.Distance(cam.position, station.position) < 0.05f, cam.position + " is not at " + station.name);
        Assert.True(Vector3.Distance(cam.forward, station.forward) < 0.01f, cam.forward + " does not face as " + station.name);
    }

    [Fact]
    public void EachViewEasesToItsStationAndLocksFreeLook()
    {
        Play.Start();
        CameraMovement cm = Rig();
        MorseCode morse = Object.FindObjectOfType<MorseCode>();
        // Text typed the instant the Morse view is chosen is dropped, but it is accepted 0.2 s
        // later.
        Play.Run("key Alpha1", "type a");
        Assert.Equal("", morse.Display.text);
        // The mouse turn made during the four-second move must not shift the final pose that
        // AssertAt checks.
        Play.Run("wait 0.2", "type a", "mouse 90 0", "wait 4");
        Assert.StartsWith("a\n", morse.Display.text);
        AssertAt(cm.MorseTarget);
        Play.Run("key Alpha2", "mouse 90 0", "wait 4");
        AssertAt(cm.MapTarget);
        Play.Run("key Alpha3", "mouse 90 0", "wait 4");
        AssertAt(cm.RadioTarget);
        Play.Run("key Alpha4", "mouse 90 0", "wait 4");
        AssertAt(cm.BirdTarget);

        // Back to view 0: still easing after half a second, free to turn after one.
        Play.Run("right", "wait 0.5", "mouse 90 0");
        // Half a second after the right click the rig is still easing back, so its yaw lies
        // partway between 1 and 90 degrees.
        Assert.InRange(cm.transform.eulerAngles.y, 1f, 90f);
        Play.Run("wait 1");
        Vector3 facing = cm.transform.forward;
        Play.Run("mouse 90 0");
        // After a further second the mouse turn works again: a 90 degree turn leaves the new
        // forward perpendicular to the old one, with a dot product of 0 to two places.
        Assert.Equal(0f, Vector3.Dot(facing, cm.transform.forward), 2);

        // CameraMove(5) sets the zoom speed to 12 and brings the camera to the door within a
        // second.
        cm.CameraMove(5);
        Assert.Equal(12f, cm.ZoomingSpeed);
        Play.Run("wait 1");
        AssertAt(cm.DoorTarget);
    }

    [Fact]
    public void MouseLookTurnsClampsAndZooms()
    {
        Play.Start();
        Transform cam = Camera.main.transform, rig = cam.parent;
        Play.Run("mouse 30 0");
        // A mouse x of 30 yaws the parent rig by 30 degrees.
        Assert.Equal(30f, rig.eulerAngles.y, 1);
        Play.Run("mouse 0 -40");
        // A negative mouse y pitches the camera down: 40 gives 40, a second 40 stops at the 60
        // clamp, and 150 upward stops at 300, which is -60 in Unity's 0 to 360 range.
        Assert.Equal(40f, cam.localEulerAngles.x, 1);
        Play.Run("mouse 0 -40");
        Assert.Equal(60f, cam.localEulerAngles.x, 1);
        Play.Run("mouse 0 150");
        Assert.Equal(300f, cam.localEulerAngles.x, 1);

        Play.Run("right 1");
        // Right-clicking narrows the field of view to about 30 to 33 degrees, and it is back near
        // 60 within a second.
        Assert.InRange(Camera.main.fieldOfView, 30f, 33f);
        Play.Run("wait 1");
        Assert.InRange(Camera.main.fieldOfView, 59f, 60f);

        // Free look comes back before the rig has levelled from the perch; the clamp is local.
        Play.Run("key Alpha4", "wait 3", "right", "wait 1.1", "mouse 0 -58");
        // A world pitch above 60 with a local pitch of exactly 58 shows the parent still carries
        // tilt from the perch view.
        Assert.True(cam.eulerAngles.x > 60f);
        Assert.Equal(58f, cam.localEulerAngles.x, 1);
    }

    [Fact]
    public void ClicksPickTheRoomsObjectsAndARightClickGoesBack()
    {
        Play.Start();
        // A fresh start locks and hides the cursor; a click while facing away from the room's
        // objects still returns to the default position.
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.False(Cursor.visible);
        Assert.Contains("Moving to Default Position", Play.Run("mouse -90 0", "click 0 0"));

        Collider map = GameObject.FindGameObjectWithTag("Map").GetComponent<Collider>();
        // After the lock lifts, tilting down 45 degrees puts the map under the click; choosing it
        // disables its collider and frees the cursor until a right click restores both.
        Play.Run("wait 1.1", "mouse 0 -45", "click 0 0", "wait 3");
        Assert.False(map.enabled);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Assert.True(Cursor.visible);
        AssertAt(Rig().MapTarget);
        Assert.Contains("Moving to Default Position", Play.Run("right"));
        Assert.True(map.enabled);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);

        Play.Start();
        Collider paper = GameObject.FindGameObjectWithTag("PigeonPaper").GetComponent<Collider>();
        // The pigeon paper is found by turning 90 degrees and clicking.
        Play.Run("mouse 90 0", "click 0 0", "wait 3");
        Assert.False(paper.enabled);
        AssertAt(Rig().BirdTarget);
        Assert.Contains("Moving to Default Position", Play.Run("right"));
        Assert.True(paper.enabled);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);

        // In the default view a right click only zooms.
        Assert.DoesNotContain("Moving", Play.Run("right"));
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        // Of the number keys tried, only Alpha4, the bird view, frees the cursor, and
        // CameraMove(5) locks it again.
        Play.Run("key Alpha3");
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Play.Run("key Alpha1");
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Play.Run("key Alpha4");
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Rig().CameraMove(5);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
    }

    [Fact]
    public void TheMusicPlaysAndCrossfadesBetweenTracks()
    {
        Play.Start();
        // Child 0 of the sound manager carries the main theme at volume 0.9; child 1 receives the
        // new track.
        AudioSource main = SoundManager.instance.transform.GetChild(0).GetComponent<AudioSource>();
        AudioSource other = SoundManager.instance.transform.GetChild(1).GetComponent<AudioSource>();
        Assert.Equal("MainTheme", main.clip.name);
        Assert.True(main.isPlaying && main.loop);
        Assert.Equal(0.9f, main.volume);

        SoundManager.instance.ChangeTrack(1);
        Assert.Equal("Tension", other.clip.name);
        Assert.True(other.isPlaying);
        Play.Run("wait 1.34");
        // During the crossfade both sources sit between 0.4 and 0.5 at 1.34 s, and the swap is
        // complete by 2.84 s.
        Assert.InRange(main.volume, 0.4f, 0.5f);
        Assert.InRange(other.volume, 0.4f, 0.5f);
        Play.Run("wait 1.5");
        Assert.True(main.volume <= 0f);
        Assert.InRange(other.volume, 0.9f, 0.95f);

        // ChangeTrack(0) puts the main theme back on child 0 and fades child 1 out over the same
        // span.
        SoundManager.instance.ChangeTrack(0);
        Assert.Equal("MainTheme", main.clip.name);
        Play.Run("wait 2.8");
        Assert.True(other.volume <= 0f);
        Assert.InRange(main.volume, 0.9f, 0.95f);
    }

    [Fact]
    public void TheFrameCounterShowsTheSmoothedFrameTime()
    {
        Play.Start();
        // The first frame reports 2.0 ms (500 fps); after two seconds of frames, the smoothed
        // label reads 20.0 ms (50 fps).
        Assert.Equal(new[] { "2.0 ms (500 fps)" }, Host.Labels);
        Play.Run("wait 2");
        Assert.Contains("label: 20.0 ms (50 fps)", Room.Screen());
    }
}
