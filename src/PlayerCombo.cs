/*
 * Turns keyboard input into the player's punch, projectile special and block, with presses acting
 * only while the PlayerMovement on this object reports grounded. Update handles one key per frame
 * in the order Q, E, held F, released F, and HandleAttack applies cooldowns, animator parameters
 * and the combo counter. The Block animator bool is the blocking state: Update copies it into
 * isBlocking, which Projectile reads, and PlayerMovement's FixedUpdate refuses to walk while it is
 * set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerCombo : MonoBehaviour
{
    public Animator animator;
    public PlayerCombat combat;
    private float lastAttackTime = 0;
    private float lastSpecialAttack = 0;
    /// <summary>
    /// Shared by punch and special; it cycles 0, 1, 2 and is copied into combat.index before each
    /// advance.
    /// </summary>
    private int comboStep = 0;
    public PlayerMovement movement;
    public bool isAttacking = false;
    public float attackCooldown = 0.5f;
    public float specialAttackCooldown = 5.5f;
    public bool isBlocking;
    public GameObject bullet;
    // Start is called before the first frame update
    void Start()
    {
        // animator and combat are not looked up here and must be assigned on the component.
        movement = GetComponent<PlayerMovement>();
    }

    // Update is called once per frame
    void Update()
    {
        isBlocking = animator.GetBool("Block");
        if (Input.GetKeyDown(KeyCode.Q))
        {
            if (movement.isGrounded)
            {
                isAttacking = true;
                HandleAttack(0); // When 'Q' is pressed, start the combo
            }
        }
        else if (Input.GetKeyDown(KeyCode.E))
        {
            if (movement.isGrounded)
            {
                isAttacking = true;
                HandleAttack(1); // When 'E' is pressed, fire the special attack
            }
        }
        else if (Input.GetKey(KeyCode.F))
        {
            if (movement.isGrounded)
            {
                isAttacking = true;
                HandleAttack(2); // While 'F' is held, block
            }
        }
        else if (Input.GetKeyUp(KeyCode.F))
        {
            animator.SetBool("Block", false);
        }
    }

    private IEnumerator EndAttackCoroutine()
    {
        yield return new WaitForSeconds(animator.GetCurrentAnimatorStateInfo(0).length);
        isAttacking = false; // Reset the flag
    }
    
    private void HandleAttack(int index)
    {
        if(index==0){
            animator.SetBool("Block", false);
            // This is written before the cooldown check, so a rejected press still records the
            // current step. For example, the first accepted punch sets combat.index to 0 and
            // comboStep to 1, and the third sets it to 2 and wraps comboStep to 0.
            combat.index = comboStep;
            if (Time.time - lastAttackTime >= attackCooldown)
            {   
                lastAttackTime = Time.time;
                comboStep++;
                if (comboStep >= 3)
                {
                    comboStep = 0;
                }
                animator.SetTrigger("Punch");
                StartCoroutine(EndAttackCoroutine());
            }
            else{
                Debug.Log("Spam");
            }
        }
        else if(index==1){
            animator.SetBool("Block", false);
            combat.index = comboStep;
            if (Time.time - lastSpecialAttack >= specialAttackCooldown)
            {   
                lastSpecialAttack = Time.time;
                comboStep++;
                if (comboStep >= 3)
                {
                    comboStep = 0;
                }
                animator.SetTrigger("Special");
                
                GameObject projectile = Instantiate(bullet, transform.position, Quaternion.identity);
                // Owner 1 makes Projectile damage layer 7 targets instead of layer 8.
                projectile.GetComponent<Projectile>().owner = 1;
                int dir = 1;
                if(!movement.isFacingRight){
                    dir = -1;
                }
                // transform.right ignores the negative x scale used for flipping, so the sign
                // comes from isFacingRight.
                projectile.GetComponent<Rigidbody2D>().AddForce(dir * transform.right * 500);
                StartCoroutine(EndAttackCoroutine());
            }
            else{
                Debug.Log("Spam");
            }
        }
        else if(index == 2){
            animator.SetBool("Block", true);
        }
    }
}
