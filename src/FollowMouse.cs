/*
 * Sets the Rigidbody2D velocity toward the mouse's world position every frame at a fixed 100 units
 * per second.
 */
using UnityEngine;

public class FollowMouse : MonoBehaviour
{
    Vector3 mousePos;
    private float moveSpeed = 100f;
    Rigidbody2D rb;
    private Vector2 direction;

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {
        mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        direction = (mousePos - transform.position).normalized;
        rb.velocity = new Vector2(direction.x * moveSpeed, direction.y * moveSpeed);
    }
}
