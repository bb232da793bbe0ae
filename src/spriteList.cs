/*
 * Inspector-set sprite array that playerAnimationControl loads per player state.
 */
using UnityEngine;

public class spriteList : MonoBehaviour
{
  public Sprite[] sprites;
}
