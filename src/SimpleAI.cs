using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Enemy controller: picks each frame among chasing, backing off, blocking, punching and firing a
/// projectile based on distance, random rolls and cooldowns.
/// </summary>
public class SimpleAI : MonoBehaviour
{
    /// <summary>
    /// Units per second applied directly as horizontal velocity.
    /// </summary>
    public float moveSpeed = 2f;              // Speed of the AI's movement
    public float attackDistance = 1.5f;         // Distance at which AI will attack
    public float specialDistance = 6f;         // Distance beyond which AI may use its special attack
    public float blockDistance = 0.8f;          // Distance at which AI will block
    public float comboDelay = 1f;             // Delay between combo attacks
    public float decisionInterval = 2f;       // Time between AI decisions
    public string punchComboTrigger = "Punch"; // Animation trigger for punch combo
    public string kickComboTrigger = "Kick";   // Animation trigger for kick combo
    public string blockTrigger = "Block";      // Animation trigger for block
    public bool playerOnGround = true;        // Player's ground status
    public bool isFacingRight = true;         // AI's facing direction

    public float specialAttackCooldown = 5f; // 5-second cooldown for special attack
    private float lastSpecialAttackTime = 0f; // Last time special attack was used
    
    private float lastAttackTime;             // Track the time of the last attack
    public Transform player;                  // Reference to the player
    public bool isBlocking ;                  // Track if the AI is blocking
    private bool isAttacking = false;         // Track if the AI is attacking
    private bool isBackingUp = false;         // Track if the AI is backing up
    private bool isChasing = false;           // Track if the AI is chasing the player
    public Animator animator;                 // Reference to the Animator component
    private Rigidbody2D rb;
    public bool parryWindow;
    public bool knockback;
    public bool isMoving;
    public bool roundStart;
    public GameObject bubble;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(Initialize());
    }
    
    /// <summary>
    /// Waits one second so the player instance exists before it is looked up; rb stays null until
    /// then.
    /// </summary>
    private IEnumerator Initialize(){
        yield return new WaitForSeconds(1);
        lastAttackTime = Time.time;
        rb = GetComponent<Rigidbody2D>();
        playerOnGround = GameObject.Find("Pirate(Clone)").GetComponent<PlayerMovement>().isGrounded;
        // Start a coroutine to randomly decide between backing up or chasing
        StartCoroutine(DecisionMakingCoroutine());
    }

    // Update is called once per frame
    void Update()
    {
        // Set only by RoundManager.BeginFight, so the AI stands idle during the countdown.
        if(!roundStart){
            return;
        }
        
        animator.SetBool("Moving", isMoving);
        Debug.Log(isMoving);
        
        // While knocked back the velocity set by ApplyKnockback must not be overwritten by
        // movement.
        if(knockback){
            isMoving = false;
            return;
        }
        // Looked up by name every frame; if the player is destroyed mid-frame Find returns null
        // and this throws.
        playerOnGround = GameObject.Find("Pirate(Clone)").GetComponent<PlayerMovement>().isGrounded;
        float distanceToPlayer = Vector2.Distance(transform.position, player.position);


        // Backs away while the player is airborne; BackUp only moves when the backing-up decision
        // is active.
        if (!playerOnGround) // player is on the air
        {
            BackUp();
            isMoving = true;
            return; // Stop further actions like attacking or chasing
        }
        
        if (transform.position.x > player.position.x && isFacingRight)
        {
            Flip();
        }
        else if (transform.position.x < player.position.x && !isFacingRight)
        {
            Flip();
        }
        
        // Ensure AI is not blocking or attacking before making a decision
        if (isAttacking || isBlocking)
        {
            isMoving = false;
            return;
        }

        // Chase or back up based on decision
        if (isChasing)
        {
            if (distanceToPlayer > attackDistance) // Only move if not within attacking distance
            {
                isMoving = true;
                MoveTowardsPlayer();
            }
        }
        else if (isBackingUp)
        {   
            isMoving = true;
            BackUp();
        }

        // Below 1.5 it punches or blocks, between 1.5 and 6 it moves, and at 6 or more it may fire
        // the special.
        if(distanceToPlayer < specialDistance){
            if (distanceToPlayer < attackDistance)
            {
                // About a 49% chance to block and 51% to punch each frame within reach; punches
                // are still limited by comboDelay.
                if (Random.value < 0.49)
                {
                    isMoving = false;
                    Block();
                }
                else
                {
                    isMoving = true;
                    // Performing punch combo
                    Attack(false);
                }
            }
            else
            {
                if (Random.value < 0.49)
                {
                    isMoving = true;
                    MoveTowardsPlayer();
                }
                else
                {
                    isMoving = true;
                    // Moving back
                    BackUp();
                }
            }
        }
        else{
            // Enter attack zone for special move
            if (Time.time - lastSpecialAttackTime >= specialAttackCooldown)
            {
                if (Random.value < 0.5f)
                {
                    isMoving = false;
                    // Performing special attack
                    Attack(true);

                    // Update the last special attack time
                    lastSpecialAttackTime = Time.time;
                }
                else{
                    isMoving = true;
                    // Roughly 20% of frames move or block, the remaining 80% back up.
                    if(Random.value > 0.80f){
                        if (Random.value > 0.49f)
                        {
                            Block();
                        }
                        else
                        {
                            MoveTowardsPlayer();
                        }
                    }
                    else{
                        BackUp();        
                    }
                }
            }
            else
            {
                // Handle the case where the cooldown hasn't elapsed yet
                isMoving = true;
                if(Random.value > 0.49f){
                    MoveTowardsPlayer();
                }
                else{
                    BackUp();
                }
            }
        }
    }
    
    
    // Function to flip the AI's sprite to face the player
    public void Flip()
    {
        // Facing is stored as a flag and mirrored by negating the x scale, so the two must always
        // change together.
        isFacingRight = !isFacingRight;

        // Get the current local scale
        Vector3 currentScale = transform.localScale;

        // Flip the x-axis by multiplying by -1
        currentScale.x *= -1;

        // Apply the flipped scale back to the transform
        transform.localScale = currentScale;
    }
    
    // Move towards the player
    private void MoveTowardsPlayer()
    {   
        // Move towards the player
        Vector2 direction = (player.position - transform.position).normalized;
        // Vertical velocity is forced to zero, so the AI never keeps falling or jumping while it
        // walks.
        rb.velocity = new Vector2(direction.x * moveSpeed, 0);
    }
    
    // Move back from the player
    private void BackUp()
    {
        // Does nothing unless the decision coroutine chose to back up, even when called from the
        // airborne or distance branches.
        if (isBackingUp)
        {
            
            // Move away from the player
            Vector2 direction = -(player.position - transform.position).normalized;
            rb.velocity = new Vector2(direction.x * moveSpeed, 0);
            // Called every frame while backing up, so one coroutine is started per frame; the
            // first to finish clears the flag early.
            StartCoroutine(StopBackingUpAfterDelay(1.0f)); // Stop backing up after 1 second
        }
    }
    
    // Perform the attack combo
    private void Attack(bool isSpecial)
    {
        // Punch and special share lastAttackTime, so either one delays the other by comboDelay.
        if(!isSpecial){
            // Check if the combo delay has passed
            if (Time.time - lastAttackTime >= comboDelay)
            {
                StartCoroutine(TriggerDelayedAttack("Punch"));
                lastAttackTime = Time.time; // Update the time of the last attack
            }
        }
        else{
            if (Time.time - lastAttackTime >= comboDelay)
            {
                StartCoroutine(TriggerDelayedAttack("Special"));
                lastAttackTime = Time.time; // Update the time of the last attack
            }
        }
    }
    
    // Start a coroutine to delay the attack and trigger it
    private IEnumerator TriggerDelayedAttack(string attackType)
    {
        if(attackType == "Special"){
            animator.SetTrigger(attackType);
            // The projectile appears half a second after the animation starts.
            yield return new WaitForSeconds(0.5f);
            GameObject projectile = Instantiate(bubble, transform.position, Quaternion.identity);
            // Owner 0 makes the projectile hit only the player layer.
            projectile.GetComponent<Projectile>().owner = 0;
            int dir = 1;
            if(!isFacingRight){
                dir = -1;
            }
            // Force of 500 along transform.right, with the sign taken from the facing flag rather
            // than the scale.
            projectile.GetComponent<Rigidbody2D>().AddForce(dir * transform.right * 500);
        }
        else{
             animator.SetTrigger(attackType);
        }
        // Handle the attack duration
        StartCoroutine(HandleAttackDuration(attackType));
    }
    
    // Perform the action of blocking the current attack
    private void Block()
    {
        if (!isBlocking)
        {
            // The block lasts a fixed one second regardless of incoming attacks.
            animator.SetBool("Block", true);
            isBlocking = true;

            // Start a coroutine to manage block duration
            StartCoroutine(HandleBlockDuration());
        }
    }
    
    // Function to stop blocking
    public void StopBlocking()
    {
        isBlocking = false;
    }


    // Handle the duration of an attack (whether it's a punch or special)
    private IEnumerator HandleAttackDuration(string attackType)
    {
        // Set attack flag to true at the start
        isAttacking = true;

        // Determine duration based on attack type
        float duration = 1f;
        // Punch 1.2 s, special 2.5 s; any other type falls back to 1 s.
        if (attackType == "Punch")
        {
            duration = 1.2f;  // Duration of punch attack
        }
        else if (attackType == "Special")
        {
            duration = 2.5f;  // Duration of special attack
        }
        yield return new WaitForSeconds(duration);

        // Set attack flag to false after the duration ends
        isAttacking = false;
    }

    // Handle the duration of blocking
    private IEnumerator HandleBlockDuration()
    {
        // Block duration (1 second)
        yield return new WaitForSeconds(1f);

        // Reset the block state and stand up after the duration ends
        isBlocking = false;
        animator.SetBool("Block", false); // Stop blocking animation
    }
    
    private IEnumerator StopBackingUpAfterDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        isBackingUp = false;
    }
    
    private IEnumerator DecisionMakingCoroutine()
    {
        // Runs for the object's whole life and redraws the chase or back-up choice every
        // decisionInterval seconds.
        while (true)
        {
            // Randomly decide between chasing or backing up
            if (Random.value < 0.5f)
            {
                isChasing = true;
                isBackingUp = false;
            }
            else
            {
                isChasing = false;
                isBackingUp = true;
            }

            // Wait for the decision interval before making a new decision
            yield return new WaitForSeconds(decisionInterval);
        }
    }
    
    public void KnockBack(float knockbackForce)
    {
        Debug.Log("Knockback");
        // A second hit during knockback applies damage but does not restart or extend the push.
        if(knockback){
            return;
        }
        StartCoroutine(ApplyKnockback(knockbackForce));
    }
    
    private IEnumerator ApplyKnockback(float knockbackForce)
    {
        knockback = true;
        // Calculate the knockback direction by finding the normalized direction vector
        // between the player and this object (the one with the script)
        Vector2 knockbackDirection = (transform.position - player.position).normalized;
        // Direction points from the player to the AI; with force 7.5 this is a speed of 7.5 units
        // per second for one second.
        rb.velocity = knockbackDirection * knockbackForce;

        // Wait for a short period
        yield return new WaitForSeconds(1);
        rb.velocity = Vector2.zero;


        // Stop all movement after the knockback is applied
        knockback = false;
    }
}
