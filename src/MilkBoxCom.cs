/*
 * Milk box component that rides a conveyor: AddToTranslate stores the conveyor and packaging
 * machine and starts a move coroutine if the conveyor is open, and ChangeMove stops or restarts
 * it. The coroutine slides the box left to its slot, waits for room, then passes it from the
 * conveyor to the packer. OnFix swaps the box mesh for its first child and detaches the box from
 * the milk machine; OnPackage and OnCheese swap back.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class MilkBoxCom : BaseBoxCom
{
    private bool isInit = false;
    
    /// <summary>
    /// Selects the conveyor slot read as MilkMoveTrans[8 - index] in Move.
    /// </summary>
    public int index = -1;
    
    private TranslateMachiemCom translateMachiemCom;
    private PackageMachiemCom packageMachiemCom;
    private Coroutine moveCoroutine;
    private bool isDirty;
    private MilkMachiemCom milkMachiemCom;

    private void Awake()
    {
        Init();
    }

    void Init()
    {
        isInit = true;
    }

    public void OnCreatEnd(MilkMachiemCom com)
    {
        milkMachiemCom = com;
        GetComponent<BoxCollider>().enabled = true;
    }

    public void OnFix()
    {
        GetComponent<BoxCollider>().enabled = false;
        GetComponent<MeshRenderer>().enabled = false;
        transform.GetChild(0).gameObject.SetActive(true);
        isDirty = true;
        Remove();
    }

    public void OnPackage()
    {
        GetComponent<MeshRenderer>().enabled = true;
        transform.GetChild(0).gameObject.SetActive(false);
    }
    
    public void OnCheese()
    {
        GetComponent<MeshRenderer>().enabled = true;
        transform.GetChild(0).gameObject.SetActive(false);
    }

    public void Remove()
    {
        if (milkMachiemCom)
        {
            milkMachiemCom.RemoveMilkBox(gameObject);
        }
    }

    public void SetDirty(bool index)
    {
        isDirty = index;
        GetComponent<BoxCollider>().enabled = !index;
    }

    public bool GetDirty()
    {
        return isDirty;
    }

    public void AddToTranslate(TranslateMachiemCom translate, PackageMachiemCom package)
    {
        translateMachiemCom = translate;
        packageMachiemCom = package;
        if (translate.isOpen)
        {
            moveCoroutine = StartCoroutine(Move());
        }
    }

    public void ChangeMove(bool index)
    {
        if (index)
        {
            if (moveCoroutine != null)
            {
                StopCoroutine(moveCoroutine);
                moveCoroutine = null;
            }
            // Any running coroutine is stopped first so only one Move drives the box; the new one
            // starts from the current position.
            moveCoroutine = StartCoroutine(Move());
        }
        else
        {
            if (moveCoroutine != null)
            {
                StopCoroutine(moveCoroutine);
                moveCoroutine = null;
            }
        }
        
    }

    IEnumerator Move()
    {
        while (transform.localPosition.x > translateMachiemCom.MoveEndTrans.localPosition.x)
        {
            // The box steps left only while it is right of its slot, e.g. index 3 reads slot 5;
            // once there it idles each frame while the outer loop still holds.
            if (transform.localPosition.x > translateMachiemCom.MilkMoveTrans[8-index].x)
            {
                transform.localPosition -= translateMachiemCom.GetMoveSpeed() * Vector3.right * Time.deltaTime;
            }
            yield return new WaitForEndOfFrame();
        }

        // Polls every 0.1 seconds until the packager has room.
        while (packageMachiemCom.IsContainFull())
        {
            yield return new WaitForSeconds(0.1f);
        }

        if (!packageMachiemCom.IsContainFull())
        {
            translateMachiemCom.OnBaseBoxMoveEnd(gameObject);
            packageMachiemCom.AddEggBox(gameObject);
        }
    }

    public override BoxType GetBoxType()
    {
        return BoxType.Base;
    }
}
