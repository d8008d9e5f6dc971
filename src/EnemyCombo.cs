using UnityEngine;

/// <summary>
/// The arrays and index are never read here; every hit deals a flat 10 damage.
/// </summary>
public class EnemyCombo : MonoBehaviour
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
        // Layer 8 is the player layer; the target must carry PlayerManagement and PlayerMovement
        // or GetComponent returns null and the call throws.
        if (collision.gameObject.layer == 8)
        {
            collision.gameObject.GetComponent<PlayerManagement>().TakeDamage(10);
            collision.gameObject.GetComponent<PlayerMovement>().KnockBack(7.5f);
        }
    }
}
