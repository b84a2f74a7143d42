/*
 * Grid-step movement and bubble carrying for the player. A move press from the Input System arms
 * isHolding. Movement runs each Update and tries one step only when the player has reached
 * targetPosition and the 0.4 s cooldown is over. It asks CheckCollision whether the next cell is
 * free before moving the target one unit and sliding toward it. While a bubble is carried,
 * CheckCollision also casts from the bubble to swap properties, break glass or stop at clouds.
 * PickUp parents the bubble reported by PlayerPickUpCollisionHandler to the player and later
 * releases it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Scripting.APIUpdating;
using UnityEngine.SceneManagement;

public class MovementC : MonoBehaviour
{
    [SerializeField]
    private float speed = 2f;
    [SerializeField]
    private LayerMask obstacles;
    [SerializeField]
    private LayerMask clouds;
    [SerializeField]
    private Sprite[] sprites;

    private Vector3 targetPosition; // Posición a la que queremos mover el objeto
    /// <summary>
    /// Cleared for 0.4 s after every step attempt by MovementWithDelay.
    /// </summary>
    private bool canMove = true;

    private Direction direction;

    /// <summary>
    /// True while the player is still sliding toward targetPosition. PickUp will not grab then, and
    /// a release waits until it is false.
    /// </summary>
    private bool isMoving;

    InputAction thePicker;
    /// <summary>
    /// True while a bubble is parented to the player. It switches CheckCollision to the bubble
    /// casts and suppresses the walk clips.
    /// </summary>
    bool itemPicked;
    bool canPickUp;

    /// <summary>
    /// The last bubble whose trigger was entered. Leaving the trigger does not clear it, so only
    /// canPickUp gates grabbing.
    /// </summary>
    GameObject lastPickeableObject;

    SpriteRenderer spriteRenderer;

    Animator animator;

    Direction directionBeforeHold;
    private Vector2 screenBounds;

    /// <summary>
    /// Set when a move action starts and cleared by the first step attempt, so one press gives at
    /// most one step.
    /// </summary>
    bool isHolding;

    private AudioSource audioSource;
    [SerializeField]
    AudioClip breakGlass;

    private Vector3 nextTargetPosition;
    private bool hasNextMove;

    [SerializeField]
    private enum Direction
    {
        up,
        down,
        right,
        left
    }

    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        screenBounds = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, Camera.main.transform.position.z));
        // Starting the target at the current position makes the first step condition in Movement
        // hold.
        targetPosition = transform.position;
        direction = Direction.down;
        spriteRenderer = GetComponent<SpriteRenderer>();
        animator = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
       Movement();
    }

    /// <summary>
    /// A property with side effects: each read can play a walk clip, rotate child 0, clear
    /// isHolding, change a bubble or block, or destroy a block. Movement reads it once per step.
    /// Child 0 rotation: down 0°, right 90°, up 180°, left 270°.
    /// </summary>
    private bool CheckCollision
    {
        get
        {
            Vector2 dir = Vector2.zero;
            if (direction == Direction.down)
            {
                dir = Vector2.down;
                if (!itemPicked)
                {
                    animator.Play("PepeWalkDown");
                    transform.GetChild(0).rotation = Quaternion.Euler(0f, 0f, 0f);
                }
            }
            if (direction == Direction.up)
            {
                dir = Vector2.up;
                if (!itemPicked)
                {
                    animator.Play("PlayerWalkUp");
                    transform.GetChild(0).rotation = Quaternion.Euler(0f, 0f, 180f);
                }
            }
            if (direction == Direction.left)
            {
                dir = Vector2.left;
                if (!itemPicked)
                {
                    animator.Play("PlayerWalkLeft");
                    transform.GetChild(0).rotation = Quaternion.Euler(0f, 0f, 270f);
                }
            }
            if (direction == Direction.right)
            {
                dir = Vector2.right;
                if (!itemPicked)
                {
                    animator.Play("PlayerWalkRight");
                    transform.GetChild(0).rotation = Quaternion.Euler(0f, 0f, 90f);
                }
            }


            // Steps are one unit, so a one-unit cast against obstacles covers exactly the next
            // cell.
            RaycastHit2D hitObst = Physics2D.Raycast(transform.position, dir, 1f, obstacles);


            if (itemPicked)
            {
                // While carrying, the block and cloud casts start from the bubble's position
                // rather than the player's.
                RaycastHit2D hitblockglass = Physics2D.Raycast(lastPickeableObject.transform.position, dir, 1f, obstacles);

                RaycastHit2D hitblockcloud = Physics2D.Raycast(lastPickeableObject.transform.position, dir, 1f, clouds);

                RaycastHit2D hitMyCloud = Physics2D.Raycast(transform.position, dir, 1f, clouds);
                // A Glass bubble facing a Glass block bursts, destroys the block, plays the break
                // sound and reports the step as blocked.
                if (hitblockglass.collider != null && hitblockglass.collider.gameObject.CompareTag("Block") && isHolding && lastPickeableObject.GetComponent<BubbleScript>().GetStolenProperty() == "Glass" && hitblockglass.transform.gameObject.GetComponent<BlockScript>().getProperty().Equals("Glass"))
                {
                    Debug.Log("Historico");
                    isHolding = false;
                    lastPickeableObject.GetComponent<BubbleScript>().StartAnim();
                    Destroy(hitblockglass.transform.gameObject);
                    audioSource.PlayOneShot(breakGlass);
                    Debug.Log("Pito");
                    return true;
                }

                // Any other obstacle hit while the press is pending goes to absorbProperty, which
                // swaps with a Block or bursts on a Plant. The step stays blocked because
                // hitblockglass is in every later return.
                if (hitblockglass.collider != null && isHolding)
                {
                    isHolding = false;
                    lastPickeableObject.GetComponent<BubbleScript>().absorbProperty(hitblockglass.collider);
                    Debug.Log("Pene");
                }

                // An empty bubble facing a cloud absorbs its property. The step is reported
                // blocked because hitblockcloud is set.
                if (hitblockcloud.collider != null && isHolding && lastPickeableObject.GetComponent<BubbleScript>().GetStolenProperty() == "Empty") //si ahi eta dando al cloud
                {
                    isHolding = false;
                    lastPickeableObject.GetComponent<BubbleScript>().absorbProperty(hitblockcloud.collider);
                    Debug.Log("Polla");
                    return hitObst.collider != null || hitblockglass.collider != null || hitblockcloud.collider != null || hitMyCloud.collider != null;
                }

                // Same cloud case when isHolding was already cleared above: there is no absorb,
                // but the step is still blocked.
                if (hitblockcloud.collider != null && lastPickeableObject.GetComponent<BubbleScript>().GetStolenProperty() == "Empty") //y si ahi eta dando al cloud
                {
                    isHolding = false;
                    Debug.Log("Rabo");
                    return hitObst.collider != null || hitblockglass.collider != null || hitblockcloud.collider != null || hitMyCloud.collider != null;

                }
                // An empty bubble is also stopped by a cloud directly ahead of the player. In the
                // else branch, a bubble that holds a property ignores clouds.
                if (hitMyCloud.collider != null && itemPicked && lastPickeableObject.GetComponent<BubbleScript>().GetStolenProperty() == "Empty")
                {
                    Debug.Log("Nardo");
                    return hitObst.collider != null || hitblockglass.collider != null || hitMyCloud.collider != null;
                }
                else
                    return hitObst.collider != null || hitblockglass.collider != null;


            }
            else
            {
                // Without a carried bubble, walking into a Plant calls PlayerDeath, which reloads
                // the level.
                if(hitObst.collider != null && isHolding && hitObst.transform.tag.Equals("Plant"))
                {
                    isHolding = false;
                    PlayerDeath();
                }
                return hitObst.collider != null;
            }
        }
    }

    private void Movement()
    {
        // Direction comes from the legacy Input axes, while isHolding comes from the Input System
        // callback movementInput.
        Vector2 input = new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));

        if (input != Vector2.zero && targetPosition == transform.position && canMove && isHolding)
        {
            audioSource.Play();
            // The dominant axis decides the step; example: input (0.7, 0.3) steps right. When |x|
            // equals |y|, no step happens, but isHolding is still cleared and the cooldown still
            // starts.
            if (Mathf.Abs(input.x) > Mathf.Abs(input.y))
            {
                if (input.x > 0)
                {
                    direction = Direction.right;
                    if (!CheckCollision)
                    { targetPosition += Vector3.right; }
                }
                if (input.x < 0)
                {
                    direction = Direction.left;
                    if (!CheckCollision)
                    { targetPosition -= Vector3.right; }
                }
            }

            if (Mathf.Abs(input.x) < Mathf.Abs(input.y))
            {
                if (input.y > 0)
                {
                    direction = Direction.up;
                    if (!CheckCollision)
                    { targetPosition += Vector3.up; }
                }
                if (input.y < 0)
                {
                    direction = Direction.down;
                    if (!CheckCollision)
                    { targetPosition -= Vector3.up; }
                }
            }

            isHolding = false;
            StartCoroutine(MovementWithDelay(0.4f));

        }
        // With the default speed of 2, a one-unit step takes 0.5 s, longer than the 0.4 s
        // cooldown.
        transform.position = Vector3.MoveTowards(transform.position, targetPosition, speed * Time.deltaTime);

        if (transform.position != targetPosition) { isMoving = true; }
        else { isMoving = false; }
    }

    /// <summary>
    /// The started phase arms one step; a duration over 0.5 s or a cancel disarms it.
    /// </summary>
    public void movementInput(InputAction.CallbackContext context)
    {
        if (context.started)
        {
            isHolding = true;
        }

        if (context.duration > 0.5)
        {
            isHolding = false;
        }

        if (context.canceled)
        {
            isHolding = false;
        }
    }

    public void PlayerDeath()
    {
        Debug.Log("Matate");
        // Reloading the active scene by build index restarts the current level; FireScript also
        // calls this.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void ExitToMenu(InputAction.CallbackContext context)
    {
        if (context.performed)
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene(0);
        }
    }

    /// <summary>
    /// Grabbing needs a bubble inside the pickup trigger and a player at rest. The facing is saved
    /// so the release can play the matching idle clip. The bubble's layer is 0 while carried and 6
    /// once released.
    /// </summary>
    public void PickUp(InputAction.CallbackContext context)
    {
        if (canPickUp && context.performed && isMoving == false)
        {
            directionBeforeHold = direction;
            switch (direction)
            {
                case Direction.down:
                    animator.Play("PlayerHoldDown");
                    break;
                case Direction.up:
                    animator.Play("PlayerHoldUp");
                    break;
                case Direction.left:
                    animator.Play("PlayerHoldLeft");
                    break;
                case Direction.right:
                    animator.Play("PlayerHoldRight");
                    break;
            }
            Debug.Log("Que te cojo");
            itemPicked = true;
            lastPickeableObject.transform.SetParent(this.transform);
            lastPickeableObject.layer = 0;
        }

        else if (itemPicked && context.canceled)
        {
            if (isMoving == false)
            {
                switch (directionBeforeHold)
                {
                    case Direction.down:
                        animator.Play("PlayerIDLEDown");
                        break;
                    case Direction.up:
                        animator.Play("PlayerIDLEUp");
                        break;
                    case Direction.left:
                        animator.Play("PepeIDLELeft");
                        break;
                    case Direction.right:
                        animator.Play("PlayerIDLERight");
                        break;
                }
                direction = directionBeforeHold;
                Debug.Log("Que te suelto");
                itemPicked = false;
                lastPickeableObject.transform.SetParent(null);
                lastPickeableObject.layer = 6;
            }
            else
            {
                // Released while still moving: elBucle waits for the step to end, then drops the
                // bubble without an idle clip or a direction reset.
                StartCoroutine(elBucle());
            }
        }
    }

    public void setCanPickUp(bool a) {  canPickUp = a; }
    public void setLastPickeableObject(GameObject g) {  lastPickeableObject = g; }
    private IEnumerator MovementWithDelay(float delay)
    {
        canMove = false;
        yield return new WaitForSeconds(delay);
        canMove = true;
    }

    IEnumerator elBucle()
    {
        do
        {
            // Checks every 0.1 s whether the step has finished.
            yield return new WaitForSeconds(0.1f);
        }
        while (isMoving == true);
        Debug.Log("Que te suelto");
        itemPicked = false;
        // The bubble may have been destroyed during the wait, for example by a burst.
        if (lastPickeableObject != null)
        {
            lastPickeableObject.transform.SetParent(null);
            lastPickeableObject.layer = 6;
        }
    }

    public void playIDLERight()
    {
        animator.Play("PlayerIDLERight");
    }
    public void playIDLELeft()
    {
        Debug.Log("Si sale esto no eres gay");
        animator.Play("PepeIDLELeft");
    }
    public void playIDLEUp()
    {
        animator.Play("PlayerIDLEUp");
    }
    public void playIDLEDown()
    {
        animator.Play("PlayerIDLEDown");
    }

    /// <summary>
    /// BubbleScript.StartAnim calls this with false when a carried bubble bursts.
    /// </summary>
    public void setItemPicked(bool p) { itemPicked = p; }

}
