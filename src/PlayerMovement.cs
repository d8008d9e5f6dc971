using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Player movement: input-driven walking and jumping, always facing the enemy, with a one second
/// knockback that suspends control.
/// </summary>
public class PlayerMovement : MonoBehaviour
{
    private Rigidbody2D rb;
    private Vector2 movement;
    
    public float moveSpeed = 5f;             // Walking speed
    public float jumpForce = 10f;            // Jump strength
    public Transform enemy;
    public bool isFacingRight = true;       // Track which direction the character is facing
    private float stepTimer = 0f;
    private float stepCooldown = 0.2f;
    public bool roundStart;
    
    public LayerMask groundLayer;
    public float groundCheckDistance = 0.1f;
    public bool isGrounded = true;
    public bool knockback;
    public Animator animator;

    // Start is called before the first frame update
    void Start()
    {
        // Searched again after one second in Initialize because the enemy may not exist yet when
        // Start runs.
        enemy = GameObject.Find("Shark(Clone)").transform;
        animator = GetComponent<Animator>();
        rb = GetComponent<Rigidbody2D>();
        StartCoroutine(Initialize());
    }
    
    private IEnumerator Initialize(){
        yield return new WaitForSeconds(1);
        enemy = GameObject.Find("Shark(Clone)").transform;
    }

    // Update is called once per frame
    void Update()
    {
        // Set only by RoundManager.BeginFight; input is ignored during the countdown.
        if(!roundStart){
            return;
        }
        if(knockback){
            return;
        }
        CheckDirection();
        // IsGrounded only returns the flag kept by the collision callbacks; no raycast is made,
        // and groundCheckDistance is only drawn as a gizmo.
        isGrounded = IsGrounded();
        //Get Player's input values
        movement.x = Input.GetAxis("Horizontal");
        
        // Jumping logic
        if (Input.GetButtonDown("Jump") && IsGrounded())
        {
            rb.velocity = new Vector2(rb.velocity.x, jumpForce);  // Only jump if grounded
        }
        
        // stepTimer limits how often FixedUpdate writes walking velocity, once per 0.2 s.
        if (stepTimer > 0){
            stepTimer -= Time.deltaTime;// Countdown time
        }
        
        
    }
    
    private void CheckDirection()
    {
        // Flip the character to face the enemy
        if (transform.position.x > enemy.position.x && isFacingRight)
        {
            Flip();
        }
        else if (transform.position.x < enemy.position.x && !isFacingRight)
        {
            Flip();
        }
        
    }
    
    
    private void Flip()
    {
        // Flip the character's facing direction
        isFacingRight = !isFacingRight;

        // Get the current local scale
        Vector3 currentScale = transform.localScale;

        // Flip the x-axis by multiplying by -1
        currentScale.x *= -1;

        // Apply the flipped scale back to the transform
        transform.localScale = currentScale;
    }
    
    // FixedUpdate is called at a fixed interval and is suitable for physics calculations
    private void FixedUpdate()
    {
        // Apply horizontal walking movement
        if (movement.x != 0)
        {
            // Walking input is ignored while blocking, and Walking keeps its previous value.
            if(animator.GetBool("Block")){
                return;
            }
            animator.SetBool("Walking", true);
            animator.SetBool("Block", false);
            
            if (stepTimer <= 0)
            {
                // Apply walking force to the Rigidbody2D
                float moveHorizontal = movement.x * moveSpeed;
                // Velocity is set only when the timer has run out, so between writes physics drag
                // or friction act freely.
                rb.velocity = new Vector2(moveHorizontal, rb.velocity.y); // Retain vertical velocity for jumping
                stepTimer = stepCooldown;
            }
        }
        else{
            animator.SetBool("Walking", false);
        }
        // Jumping is already handled in Update (if grounded)
    }
    
    private void OnDrawGizmosSelected()
    {
        // Visualize the ground check ray in the editor
        Gizmos.color = Color.red;
        Gizmos.DrawLine(transform.position, transform.position + Vector3.down * groundCheckDistance);
    }
    
    public void KnockBack(float knockbackForce)
    {
        Debug.Log("Knockback");
        if(knockback){
            return;
        }
        StartCoroutine(ApplyKnockback(knockbackForce));
    }
    
    private IEnumerator ApplyKnockback(float knockbackForce)
    {
        knockback = true;
        movement = Vector2.zero; // Update stops reading input, so held walking must not overwrite the push
        // Calculate the knockback direction by finding the normalized direction vector
        // between the enemy and this object (the one with the script)
        Vector2 knockbackDirection = (transform.position - enemy.position).normalized;
        rb.velocity = knockbackDirection * knockbackForce;

        // Wait for a short period
        yield return new WaitForSeconds(1);
        rb.velocity = Vector2.zero;

        // Stop all movement after the knockback is applied
        knockback = false;
    }
    
    private void OnCollisionStay2D(Collision2D collision)
    {
        // Check if the collision is with an object in the ground layer
        if ((groundLayer.value & (1 << collision.gameObject.layer)) != 0)
        {
            isGrounded = true;
        }
    }

    // Called when a collision with another object ends
    private void OnCollisionExit2D(Collision2D collision)
    {
        // Check if the collision is with an object in the ground layer
        if ((groundLayer.value & (1 << collision.gameObject.layer)) != 0)
        {
            // Leaving any ground collider clears the flag even if another ground collider is still
            // touching.
            isGrounded = false;
        }
    }
    
    public bool IsGrounded()
    {
        return isGrounded;
    }
    
}
