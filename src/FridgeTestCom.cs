/*
 * Swaps this fridge for one of two alternatives when an OnChooseFridge event arrives. Start
 * registers the handler and OnDestroy removes it; the handler puffs smoke, grows the chosen
 * replacement from zero scale and hides this object.
 */
using DG.Tweening;
using UnityEngine;

public class FridgeTestCom : MonoBehaviour
{
    public GameObject fridgeTwo;
    public GameObject fridgeThree;
    public BoxCollider triggerCollider;

    void Start()
    {
        AddEvents();
    }

    /// <summary>
    /// Destroys only the BoxCollider component; the GameObject and its event listener remain.
    /// </summary>
    public void CloseDetect()
    {
        Destroy(triggerCollider);
    }

    void AddEvents()
    {
        EvtDispatcher.AddListener(Events.OnChooseFridge, OnChooseFridge);
    }

    void RemoveEvents()
    {
        EvtDispatcher.RemoveListener(Events.OnChooseFridge, OnChooseFridge);
    }

    void OnChooseFridge(params object[] args)
    {
        int index = (int)args[0];
        CreatBuildSmoke(transform.position);
        // Index 0 picks fridgeTwo; every other value, negatives included, picks fridgeThree.
        if (index == 0)
        {
            fridgeTwo.SetActive(true);
            fridgeTwo.transform.localScale = Vector3.zero;
            fridgeTwo.transform.DOScale(Vector3.one, 1f).SetEase(Ease.OutBack);
            gameObject.SetActive(false);
        }
        else
        {
            fridgeThree.SetActive(true);
            fridgeThree.transform.localScale = Vector3.zero;
            fridgeThree.transform.DOScale(Vector3.one, 1f).SetEase(Ease.OutBack);
            gameObject.SetActive(false);
        }
    }

    void OnDestroy()
    {
        RemoveEvents();
    }

    public void CreatBuildSmoke(Vector3 pos)
    {
        // Smoke appears only once the game is initialised, one unit above pos and at twice its
        // scale.
        if (Mgr.inst.isInitGame)
        {
            Mgr.effectMgr.CreateEffect("BuildSmoke1", new Vector3(pos.x, pos.y + 1, pos.z), true, 2f).transform.localScale = Vector3.one * 2;

        }
    }

}
