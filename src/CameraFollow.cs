/*
 * Moves the main camera along x with this object once it passes transitionStart. The camera leads
 * the object by an offset that grows from 0 to 5 across the transition zone and stays at 5 past
 * transitionEnd. Dropping back to transitionStart or below snaps the camera to the position saved
 * in Awake.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public float transitionStart = 8;
    public float transitionEnd = 12;

    private Vector3 initialPosition;
    private bool startCamera;
    private float transitionLength;

    void Awake()
    {
        // Computed once from the inspector values, so later edits to either bound during play are
        // not reflected.
        transitionLength = transitionEnd - transitionStart;
        initialPosition = Camera.main.transform.position;
        // True means the camera rests at its saved position and is not following.
        startCamera = true;
    }

    // Update is called once per frame
    void LateUpdate()
    {
        if (transform.position.x > transitionStart && startCamera)
        {
            startCamera = false;
        }
        if (!startCamera)
        {
            // With the default bounds 8 and 12, an x of 10 falls in the next branch and puts the
            // camera at 10 + 2/4*5 = 12.5.
            if (transform.position.x <= transitionStart)
            {
                startCamera = true;
                Camera.main.transform.position = initialPosition;
                return;
            } 
            else if (transform.position.x <= transitionEnd)
            {
                // The offset eases from 0 at transitionStart to 5 at transitionEnd.
                Camera.main.transform.position = new Vector3(this.transform.position.x + ((this.transform.position.x - transitionStart) / transitionLength * 5), Camera.main.transform.position.y, Camera.main.transform.position.z);
                return;
            }
            // The fixed lead of 5 equals the ramp's final value, so the camera does not jump at
            // transitionEnd.
            Camera.main.transform.position = new Vector3(this.transform.position.x + 5, Camera.main.transform.position.y, Camera.main.transform.position.z);
        }
    }
}
