/*
 * Empty MonoBehaviour: its Start and Update do nothing.
 */
using UnityEngine;

public class TruckPasePackage : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }
}
