/*
 * Draws the worker's hose each frame in a LineRenderer as a quadratic Bézier curve. The curve runs
 * from the LineRender transform to the right hand and sags toward a control point 10 units below
 * the start. The component also starts or stops the cement particles held in that hand on request.
 */
using UnityEngine;

public class ConstructionManCom : MonoBehaviour
{
    public float MoveSpeed = 0.1f;
    public float RotSpeed = 1.0f;

    public Transform LineRender;
    public Transform RightHandTransform;
    public ParticleSystem cementEffect;

    private Transform m_Transform;
    Coroutine playEffectCoroutine;
    private LineRenderer line;
    private Vector3 bezierControlPoint;
    private int resolution = 8;

    private Vector3[] _path;

    private bool curOpenCement = false;

    // Start is called before the first frame update
    void Start()
    {
        m_Transform = this.transform;
        line = LineRender.GetComponent<LineRenderer>();
        cementEffect = RightHandTransform.GetComponentInChildren<ParticleSystem>();
    }

    // Update is called once per frame
    void Update()
    {
        bezierControlPoint = LineRender.position + Vector3.up * -10;
        _path = new Vector3[resolution];
        for (int i = 0; i < resolution; i++)
        {
            float t = (float)i / (float)(resolution - 1);
            // t runs in even steps from 0 up to 1 over the points; the last is forced to 1 so
            // the hose ends exactly at the hand.
            if (i == resolution - 1) t = 1.0f;
            _path[i] = this.GetBezierPoint(t, LineRender.position, bezierControlPoint, RightHandTransform.position);
        }

        line.positionCount = _path.Length;
        line.SetPositions(_path);
    }

    public Vector3 GetBezierPoint(float t, Vector3 start, Vector3 center, Vector3 end)
    {
        // At t 0.5 the point is 0.25 of start, plus 0.5 of the control point, plus 0.25 of end.
        return (1 - t) * (1 - t) * start + 2 * t * (1 - t) * center + t * t * end;
    }

    public void ChangeCementEffect(bool index)
    {
        if (index)
        {
            curOpenCement = true;
            cementEffect.Play();
        }
        else { 
            curOpenCement = false;
            cementEffect.Stop();
        }
    }
}
