using UnityEngine;

/// <summary>
/// Plays sprites one per frame after Trigger, stopping after a full pass.
/// </summary>
public class testAnimationPngs : MonoBehaviour
{
  public Sprite[] sprites;

  private bool activated;
  private SpriteRenderer rend;
  private int index=0;

  // Start is called before the first frame update
  void Start()
  {
      rend = GetComponent<SpriteRenderer>();
  }

  // Update is called once per frame
  void Update()
  {
    if (activated)
    {
      index++;
      // The first frame shown is index 1; after a full pass, index equals the length and 0 is
      // shown last.
      rend.sprite = sprites[index % sprites.Length];
      if (index == sprites.Length)
      {
        activated = false;
      }
    }
  }

  public void Trigger()
  {
    activated = true;
  }

  /// <summary>
  /// Resets only the index; playback still needs Trigger.
  /// </summary>
  public void Restart()
  {
    index = 0;
  }
}
