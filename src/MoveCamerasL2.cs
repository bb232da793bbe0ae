/*
 * Switches between the StartCam and MainCam virtual cameras as this object's x crosses 6: MainCam
 * goes live above 6 and StartCam at 6 or below. From x = 38, MainCam is disabled and endBarrier's
 * BoxCollider2D is enabled. The flag moved keeps each switch to once per crossing.
 */
using UnityEngine;
using Cinemachine;

public class MoveCamerasL2 : MonoBehaviour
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

        // The enabling branch is still capped at 16.4. At x = 20 with moved false, no branch
        // matches and nothing changes.
        if (16.4 > transform.position.x && transform.position.x > 6 && !moved)
        {

            moved = true;

            startCam = start.GetComponent<CinemachineVirtualCamera>();
            mainCam = main.GetComponent<CinemachineVirtualCamera>();

            startCam.enabled = false;
            mainCam.enabled = true;

        }

        else if (transform.position.x <= 6 && moved)
        {

            moved = false;

            startCam = start.GetComponent<CinemachineVirtualCamera>();
            mainCam = main.GetComponent<CinemachineVirtualCamera>();

            startCam.enabled = true;
            mainCam.enabled = false;

        }
        else if (transform.position.x >= 38)
        {

            mainCam = main.GetComponent<CinemachineVirtualCamera>();
            mainCam.enabled = false;

            endBarrier.GetComponent<BoxCollider2D>().enabled = true;

        }

    }

    public void OnMainLive()
    {
        // The component is fetched here rather than read from mainCam, so this does not depend on
        // Update having switched first.
        main.GetComponent<CinemachineVirtualCamera>().Follow = this.transform;
    }

    public void OnStartLive()
    {
    }

}
