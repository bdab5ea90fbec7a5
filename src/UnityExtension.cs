/*
 * Extension methods for Unity transforms, GameObjects, vectors, animators and strings. The
 * position setters rebuild the whole vector because Transform.position returns a copy. The
 * hierarchy helpers either walk children breadth-first or climb parents. The area checks first
 * gather components through a sphere overlap, then filter them by geometry on the flat XZ plane.
 * DistanceXZ, DistanceXY and GetInCircle overwrite two shared static vectors before each use, and
 * GetGroundPos writes a static hit field, so no state carries over between calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class UnityExtension
{
    public static RectTransform rectTransform(this Component com)
    {
        return com.transform as RectTransform;
    }

    public static void SetX(this Transform trans, float x)
    {
        trans.position = new Vector3(x, trans.position.y, trans.position.z);
    }
    /// <summary>
    /// Swaps two entries of a non-generic list through object, so value-type elements are boxed.
    /// Both reads happen before any write, so an index out of range throws with the list unchanged.
    /// </summary>
    public static void SwitchAt(this IList list, int i1, int i2)
    {
        object a = list[i1];
        list[i1] = list[i2];
        list[i2] = a;
    }
    public static void SetY(this Transform trans, float y)
    {
        trans.position = new Vector3(trans.position.x, y, trans.position.z);
    }
    public static void SetZ(this Transform trans, float z)
    {
        trans.position = new Vector3(trans.position.x, trans.position.y, z);
    }
    public static void SetLocalX(this Transform trans, float x)
    {
        trans.localPosition = new Vector3(x, trans.localPosition.y, trans.localPosition.z);
    }
    public static void SetLocalY(this Transform trans, float y)
    {
        trans.localPosition = new Vector3(trans.localPosition.x, y, trans.localPosition.z);
    }
    public static void SetLocalZ(this Transform trans, float z)
    {
        trans.localPosition = new Vector3(trans.localPosition.x, trans.localPosition.y, z);
    }
    /// <summary>
    /// Gives the target the transform's own height, so the object turns only around the vertical
    /// axis and does not tilt.
    /// </summary>
    public static void LookAtXZ(this Transform trans, Vector3 target)
    {
        trans.LookAt(new Vector3(target.x, trans.position.y, target.z));
    }
    /// <summary>
    /// Rotates fully to obtain the target rotation, then blends back from the old one. A lerp of 0
    /// keeps the old rotation, 1 ends facing the target, and Quaternion.Lerp clamps values outside
    /// 0..1.
    /// </summary>
    public static void LookAtXZLerp(this Transform trans, Vector3 target, float lerp)
    {
        Quaternion old = trans.rotation;
        trans.LookAtXZ(target);
        Quaternion newq = trans.rotation;
        trans.rotation = Quaternion.Lerp(old, newq, lerp);
    }
    public static void LookAtLerp(this Transform trans, Vector3 target, float lerp)
    {
        Quaternion old = trans.rotation;
        trans.LookAt(target);
        Quaternion newq = trans.rotation;
        trans.rotation = Quaternion.Lerp(old, newq, lerp);
    }
    /// <summary>
    /// 逐层遍历go及其下的所有孩子，对每个对象调用一次handle
    /// </summary>
    /// <param name="go">要遍历的根节点</param>
    /// <param name="handle">处理孩子的回调</param>

    public static void IterateGameObject(this GameObject go, Action<GameObject> handle)
    {

        // The walk is breadth-first: a node's children are queued before handle runs on it, so
        // every node at one depth is handled before the next depth. With a null handle the tree is
        // still walked, but nothing is done.
        Queue que = new Queue();
        que.Enqueue(go);
        while (que.Count != 0)
        {
            var obj = (GameObject)que.Dequeue();
            foreach (Transform child in obj.transform)
            {
                que.Enqueue(child.gameObject);
            }
            if (null != handle)
            {
                handle(obj);
            }

        }

    }
    /// <summary>
    /// 逐层遍历go及其下的所有孩子，对每个对象调用一次handle，并传入其相对go的路径
    /// </summary>
    /// <param name="go">要遍历的根节点</param>
    /// <param name="handle">处理孩子的回调</param>

    public static void IterateGameObject(this GameObject go, Action<GameObject, string> handle)
    {

        Queue que = new Queue();
        que.Enqueue(go);
        while (que.Count != 0)
        {
            var obj = (GameObject)que.Dequeue();
            foreach (Transform child in obj.transform)
            {
                Debug.Log(child.name);
                que.Enqueue(child.gameObject);

            }
            if (null != handle)
            {
                // The path is rebuilt from each node up to go, and go itself gets an empty path.
                string path = GetPath(go, obj);
                handle(obj, path);
            }


        }

    }
    /// <summary>
    /// 获取相对路径
    /// </summary>
    public static string GetPath(this GameObject root, GameObject start)
    {
        // Walks from start up through its parents, prefixing each name until root is reached; root
        // A and start A/B/C give "B/C". If start is not under root, the walk stops at the topmost
        // ancestor and every name on the way is included.
        if (root != start)
        {
            GameObject cur = start;
            string path = cur.name;
            while (cur != root && cur != null && cur.transform.parent != null)
            {
                cur = cur.transform.parent.gameObject;
                if (cur != root)
                {
                    Debug.Log(cur.name + "==" + root.name);
                    path = cur.name + "/" + path;
                }
            }
            return path;
        }
        else
        {
            return "";
        }


    }
    /// <summary>
    /// 获得对象到根节点的路径，用于查找子对象用
    /// </summary>
    /// <param name="_tra">当前路径</param>
    /// <returns>返回用于transform.Find查找子对象的路径字符串</returns>	
    public static string GetPathToRoot(this Transform _tra)
    {
        if (_tra == null)
        {
            Debug.Log("对象为空");//检测一下是不是物体没有得到
            return "";
        }

        string path = _tra.name;							//初始路径为物体的名称
        Transform _tra2 = _tra;
        string l = "/";										//这个是斜线，可改为符合你路径读取的斜线

        // Unlike GetPath, the result includes the topmost ancestor: C under B under A gives
        // "A/B/C".
        while (_tra2.parent != null)				//在父物体不为null的情况下
        {
            _tra2 = _tra2.parent;					//变量_tra2赋值其父物体
            path = path.Insert(0, _tra2.name + l);        //将_tra2的名称和/插入路径中的0位置
        }

        return path.ToString();
    }

    public static Vector3 GetGroundPos(this Vector3 p, int groundLayer)
    {
        // The segment runs from 10000 units above p to 10000 below, with mask 2^groundLayer, so
        // layer 8 gives 256. The result sits 0.03 above the hit point. If nothing on that layer is
        // crossed, p is returned unchanged.
        if (Physics.Linecast(p + new Vector3(0, 10000, 0), p + new Vector3(0, -10000, 0), out hit, (int)Mathf.Pow(2, groundLayer)))
        {
            return new Vector3(p.x, hit.point.y + 0.03f, p.z);
        }

        return p;
    }
    private static Ray ray;
    /// <summary>
    /// Written by the Linecast in GetGroundPos and read right after it.
    /// </summary>
    private static RaycastHit hit;
    public static void SetAllLayer(this GameObject go, int layer)
    {
        // Uses the breadth-first walk, so go and every descendant get the layer.
        go.IterateGameObject(
            g =>
            {
                g.layer = layer;
            }
        );
    }
    private static Vector2 p1;
    private static Vector2 p2;
    public static float DistanceXZ(this Vector3 pos, Vector3 target)
    {
        p1.x = pos.x; p1.y = pos.z; p2.x = target.x; p2.y = target.z;
        return Vector2.Distance(p1, p2);
    }
    public static float DistanceXY(this Vector3 pos, Vector3 target)
    {
        p1.x = pos.x; p1.y = pos.y; p2.x = target.x; p2.y = target.y;
        return Vector2.Distance(p1, p2);
    }
    public static void Reset(this GameObject go)
    {
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        go.transform.localRotation = Quaternion.Euler(0, 0, 0);
    }
    public static GameObject CreateGameObject(this GameObject go, string name)
    {
        // The parent is set before Reset runs, so the zeroed local values put the child at the
        // parent's origin, with the parent's rotation and scale.
        GameObject childGO = new GameObject(name) { transform = { parent = go.transform } };
        childGO.Reset();
        return childGO;
    }
    public static void MoveToPerFrame(this Transform t, Vector3 p, float speed)
    {
        // Each call moves speed * deltaTime toward p, so speed is in units per second. A step
        // longer than the remaining distance ends exactly at p, and at p the transform stays put.
        t.position = Vector3.MoveTowards(t.position, p, speed * Time.deltaTime);
    }

    /// <summary>
    /// 删除父对象下的所有子对象
    /// </summary>
    public static void DeleteAllChildren(this Transform t)
    {
        // Destroy takes effect at the end of the frame, so childCount and the indexes stay valid
        // during the loop, and the children are still present right after it returns.
        for (int i = t.childCount - 1; i > -1; i--)
        {
            UnityEngine.Object.Destroy(t.GetChild(i).gameObject);
        }
    }
    /// <summary>
    /// 从自身开始获取组件，没有则到父节点获取。（一层一层的往上）拿到需要的组件后就不会再往上寻找了
    /// </summary>
    /// <param name="go">开始查找的对象</param>
    public static T GetComFromParent<T>(this GameObject go) where T : Component
    {
        // The queue never holds more than one transform, so this climbs from go itself through
        // each parent. It returns the first match, or null once the top of the hierarchy has none.
        Queue<Transform> queue = new Queue<Transform>();
        queue.Enqueue(go.transform);
        while (queue.Count > 0)
        {
            Transform curTran = queue.Dequeue();
            if (curTran.GetComponent<T>() != null) return curTran.GetComponent<T>();
            else if (curTran.parent != null) queue.Enqueue(curTran.parent);
            else break;

        }
        return null;
    }
    /// <summary>
    /// 简单向量分量相乘
    /// </summary>
    public static Vector3 SimplePlus(this Vector3 v1, Vector3 v)
    {
        return new Vector3(v1.x * v.x, v1.y * v.y, v1.z * v.z);
    }
    /// <summary>
    /// 从父节点获取组件。（一层一层的往上）拿到需要的组件后就不会再往上寻找了
    /// </summary>
    public static T GetParentComponent<T>(this Transform t) where T : Component
    {
        // Recursive and starting at the parent, so a component on t itself is ignored.
        if (t.parent == null)
            return null;
        if (t.parent.GetComponent<T>() != null)
        {
            return t.parent.GetComponent<T>();
        }
        return t.parent.GetParentComponent<T>();
    }
    /// <summary>
    /// Returns the existing component or adds one, so repeated calls give the same instance.
    /// </summary>
    public static T GetMissingComponent<T>(this GameObject g) where T : Component
    {
        T v = g.GetComponent<T>();
        if (v == null)
        {
            v = g.AddComponent<T>();
        }
        return v;
    }
    public static T GetMissingComponent<T>(this Transform g) where T : Component
    {
        T v = g.GetComponent<T>();
        if (v == null)
        {
            v = g.gameObject.AddComponent<T>();
        }
        return v;
    }
    /// <summary>
    /// 重置transform到初始状态
    /// </summary>
    public static void ResetTransformView(this Transform t)
    {
        // Same result as Reset on the GameObject.
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
    }
    /// <summary>
    /// False when any component is NaN or infinite.
    /// </summary>
    public static bool IsLegal(this Vector3 v)
    {
        return !float.IsNaN(v.x) && !float.IsNaN(v.y) && !float.IsNaN(v.z) &&
                               !float.IsInfinity(v.x) && !float.IsInfinity(v.y) && !float.IsInfinity(v.z);
    }
    public static void ForceCrossFade(this Animator animator, string name, float transitionDuration, int layer = 0, float normalizedTime = Mathf.NegativeInfinity)
    {
        // Update(0) refreshes the state info without advancing time. If no transition is running,
        // the next-state hash is 0 and the cross-fade starts at once. Otherwise the animator first
        // jumps to the transition's target state and applies it, so the new cross-fade starts from
        // a settled state.
        animator.Update(0);
        if (animator.GetNextAnimatorStateInfo(layer).fullPathHash == 0)
        {
            animator.CrossFade(name, transitionDuration, layer, normalizedTime);
        }
        else
        {
            animator.Play(animator.GetNextAnimatorStateInfo(layer).fullPathHash, layer);
            animator.Update(0);
            animator.CrossFade(name, transitionDuration, layer, normalizedTime);
        }
    }
    /// <summary>
    /// 获取材质
    /// </summary>
    public static Material GetMaterial(this Renderer render)
    {
        // Returns the shared material, so changes affect every renderer that uses it.
        return render.sharedMaterial;
    }
    /// <summary>
    /// 球形检测
    /// </summary>
    /// <param name="startPos">发起检查位置</param>
    /// <param name="radius">检测半径</param>
    public static List<T> CheckInSphere<T>(this Vector3 startPos, float radius) where T : Component
    {
        List<T> targetList = new List<T>();
        // The overlap radius is half the argument, so the argument acts as a diameter: 4 checks
        // within 2 units. Only components on the collider's own GameObject are found.
        Collider[] cols = Physics.OverlapSphere(startPos, radius / 2);
        foreach (var item in cols)
        {
            T t = item.gameObject.GetComponent<T>();
            if (t != null)
            {
                targetList.Add(t);
            }
        }
        return targetList;
    }
    /// <summary>
    /// 扇形（三角形）检测
    /// </summary>
    /// <param name="startPos">发起检测位置</param>
    /// <param name="endPos">检测方向上的终点</param>
    /// <param name="angle">扇形夹角</param>
    public static List<T> CheckInTriangle<T>(this Vector3 startPos, Vector3 endPos, float angle) where T : Component
    {
        float distance = Vector3.Distance(startPos, endPos);
        // Passes distance * 2, which CheckInSphere halves, so the candidates lie within distance
        // of startPos.
        List<T> targetList = CheckInSphere<T>(startPos, distance * 2);
        Quaternion rot = default(Quaternion);
        rot.SetFromToRotation(Vector3.forward, (endPos - startPos).normalized);
        // l and r turn the forward direction by half the angle each way around the vertical axis,
        // and b and bt are the edge ends at the same distance. With angle 60 and distance 10, the
        // edges lie 30 degrees off the centre line and are 10 units long.
        Quaternion l = rot * Quaternion.AngleAxis(angle / 2, Vector3.up);
        Quaternion r = rot * Quaternion.AngleAxis(angle / 2, Vector3.down);

        Vector3 b = startPos + r * Vector3.forward * distance;
        Vector3 bt = startPos + l * Vector3.forward * distance;

        // Keeps a target that lies in either triangle (b, endPos, startPos) or (bt, endPos,
        // startPos) on XZ. The far sides run from b to endPos to bt, not along an arc. Removing
        // backwards keeps the unvisited indexes valid.
        for (int i = targetList.Count - 1; i > -1; i--)
        {



            if (!targetList[i].transform.position.IsINTriangle(b, endPos, startPos) && !targetList[i].transform.position.IsINTriangle(bt, endPos, startPos))
            {
                targetList.Remove(targetList[i]);
            }
        }
        return targetList;
    }
    /// <summary>
    /// Area-sum test on XZ: the point is inside when the three triangles it forms with the corners
    /// add up to the full area, within 0.01. For corners (0,0), (2,0), (0,2), the point (0.5,0.5)
    /// gives 0.5 + 0.5 + 1 = 2, which equals the full area. The point (2,2) gives 6 and is outside.
    /// </summary>
    static bool IsINTriangle(this Vector3 point, Vector3 v0, Vector3 v1, Vector3 v2)
    {
        float px = point.x;
        float py = point.z;

        float x0 = v0.x;
        float y0 = v0.z;
        float x1 = v1.x;
        float y1 = v1.z;
        float x2 = v2.x;
        float y2 = v2.z;
        float f = TriangleArea(x0, y0, x1, y1, x2, y2);
        float s = TriangleArea(x0, y0, x1, y1, px, py) + TriangleArea(x0, y0, px, py, x2, y2) + TriangleArea(px, py, x1, y1, x2, y2);
        if (Mathf.Abs(f - s) > 0.01f)
            return false;
        return true;
    }
    static float TriangleArea(float v0x, float v0y, float v1x, float v1y, float v2x, float v2y)
    {
        // Shoelace formula: half the absolute cross product of two edges.
        return Mathf.Abs((v0x * v1y + v1x * v2y + v2x * v0y - v1x * v0y - v2x * v1y - v0x * v2y) / 2);
    }
    public static List<T> CheckInRect<T>(this Vector3 startPos, Vector3 endPos, float width) where T : Component
    {
        float distance = Vector3.Distance(startPos, endPos);
        // finalDis is the distance from startPos to a far corner; length 4 and width 6 give
        // sqrt(16 + 9) = 5. The sphere, centred at the midpoint, gathers candidates within that
        // distance.
        float finalDis = Mathf.Sqrt(distance * distance + width * width / 4);
        List<T> targetList = CheckInSphere<T>((startPos + endPos) / 2, finalDis * 2);
        List<T> finalTargetList = new List<T>();
        Quaternion rot = Quaternion.LookRotation(endPos - startPos);
        // l and r sit half the width to each side of startPos, and b lies the full distance ahead
        // toward endPos.
        Vector3 l = startPos + rot * Vector3.left * width / 2;
        Vector3 r = startPos + rot * Vector3.right * width / 2;
        Vector3 b = startPos + rot * Vector3.forward * distance;

        for (int i = targetList.Count - 1; i > -1; i--)
        {
            Vector3 d1 = (endPos - startPos).normalized;
            Vector3 d2 = targetList[i].transform.position - startPos;
            // Skips targets behind startPos along the direction.
            if (Vector3.Dot(d1, d2) < 0)
                continue;

            Vector3 pos = targetList[i].transform.position;
            Vector3 p1 = pos - l;
            Vector3 p2 = pos - r;
            Vector3 p3 = pos - b;
            Vector3 w1 = startPos - l;
            Vector3 w2 = startPos - r;
            Vector3 w3 = startPos - b;
            // Each angle of at most 90 degrees means the target is not beyond that side's plane:
            // the left one through l, the right one through r, and the far one through b. Together
            // with the dot test, this leaves the rectangle of the given width from startPos to
            // endPos. Because the loop runs backwards, results come in reverse overlap order.
            if (Vector3.Angle(p1, w1) <= 90 && Vector3.Angle(p2, w2) <= 90 && Vector3.Angle(p3, w3) <= 90)
            {
                finalTargetList.Add(targetList[i]);
            }

        }
        return finalTargetList;
    }

    /// <summary>
    /// Even-odd ray test on XZ, with the vertices given in order. Starting with the last vertex as
    /// the previous point closes the polygon. Each edge that straddles the point's z and is crossed
    /// at a larger x flips the result. For the square (0,0), (2,0), (2,2), (0,2) and the point
    /// (1,1), only the x = 2 edge counts, so there is one flip and the point is inside. An empty
    /// list gives false.
    /// </summary>
    public static bool IsInArea(this Vector3 p, List<Vector3> pos)
    {
        if (pos.Count > 0)
        {
            var npol = pos.Count;
            int j = 0;
            bool c = false;
            float x = p.x, z = p.z;
            var d = pos[npol - 1];
            float p0x, p0z, p1x = d.x, p1z = d.z;
            while (j < npol)
            {
                p0x = p1x;
                p0z = p1z;
                d = pos[j++];
                p1x = d.x;
                p1z = d.z;
                // The straddle test is evaluated first and && short-circuits, so the division runs
                // only when p0z and p1z differ.
                c ^= (p1z > z) ^ (p0z > z) && (x - p1x < (z - p1z) * (p0x - p1x) / (p0z - p1z));
            }

            return c;

        }
        return false;
    }

    public static Vector2 IgnoreY(this Vector3 p)
    {
        return new Vector2(p.x, p.z);
    }
    public static Vector3 GetVerticalPointOfLine(this Vector3 p, Vector3 p1, Vector3 p2)
    {
        // Finds the foot of the perpendicular from p to the line through p1 and p2 on XZ, keeping
        // y from p. deltaZ holds the x difference; a NaN or 0 there becomes 0.01, so a line of
        // constant x is treated as very steep.
        float deltaZ = (p2.x - p1.x);

        if (deltaZ != deltaZ || deltaZ == 0)
        {
            deltaZ = 0.01f;
        }
        float kk = (p2.z - p1.z) / deltaZ;
        kk = Mathf.Clamp(kk, float.MinValue, float.MaxValue);
        Vector3 p3 = p;
        // A slope of 0 means constant z, so the foot lies straight across at p1.z.
        if (kk == 0)
        {
            p3.x = p.x;
            p3.z = p1.z;
        }
        else
        {
            // Example: p1 (0,0) and p2 (2,2) give slope 1. For p (2,0), x = (0 + 2 + 0 - 0) / 2 =
            // 1 and z = -(1 - 2) + 0 = 1, so the foot is (1,1).
            p3.x = (float)((kk * p1.x + p.x / kk + p.z - p1.z) / (1 / kk + kk));
            p3.z = (float)(-1 / kk * (p3.x - p.x) + p.z);
        }
        return p3;
    }

    public static Vector3 GetCenter(this List<Vector3> vets)
    {
        float x = 0;
        float z = 0;
        for (int i = 0; i < vets.Count; i++)
        {
            x += vets[i].x;
            z += vets[i].z;
        }
        // Averages x and z and takes y from the first point; an empty list throws at vets[0].
        return new Vector3(x / vets.Count, vets[0].y, z / vets.Count);
    }

    /// <summary>
    /// Z旋转角度制
    /// </summary>
    public static float GetZRotAngle(this Quaternion rot)
    {
        // eulerAngles already lies in 0..360, so the loops only act on values outside that range.
        float ra = rot.eulerAngles.z;
        for (; ra > 360; ra -= 360) ;
        for (; ra < 0; ra += 360) ;
        return ra;
    }

    public static bool GetInCircle(this Vector3 point, Vector3 circleCenter, float radius)
    {
        p1.x = circleCenter.x;
        p1.y = circleCenter.z;

        p2.x = point.x;
        p2.y = point.z;

        // Inclusive: a point exactly radius away on XZ counts as inside.
        return Mathf.Pow((Mathf.Pow(p1.x - p2.x, 2) + Mathf.Pow(p1.y - p2.y, 2)), 0.5f) <= radius;
    }
    /// <summary>
    /// 在unity中使用Substring取两个索引之间的子字符串就不会觉得那么难用了
    /// </summary>
    public static string SubStringFromStartToEnd(this string txt, int startIndex, int endIndex)
    {
        // endIndex is exclusive: ("abcdef", 1, 4) gives "bcd". An endIndex below startIndex gives
        // a negative length and throws.
        return txt.Substring(startIndex, endIndex - startIndex);
    }
}
