/*
 * Shows one randomly chosen child alien of a pooled group each time the group spawns, and hides
 * them all on despawn.
 */
using UnityEngine;

public class AlienManager : MonoBehaviour
{
    public int _numOfAliens;

    private void Awake()
    {
        _numOfAliens = transform.childCount;
    }

    void OnSpawned()
    {
        // Integer Range excludes its upper bound, so rnd is 0 to 5 and at most one child index
        // matches it.
        int rnd = Random.Range(0, 6);

        for (int i = 0; i < transform.childCount; i++)
        {
            if (i == rnd)
            {
                transform.GetChild(i).gameObject.SetActiveRecursively(true);
            }
            else
            {
                transform.GetChild(i).gameObject.SetActiveRecursively(false);
            }
        }
    }

    private void OnDespawned()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActiveRecursively(false);
        }
    }
}
