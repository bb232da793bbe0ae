/*
 * Plays a sprite sequence on the SpriteRenderer, picking each frame from the time elapsed since
 * delay; Trigger and Restart start playback from now, and Untrigger pauses it.
 */
using UnityEngine;
using Cinemachine;

public partial class testAnimationPngs : MonoBehaviour
{
    public Sprite[] sprites;
    public SpriteRenderer rend;
    public float changeInterval = 2f;
    public bool looping;
    public float delay = 2F;
    int index;
    public bool needsTrigger = true;


    // Start is called before the first frame update
    void Start()
    {
        rend = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        if(sprites.Length == 0 || Time.time < delay || needsTrigger) { 
            return;
        }

        // Without looping, playback holds once the last sprite is showing.
        if((rend.sprite == sprites[sprites.Length - 1] && Time.time > delay) && looping == false) {
            return;
        }
        // For example, delay 10, changeInterval 2 and Time.time 15 give frame 2.
        int index = Mathf.FloorToInt((Time.time - delay)/changeInterval);
        rend.sprite = sprites[index % sprites.Length];
    }

    public void Trigger()
    {
        // Repeated calls while already playing leave delay unchanged; Restart always resets it.
        if(needsTrigger == true) {
            needsTrigger = false;
            delay = Time.time;
        }
    }

    public void Untrigger()
    {
        if(needsTrigger == false) {
            needsTrigger = true;
        }
    } 

    public void Restart()
    {
        delay = Time.time;
        needsTrigger = false;
    }
}
