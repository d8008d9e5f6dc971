using UnityEngine;

/// <summary>
/// Spawns one player and one enemy at fixed points; called once per round by RoundManager.
/// </summary>
public class SpawnManager : MonoBehaviour
{
    // Reference to the player and enemy prefabs
    public GameObject playerPrefab;
    public GameObject enemyPrefab;

    // Reference to the spawn points
    public Transform spawn1;  // Spawn point for the player
    public Transform spawn2;  // Spawn point for the enemy

    // Instantiated instances of the player and enemy
    private GameObject playerInstance;
    private GameObject enemyInstance;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Method to spawn characters when the fight starts
    public void SpawnCharacters()
    {
        // Spawn the player at spawn1
        playerInstance = Instantiate(playerPrefab, spawn1.position, spawn1.rotation);

        // Spawn the enemy at spawn2
        enemyInstance = Instantiate(enemyPrefab, spawn2.position, spawn2.rotation);

        // If the enemy is controlled by SimpleAI, hand it the player and turn it around
        SimpleAI enemyAI = enemyInstance.GetComponent<SimpleAI>();
        // The enemy's player reference must be set here because SimpleAI uses it from its first
        // update.
        if (enemyAI != null)
        {
            enemyAI.player = playerInstance.transform;  // Set the player reference for the enemy
            // The AI starts with isFacingRight true, so this flip leaves it facing left toward the
            // player on the left.
            enemyInstance.GetComponent<SimpleAI>().Flip();  // Flip the enemy to face the player
        }
    }
}
