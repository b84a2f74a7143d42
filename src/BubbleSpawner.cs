/*
 * Spawns one bubble after delay seconds as a child of this object's first child, and passes this
 * object to the bubble as its spawner. Start makes the first call, and BubbleScript.DestroyBubble
 * calls SpawnBubble again to replace a destroyed bubble.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BubbleSpawner : MonoBehaviour
{
    [SerializeField]
    private GameObject bubblePrefab;
    [SerializeField]
    private float delay;

    private AudioSource audioSource;
    GameObject bubbleInstance;

    // Start is called before the first frame update
    void Start()
    {
        audioSource =GetComponent<AudioSource>();
        SpawnBubble();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void SpawnBubble()
    {
        StartCoroutine(WaitForSpawn());
    }

    private IEnumerator WaitForSpawn()
    {
        yield return new WaitForSeconds(delay);
        
        audioSource.Play();
        bubbleInstance = Instantiate(bubblePrefab, transform.GetChild(0));
        bubbleInstance.GetComponent<BubbleScript>().SetSpawner(this.gameObject);
    }
}
