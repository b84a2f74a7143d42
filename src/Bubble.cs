/*
 * Makes a 2D bubble float upward with a speed cap and a sideways sway while _playerIsAbove is
 * false, and removes it when it touches a Block-tagged collider.
 */
using UnityEngine;

public class Bubble : MonoBehaviour
{
    [Header("Floating")]
    [SerializeField] private float _floatStrenght = 1f;
    [SerializeField] private float _maxSpeed = 5f;

    private Rigidbody2D rb;

    bool _playerIsAbove = false;

    private void Start()
    {
        rb = GetComponent<Rigidbody2D>();
    }

    private void Update()
    {
        rb.AddForce(Vector2.up * _floatStrenght);

        if (rb.velocity.magnitude > _maxSpeed)
        {
            // Rescales to exactly _maxSpeed keeping direction, e.g. 10 becomes 5 with defaults.
            rb.velocity = rb.velocity.normalized * _maxSpeed;
        }
        if (!_playerIsAbove)
        {
            // One full sway every 2 seconds of game time.
            float oscillation = Mathf.Sin(Time.time * Mathf.PI); // Oscila entre -1 y 1
            rb.AddForce(Vector2.right * oscillation / 3);
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.collider.CompareTag("Block"))
        {
            Destroy(gameObject);
        }
    }
}
