/*
 * Shows one role model under this object and starts its run animation.
 */
using UnityEngine;
using TMPro;
public class PlayerChangeUICtrl : MonoBehaviour
{

    [HideInInspector] public PlayerAnimCom anim;

    public void ChangeRole(int index)
    {
        GameObject child;
        // The loop stops before the last child, which is left as it is.
        for (int i = 0; i < transform.childCount-1; i++)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }
        child = transform.GetChild(index).gameObject;
        child.SetActive(true);
        anim = child.GetComponent<PlayerAnimCom>();
        anim.SetFloat(eAnimType.run.ToString(), 1);
    } 
}
