/*
 * Spawns a randomly tinted bubble every _spawnRate seconds at this object's height. Update
 * re-rolls randomX every frame, and the coroutine uses the latest value. _screenBounds.x is the
 * camera's right edge in world units, so the x range covers the view only when the camera is
 * centred on x = 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RandomSpawnMainMenu : MonoBehaviour
{
    [SerializeField] private float _spawnRate=1f;

    Vector2 _screenBounds;

    private float randomX;

    [SerializeField]
    GameObject _bubblePrefab;

    void Start()
    {
        _screenBounds = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, Camera.main.transform.position.z));
        StartCoroutine(Spawn());
    }

    void Update()
    {
        randomX = Random.Range(-_screenBounds.x, _screenBounds.x);
    }
    IEnumerator Spawn()
    {
        while (true)
        {
            GameObject bubble = Instantiate(_bubblePrefab, new Vector3(randomX, transform.position.y, 0), Quaternion.identity);
            bubble.GetComponent<SpriteRenderer>().color=Random.ColorHSV();
            yield return new WaitForSeconds(_spawnRate);
        }
    }
}
