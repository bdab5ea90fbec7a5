/*
 * On every particle hit on an object whose name starts with GangJin, grows that object's first
 * child by 0.01 on every axis, until its y scale reaches 1.
 */
using UnityEngine;

public class CementEffectDetect : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void OnParticleCollision(GameObject other)
    {
        Detect(other);
    }

    void Detect(GameObject go)
    {
        if (go.name.StartsWith("GangJin"))
        {
            if (go.transform.GetChild(0).localScale.y < 1)
                go.transform.GetChild(0).localScale += Vector3.one * 0.01f;
        }
    }
}
