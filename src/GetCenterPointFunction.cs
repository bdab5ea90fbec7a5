/*
 * Finds the middle of a flat outline's bounding box, its area-weighted centre, and whether a point
 * falls inside that bounding box. The Vector3 overloads project each point onto the x/z plane,
 * copying x into Vector2.x and z into Vector2.y, then run the same logic as the Vector2 paths. The
 * four GetMin/GetMax scans feed both the middle point and the containment test, so all of them
 * share one rule: an empty outline yields bounds of 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class GetCenterPointFunction {


	//定义凸包多边形的顶点集合，  
	//凸包多边形的重心（x坐标为经度，y坐标为纬度）

	public static Vector2 GetCenterPoint(List<Vector2> mPoints) {
		// The midpoint of the x range goes into the returned x and the midpoint of the y range
		// into y. For (0,0),(4,0),(4,2) this gives (2,1), and an empty list gives (0,0).
		float cY = (GetMinX(mPoints) + GetMaxX(mPoints)) / 2f;
        float cX = (GetMinY(mPoints) + GetMaxY(mPoints)) / 2f;
        return new Vector2(cY, cX);
	}

    /// <summary>
    /// Same midpoint after projecting onto x/z, so the returned y holds the middle of the z range.
    /// </summary>
    public static Vector2 GetCenterPoint(Vector3[] p)
    {
        List<Vector2> mPoints = new List<Vector2>();
        for (int i = 0; i < p.Length; i++)
        {
            mPoints.Add(new Vector2(p[i].x, p[i].z));
        }
        float cY = (GetMinX(mPoints) + GetMaxX(mPoints)) / 2f;
        float cX = (GetMinY(mPoints) + GetMaxY(mPoints)) / 2f;
        return new Vector2(cY, cX);
    }
	/// <summary>
	/// The scan is seeded with the first point, not 0, so all-negative or all-positive coordinates
	/// give the true minimum; only an empty list falls back to 0. The other three scans follow the
	/// same pattern.
	/// </summary>
	public static float GetMinX(List<Vector2> mPoints) {
		float minX = 0f;
		if (mPoints.Count > 0) {
			minX = mPoints [0].x;
			foreach (Vector2 mPoint in mPoints) {
				if (mPoint.x < minX) {
					minX = mPoint.x;
				}
			}
		}
		return minX;
	}

	public static float GetMaxX(List<Vector2> mPoints) {
		float maxX = 0f;
		if (mPoints.Count > 0) {
			maxX = mPoints [0].x;
			foreach (Vector2 mPoint in mPoints) {
				if (mPoint.x > maxX) {
					maxX = mPoint.x;
				}
			}
		}
		return maxX;
	}
	
	public static float GetMinY(List<Vector2> mPoints) {
		float minY = 0f;
		if (mPoints.Count > 0) {
			minY = mPoints [0].y;
			foreach (Vector2 mPoint in mPoints) {
				if (mPoint.y < minY) {
					minY = mPoint.y;
				}
			}
		}
		return minY;
	}
	
	public static float GetMaxY(List<Vector2> mPoints) {
		float maxY = 0f;
		if (mPoints.Count > 0) {
			maxY = mPoints [0].y;
			foreach (Vector2 mPoint in mPoints) {
				if (mPoint.y > maxY) {
					maxY = mPoint.y;
				}
			}
		}
		return maxY;
	}
    
	/// <summary>
	/// Shoelace-style centroid: each edge from point i-1 to point i forms a triangle with the
	/// origin, whose signed area and centroid ((0+ax+bx)/3) are summed, and the sums are then
	/// divided by the total area. For the square (0,0),(2,0),(2,2),(0,2) the areas are 0,-2,-2,0,
	/// the sum is -4 and both weighted sums are -4, giving (1,1). The sign from winding order
	/// cancels in the division. An empty list or zero enclosed area leaves areaSum at 0 and the
	/// result non-finite.
	/// </summary>
	public static Vector2 GetCenterOfGravityPoint(List<Vector2> mPoints) {
        float cGravityX = 0.0f, cGravityY = 0.0f;
        float areaSum = 0.0f;
        // 有 n 个点，循环 n 次
        // 使用模运算，避免取到 n 的下标(数组中最后一个元素的下一个元素就是第一个元素)
        // 下标:[1,2,3,...,n,1] 根据下面的公式需要 (x1,y2) - (x2,y1)
        // 画图易知只循环 n 次，也就是                          [1,2,3,...,n]
        for (int i = 1; i <= mPoints.Count; i++) {
            // i % Count wraps the last step to index 0, closing the outline from the last point
            // back to the first.
            float ax = mPoints[i % mPoints.Count].x, ay = mPoints[i % mPoints.Count].y;
            float bx = mPoints[i - 1].x, by = mPoints[i - 1].y;

            // 关于三角形面积的推导，与行列式
            // https://www.zhihu.com/question/29832094/answer/236991400
            // 1/2*(ax*by-ay*bx)
            // 注意(ax*by-ay*bx)有可能是负数，但是这并不妨碍，我们求的是整体图形的面积与重心

            // 三角形面积
            float areaSmall = (ax * by - ay * bx) / 2.0f;
            areaSum += areaSmall;

            // 推导?参看 https://baike.baidu.com/item/%E4%B8%89%E8%A7%92%E5%BD%A2/950513?fromtitle=%E4%B8%89%E8%A7%92%E5%9E%8B&fromid=56872#7_3
            cGravityX += areaSmall * (ax + bx) / 3.0f;
            cGravityY += areaSmall * (ay + by) / 3.0f;
        }
        cGravityX /= areaSum;
        cGravityY /= areaSum;
        return new Vector2(cGravityX, cGravityY);
	}

    /// <summary>
    /// Same centroid as the List overload, computed after projecting onto x/z, so the returned y
    /// holds the z centroid.
    /// </summary>
    public static Vector2 GetCenterOfGravityPoint(Vector3[] p)
    {
        //定义凸包多边形的顶点集合
        List<Vector2> mPoints = new List<Vector2>();
        for (int i = 0; i < p.Length; i++)
        {
            mPoints.Add(new Vector2(p[i].x, p[i].z));
        }
        float cGravityX = 0.0f, cGravityY = 0.0f;
        float areaSum = 0.0f;
        // 有n个点，循环n次
        // 使用模运算，避免取到n的下标(数组中最后一个元素的下一个元素就是第一个元素)
        // 下标:[1,2,3,...,n,1] 根据下面的公式需要(x1,y2) - (x2,y1)
        // 画图易知只循环n次，也就是                          [1,2,3,...,n]
        for (int i = 1; i <= mPoints.Count; i++)
        {
            float ax = mPoints[i % mPoints.Count].x, ay = mPoints[i % mPoints.Count].y;
            float bx = mPoints[i - 1].x, by = mPoints[i - 1].y;

            // 关于三角形面积的推导，与行列式
            // https://www.zhihu.com/question/29832094/answer/236991400
            // 1/2*(ax*by-ay*bx)
            // 注意(ax*by-ay*bx)有可能是负数，但是这并不妨碍，我们求的是整体图形的面积与重心

            // 三角形面积
            float areaSmall = (ax * by - ay * bx) / 2.0f;
            areaSum += areaSmall;

            // 推导?参看 https://baike.baidu.com/item/%E4%B8%89%E8%A7%92%E5%BD%A2/950513?fromtitle=%E4%B8%89%E8%A7%92%E5%9E%8B&fromid=56872#7_3
            cGravityX += areaSmall * (ax + bx) / 3.0f;
            cGravityY += areaSmall * (ay + by) / 3.0f;
        }
        cGravityX /= areaSum;
        cGravityY /= areaSum;
        return new Vector2(cGravityX, cGravityY);
    }
	
	//点是否在区域内

	public static bool GetPointInArea (Vector3 point,Vector3[] p) 
	{
		//true则在多边形内
        bool isInside = true;
        //定义凸包多边形的顶点集合
        List<Vector2> mPoints = new List<Vector2>();
        for (int i = 0; i < p.Length; i++)
        {
            mPoints.Add(new Vector2(p[i].x, p[i].z));
        }
        // Only the bounding box is tested, so any point within both the x and z ranges, edges
        // included, returns true whatever the outline's shape.
        if (point.x < GetMinX(mPoints) || point.x > GetMaxX(mPoints))
        {
            isInside = false;
        }

        if (point.z < GetMinY(mPoints) || point.z > GetMaxY(mPoints))
        {
            isInside = false;
        }

        return isInside;
	}

    /// <summary>
    /// Same inclusive x/z bounding-box test as the array overload, for List input.
    /// </summary>
    public static bool GetPointInArea(Vector3 point, List<Vector3> p)
    {
        //true则在多边形内
        bool isInside = true;
        //定义凸包多边形的顶点集合
        List<Vector2> mPoints = new List<Vector2>();
        for (int i = 0; i < p.Count; i++)
        {
            mPoints.Add(new Vector2(p[i].x, p[i].z));
        }
        if (point.x < GetMinX(mPoints) || point.x > GetMaxX(mPoints))
        {
            isInside = false;
        }

        if (point.z < GetMinY(mPoints) || point.z > GetMaxY(mPoints))
        {
            isInside = false;
        }

        return isInside;
    }
}
