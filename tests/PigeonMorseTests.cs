/*
 * Plays the pigeon and Morse stations through Play's typed commands and checks how each one clears
 * fog. A route drawn on the pigeon paper makes the pigeon fly, come home and reveal tiles in
 * growing rings. A Morse message sent down a chosen wire reveals the tiles near both of its ends.
 * Each test starts a fresh game and fogs every tile with FogEverything, so Play.Cleared counts
 * only what the action under test revealed; results are read through scene lookups and
 * Room.Screen.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class PigeonMorseTests
{
    /// <summary>
    /// Counts the route markers by the name Unity gives an instantiated copy of a prefab called
    /// Marker, so the drawn path can be measured before and after the flight.
    /// </summary>
    static int Markers() { return Object.FindObjectsOfType<MeshRenderer>().Count(r => r.name == "Marker(Clone)"); }

    [Fact]
    public void ThePigeonFliesTheDrawnRouteAndReportsAroundARandomTile()
    {
        Play.Start();
        PigeonScript perch = Object.FindObjectOfType<PigeonScript>();
        Vector3 home = perch.Pigeon.transform.position;
        Play.Run("mouse 90 0", "click 0 0", "wait 2");
        Assert.True(perch.IsEnabled);
        Assert.True(perch.YourPlane.GetComponent<Renderer>().enabled);
        Assert.StartsWith("camera: PerchStation", Room.Screen());

        Play.FogEverything();
        Play.Run("hold 400 300 1");
        // A one-second hold at screen point 400,300 must leave between 40 and 300 markers along
        // the drawn route.
        Assert.InRange(Markers(), 40, 300);
        Play.Until(() => perch.Pigeon.Go, 2.5f);
        Play.Run("wait 1");
        Assert.True(Vector3.Distance(home, perch.Pigeon.transform.position) > 1f);
        // Once the pigeon is under way its markers are gone, and no tile is revealed while it is
        // still in the air.
        Assert.Equal(0, Markers());
        Assert.Equal(0, Play.Cleared());

        Play.Until(() => !perch.Pigeon.Go, 2.5f);
        // The pigeon lands exactly on its starting position, and a single tile clears at the
        // moment of landing.
        Assert.Equal(home, perch.Pigeon.transform.position);
        Assert.Equal(1, Play.Cleared());
        Play.Run("wait 0.3");
        int ring = Play.Cleared();
        // At 0.3 s after landing the reveal has spread to between 3 and 7 tiles; 0.3 s later it
        // has grown but is still under 20.
        Assert.InRange(ring, 3, 7);
        Play.Run("wait 0.3");
        Assert.InRange(Play.Cleared(), ring + 1, 19);
        Play.Run("wait 3");
        // Three seconds after the report, the camera has been moved to the map station.
        Assert.StartsWith("camera: MapStation", Room.Screen());
    }

    [Fact]
    public void AMorseMessageDownAWireLiftsTheFogAtBothEnds()
    {
        // Restarts until the random world has at least one active wire, because the test needs one
        // to click.
        do { Play.Start(); } while (!GameManager.inst.g.wireObjects.Keys.Any(w => w.activeSelf));
        Play.Run("key Alpha2", "wait 3");
        Vector3 p = Camera.main.WorldToScreenPoint(GameManager.inst.g.wireObjects.Keys.First(w => w.activeSelf).transform.position);
        Play.Run(string.Format(CultureInfo.InvariantCulture, "click {0} {1}", p.x, p.y));
        MorseCode morse = Object.FindObjectOfType<MorseCode>();
        // Clicking the wire's screen position stores one of the generated wires as the Morse
        // station's target.
        Assert.Contains(morse.w, GameManager.inst.g.wireObjects.Values);

        Play.Run("wait 0.1", "type x");
        // Input typed 0.1 s after the click is still dropped, so the x never reaches the display.
        Assert.Equal("", morse.Display.text);
        Play.Run("wait 0.2", "type sos", "key Backspace", "type s");
        // Backspace removes the last letter, and the display shows the text, a newline, then each
        // letter's Morse code followed by a three-space gap.
        Assert.Equal("sos\n• • •   − − −   • • •   ", morse.Display.text);
        Play.Run("wait 2");
        Assert.StartsWith("camera: MorseStation", Room.Screen());

        Play.FogEverything();
        Assert.Contains("Sent \"sos\"", Play.Run("key Return"));
        // The expected reveal is every tile within one of either wire end; Union removes the tiles
        // that both ends share, so each one counts once.
        Tile[] reported = Grid.inst.TilesInRange(morse.w.start, 1).Union(Grid.inst.TilesInRange(morse.w.end, 1)).ToArray();
        Assert.Equal(reported.Length, Play.Cleared());
        Assert.All(reported, t => Assert.NotEqual("Fog", t.GetComponent<MeshRenderer>().material.name));
        // Sending leaves only the newline on the display, so a second Return finds nothing to send
        // and clears no more tiles.
        Assert.Equal("\n", morse.Display.text);
        Assert.Contains("Nothing to send", Play.Run("key Return"));
        Assert.Equal(reported.Length, Play.Cleared());
    }

    [Fact]
    public void WithNoWireChosenReturnSendsNothing()
    {
        Play.Start();
        Play.FogEverything();
        // Return with no wire chosen logs a message and reveals nothing, yet the typed text stays
        // on the display.
        Assert.Contains("No wire chosen", Play.Run("key Alpha1", "wait 0.3", "type hi", "key Return"));
        Assert.Equal(0, Play.Cleared());
        Assert.StartsWith("hi\n", Object.FindObjectOfType<MorseCode>().Display.text);
    }

    [Fact]
    public void ConvertToMorseWritesEachCharacterAndItsGap()
    {
        Play.Start();
        StringToMorse morse = Object.FindObjectOfType<StringToMorse>();
        // Each symbol group is followed by three spaces and a space between words becomes five
        // spaces. The full stop maps to six symbols, and an unknown character such as # passes
        // through with its own gap.
        Assert.Equal("− • −   −   " + "     " + "− −   − •   " + "• − • − • −   #   ", morse.ConvertToMorse("Kt mn.#"));
        Assert.Equal("", morse.ConvertToMorse(""));
    }
}
