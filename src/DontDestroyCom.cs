/*
 * Marks the GameObject carrying this component in Awake so it survives later scene loads.
 */
using UnityEngine;

public class DontDestroyCom : MonoBehaviour
{
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }
}
