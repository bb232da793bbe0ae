/*
 * Whenever PlayerMovement's playerState changes, loads the idle, walking or jumping sprites from
 * the spriteList on the object of that name. It hands them to testAnimationPngs and restarts
 * playback. Trigger is called every frame.
 */
using UnityEngine;

public class playerAnimationControl : MonoBehaviour
{
  private Sprite[] sprites;
  private SpriteRenderer rend;

  private bool branches;
  private int currentState;

  void Start()
  {
    rend = GetComponent<SpriteRenderer>();
    sprites = GetComponent<testAnimationPngs>().sprites;
    currentState = GetComponent<PlayerMovement>().playerState;
  }

  // Update is called once per frame
  void Update()
  {
    GetComponent<testAnimationPngs>().Trigger();
    int newState = GetComponent<PlayerMovement>().playerState;
    // A state outside 0 to 2 still reapplies the current array and restarts playback.
    if (currentState != newState)
    {
      if (newState == 0)
      {
        sprites = GameObject.Find("idle").GetComponent<spriteList>().sprites;
      } else if (newState == 1)
      {
        sprites = GameObject.Find("walking").GetComponent<spriteList>().sprites;
      } else if (newState == 2)
      {
        sprites = GameObject.Find("jumping").GetComponent<spriteList>().sprites;
      }
      GetComponent<testAnimationPngs>().sprites = sprites;
      GetComponent<testAnimationPngs>().Restart();
      currentState = newState;
    }
  }
}
