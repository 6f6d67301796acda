/*
 * Runs a timed placement round: while IsEnabled is set and another script has given Position a
 * real value, a copy of Template is spawned at that spot on every physics step for three seconds.
 * When the time runs out, the round ends and WinFunction starts the Pigeon object moving. Three
 * seconds later, a coroutine stops and resets it, starts GridSearch.ExposeRandomPosition and moves
 * the camera. Disabling the round hides the plane and text and clears the spawned copies.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PigeonScript : MonoBehaviour {

    public GameObject YourPlane;
    public TextMesh YourText;
    public bool IsEnabled;
    public Vector3 Position;
    public GameObject Template;
    public DumbassJeepScript Pigeon;
    public CameraMovement CM;

    /// <summary>
    /// Counter is the index of the last filled slot, or -1 when empty, so one round keeps at most
    /// 300 copies.
    /// </summary>
    public GameObject[] Line = new GameObject[300];
    int Counter = -1;
    float timer = 3.0f;

    // Use this for initialization
    void Start () {
        YourPlane.GetComponent<Renderer>().enabled = false;
        YourText.GetComponent<Renderer>().enabled = false;
        // The -1000 sentinel means no position has been set yet. The checks against -999 treat any
        // x above that as a real position.
        Position = new Vector3(-1000, -1000, -1000);
        Pigeon.Go = false;
    }
	
	void FixedUpdate () {
        if (IsEnabled)
        {
            if (Position.x > -999)
            {
                timer -= Time.deltaTime;
            }
            YourPlane.GetComponent<Renderer>().enabled = true;
            YourText.GetComponent<Renderer>().enabled = true;
            // Spawns one copy per physics step. For example, 0.02 s steps give 150 copies in 3 s,
            // well under the cap. Each copy is lifted 0.001 in y.
            if (Position.x > -999 && Counter < Line.Length - 1)
            {
                Counter++;
                Line[Counter] = Instantiate(Template, Position + new Vector3(0, 0.001f, 0), transform.rotation);
                Line[Counter].transform.Rotate(Vector3.right, 90);
                print(Counter);
            }
            if (timer <= 0)
            {
                IsEnabled = false;

                WinFunction();
            }
        }
        else
        {
            YourPlane.GetComponent<Renderer>().enabled = false;
            YourText.GetComponent<Renderer>().enabled = false;
            // Cleanup runs only when the countdown got below 1 s, because timer is checked before
            // it is reset to 3. If the round is switched off earlier, the copies are left in
            // place.
            if (timer < 1)
            {
                for (int i = 0; i < Line.Length; i++)
                {
                    if (Line[i] != null)
                    {
                        Destroy(Line[i]);
                        Line[i] = null;
                    }
                }
                Counter = -1;
            }
            timer = 3.0f;
        }
    }

    public void WinFunction ()
    {
        Pigeon.Go = true;
        StartCoroutine(WaitTime());
    }

    /// <summary>
    /// Waits 3 s after the win before resetting Pigeon and moving on.
    /// </summary>
    IEnumerator WaitTime ()
    {
        yield return new WaitForSeconds(3f);
        Pigeon.Go = false;
        Pigeon.SetDefault();
        print("GoBack");
        StartCoroutine(GridSearch.ExposeRandomPosition(2));
        CM.CameraMove(2);
    }
}
