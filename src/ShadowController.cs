/*
 * Gathers every material under this object whose shader is named "Custom/RuntimeShadow". Each
 * frame it feeds them this object's world position, the light's forward direction, a shadow plane
 * vector and fixed fade parameters. The list is rebuilt in Awake and whenever the OnMeshChange
 * event fires. The listener is removed in OnDestroy so the event does not reach a destroyed
 * component.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShadowController : MonoBehaviour
{
    /// <summary>
    /// Serialized, but RefreshRender clears it in Awake, so any materials assigned in the inspector
    /// are replaced by the scan.
    /// </summary>
    [SerializeField]
    private List<Material> m_LstMat = new List<Material>();
    
    // 光源
    [SerializeField]
    private GameObject m_Light;

    // 阴影层级
    [SerializeField]
    private Vector4 m_ShadowPlane = new Vector4(0, 0.4f, 0, 0);

    private void Awake()
    {
        RefreshRender();

        EvtDispatcher.AddListener(Events.OnMeshChange, OnMeshChange);
    }

    private void OnDestroy()
    {
        EvtDispatcher.RemoveListener(Events.OnMeshChange, OnMeshChange);
    }

    private void OnMeshChange( object[] param )
    {
        RefreshRender();
    }


    private void RefreshRender()
    {
        m_LstMat.Clear();

        // GetComponentsInChildren skips inactive children by default. Reading .materials gives
        // this renderer its own material instances, so the values set here do not touch the shared
        // material assets.
        MeshRenderer[] mrs = this.GetComponentsInChildren<MeshRenderer>();
        SkinnedMeshRenderer[] smrs = this.GetComponentsInChildren<SkinnedMeshRenderer>();

        for( int i = 0;  i < mrs.Length; i++ )
        {
            if( mrs[i] == null || mrs[i].materials == null )
            {
                continue;
            }

            for( int j = 0; j < mrs[i].materials.Length; j++ )
            {
                var mat = mrs[i].materials[j];

                // The shader name must match exactly. A renamed shader leaves the list empty and
                // nothing is updated.
                if (mat.shader.name == "Custom/RuntimeShadow" )
                {
                    m_LstMat.Add( mat );
                }
            }
        }

        for( int i = 0; i < smrs.Length; i++ )
        {
            if( smrs[i] == null || smrs[i].materials == null )
            {
                continue;
            }

            for( int j = 0; j < smrs[i].materials.Length; j++ )
            {
                var mat = smrs[i].materials[j];

                if (mat.shader.name == "Custom/RuntimeShadow")
                {
                    m_LstMat.Add(mat);
                }
            }
        }
    }

    private void Update()
    {
        UpdateShader();
    }

    private void UpdateShader()
    {
        // Without a light, none of the shader values are written, so they keep their last values.
        if (m_Light == null)
        {
            return;
        }

        foreach (var mat in m_LstMat)
        {
            if (mat == null)
            {
                continue;

            }

            mat.SetVector("_WorldPos", transform.position);

            // 计算投影向量
            mat.SetVector("_ShadowProjDir", m_Light.transform.forward);

            mat.SetVector("_ShadowPlane", m_ShadowPlane);

            // Constant fade values, written every frame along with the rest.
            mat.SetVector("_ShadowFadeParams", new Vector4(1, 0.9f, 0.8f, 0.7f));
        }
    }
}
