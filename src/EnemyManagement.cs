using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Tracks the enemy's health on a 0..100 scale and reports a player round win to the RoundManager
/// when it reaches zero.
/// </summary>
public class EnemyManagement : MonoBehaviour
{
    public float health = 100f;
    public Image healthBar;
    public RoundManager roundManager;
    public Image playerVictory;
    public Animator animator;
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(Initialize());
    }
    
    /// <summary>
    /// References are looked up after a one second wait, so TakeDamage before then would hit a null
    /// animator and health bar.
    /// </summary>
    private IEnumerator Initialize(){
        yield return new WaitForSeconds(1);
        healthBar = GameObject.Find("EnemyHealthBar").GetComponent<Image>();
        roundManager = GameObject.Find("RoundManager").GetComponent<RoundManager>();
        animator = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    
    public void TakeDamage(float damage)
    {
        if (health == 0) return; // A fighter already at 0 takes no more damage
        animator.SetTrigger("Hit");                           
        health -= damage;
        // Clamped so the bar scale never goes negative and the exact comparison with zero in
        // UpdateHealthBar can match.
        if (health < 0)
        {
            health = 0; // Ensure health does not go below 0
        }
        UpdateHealthBar(); // Call the method to update the health bar
    }
    
    public void UpdateHealthBar()
    {
        // Scale the health bar based on the enemy's current health
        healthBar.rectTransform.localScale = new Vector3(
            health / 100f, // Scale factor based on health
            healthBar.rectTransform.localScale.y,
            healthBar.rectTransform.localScale.z
        );
        
        // The win is counted first, so that victoryDecider in PlayerVictory sees it.
        if(health == 0){
            roundManager.playerWin++;
            PlayerVictory();
        }
    }
    
    public void PlayerVictory(){
        Debug.Log("Player Win");
        // Round one never calls victoryDecider, because two wins cannot exist yet.
        if(roundManager.index == 1){
            roundManager.round1.sprite = playerVictory.sprite;
        }
        else if(roundManager.index == 2){
            roundManager.round2.sprite = playerVictory.sprite;
            roundManager.victoryDecider();
        }
        else if(roundManager.index == 3){
            roundManager.round3.sprite = playerVictory.sprite;
            roundManager.victoryDecider();
        }
        StartCoroutine(WaitAndSetupRound());
    }
    
    private IEnumerator WaitAndSetupRound()
    {
        gameObject.GetComponent<SimpleAI>().animator.SetTrigger("Death");
        gameObject.GetComponent<SimpleAI>().enabled = false;
        // Relies on the spawned player keeping Unity's default clone name; a different prefab name
        // makes Find return null.
        GameObject player = GameObject.Find("Pirate(Clone)");
        player.GetComponent<PlayerMovement>().animator.SetTrigger("Victory");
        player.GetComponent<PlayerMovement>().enabled = false;
        player.GetComponent<PlayerCombo>().enabled = false;
        // The five second pause lets the death and victory animations play before SetupRound
        // destroys both fighters.
        yield return new WaitForSeconds(5);
        
        // After the delay, set up the next round
        roundManager.SetupRound();
    }
}
