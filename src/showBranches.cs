using UnityEngine;

/// <summary>
/// Enables the colliders on Branch 2 and Branch 3 once the tree animation shows its last sprite.
/// </summary>
public class showBranches : MonoBehaviour
{
  private Sprite[] sprites;
  private SpriteRenderer rend;
  private bool branches;

  void Start()
  {
    rend = GetComponent<SpriteRenderer>();
    sprites = GetComponent<testAnimationPngs>().sprites;
  }

  // Update is called once per frame
  void Update()
  {
      // Checked against the sprite set read at Start; an empty array would throw here.
      if (rend.sprite == sprites[sprites.Length - 1] && !branches)
      {
          //i= 1 because the first one doesn't move
          branches = true;
          for (int i = 1; i < 3; i++)
          {
              GameObject.Find("Branch " + (i + 1)).GetComponent<BoxCollider2D>().enabled = true;
          }
      }
  }
}
