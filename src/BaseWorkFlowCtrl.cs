/*
 * Base for workflow components; Init stores the owning game controller for subclasses.
 */
using UnityEngine;

public class BaseWorkFlowCtrl : MonoBehaviour
{
    protected BaseGameController GameCtrl;

    public virtual void Init(BaseGameController ctrl)
    {
        GameCtrl = ctrl;
    }
}
