/*
 * Applies a projectile hit: owner 0 targets layer 8 objects and owner 1 targets layer 7, and only
 * a collider on that layer takes damage and knockback and destroys the shot.
 */
using UnityEngine;

public class Projectile : MonoBehaviour
{
    public int owner;
    
    void OnTriggerEnter2D(Collider2D collision)
    {
        // Other layers leave the shot flying; other owner values do nothing.
        if(owner == 0){
            Debug.Log(collision.gameObject.name);
            if (collision.gameObject.layer == 8)
            {
                if(collision.gameObject.GetComponent<PlayerCombo>().isBlocking){
                    collision.gameObject.GetComponent<PlayerManagement>().TakeDamage(10);
                }
                collision.gameObject.GetComponent<PlayerManagement>().TakeDamage(30); // Apply damage
                collision.gameObject.GetComponent<PlayerMovement>().KnockBack(7.5f);
                Destroy(gameObject);
            }
        }
        else if(owner == 1){
            Debug.Log(collision.gameObject.name);
            if (collision.gameObject.layer == 7)
            {
                if(collision.gameObject.GetComponent<SimpleAI>().isBlocking){
                    collision.gameObject.GetComponent<EnemyManagement>().TakeDamage(10);
                }
                // Player shots deal 50 here and enemy shots 30; TakeDamage ignores a target
                // already at 0 health.
                collision.gameObject.GetComponent<EnemyManagement>().TakeDamage(50); // Apply damage
                collision.gameObject.GetComponent<SimpleAI>().KnockBack(7.5f);
                Destroy(gameObject);
            }
        }
    }
}
