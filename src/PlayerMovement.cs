/*
 * Drives a 2D player from the keyboard. W jumps when grounded, and A and D walk on the ground or
 * steer in the air. The sprite faces the direction of travel by mirroring the x scale. Each frame
 * writes playerState (0 idle, 1 walking, 2 jumping), which playerAnimationControl reads. Grounding
 * is a short downward box cast of the polygon collider against layerMask. At x of 16.4 or more,
 * pressing S triggers the Tree's animation once.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerMovement : MonoBehaviour
{
    public LayerMask layerMask;
    public float jumpVelocity;
    public float midAirControl;
    public float moveSpeed;
    public int playerState;

    private PolygonCollider2D pc;
    /// <summary>
    /// Holds the starting scale and its x-mirrored copy. Each turn applies a stored value, so the
    /// sprite keeps its original size no matter how often it flips.
    /// </summary>
    private Dictionary<string, List<float>> localScales;
    private Rigidbody2D rb;
    private bool tree;

    private void Awake()
    {
        localScales = new Dictionary<string, List<float>>();
        localScales.Add("forward", new List<float>());
        localScales["forward"].Add(transform.localScale.x);
        localScales["forward"].Add(transform.localScale.y);
        localScales["forward"].Add(transform.localScale.z);
        localScales.Add("back", new List<float>());
        localScales["back"].Add(-transform.localScale.x);
        localScales["back"].Add(transform.localScale.y);
        localScales["back"].Add(transform.localScale.z);
        pc = GetComponent<PolygonCollider2D>();
        rb = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    private void Update()
    {
      bool jumped = IsGrounded() && Input.GetKeyDown(KeyCode.W);
      if (jumped)
      {
        rb.velocity = Vector2.up * jumpVelocity;
      }
      HandleMovement();
      // HandleMovement still finds the ground on the jump's own frame, so the jumping state is
      // set after it.
      if (jumped) playerState = 2;
      if (transform.position.x >= 16.4f && Input.GetKeyDown(KeyCode.S) && !tree)
        {
            // The flag keeps the Tree's Trigger to one call per instance.
            tree = true;
            GameObject.Find("Tree").GetComponent<testAnimationPngs>().Trigger();
        }
    }

    private void HandleMovement()
    {
        // Holding both keys sets the state to idle but leaves the velocity untouched.
        if (Input.GetKey(KeyCode.A) && Input.GetKey(KeyCode.D))
        {
            playerState = 0;
            return;
        }
        if (Input.GetKey(KeyCode.A))
        {
            List<float> scaling = localScales["back"];
            transform.localScale = new Vector3(scaling[0], scaling[1], scaling[2]);

            // On ground, horizontal speed is set outright. In the air, it is nudged instead.
            if (IsGrounded())
            {
                playerState = 1;
                rb.velocity = new Vector2(-moveSpeed, rb.velocity.y);
                return;
            }
            // Air steering adds moveSpeed*midAirControl per second, then clamps to ±moveSpeed. For
            // example, moveSpeed 5 and midAirControl 2 at 50 fps add 0.2 per frame.
            rb.velocity = rb.velocity +
              new Vector2( -moveSpeed * midAirControl * Time.deltaTime, 0);
            rb.velocity = new Vector2(Mathf.Clamp(rb.velocity.x, -moveSpeed, moveSpeed), rb.velocity.y);

        }
        else if (Input.GetKey(KeyCode.D))
        {
            List<float> scaling = localScales["forward"];
            transform.localScale = new Vector3(scaling[0], scaling[1], scaling[2]);

            if (IsGrounded())
            {
                playerState = 1;
                rb.velocity = new Vector2(moveSpeed, rb.velocity.y);
                return;
            }
            rb.velocity = rb.velocity +
              new Vector2(moveSpeed * midAirControl * Time.deltaTime, 0);
            rb.velocity = new Vector2(Mathf.Clamp(rb.velocity.x, -moveSpeed, moveSpeed), rb.velocity.y);

        }
        else
        {
            // With no key pressed in the air, velocity and playerState are left as they are, so
            // momentum and the jump state carry over.
            if (IsGrounded())
            {
                playerState = 0;
                rb.velocity = new Vector2(0, rb.velocity.y);
            }
        }
    }

    private bool IsGrounded()
    {
        // The box is cast from the collider's own bounds, so hits within 0.1 unit below on
        // layerMask count as ground.
        return Physics2D.BoxCast(pc.bounds.center, pc.bounds.size,
          0f, Vector2.down, 0.1f, layerMask).collider != null;
    }
}
