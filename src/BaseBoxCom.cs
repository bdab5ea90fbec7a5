/*
 * Base box component; subclasses override GetBoxType to report their kind.
 */
using DG.Tweening;
using UnityEngine;

public class BaseBoxCom : MonoBehaviour
{
    private void Start()
    {
    }

    public virtual BoxType GetBoxType()
    {
        return BoxType.Base;
    }
}
