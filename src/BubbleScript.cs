/*
 * A bubble that trades a property with blocks and bursts on certain contacts. Against a Block,
 * absorbProperty takes the block's property when the bubble is empty, or gives its own when the
 * block is empty, then refreshes both sprites. Against a Plant, it bursts and first destroys the
 * plant if it holds Fire. StartAnim detaches the bubble from a MovementC holder and plays an
 * explosion clip. DestroyBubble then asks the stored spawner for a replacement.
 */
using UnityEngine;

public class BubbleScript : MonoBehaviour
{
    [SerializeField]
    private string _stolenProperty="Empty";

    BlockScript _collisionBlock;
    private GameObject spawner;
    private SpriteRenderer spriteRenderer;
    private Animator animator;
    private Collider2D colider;

    [SerializeField]
    private Sprite emptyBubble;
    [SerializeField]
    private Sprite fireBubble;
    [SerializeField]
    private Sprite cloudBubble;
    [SerializeField]
    private Sprite glassBubble;

    private AudioSource audioSource;

    void Start()
    {
        audioSource=GetComponent<AudioSource>();
        spriteRenderer= GetComponent<SpriteRenderer>();
        animator= GetComponent<Animator>();
        colider= GetComponent<Collider2D>();
    }

    public void SetSpawner(GameObject spawn)
    {
        spawner= spawn;
    }

    public void absorbProperty(Collider2D collision)
    {
        if (collision.CompareTag("Block"))
        {
            _collisionBlock = collision.gameObject.GetComponent<BlockScript>();

            // A swap happens only when exactly one side is Empty. Example: bubble Empty and block
            // Fire gives bubble Fire and block Empty; when both are Fire, nothing moves but the
            // sprite refresh still runs.
            if (_stolenProperty.Equals("Empty") && !_collisionBlock.GetPropertys().Equals("Empty"))
            {
                _stolenProperty = _collisionBlock.GetPropertys();
                _collisionBlock.SetProperty("Empty");
                Debug.Log("Obtenido " + _stolenProperty);
                audioSource.Play();
            }
            else if (!_stolenProperty.Equals("Empty") && _collisionBlock.GetPropertys().Equals("Empty"))
            {
                _collisionBlock.SetProperty(_stolenProperty);
                Debug.Log("Dado " + _stolenProperty);
                _stolenProperty = "Empty";
                audioSource.Play();
            }

            switch (_stolenProperty)
            {
                case "Fire":
                    spriteRenderer.sprite = fireBubble;
                    break;

                case "Cloud":
                    Debug.Log("nube");
                    spriteRenderer.sprite = cloudBubble;
                    break;

                case "Glass":
                    spriteRenderer.sprite = glassBubble;
                    break;
                case "Empty":
                    spriteRenderer.sprite = emptyBubble;
                    break;

                default:
                    break;
            }

            // SetProperty only stores the value, so this reload is what updates the block's
            // sprite, layer and collider.
            collision.gameObject.GetComponent<BlockScript>().ReloadProperty();
        }

        if (collision.CompareTag("Plant"))
        {
            if (_stolenProperty.Equals("Fire"))
            {
                Destroy(collision.gameObject);
            }

            StartAnim();
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.transform.CompareTag("Fire"))
        {
            StartAnim();
        }
    }

    public string GetStolenProperty()
    {
        return _stolenProperty;
    }

    public void StartAnim()
    {

        spriteRenderer.color = Color.white;
        // Turning the collider off keeps the bubble out of further contacts while the burst plays.
        colider.enabled = false;
        animator.enabled = true;

        // Clearing the holder's itemPicked stops MovementC from casting from a bubble that is
        // about to be destroyed.
        if (transform.parent != null && transform.parent.GetComponent<MovementC>() != null)
        {
            transform.parent.gameObject.GetComponent<MovementC>().setItemPicked(false);
            this.transform.SetParent(null);

        }
        if (_stolenProperty.Equals("Fire"))
        {
             animator.Play("bubbleFireExplosion");
        }
        else
        {
            animator.Play("bubbleExplosion");
        }

    }

    private void DestroyBubble()
    {
        // Needs SetSpawner to have run; BubbleSpawner calls it right after Instantiate.
        spawner.GetComponent<BubbleSpawner>().SpawnBubble();
        Destroy(this.gameObject);
    }
}
