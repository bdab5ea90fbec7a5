/*
 * Each frame casts a ray forward and stretches Line's Y scale to the hit distance, or to 500 on a
 * miss. FXef is moved to the hit point and shown only on a hit.
 */
using UnityEngine;

public class XLine : MonoBehaviour {
    public GameObject Line;
    public GameObject FXef;

    // Update is called once per frame
    void Update() {
        RaycastHit Hit;
        Vector3 Scale;

        Scale.x = 0.5f;
        Scale.z = 0.5f;	//縮放X Z維持不變 只變化Y 射線長度

        //發射射線
        //如果射線擊中Hit的話
        if (Physics.Raycast(transform.position, transform.forward, out Hit)) {
            //在場景編輯器中顯示射線
            Debug.DrawLine(transform.position, Hit.point);
            // A hit 12 units away gives Line a scale of (0.5, 12, 0.5).
            Scale.y = Hit.distance;

            FXef.transform.position = Hit.point;
            FXef.SetActive(true);
        }
        //如果沒擊中的話
        else {
            Scale.y = 500;
            FXef.SetActive(false);
        }

        Line.transform.localScale = Scale;
    }
}
