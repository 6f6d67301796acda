using UnityEngine;

/// <summary>
/// The Morse key: while recording, typed text builds a message for the chosen wire, shown with its
/// Morse. Sending it makes the posts at both ends of the wire report what is around them.
/// </summary>
public class MorseCode : MonoBehaviour
{
    /// <summary>The wire chosen on the map; none until one is clicked.</summary>
    [System.NonSerialized] public GameManager.Wire w;
    public StringToMorse Translator;
    public TextMesh Display;

    bool recording;
    string message = "";

    public void SetRecording(bool value)
    {
        recording = value;
    }

    void Update()
    {
        if (!recording)
            return;

        foreach (char c in Input.inputString)
        {
            if (c == '\b')
            {
                if (message.Length > 0)
                    message = message.Substring(0, message.Length - 1);
            }
            else if (c == '\n' || c == '\r')
            {
                Send();
            }
            else
            {
                message += c;
            }
        }
        Display.text = message + "\n" + Translator.ConvertToMorse(message);
    }

    void Send()
    {
        if (w == null)
        {
            print("No wire chosen: click a wire on the map first.");
            return;
        }
        if (message.Length == 0)
        {
            print("Nothing to send: type a message first.");
            return;
        }

        print("Sent \"" + message + "\" down the wire " + w.start.index + " - " + w.end.index);
        foreach (Tile t in Grid.inst.TilesInRange(w.start, 1))
            t.FogOfWar = false;
        foreach (Tile t in Grid.inst.TilesInRange(w.end, 1))
            t.FogOfWar = false;
        Grid.inst.RefreshMap();
        message = "";
    }
}
