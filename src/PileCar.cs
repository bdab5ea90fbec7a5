/*
 * Drives a pile down in TotalImpactTimes equal steps with a hammer. Each strike tweens the hammer
 * down for 0.5 s, spawns a punch effect, lowers the pile by one step and raises the hammer back
 * for 0.5 s. In player mode Q starts a strike, and isPlayerCtrl doubles as a lock until the hammer
 * is back up. With isPlayerCtrl off at Start, AutoPlay chains all the strikes and then swings both
 * pipes.
 */
using DG.Tweening;
using UnityEngine;

public class PileCar : MonoBehaviour
{
    public bool isPlayerCtrl = true;

    public int TotalImpactTimes = 10;
    public int CurImpactTimes = 0;

    public Transform ImpactMachinery;
    public Transform LeftPipe;
    public Transform RightPipe;

    public FloorPileCom targetPile;

    private Vector3 ImpactMachineryStartPos;

    private Vector3 leftPipeRot = new Vector3(0, 50, 0);
    private Vector3 rightPipeRot = new Vector3(0, -50, 0);

    private float timesChangeY;
    GameObject punchEffect;

    // Start is called before the first frame update
    void Start()
    {
        ImpactMachineryStartPos = ImpactMachinery.position;
        punchEffect = ImpactMachinery.GetChild(0).gameObject;
        Init();
        if (!isPlayerCtrl)
            AutoPlay();
    }

    void Init()
    {
        // Works out the step size from the pile's top and target. For example, CurY 4, TargetY 2
        // and 10 hits give 0.2, and the hammer then aims at 3.8, 3.6 and so on, since CurY itself
        // never changes.
        timesChangeY = (targetPile.CurY - targetPile.TargetY) / TotalImpactTimes;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Q) && isPlayerCtrl && CurImpactTimes < TotalImpactTimes)
        {
            isPlayerCtrl = false;
            CurImpactTimes++;
            ImpactMachinery.DOMoveY(targetPile.CurY - CurImpactTimes * timesChangeY, 0.5f).OnComplete(() =>
            {
                PlayPunchEffect();
                targetPile.ChangeY(new Vector3(0, timesChangeY, 0));
                ImpactMachinery.DOMoveY(ImpactMachineryStartPos.y, 0.5f).OnComplete(() =>
                {
                    isPlayerCtrl = true;
                });
            });
        }
    }

    public void AutoPlay()
    {
        if (CurImpactTimes < TotalImpactTimes)
        {
            CurImpactTimes++;
            ImpactMachinery.DOMoveY(targetPile.CurY - CurImpactTimes * timesChangeY, 0.5f).OnComplete(() =>
            {
                PlayPunchEffect();
                targetPile.ChangeY(new Vector3(0, timesChangeY, 0));
                ImpactMachinery.DOMoveY(ImpactMachineryStartPos.y, 0.5f).OnComplete(() =>
                {
                    AutoPlay();
                });
            });
        }
        else
        {
            LeftPipe.DOLocalRotate(leftPipeRot, 0.5f);
            RightPipe.DOLocalRotate(rightPipeRot, 0.5f);
        }
    }

    void PlayPunchEffect()
    {
        // Clones the hammer's first child as the effect template, so that child must exist.
        var go = Instantiate(punchEffect);
        go.transform.position = ImpactMachinery.position;
        go.SetActive(true);
        AutoDestroyCom.AutoDestroy(go, 1.0f);
    }
}
