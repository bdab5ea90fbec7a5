/*
 * Calls Init on the FlyToGround component of four assigned transforms in Awake, before any Start
 * runs.
 */
using UnityEngine;
public class Init : MonoBehaviour
{
    [SerializeField] Transform gm1;
    [SerializeField] Transform gm2;
    [SerializeField] Transform gm3;
    [SerializeField] Transform gm4;
    void Awake()
    {
        gm1.GetComponent<FlyToGround>().Init();
        gm2.GetComponent<FlyToGround>().Init();
        gm3.GetComponent<FlyToGround>().Init();
        gm4.GetComponent<FlyToGround>().Init();
    }
}
