using UnityEngine;

public class FireScript : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Any collision with a Player-tagged object reloads the level through PlayerDeath, so that
    /// object needs MovementC.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.transform.tag.Equals("Player"))
        {
            // Kill player
            collision.gameObject.GetComponent<MovementC>().PlayerDeath();
        }
    }
}
