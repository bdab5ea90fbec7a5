/*
 * Runs every finished camera image through material m: Start pushes newColor and distance into its
 * _Color and _ChangeDis properties and turns on the depth texture, then each frame is blitted
 * through it.
 */
using UnityEngine;
using DG.Tweening;
public class TestMainCame : MonoBehaviour
{
    public Material m;
    Camera mainCamera;
    public Color newColor;
    public float distance;
    // Start is called before the first frame update
    void Start()
    {
        m.SetColor("_Color", newColor);
        m.SetFloat("_ChangeDis", distance);
        GetComponent<Camera>().depthTextureMode = DepthTextureMode.Depth ;
    }
    // Update is called once per frame
    void Update()
    {
    }
    //OnRenderImage函数会在所有的不透明和半透明Pass执行完毕后被调用，以此来对最终的渲染图像进行处理
    private void OnRenderImage(RenderTexture src, RenderTexture dest)
    {
        Graphics.Blit(src, dest, m);
    }
}
