/*
 * Holds egg, package and feed counts as fields set in the inspector.
 */
using UnityEngine;

public class PassInfo : MonoBehaviour
{
    //显示需要的蛋的数量
    public int eggNum;
    public int packageNum;
    public int feedNum;
}
