/*
 * When the player collides with this object, it calls BubbleExtit on the BigBubble component of
 * the assigned bigBubble.
 */
using UnityEngine;

public class WinScript : MonoBehaviour
{
    [SerializeField] GameObject bigBubble;

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.transform.CompareTag("Player"))
        {
            bigBubble.GetComponent<BigBubble>().BubbleExtit();
        }
    }
}
