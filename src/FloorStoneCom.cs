/*
 * Carries a stone away: parents it to the given transform, then after 0.5 s shrinks it to nothing
 * over 0.6 s and destroys it.
 */
using DG.Tweening;
using UnityEngine;

public class FloorStoneCom : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    public void OnDetect(Transform trans)
    {
        transform.SetParent(trans);
        SupportBehavior.inst.AddCbAfter(0.5f, () =>
        {
            transform.DOScale(Vector3.zero, 0.6f).OnComplete(() =>
            {
                Destroy(gameObject);
            });
        });
    }
}
