using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Drops the falling pieces and meteorites across the top of the view, one every
/// consecutiveObjDelay seconds, and the pieces that destroyed alien ships leave behind.
/// </summary>
public class SpawnObj : MonoBehaviour
{
    public static SpawnObj soInstance;

    public float consecutiveObjDelay = 3f;

    /// <summary>
    /// The 13 pieces in SpawnFromUFO's order: the numbers 1 to 9, then + - x ÷.
    /// </summary>
    public GameObject[] fallingObjects;
    public GameObject meteorite;

    private List<GameObject> _list;

    void Start()
    {
        soInstance = this;
        _list = new List<GameObject>();
    }

    /// <summary>
    /// (Re)starts the one spawning loop at the current delay.
    /// </summary>
    void instantiate()
    {
        StopAllCoroutines();
        StartCoroutine(spawn());
    }

    IEnumerator spawn()
    {
        yield return new WaitForSeconds(consecutiveObjDelay);

        // In gun mode the aliens have taken every piece: only meteorites fall.
        GameObject item = meteorite;
        if (PlayerController.pcInstance.gameMode != 3)
        {
            int choice = Random.Range(0, fallingObjects.Length + 1);
            if (choice < fallingObjects.Length)
            {
                item = fallingObjects[choice];
            }
        }

        Vector3 top = Camera.main.ViewportToWorldPoint(new Vector3(Random.Range(0f, 1f), 1f, 0f));
        _list.Add(Instantiate(item, new Vector3(top.x, top.y, 0), Quaternion.identity));
        StartCoroutine(spawn());
    }

    /// <summary>
    /// Stops the loop and destroys everything spawned.
    /// </summary>
    void destroyAll()
    {
        StopAllCoroutines();
        foreach (GameObject x in _list)
        {
            Destroy(x);
        }
        _list.Clear();
    }

    /// <summary>
    /// Drops piece num (1 to 13) at position; 0 drops nothing.
    /// </summary>
    public void SpawnFromUFO(int num, Vector3 position)
    {
        if (num > 0)
        {
            _list.Add(Instantiate(fallingObjects[num - 1], position, Quaternion.identity));
        }
    }
}
