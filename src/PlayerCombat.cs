using UnityEngine;

/// <summary>
/// The arrays and index are unused; every hit deals a flat 10 damage.
/// </summary>
public class PlayerCombat : MonoBehaviour
{
    public int[] punchValue;
    public int[] kickValue;
    public int[] specialDamage; 
    public int index;

    // Start is called before the first frame update
    void Start()
    {
        index = 0;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    
    void OnTriggerEnter2D(Collider2D collision)
    {
        Debug.Log(collision.gameObject.name);
        // Layer 7 is the enemy layer; the target needs EnemyManagement and SimpleAI.
        if (collision.gameObject.layer == 7)
        {
            collision.gameObject.GetComponent<EnemyManagement>().TakeDamage(10);
            collision.gameObject.GetComponent<SimpleAI>().KnockBack(7.5f);
        }
    }
}
