/*
 * Carries a tree away: parents it to the given transform, tips it 80 degrees about its local X
 * axis over 0.5 s, then shrinks it over 0.5 s and destroys it.
 */
using DG.Tweening;
using UnityEngine;

public class FloorTreeCom : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void OnDetect(Transform trans)
    {
        transform.SetParent(trans);
        transform.DOLocalRotate(new Vector3(80, 0, 0), 0.5f).OnComplete(()=> {  
            transform.DOScale(Vector3.zero, 0.5f).OnComplete(()=> 
            {
                Destroy(gameObject);
            }); 
        });
    }
}
