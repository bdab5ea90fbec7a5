/*
 * Drags whatever collider lies under the mouse: a left press raycasts up to 1000 units to pick it,
 * each held frame moves it to the cursor's world point plus a grab offset, and release drops it.
 */
using UnityEngine;

public class MousePosHandle : MonoBehaviour
{
    Transform dragGameObject;
    Vector3 offset;
    bool isPicking = false;

    Vector3 targetScreenPoint;

    void Update()
    {

        if (Input.GetMouseButtonDown(0) && CheckGameObject())
        {
            // The offset stops the pivot snapping to the cursor; it uses the object's own screen
            // depth, stored by CheckGameObject.
            offset = dragGameObject.transform.position - Camera.main.ScreenToWorldPoint(
                new Vector3(Input.mousePosition.x, Input.mousePosition.y, targetScreenPoint.z));
        }

        if (isPicking)
        {
            //处理鼠标在父对象中的位置信息
            Vector3 tempScreen = new Vector3(Input.mousePosition.x, Input.mousePosition.y, targetScreenPoint.z);
            //转换为世界坐标系
            Vector3 tempWorld = Camera.main.ScreenToWorldPoint(tempScreen);
            // The cursor point's y is flattened to 0, so the object keeps sliding at one height.
            Vector3 clampedPosition = new Vector3(tempWorld.x, 0f, tempWorld.z) + offset;
            dragGameObject.position = clampedPosition;
        }

        if (Input.GetMouseButtonUp(0))
        {
            isPicking = false;
            if (dragGameObject != null)
            {
                dragGameObject = null;
            }
        }
    }

    private bool CheckGameObject()
    {
        RaycastHit hit;

        if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 1000))
        {
            isPicking = true;
            dragGameObject = hit.collider.gameObject.transform;
            targetScreenPoint = Camera.main.WorldToScreenPoint(dragGameObject.position);
            return true;
        }
        return false;
    }
}
