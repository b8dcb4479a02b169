/*
 * A Unity MonoBehaviour whose Start and Update callbacks run no code when Unity calls them.
 */
using UnityEngine;

public class waypoints : MonoBehaviour
{

    void Start()
    {

    }

    void Update()
    {

    }
}
