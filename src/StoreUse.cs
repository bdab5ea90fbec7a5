/*
 * Keeps this UI object over a world point. Each frame, once realPos is non-zero, it moves realPos
 * to targetTrans plus offset if a target is set, projects it to the screen with the main camera
 * and then into the UI camera's world space.
 */
using UnityEngine;

public class StoreUse : MonoBehaviour
{
    private GameObject player;
    private Vector3 cameraPos;
    public Vector3 realPos;

    public Transform targetTrans;
    public Vector3 offset;

    void Start()
    {
        player = FindObjectOfType<BasePlayerCtrl>().gameObject;
    }

    void Update()
    {
        if (realPos != Vector3.zero)
        {
            ResetPos();
        }
    }

    void ResetPos()
    {
        if (targetTrans != null)
        {
            realPos = targetTrans.position + offset;
        }
        cameraPos = Camera.main.WorldToScreenPoint(realPos);
        cameraPos = Mgr.uiMgr.GetUICam().ScreenToWorldPoint(cameraPos);
        transform.position = cameraPos;
    }
}
