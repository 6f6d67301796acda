/*
 * Drives a first-person camera rig with free-look and fixed views. While free-look is on, mouse
 * motion turns the rig sideways and its first child up and down, the camera's pitch is snapped
 * into a range, and holding the right mouse button eases the field of view toward ZoomTarget.
 * Number keys 1–4 call CameraMove, which turns free-look off, stores the view in current and makes
 * the rig glide to a target transform. Each view also sets cursor visibility and Morse recording.
 * Free-look returns only when a positive timer runs out, and only view 0 sets one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraMovement : MonoBehaviour
{
    public float YClampMin;
    public float YClampMax;
    public float XClampMin;
    public float XClampMax;
    public float CameraTurnSpeed;
    /// <summary>
    /// Picks the Update branch: free-look when true, gliding to Target when false. It starts true,
    /// so free-look is active from the first frame.
    /// </summary>
    private bool AllowRotation = true;

    Camera Cam;

    /// <summary>
    /// Read from the camera in Start. This is the field of view the zoom eases back to once the
    /// right button is released.
    /// </summary>
    float DefaultZoom;
    public float ZoomTarget;
    public float ZoomingSpeed;

    public Transform MapTarget;
    public Transform MorseTarget;
    public Transform BirdTarget;
    public Transform RadioTarget;
    public Transform Default;
    public Transform DoorTarget;

    public MorseCode MorseMiniGameReference;
    public PigeonScript PS;

    /// <summary>
    /// The rig glides toward this transform's position and rotation while free-look is off.
    /// </summary>
    Transform Target;

    /// <summary>
    /// The last view chosen by CameraMove. DelayedWaiting checks it after its delay.
    /// </summary>
    int current;

    /// <summary>
    /// Seconds left before free-look returns. A value of -1 keeps the view until another one is
    /// chosen, because it fails both the &gt; 0 and the &gt; -1 test.
    /// </summary>
    float timer;

    private void Start()
    {
        // Start must run before Update, since Update reads Cam and DefaultZoom.
        Cam = Camera.main;
        DefaultZoom = Cam.fieldOfView;

        Target = Default;
        current = 0;
    }   

    private void Update()
    {
        if (AllowRotation)
        {
            transform.Rotate(new Vector3(0f, Input.GetAxis("Mouse X"), 0f) * Time.deltaTime * CameraTurnSpeed);

            //This could be better, but I can't be bothered.
            transform.GetChild(0).Rotate(new Vector3(-Input.GetAxis("Mouse Y"), 0f, 0f) * Time.deltaTime * CameraTurnSpeed);

            //This could still be better, but not enough to care.
            if (Cam.transform.localEulerAngles.x < XClampMax)
            {
                // Angles from 180 up are upward looks. With XClampMax at 300, an angle of 290
                // snaps to 300. Angles between 300 and 360 are left as they are.
                if(Cam.transform.localEulerAngles.x >= 180)
                {
                    Cam.transform.localEulerAngles = new Vector3(XClampMax, 0f, 0f);
                }              
            }
            // Only downward angles under 180 are snapped to XClampMin.
            if (Cam.transform.localEulerAngles.x > XClampMin)
            {
                // With XClampMin at 60, an angle of 70 snaps to 60.
                if(Cam.transform.localEulerAngles.x < 180)
                {
                    Cam.transform.localEulerAngles = new Vector3(XClampMin, 0f, 0f);
                }   
            }

            // Clears the camera's local yaw and roll so it keeps only pitch, since yaw is handled
            // by the rig.
            Cam.transform.localEulerAngles = new Vector3(Cam.transform.localEulerAngles.x, 0f, 0f);

            if(Input.GetKey(KeyCode.Mouse1))
            {
                // Each frame covers the fraction deltaTime × ZoomingSpeed of the remaining gap, so
                // the field of view approaches its target without jumping. At 60 fps with a speed
                // of 6, that is about a tenth of the gap per frame.
                Cam.fieldOfView = Mathf.Lerp(Cam.fieldOfView, ZoomTarget, Time.deltaTime * ZoomingSpeed);
            }
            else
            {
                Cam.fieldOfView = Mathf.Lerp(Cam.fieldOfView, DefaultZoom, Time.deltaTime * ZoomingSpeed);
            }
            
        }
        else
        {
            Cam.transform.localEulerAngles = Vector3.zero;
            // The glide runs at half the zoom speed.
            transform.position = Vector3.Lerp(transform.position, Target.position, Time.deltaTime * ZoomingSpeed/2);
            transform.rotation = Quaternion.Slerp(transform.rotation, Target.rotation, Time.deltaTime * ZoomingSpeed/2);

            //Releases ability to rotate after the timer runs out;
            if (timer > 0f)
            {
                timer -= Time.deltaTime;
            }
            else if(timer > -1)
            {
                
                timer = 0;
                AllowRotation = true;
            }
        }

        //Switch code
        if (Input.GetKeyUp(KeyCode.Alpha1))
        {
            // Key 1 acts on release. Keys 2–4 act on every frame they are held, so CameraMove runs
            // again each of those frames.
            CameraMove(1);
        }
        if (Input.GetKey(KeyCode.Alpha2))
        {
            CameraMove(2);
        }
        if (Input.GetKey(KeyCode.Alpha3))
        {
            CameraMove(3);
        }
        if(Input.GetKey(KeyCode.Alpha4))
        {
            CameraMove(4);
        }

    }

    /// <summary>
    /// Views 0–5 each set Target, current and cursor visibility. View 0 sets a one-second timer so
    /// free-look comes back, while views 1–5 hold their view. Any other number does nothing.
    /// </summary>
    public void CameraMove(int view)
    {
        if (view == 0)
        {
            print("Moving to Default Position");
            Target = Default;
            timer = 1;
            AllowRotation = false;

            GetComponent<MouseInput>().ToggleMouseVisibility(true);

            current = 0;
        }

        //Tomorse Code Translator
        else if (view == 1)
        {
            Target = MorseTarget;
            timer = -1;
            AllowRotation = false;
            current = 1;

            GetComponent<MouseInput>().ToggleMouseVisibility(true);
            // Recording is switched on only after the delay, so leaving view 1 quickly never turns
            // it on.
            StartCoroutine(DelayedWaiting());
        }

        //Map
        else if (view == 2)
        {
            Target = MapTarget;
            timer = -1;
            AllowRotation = false;
            current = 2;

            GetComponent<MouseInput>().ToggleMouseVisibility(false);

            MorseMiniGameReference.SetRecording(false);
        }

        //Radio
        else if (view == 3)
        {
            Target = RadioTarget;
            timer = -1;
            AllowRotation = false;
            current = 3;

            GetComponent<MouseInput>().ToggleMouseVisibility(true);

            MorseMiniGameReference.SetRecording(false);
        }

        //Pigeon Perch
        else if (view == 4)
        {
            Target = BirdTarget;
            timer = -1;
            AllowRotation = false;
            current = 4;

            MorseMiniGameReference.SetRecording(false);

            GetComponent<MouseInput>().ToggleMouseVisibility(false);

            // Only this view sets PS.IsEnabled.
            PS.IsEnabled = true;
        } 
        //EndGameVIew
        else if (view == 5)
        {
            // Every call triples ZoomingSpeed again, which speeds up both the glide and any later
            // zoom.
            ZoomingSpeed *= 3;
            Target = DoorTarget;
            timer = -1;
            AllowRotation = false;
            current = 5;

            GetComponent<MouseInput>().ToggleMouseVisibility(true);

            MorseMiniGameReference.SetRecording(false);
        }
    }

    /// <summary>
    /// Enables Morse recording after a short delay, if view 1 is still the one chosen. This
    /// coroutine is started only by view 1.
    /// </summary>
    IEnumerator DelayedWaiting()
    {
        yield return new WaitForSeconds(.2f);
        // If another view was chosen during the 0.2 s, current is no longer 1, and recording is
        // set off instead.
        MorseMiniGameReference.SetRecording(current == 1);
        yield break;
    }
}
