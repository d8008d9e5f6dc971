using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Tracks the player's health on a 0..100 scale and reports an enemy round win to the RoundManager
/// at zero.
/// </summary>
public class PlayerManagement : MonoBehaviour
{
    public float health = 100f;
    public Image healthBar;
    public Image enemyVictory;
    public RoundManager roundManager;
    public Animator animator;
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(Initialize());
    }
    
    /// <summary>
    /// Lookups wait one second; damage before then throws on the null animator or health bar.
    /// </summary>
    private IEnumerator Initialize(){
        yield return new WaitForSeconds(1);
        healthBar = GameObject.Find("PlayerHealthBar").GetComponent<Image>();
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
        if (health < 0)
        {
            health = 0; // Ensure health does not go below 0
        }
        UpdateHealthBar(); // Call the method to update the health bar
    }
    
    public void UpdateHealthBar()
    {
        // Scale the health bar based on the player's current health
        healthBar.rectTransform.localScale = new Vector3(
            health / 100f, // Scale factor based on health
            healthBar.rectTransform.localScale.y,
            healthBar.rectTransform.localScale.z
        );
        
        // The win is counted first, so that victoryDecider in PlayerLost sees it.
        if(health == 0){
            roundManager.enemyWin++;
            PlayerLost();
        }
    }
    
    public void PlayerLost(){
        Debug.Log("Player Lost");
        // Round one never calls victoryDecider since two wins are impossible then.
        if(roundManager.index == 1){
            roundManager.round1.sprite = enemyVictory.sprite;
        }
        else if(roundManager.index == 2){
            roundManager.round2.sprite = enemyVictory.sprite;
            roundManager.victoryDecider();
        }
        else if(roundManager.index == 3){
            roundManager.round3.sprite = enemyVictory.sprite;
            roundManager.victoryDecider();
        }
        StartCoroutine(WaitAndSetupRound());
    }
    
    private IEnumerator WaitAndSetupRound()
    {
        gameObject.GetComponent<PlayerMovement>().animator.SetTrigger("Death");
        gameObject.GetComponent<PlayerMovement>().enabled = false;
        gameObject.GetComponent<PlayerCombo>().enabled = false;
        // Depends on the enemy keeping the default clone name from its prefab.
        GameObject shark = GameObject.Find("Shark(Clone)");
        shark.GetComponent<SimpleAI>().animator.SetTrigger("Victory");
        shark.GetComponent<SimpleAI>().enabled = false;
        yield return new WaitForSeconds(5);
        
        // After the delay, set up the next round
        roundManager.SetupRound();
    }
}
