using UnityEngine;

/// <summary>
/// Plays sprites one every changeInterval seconds after Trigger, holding at the last unless looping.
/// </summary>
public partial class testAnimationPngs : MonoBehaviour
{
  private bool activated;
}
