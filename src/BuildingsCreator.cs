/*
 * At start, spawns one prefab picked at random from buildings.
 */
using UnityEngine;

public class BuildingsCreator : MonoBehaviour
{
    [SerializeField] GameObject[] buildings;

    private void Start()
    {
       Instantiate(buildings[Random.Range(0, buildings.Length)]);
    }
}
