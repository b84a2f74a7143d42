/*
 * A trigger on a child of the player that tells the parent's MovementC when a bubble is in reach.
 * Entering sets canPickUp and records the bubble. Leaving clears canPickUp but keeps the recorded
 * bubble. The parent must have a MovementC.
 */
using UnityEngine;

public class PlayerPickUpCollisionHandler : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag.Equals("Bubble"))
        {
            Debug.Log("Entra");
            transform.parent.gameObject.GetComponent<MovementC>().setCanPickUp(true);
            transform.parent.gameObject.GetComponent<MovementC>().setLastPickeableObject(collision.gameObject);
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag.Equals("Bubble"))
        {
            Debug.Log("Sale");
            transform.parent.gameObject.GetComponent<MovementC>().setCanPickUp(false);
        } 
    }
}
