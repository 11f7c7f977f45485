/*
 * Holds the space station objects and shows one of them at a time; currentStation records which.
 */
using UnityEngine;

public class SpaceStation : MonoBehaviour
{
    public GameObject[] _stations;
    public int currentStation;

    public void SelectStation(int i)
    {
        for (int s = 0; s < _stations.Length; s++)
        {
            _stations[s].active = (s == i);
        }
        currentStation = i;
    }
}
