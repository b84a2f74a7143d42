/*
 * Moves the Rigidbody2D along the Movement input action in timed bursts. Each move sets velocity
 * for moveTime seconds and then stops. While the action stays held, the coroutine restarts itself,
 * so holding a direction gives repeated moves. isMoving keeps callbacks from starting a second
 * move in the meantime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

public class PlayerMovementAle : MonoBehaviour
{
    [SerializeField]
    private float playerSpeed;
    [SerializeField]
    private float moveTime;
    private InputAction movement;
    Rigidbody2D rigidBody;
    bool isMoving;

    // Start is called before the first frame update
    void Start()
    {
        movement = GetComponent<PlayerInput>().actions.FindAction("Movement");
        rigidBody = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Movement(InputAction.CallbackContext context)
    {
        Debug.Log("move");
        // Zero input and diagonals with equal axes, such as (1, 1), are ignored.
        if (movement.ReadValue<Vector2>() != Vector2.zero && Mathf.Abs(movement.ReadValue<Vector2>().x) != Mathf.Abs(movement.ReadValue<Vector2>().y) && !isMoving)
        {
            StartCoroutine(MovePlayer());
        }
    }

    IEnumerator MovePlayer()
    {
        isMoving = true;
        // Example: input (1, 0) with playerSpeed 3 gives velocity (3, 0) for moveTime seconds.
        rigidBody.velocity = movement.ReadValue<Vector2>().normalized * playerSpeed;
        yield return new WaitForSeconds(moveTime);
        rigidBody.velocity = Vector2.zero;
        isMoving = false;
        if (movement.ReadValue<Vector2>() != Vector2.zero && Mathf.Abs(movement.ReadValue<Vector2>().x) != Mathf.Abs(movement.ReadValue<Vector2>().y))
        {
            StartCoroutine(MovePlayer());
        }
    }
}
