/*
 * Drives a fishing worker that starts once land 9 is unlocked. Init builds a walking route from
 * the worker's own position through the enterTrans children to the fishing spot, and selects the
 * character model from the saved role index. The worker then tweens along the route, registers
 * with the spot's FishingSpaceUse and starts fishing. Land-unlock and role-change events drive
 * Init and model swaps. FishingCompelet fires the end triggers and immediately calls Fishing
 * again, so each completion starts a new round with the rod in the active model's right hand.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class FishingWorkerCom : BaseFSMCom
{
    /// <summary>
    /// Index into CharacterList; it defaults to index + idOffset, for example 1 + 13 = 14.
    /// </summary>
    public int currentCharacter = 0;
    public Vector3[] EnterPos;
    public Transform FishingSpace;
    public int index = 1;
    public List<GameObject> CharacterList;
    public List<Animator> animators;
    public Animator anim;
    public Animator RodAnim;
    public Transform FishingRod;
    public Transform Hand;
    int idOffset = 13;
    /// <summary>
    /// The route tween; Fishing kills it once, on its first call.
    /// </summary>
    private DG.Tweening.Tweener move;
    bool isMoveKill;
    bool IsInit;

    protected override void Awake()
    {
        base.Awake();
    }

    void AddEvent()
    {
        EvtDispatcher.AddListener(Events.OnUnlockLand, UnlockLand);
        EvtDispatcher.AddListener(Events.OnChangeFisherRole, OnChangeCharacter);
    }

    void RemoveEvent()
    {
        EvtDispatcher.RemoveListener(Events.OnUnlockLand, UnlockLand);
        EvtDispatcher.RemoveListener(Events.OnChangeFisherRole, OnChangeCharacter);
    }
    /// <summary>
    /// Init runs here only if the land is already unlocked; listeners are added either way, so a
    /// later unlock can still start the worker.
    /// </summary>
    void Start()
    {
        if (DataStatic.player.GetCurrentWorld().landExpandModel.GetIsLandUnlock(9))
        {
            Init();
        }
        AddEvent();
    }
    private void OnDestroy()
    {
        RemoveEvent();
    }

    void Init()
    {
        // Guards against repeated Init calls from Start and UnlockLand.
        if (IsInit)
        {
            return;
        }
        CharacterList = new List<GameObject>();
        animators = new List<Animator>();
        // Slot 0 holds the current position, the middle slots hold the enterTrans children in
        // order, and the last slot holds the fishing spot; for example, 3 children give 5 points.
        EnterPos = new Vector3[transform.Find("enterTrans").childCount + 2];
        EnterPos[0] = transform.position;
        for (int i = 0; i < transform.Find("enterTrans").childCount; i++)
        {
            EnterPos[i + 1] = transform.Find("enterTrans").GetChild(i).position;
        }
        if (FishingSpace == null)
        {
            FishingSpace = transform.parent.Find("LandExpandCom/Land09/FishingUse");
        }
        EnterPos[EnterPos.Length - 1] = FishingSpace.position;
        currentCharacter = index + idOffset;
        for (int i = 0; i < transform.Find("Character").childCount; i++)
        {
            CharacterList.Add(transform.Find("Character").GetChild(i).gameObject);
            animators.Add(CharacterList[i].GetComponent<Animator>());
        }

        // Chosen before the saved role is applied; OnChangeCharacter replaces it when the saved
        // role differs.
        anim = animators[currentCharacter];
        // Keyed by the fish state name and the worker index. A saved value different from the
        // default switches the model; with no entry, the default is stored.
        if (DataStatic.player.GetWorkerRoleIndex().ContainsKey(PlayerChangeItemCom._State.fish.ToString() + "_" + index.ToString()))
        {
            int chIndex = int.Parse(DataStatic.player.GetWorkerRoleIndex()[PlayerChangeItemCom._State.fish.ToString() + "_" + index.ToString()]);
            if (index + idOffset != chIndex)
            {
                currentCharacter = chIndex;
                OnChangeCharacter(new object[] { index, chIndex });
            }
        }
        else
        {
            DataStatic.player.AddWorkerRoleIndex(PlayerChangeItemCom._State.fish.ToString() + "_" + index.ToString(), (index + idOffset).ToString());
        }

        Hand = CharacterList[currentCharacter].transform.Find(
        "QuickRigCharacter_Hips/QuickRigCharacter_Spine/QuickRigCharacter_RightShoulder" +
            "/QuickRigCharacter_RightArm/QuickRigCharacter_RightForeArm/QuickRigCharacter_RightHand"
        );
        // The rod is found once, moved under the hand and hidden until Fishing shows it.
        if (FishingRod == null)
        {
            FishingRod = transform.Find("FishingRod");
            FishingRod.SetParent(Hand);
            FishingRod.gameObject.SetActive(false);
            RodAnim = FishingRod.GetComponent<Animator>();
        }


        IsInit = true;
        anim.SetFloat(eAnimType.run.ToString(), 0.7f);
        // Walks the route in 6 seconds, looking along the path, with the run value at 0.7 on the
        // way and 0 on arrival.
        move = transform.DOPath(EnterPos, 6, PathType.Linear, PathMode.Full3D, 10).SetLookAt(0).OnComplete(() =>
        {
            anim.SetFloat(eAnimType.run.ToString(), 0);
            // At player level 6 the worker also turns to a fixed local rotation on arrival.
            if (DataStatic.player.GetLevel() == 6)
            {
                transform.DOLocalRotate(new Vector3(0, -90, 0), 0.2f);
            }
            FishingSpace.GetComponent<FishingSpaceUse>().SetFishWorker(this);
            FishingSpace.GetComponent<FishingSpaceUse>().ShowIcon(transform);
            Fishing();
        });
    }

    public void UnlockLand(object[] args)
    {
        // args[0] is the unlocked land number; anything below 9 is ignored.
        int land = (int)args[0];
        if (land < 9)
        {
            return;
        }
        Init();
    }

    public void OnChangeCharacter(object[] args)
    {
        // Ignored until land 9 is unlocked or when the event is for another worker index.
        if (!DataStatic.player.GetCurrentWorld().landExpandModel.GetIsLandUnlock(9))
        {
            return;
        }
        if ((int)args[0] != index)
        {
            return;
        }
        int characterIndex = (int)args[1];
        for (int i = 0; i < CharacterList.Count; i++)
        {
            // Only the chosen model stays active.
            CharacterList[i].SetActive(i == characterIndex);
        }
        Hand = CharacterList[characterIndex].transform.Find(
        "QuickRigCharacter_Hips/QuickRigCharacter_Spine/QuickRigCharacter_RightShoulder" +
            "/QuickRigCharacter_RightArm/QuickRigCharacter_RightForeArm/QuickRigCharacter_RightHand"
        );
        // An existing rod is not moved here; it stays under the previous hand until Fishing
        // re-parents it.
        if (FishingRod == null)
        {
            FishingRod = transform.Find("FishingRod");
            FishingRod.SetParent(Hand);
            FishingRod.gameObject.SetActive(false);
            RodAnim = FishingRod.GetComponent<Animator>();
        }
        currentCharacter = characterIndex;
        anim = animators[characterIndex];
    }
    public void Fishing()
    {
        // The route tween is killed only on the first call; later rounds skip this.
        if (!isMoveKill)
        {
            isMoveKill = true;
            move.Kill();
        }
        if (FishingRod == null)
        {
            FishingRod = transform.Find("FishingRod");
            RodAnim = FishingRod.GetComponent<Animator>();
        }

        // Re-parented on every call, so the rod follows the model that is active at the time.
        FishingRod.SetParent(Hand);
        FishingRod.gameObject.SetActive(true);
        FishingRod.transform.localPosition = new Vector3(-0.007f, -0.007f, -0.065f);
        FishingRod.transform.localRotation = Quaternion.Euler(-3.2f, 101.393f, 164.764f);
        anim.SetTrigger(eAnimType.PaoGan.ToString());
        RodAnim.SetTrigger("PlayStart");
    }
    public void FishingCompelet()
    {
        // Fires the end triggers and then starts the next round at once.
        anim.SetTrigger(eAnimType.ShouGan.ToString());
        RodAnim.SetTrigger("PlayEnd");
        Fishing();
    }
}
