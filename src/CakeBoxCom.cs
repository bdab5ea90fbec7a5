/*
 * Cake box component: it grows its cream with a tween, then shows the fruit and runs a caller's
 * callback. OnFix and OnResume jump straight to that finished look, and the dirty flag switches
 * the collider off while set. Remove hands the box back to the scene's cake machine.
 */
using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 蛋糕盒
/// </summary>
public class CakeBoxCom : BaseBoxCom
{
    private bool isInit = false;
    
    private BoxCollider boxCollider;
    public Transform Cream;
    public Transform Fruit;
    private Action processAct;
    private bool isDirty;

    private void Awake()
    {
        Init();
    }

    void Init()
    {
        isInit = true;

        boxCollider = GetComponent<BoxCollider>();
    }

    public void OnAddProcess(Action act)
    {
        processAct = act;
        // The completion reads processAct when it fires, so if another call replaced it meanwhile,
        // the newer callback runs.
        Cream.DOScale(Vector3.one, 0.3f).OnComplete(() =>
        {
            Fruit.gameObject.SetActive(true);
            processAct?.Invoke();
        });
    }

    public void OnFix()
    {
        Cream.localScale = Vector3.one;
        if (!Fruit.gameObject.activeSelf)
        {
            Fruit.gameObject.SetActive(true);
        }
        // OnFix differs from OnResume only by turning the collider back on.
        boxCollider.enabled = true;
    }

    public void OnResume()
    {
        Cream.localScale = Vector3.one;
        if (!Fruit.gameObject.activeSelf)
        {
            Fruit.gameObject.SetActive(true);
        }
    }

    public void Remove()
    {
        CakeMachiemCom cakeMachiemCom = GameObject.FindObjectOfType<CakeMachiemCom>();
        if (cakeMachiemCom)
        {
            cakeMachiemCom.RemovePackageBox(gameObject);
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

    public override BoxType GetBoxType()
    {
        return BoxType.Cake;
    }
}
