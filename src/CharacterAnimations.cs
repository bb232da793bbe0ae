using UnityEngine;

/// <summary>
/// Plain flags with no behaviour of their own in Update.
/// </summary>
public class CharacterAnimations : MonoBehaviour
{
    public bool walking;
    public bool jumping;
    public bool busy;

    // Update is called once per frame
    void Update()
    {
        
    }
}
