/*
 * Switches between the StartCam and MainCam virtual cameras as this object's x crosses 7, enabling
 * one and disabling the other. At 16.4 or beyond, MainCam is disabled and endBarrier's
 * BoxCollider2D is enabled. The flag moved records which camera is live, so each switch fires once
 * per crossing.
 */
using UnityEngine;
using Cinemachine;

public class MoveCameras : MonoBehaviour
{

    bool moved, end;

    CinemachineVirtualCamera mainCam, startCam;

    GameObject start, main;

    public GameObject endBarrier;

    private void Start()
    {
        start = GameObject.Find("StartCam");
        main = GameObject.Find("MainCam");
    }

    void Update()
    {

        if (end) return;

        // The 16.4 cap stops this branch from re-enabling MainCam at or past the end point.
        if ( 16.4 > transform.position.x && transform.position.x > 7 && !moved){
            
            moved = true;

            startCam = start.GetComponent<CinemachineVirtualCamera>();
            mainCam = main.GetComponent<CinemachineVirtualCamera>();

            startCam.enabled = false;
            mainCam.enabled = true;

        }

        else if (transform.position.x <= 7 && moved) {

            moved = false;

            startCam = start.GetComponent<CinemachineVirtualCamera>();
            mainCam = main.GetComponent<CinemachineVirtualCamera>();

            startCam.enabled = true;
            mainCam.enabled = false;

        }
        else if (transform.position.x >= 16.4f)
        {

            mainCam = main.GetComponent<CinemachineVirtualCamera>();
            mainCam.enabled = false;

            endBarrier.GetComponent<BoxCollider2D>().enabled = true;

        }

    }

    public void OnMainLive()
    {
        // mainCam is only assigned in Update, so a camera switch must already have happened.
        mainCam.Follow = this.transform;
    }

    public void OnStartLive()
    {
    }

}
