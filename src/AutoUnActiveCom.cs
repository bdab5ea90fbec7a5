/*
 * Hides its game object once destroySec of TimeScaleStatic game time has passed since Start, by
 * destroying itself and deactivating the object in OnDestroy.
 */
using UnityEngine;

public class AutoUnActiveCom : MonoBehaviour
{
    //开始秒数
    float startSec;  
    public float destroySec;
    void Start()
    {
        startSec = TimeScaleStatic.inst.GetGameTime();
    }

    void FixedUpdate()
    {
        if (TimeScaleStatic.inst.GetGameTime() - startSec >= destroySec)
        {
            DoActive();
        }
    }


    void DoActive()
    {
        Destroy(this);
    }

    private void OnDestroy()
    {
        gameObject.SetActive(false);
    }
}
