/*
 * Every frame, publishes this object's world position as the global shader vector _PlayerPos.
 */
using UnityEngine;

public class GiveGrassPos : MonoBehaviour
{
    private Vector3 playerPos;

    private void Update()
    {
        playerPos = transform.position;
        Shader.SetGlobalVector("_PlayerPos", playerPos);
    }
}
