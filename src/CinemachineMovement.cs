/*
 * Once the player passes x = 8, each LateUpdate slides the main camera toward a fixed point at 5
 * units per second. On arrival it enables this object's CinemachineBrain.
 */
using UnityEngine;
using Cinemachine;

public class CinemachineMovement : MonoBehaviour
{

    public GameObject player;

    private bool transitioning;
    private bool startCamera = true;

    CinemachineBrain cb; 

    // Update is called once per frame
    void LateUpdate()
    {
        if (player.transform.position.x > 8 && startCamera)
        {
            transitioning = true;
            Vector3 dest = new Vector3(12f, 3.363937f, -10);
            Camera.main.transform.position = Vector3.MoveTowards(Camera.main.transform.position, dest, 5 * Time.deltaTime);
            // MoveTowards lands on dest once it is within one step, so this eventually holds.
            if (Camera.main.transform.position == dest)
            {
                startCamera = false;
                cb = this.GetComponent<CinemachineBrain>();
                cb.enabled = true;
            } 
        }   
    }

}
