using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Runs the best-of-three: spawns fighters each round, counts down, then starts the fight, and
/// loads the end scene at two wins.
/// </summary>
public class RoundManager : MonoBehaviour
{
    // Reference to the SpawnManager
    public SpawnManager spawnManager;

    // Reference to the player and enemy prefabs
    public GameObject player;
    public GameObject enemy;

    // UI elements for health bars
    public Image playerHealth;
    public Image enemyHealth;

    // Current round number
    public int index = 0;

    // Countdown timer before each round
    public float countdownTime = 3f; // 3 seconds delay

    // UI icons for rounds
    public Sprite round1Icon;
    public Sprite round2Icon;
    public Sprite round3Icon;
    public GameObject roundIcon;

    public Image round1;
    public Image round2;
    public Image round3;

    // Variables to count rounds won
    public int enemyWin = 0;
    public int playerWin = 0;

    // Start is called before the first frame update
    void Start()
    {
        SetupRound();
    }

    // Call this when a new round starts
    public void SetupRound()
    {
        // index counts rounds from 1; the first call comes from Start.
        index++;

        // Destroy previous player and enemy instances if they exist
        GameObject shark = GameObject.Find("Shark(Clone)");
        GameObject pirate = GameObject.Find("Pirate(Clone)");
        // Destroy takes effect at the end of the frame, so the old clones still exist while the
        // new ones are spawned.
        if (pirate != null) Destroy(pirate);
        if (shark != null) Destroy(shark);

        // Use the SpawnManager to spawn the characters if it exists
        if (spawnManager != null)
        {
            spawnManager.SpawnCharacters();
            // Stores the prefabs, not the spawned instances; other code finds the instances by
            // clone name.
            player = spawnManager.playerPrefab;
            enemy = spawnManager.enemyPrefab;
        }
        else
        {
            Debug.LogWarning("SpawnManager is not assigned!");
        }

        // Reset the health bars for the new characters
        ResetHealthBars();
        InitializeUI();

        // Start the round countdown
        StartCoroutine(StartRoundAfterDelay(countdownTime));
    }

    // Reset health bars for both player and enemy
    private void ResetHealthBars()
    {
        // Scale 1 is full health, matching health / 100 at 100.
        playerHealth.rectTransform.localScale = new Vector3(1, 1, 1);
        enemyHealth.rectTransform.localScale = new Vector3(1, 1, 1);
    }

    // Initialize UI icons for each round
    private void InitializeUI()
    {
        roundIcon.SetActive(true);

        // Set the appropriate round icon based on the current index
        if (index == 1)
        {
            // Only rounds 1 to 3 have icons; a higher index keeps the previous sprite.
            roundIcon.GetComponent<Image>().sprite = round1Icon;
        }
        else if (index == 2)
        {
            roundIcon.GetComponent<Image>().sprite = round2Icon;
        }
        else if (index == 3)
        {
            roundIcon.GetComponent<Image>().sprite = round3Icon;
        }
    }

    // Coroutine to start the round after a delay
    private IEnumerator StartRoundAfterDelay(float delay)
    {
        Debug.Log($"Round starting in {delay} seconds...");

        // Wait for the specified countdown time
        yield return new WaitForSeconds(delay);

        // After the delay, start the round
        BeginFight();
    }

    // Begin the actual fight after countdown
    private void BeginFight()
    {
        
        // Find can pick an old clone whose Destroy has not completed only if called in the same
        // frame; here it runs after the countdown.
        GameObject pirate = GameObject.Find("Pirate(Clone)");
        GameObject shark = GameObject.Find("Shark(Clone)");

        pirate.GetComponent<PlayerMovement>().roundStart = true;
        // Re-enables the combo component that the death sequence disabled; PlayerMovement is not
        // re-enabled here.
        pirate.GetComponent<PlayerCombo>().enabled = true;
        shark.GetComponent<SimpleAI>().roundStart = true;

        // Hide the round icon
        roundIcon.SetActive(false);

        // Log the fight starting
        Debug.Log("Fight!");
    }

    // Check for victory conditions
    public void victoryDecider()
    {
        // If the player has won 2 rounds, load the Beard scene
        if (playerWin == 2)
        {
            // playerWin is checked first, so if both reached two the player's scene is requested
            // first and the second load request is also made.
            SceneManager.LoadScene("Beard");
        }

        // If the enemy has won 2 rounds, load the Bubble scene
        if (enemyWin == 2)
        {
            SceneManager.LoadScene("Bubble");
        }
    }
}
