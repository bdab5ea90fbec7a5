/*
 * Moves a newly spawned object along a fixed curve from a spawn point down to the ground. Init
 * turns the children of a control-point holder into pointCount samples of a curve. Fly starts a
 * coroutine that steps the object one sample per frame for 2.2 seconds. Each component runs one
 * flight at a time, and the editor draws the sampled curve as a yellow line.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FlyToGround : MonoBehaviour
{
    public bool isNeedGetPoint = true;

    [SerializeField]
    private List<Transform> point_tranList = new List<Transform>();

    [SerializeField]
    private Transform points;

    [SerializeField]
    private List<Vector3> line_pointList;

    [SerializeField]
    private GameObject chicken;
    [SerializeField]
    private float time0;

    [SerializeField]
    private float timer;

    [SerializeField]
    private int pointCount = 100;

    [SerializeField]
    private int item = 1;

    [SerializeField]
    private bool isTrue;

    private IEnumerator Ce;

    void Awake()
    {
        if (isNeedGetPoint)
        {
            // The first child holds the control points, which are read in hierarchy order.
            points = transform.GetChild(0);
        }

        item = 1;
    }

    private void Start()
    {
        Init();
    }

    public void Init()
    {
        if (null != points)
        {
            // Control points are gathered only once, but the sample list is rebuilt on every call.
            if (point_tranList.Count == 0)
            {
                foreach (Transform item in points)
                {
                    point_tranList.Add(item);
                }
                
            }
        }

        line_pointList = new List<Vector3>();
        // Each sample runs de Casteljau's method on the first six control points, which gives a
        // fifth-degree Bézier curve. With the default of 100, t = i/pointCount runs from 0 to
        // 0.99, so the last control point itself is never sampled.
        for (int i = 0;  point_tranList.Count!=0&&i < pointCount; i++)
        {
            //将点加入列表   
            Vector3 p1=  Vector3.Lerp(point_tranList[0].position, point_tranList[1].position, (float)i / (float)pointCount);
            Vector3 p2=  Vector3.Lerp(point_tranList[1].position, point_tranList[2].position, (float)i / (float)pointCount);
            Vector3 p3=  Vector3.Lerp(point_tranList[2].position, point_tranList[3].position, (float)i / (float)pointCount);
            Vector3 p4=  Vector3.Lerp(point_tranList[3].position, point_tranList[4].position, (float)i / (float)pointCount);
            Vector3 p5=  Vector3.Lerp(point_tranList[4].position, point_tranList[5].position, (float)i / (float)pointCount);
         
            Vector3 p6=  Vector3.Lerp(p1, p2, (float)i / (float)pointCount);
            Vector3 p7=  Vector3.Lerp(p2, p3, (float)i / (float)pointCount);
            Vector3 p8=  Vector3.Lerp(p3, p4, (float)i / (float)pointCount);
            Vector3 p9=  Vector3.Lerp(p4, p5, (float)i / (float)pointCount);
         
            Vector3 p10 = Vector3.Lerp(p6, p7, (float)i / (float)pointCount);
            Vector3 p11 = Vector3.Lerp(p7, p8, (float)i / (float)pointCount);
            Vector3 p12 = Vector3.Lerp(p8, p9, (float)i / (float)pointCount);
         
            Vector3 p13 = Vector3.Lerp(p10, p11, (float)i / (float)pointCount);
            Vector3 p14 = Vector3.Lerp(p11, p12, (float)i / (float)pointCount);
            Vector3 p15 = Vector3.Lerp(p13, p14, (float)i / (float)pointCount);
         
            line_pointList.Add(p15);   
            
        }
        // isTrue marks a full sample list, so Fly and FlyE skip rebuilding it.
        if (line_pointList.Count == pointCount)
        {
            isTrue = true;
        }
    }

    private void Update()
    {
    }

    IEnumerator FlyE(GameObject chicken)
    {
        if (!isTrue)
        {
            Init();
        }
        while (timer < 2.2f)
        {
            timer += Time.deltaTime;
            // Each frame the position sits just past sample item-1, a 2*deltaTime step (about 3%
            // at 60 fps) toward the next sample, and item advances by one. At 60 fps item reaches
            // 99 in about 1.6 s, and the object rests near the last sample for the rest of the 2.2
            // s. The samples are world positions, which match localPosition for an object with no
            // parent, as the coop spawns them.
            chicken.transform.localPosition = Vector3.Lerp(line_pointList[item - 1], line_pointList[item], 2f * Time.deltaTime);
            if (item < line_pointList.Count - 1)
            {
                item++;
            }
            yield return new WaitForEndOfFrame();
        }
        timer = 0;
        item = 1;
    }

    public void Fly(GameObject chicken)
    {
        // Init runs here too because Fly can be called before this component's Start, as when a
        // coop spawns hens in its OnEnable.
        if (!isTrue)
        {
            Init();
        }

        // Starting a new flight cancels any flight still running here, so a spawn point moves only
        // its latest object.
        if (Ce != null)
        {
            StopCoroutine(Ce);
        }
        timer = 0;
        item = 1;
        Ce = FlyE(chicken);
        StartCoroutine(Ce);
    }

    void OnDrawGizmos()
    {
        // Rebuilding on every gizmo draw keeps the yellow line in step with control points moved
        // in the editor.
        Init();
        Gizmos.color = Color.yellow;
        for (int i = 0; i < line_pointList.Count - 1; i++)
        {
            Gizmos.DrawLine(line_pointList[i], line_pointList[i + 1]);
        }
    }
}
