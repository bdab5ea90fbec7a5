/*
 * Empty behaviour: Start and Update do nothing, so attaching it changes nothing.
 */
using UnityEngine;

public class BezierController : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
