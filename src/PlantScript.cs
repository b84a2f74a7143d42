using UnityEngine;

/// <summary>
/// No behaviour of its own. Plant reactions are keyed on the Plant tag in BubbleScript and
/// MovementC.
/// </summary>
public class PlantScript : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
