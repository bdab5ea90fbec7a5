/*
 * Moves one bug around a rectangle on the XZ plane. Init takes the bounding box of the area
 * points, and MoveArea chains linear path tweens to random points inside it, with each tween
 * calling MoveArea again when it completes. The choose event cancels the current walk and restarts
 * it faster. Touching the object named PlayerCockroach kills the bug, spawns coins and plays its
 * death animations, and the public isDeath flag is what RandomFastMove polls.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class RandomFastMoveItemCom : MonoBehaviour
{
    public float walkTime = 1f;
    float moveTime = 1f;

    List<Vector3> workerArea = new List<Vector3>();
    Animation anim;

    float maxX, minX, maxZ, minZ, posY;
    public bool isDeath;

    public void Init(List<Vector3> workerArea)
    {
        anim = GetComponent<Animation>();
        if(anim==null) anim = GetComponentInChildren<Animation>();

        this.workerArea = workerArea;
        posY = transform.position.y;

        for (int i = 0; i < workerArea.Count; i++)
        {
            var a = workerArea[i];
            // The first point seeds all four bounds, so the min and max comparisons start from a
            // real value.
            if(i == 0)
            {
                maxX = a.x;
                minX = a.x;
                maxZ = a.z;
                minZ = a.z;
            }
            if (maxX < a.x) maxX = a.x;
            if (minX > a.x) minX = a.x;
            if (maxZ < a.z) maxZ = a.z;
            if (minZ > a.z) minZ = a.z;
        }

        anim["Idle"].speed = 5f;
        MoveArea();

        AddListener();
    }

    void AddListener()
    {
        EvtDispatcher.AddListener(Events.OnChooseCockroach, OnChooseCockroach);
    }


    public void MoveArea()
    {
        // Each leg starts after a pause of 20% to 200% of walkTime, so with walkTime 1 the bug
        // waits 0.2 to 2 s. The leg's duration stays near walkTime whatever the distance, so
        // longer legs are faster.
        var _delay = Random.Range(walkTime * 0.2f, walkTime * 2f);
        moveTime = Random.Range(walkTime, walkTime + 0.1f);
        List<Vector3> path = new List<Vector3>();
        path.Add(transform.position);
        path.Add(new Vector3(Random.Range(minX, maxX), posY, Random.Range(minZ, maxZ)));

        Vector3[] _path = path.ToArray();

        transform.DOPath(_path, moveTime, PathType.Linear, PathMode.Full3D, 10).SetOptions(false).SetLookAt(0.001f).SetDelay(_delay).SetEase(Ease.Linear).OnComplete(() =>
        {
            MoveArea();
        });
    }

    void OnChooseCockroach(params object[] args)
    {
        anim["Idle"].speed = 10f;
        // Kills the running wander tween so the new 0.3 s walkTime applies at once instead of
        // after the current leg.
        transform.DOKill();
        walkTime = 0.3f;
        MoveArea();
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.name.Equals("PlayerCockroach") && !isDeath)
        {
            isDeath = true;
            Death();
        }
    }

    void Death()
    {
        CreatMoneyEffect();
        transform.DOKill();
        anim.Play("Death");

        // The 0.5 s tween to full scale gives the Death clip time to play before DeathIdle starts
        // and the bug shrinks to nothing over 2 s.
        transform.DOScale(Vector3.one, 0.5f).OnComplete(() => { anim.Play("DeathIdle"); transform.DOScale(Vector3.zero, 2f).OnComplete(()=> 
        { 
            transform.DOScale(Vector3.zero, 1f); 
        }); });
    }

    void CreatMoneyEffect()
    {
        if (Mgr.inst.isInitGame)
        {
            Mgr.effectMgr.CreateEffect("MoneyCoin", transform.position, true, 2f);
        }
    }

    private void OnDestroy()
    {
        EvtDispatcher.RemoveListener(Events.OnChooseCockroach, OnChooseCockroach);
    }
}
