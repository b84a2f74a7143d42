/*
 * Holds a block's property string and applies it to the block's look and physics. Start caches the
 * SpriteRenderer and BoxCollider2D and then calls ReloadProperty, so the property set in the
 * Inspector shows from the first frame. SetProperty only stores the new value, so nothing changes
 * on screen until ReloadProperty runs again.
 */
using UnityEngine;

public class BlockScript : MonoBehaviour
{
    [SerializeField]
    string _propertys;

    SpriteRenderer spriteRenderer;

    BoxCollider2D collider;

    [SerializeField]
    private Sprite emptyBlock;
    [SerializeField]
    private Sprite fireBlock;
    [SerializeField]
    private Sprite cloudBlock;
    [SerializeField]
    private Sprite glassBlock;

    void Start()
    {

        spriteRenderer= GetComponent<SpriteRenderer>();

        collider=GetComponent<BoxCollider2D>();

        ReloadProperty();
    }

    public string GetPropertys()
    {
        return _propertys;
    }
    public void SetProperty(string newProp)
    {
        _propertys = newProp;
    }

    /// <summary>
    /// Uses the renderer and collider cached in Start, so it can only work once Start has run.
    /// </summary>
    public void ReloadProperty()
    {
        // Each known value sets the sprite, layer, trigger flag and first child; any other string
        // falls to default and leaves the block unchanged. Only Fire shows the child, and only
        // Cloud makes the collider a trigger.
        switch (_propertys)
        {
            case "Fire":
                spriteRenderer.sprite = fireBlock;
                collider.isTrigger = false;
                gameObject.layer = 6;
                transform.GetChild(0).gameObject.SetActive(true);

                break;

            case "Cloud":
                spriteRenderer.sprite = cloudBlock;
                gameObject.layer = 7;
                collider.isTrigger = true;
                transform.GetChild(0).gameObject.SetActive(false);
                break;

            case "Glass":
                spriteRenderer.sprite=glassBlock;
                gameObject.layer = 6;
                collider.isTrigger = false;
                transform.GetChild(0).gameObject.SetActive(false);
                break;

            case "Empty":
                spriteRenderer.sprite = emptyBlock;
                gameObject.layer = 6;
                collider.isTrigger = false;
                transform.GetChild(0).gameObject.SetActive(false);
                break;

            default:
                break;
        }
    }

    public string getProperty()
    {
        return _propertys;
    }
}
