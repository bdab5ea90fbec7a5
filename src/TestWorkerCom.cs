/*
 * On start, walks this object along the world positions of EnterTrans's children with a DOTween
 * CatmullRom path while playing the run animation, then turns it back to zero local rotation. For
 * a player level below 4, the joystick is hidden and the camera follows this object during the
 * walk, and both are handed back at the end.
 */
using DG.Tweening;
using UnityEngine;

public class TestWorkerCom : MonoBehaviour
{
    public Transform EnterTrans;
    public float moveTime = 4.5f;

    Vector3[] enterPoints;

    void Start()
    {
        moveTime = 4.5f;
        // Child positions are read once here, so moving the children later does not change the
        // path.
        enterPoints = new Vector3[EnterTrans.childCount];
        for (int i = 0; i < EnterTrans.childCount; i++)
        {
            enterPoints[i] = EnterTrans.GetChild(i).position;
        }

        OnOpenMilkMachiem(null);
        AddEvents();
    }

    void AddEvents()
    {
    }

    void RemoveEvents()
    {
    }

    void OnOpenMilkMachiem(object[] args)
    {
        var lv = DataStatic.player.GetLevel();
        BasePlayerCtrl ctrl = null;
        // lv and ctrl are captured by the completion callbacks, so the same level check decides
        // whether control is restored.
        if (lv < 4)
        {
            ctrl = GameObject.FindObjectOfType<BasePlayerCtrl>();
            ctrl.joyStick.gameObject.SetActive(false);
            CameraFollow.Get().follow_target = gameObject;
        }

        GetComponent<PlayerAnimCom>().SetFloat(eAnimType.run.ToString(), 1);
        // SetLookAt(0) keeps the object facing along the path; the run value drops to 0 only when
        // the path completes.
        transform.DOPath(enterPoints, moveTime, PathType.CatmullRom, PathMode.Full3D).SetLookAt(0).OnComplete(() =>
        {
            this.GetComponent<PlayerAnimCom>().SetFloat(eAnimType.run.ToString(), 0);

            transform.DOLocalRotate(new Vector3(0f, 0f, 0f), 0.2F).OnComplete(() =>
            {
                if (lv < 4)
                {
                    CameraFollow.Get().follow_target = CameraFollow.Get().player;
                    ctrl.joyStick.gameObject.SetActive(true);
                }
            });
        });
    }

    void OnDestroy()
    {
        RemoveEvents();
    }
}
