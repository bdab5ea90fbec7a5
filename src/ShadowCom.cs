/*
 * Keeps a shadow under a target. The shadow sits at the target's XZ on the ground height and is
 * sized by how high the target is. CreateShadow loads the shadow prefab, reuses or adds the
 * component, and sets the size factor, target and ground. FixedUpdate then follows the target each
 * physics step and hides the shadow with a zero scale while the target is inactive.
 */
using UnityEngine;

public class ShadowCom : MonoBehaviour
{
    const string PROPRETY_SHADOW_PATH = "BallShadow";

    public Ground m_ground;
    float groundLayer;

    public Transform m_selfTrans;

    public Vector3 m_defaultScale = Vector3.one;
    public Transform m_target;

    public float m_plusValue = 2.5f;

    public void SetGroundLayer(int l)
    {
        groundLayer = l;
    }

    void Awake()
    {
        m_selfTrans = transform;
    }

    void FixedUpdate()
    {
        if (m_target != null && m_ground != null)
        {
            // Ground height is looked up at the shadow's own position from the previous step, and
            // 0.01 lifts it just above the surface.
            m_selfTrans.position = 
                new Vector3(m_target.position.x, m_ground.GetYByPos(m_selfTrans.position)+0.01f, m_target.position.z);
            if (m_target.gameObject.activeInHierarchy)
                transform.localScale = Vector3.one * (1 / (m_target.position.y - transform.position.y + 1)*m_plusValue);
            else
                transform.localScale = Vector3.zero;
        }
    }

    public static GameObject CreateShadow(float p, Transform t,Ground g)
    {
        var shadow = Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Prefab, PROPRETY_SHADOW_PATH);
        shadow.GetMissingComponent<ShadowCom>().m_plusValue = p;
        shadow.GetComponent<ShadowCom>().m_target = t;
        shadow.GetComponent<ShadowCom>().m_ground = g;
        return shadow;
    }
}
