/*
 * A component whose only method is an empty Start, so it adds no behaviour.
 */
using UnityEngine;

public class QuickRigCharacter_ReferenceCom : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
    }
}
