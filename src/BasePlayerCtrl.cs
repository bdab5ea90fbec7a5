/*
 * The farmer the player steers (the GameObject "Player", tagged Player, with a CharacterController).
 * The joystick moves it by MoveSpeed per second (half as fast again as the flash role 4), turned by
 * the camera's yaw, and drives the "run" float of the Animator of the model that DataStatic.player's
 * current role shows under "Character" (OnChangePlayerRole swaps it).
 * It raises OnPlayerMove when it starts moving and, in level 1, OnPlayerStillStand after standing
 * still for StillStandTime seconds.
 *
 * It carries a stack of boxes under BoxRoot, at most GetMaxBoxCount() of them, a size that grows
 * with the unlock levels of the bag techs. Walking into the boxes that machines put out picks them up
 * one every GetInterval seconds (milk, package, cheese, cake, fish), loose eggs go four to an egg box,
 * and every Const.GrassAddCount full grass cut make a feed box. OnGetBaseBox follows a milk box,
 * OnAddFeedBox a feed box, and every change of the stack raises OnBoxCountChange with the counts
 * [Base, Package, Feed, Cheese, Egg, Cake, Fish] that MainGamePanel shows. At the conveyor
 * (TranslateMachiemCom) it puts milk boxes on the belt at the same pace, up to the nine it holds.
 *
 * Inside a zone (a UseResourse) it hands over, one every UseInterval seconds, a box of a type whose
 * need is above zero, top of the stack first: TruckUse takes it on the truck bed (UseForPase),
 * PackageMachiemUse, CakeMachiemEggUse and CakeMachiemMilkUse into their machine (UseForPackageEgg),
 * CheeseMachiemUse into the cheese machine (UseForCheeseEgg), FactoryMachiemPathUse onto its belt,
 * ChickenHouseUse by UseForAddChicken, and any other zone by UseForWork. Machines that are full and
 * feeders that cannot take feed are skipped. With no box to give it pays coins for need[4], a tenth
 * of what is left at a time: UseForGiveMoney and then UseForWork(4), or UseForWork(coins) for the
 * zones that take money that way (MoneyCostForLevelUse, LandExpandMoneyUse).
 *
 * SaleResorucesForMoney takes sold boxes off the stack and raises OnPlayerSaleResources(type, count);
 * the sale panels pay the coins. OnSceneOver, at the end of a level, stops it and hides the joystick.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class BasePlayerCtrl : MonoBehaviour
{
    public ETCJoystick joyStick;
    public Animator anim;
    /// <summary>
    /// Set by the scene before the first Update, because Move reads it with no null check. Move
    /// reads its axes only while its GameObject is active in the hierarchy, so OnSceneOver hiding
    /// it also stops all steering.
    /// </summary>
    public Transform BoxRoot;   //背上箱子的挂点
    public Transform truck;     //卡车车厢的箱子位置
    /// <summary>
    /// This class never reads or writes index or curLayer; they are public, and this controller is
    /// passed to TruckUse.CreatLastSaveBoxToTruck.
    /// </summary>
    public int index = -1;      //车厢当前层最后放的位置
    public int curLayer;        //车厢当前层

    public float MoveSpeed = 6f;
    public float StillStandTime = 3f;
    /// <summary>
    /// Zones take at most one item per 0.1 s, about ten a second, counted only while the player
    /// stands in at least one zone.
    /// </summary>
    public float UseInterval = 0.1f;
    /// <summary>
    /// Pickups are gated by getTimer, which only resets on a successful pickup, egg or belt drop,
    /// so at most one happens every 0.05 s.
    /// </summary>
    public float GetInterval = 0.05f;

    /// <summary>
    /// The carried stack: index 0 is the bottom of BoxRoot and the last index is the top. Slot i
    /// sits at height i * boxHeight, and hand-overs and sales scan from the end, so the top box
    /// goes first.
    /// </summary>
    public List<BaseBoxCom> boxs = new List<BaseBoxCom>();

    /// <summary>
    /// Parallel to bagSizes below: entry i is the unlock level needed for bag size i.
    /// </summary>
    private readonly int[] bagUnlockLevels = { 0, Const.techLv2Bag, Const.techLv3Bag, Const.techLv4Bag, Const.techLv5Bag, Const.techLv6Bag };
    private readonly int[] bagSizes = { 10, 15, 20, 30, 40, 50 };
    private const int flashRoleId = 4;  //闪电：跑得飞快
    private const float flashSpeedIndex = 1.5f;
    private const float boxHeight = 0.3f;
    private const float boxScale = 0.65f;

    private CharacterController controller;
    private List<GameObject> CharacterList = new List<GameObject>();
    private List<UseResourse> uses = new List<UseResourse>();
    private bool isMove;
    private bool isSceneOver;
    private float stillTimer;
    private float useTimer;
    private float getTimer;
    private int grassCount;

    /// <summary>
    /// Children of "Character" are taken in order, so child i must be the model for role index i.
    /// The immediate OnChangePlayerRole(null) call shows the right model and picks its Animator
    /// before any Update runs.
    /// </summary>
    private void Awake()
    {
        controller = GetComponent<CharacterController>();
        Transform character = transform.Find("Character");
        if (character)
        {
            for (int i = 0; i < character.childCount; i++)
            {
                CharacterList.Add(character.GetChild(i).gameObject);
            }
        }
        OnChangePlayerRole(null);
        EvtDispatcher.AddListener(Events.OnChangePlayerRole, OnChangePlayerRole);
    }

    private void Start()
    {
        // Broadcasts the starting counts once, so the panel matches the stack before anything is
        // picked up.
        RefreshBoxCount();
    }

    private void OnDestroy()
    {
        EvtDispatcher.RemoveListener(Events.OnChangePlayerRole, OnChangePlayerRole);
    }

    /// <summary>
    /// getTimer keeps growing while idle, so the first pickup after a pause is immediate. useTimer
    /// only runs inside a zone, and OnTriggerEnter zeroes it, so the first hand-over comes
    /// UseInterval after entering.
    /// </summary>
    private void Update()
    {
        if (isSceneOver)
        {
            return;
        }
        Move();
        getTimer += Time.deltaTime;
        if (uses.Count > 0)
        {
            useTimer += Time.deltaTime;
            if (useTimer >= UseInterval)
            {
                useTimer = 0;
                UseResources();
            }
        }
    }

    private void Move()
    {
        Vector3 dir = Vector3.zero;
        if (joyStick.gameObject.activeInHierarchy)
        {
            dir = new Vector3(joyStick.axisX.axisValue, 0, joyStick.axisY.axisValue);
        }
        // Clamping to unit length stops diagonals from being faster: axes (0.8, 0.8) give a
        // magnitude of about 1.13, which is scaled down to 1. The clamped power is also the 0..1
        // run blend.
        float power = dir.magnitude;
        if (power > 1)
        {
            dir /= power;
            power = 1;
        }
        // Stick input below 0.01, or a disabled controller, counts as standing still and sets the
        // run blend to 0.
        if (power > 0.01f && controller.enabled)
        {
            // Turning by the camera's yaw makes pushing up on the stick walk away from the camera,
            // whatever way the camera faces.
            dir = Quaternion.Euler(0, Camera.main.transform.eulerAngles.y, 0) * dir;
            controller.Move(dir * GetMoveSpeed() * Time.deltaTime);
            // A factor of 15 * deltaTime turns about a quarter of the remaining angle per frame at
            // 60 fps, so the turn is smooth rather than instant.
            transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(dir), 15 * Time.deltaTime);
            stillTimer = 0;
            if (!isMove)
            {
                isMove = true;
                EvtDispatcher.Trigger(Events.OnPlayerMove);
            }
        }
        else
        {
            power = 0;
            isMove = false;
            // Comparing the old and new timer fires the event only on the frame it crosses
            // StillStandTime. With 3 s that is a single fire, and it cannot fire again until
            // movement resets stillTimer to 0.
            float last = stillTimer;
            stillTimer += Time.deltaTime;
            if (last < StillStandTime && stillTimer >= StillStandTime && DataStatic.player.GetLevel() == 1)
            {
                EvtDispatcher.Trigger(Events.OnPlayerStillStand);
            }
        }
        anim.SetFloat(eAnimType.run.ToString(), power);
    }

    private float GetMoveSpeed()
    {
        // With the default MoveSpeed, role 4 moves 6 * 1.5 = 9 units a second and every other role
        // moves 6.
        return DataStatic.player.GetCurRoleIndex() == flashRoleId ? MoveSpeed * flashSpeedIndex : MoveSpeed;
    }

    private void OnChangePlayerRole(object[] args)
    {
        // With no "Character" models, nothing is swapped and anim keeps whatever Animator was
        // assigned.
        if (CharacterList.Count == 0)
        {
            return;
        }
        // The role is used directly as a list index, so it must lie within 0..CharacterList.Count
        // - 1.
        int role = DataStatic.player.GetCurRoleIndex();
        // anim can still be null when Awake makes the first call, so run falls back to 0.
        // Otherwise the current blend carries over to the new model's Animator.
        float run = anim ? anim.GetFloat(eAnimType.run.ToString()) : 0;
        for (int i = 0; i < CharacterList.Count; i++)
        {
            CharacterList[i].SetActive(i == role);
        }
        anim = CharacterList[role].GetComponent<Animator>();
        anim.SetFloat(eAnimType.run.ToString(), run);
    }

    private void OnTriggerEnter(Collider other)
    {
        // A zone collider returns early, so it is never also tested for rewards, videos or boxes.
        // The Contains check makes OnPlayerEnter fire once per zone even if triggers repeat.
        UseResourse use = other.GetComponent<UseResourse>();
        if (use)
        {
            if (!uses.Contains(use))
            {
                uses.Add(use);
                useTimer = 0;
                use.OnPlayerEnter();
            }
            return;
        }
        AddReward reward = other.GetComponent<AddReward>();
        if (reward)
        {
            reward.OnPlayerEnter();
        }
        ShowVideoCom video = other.GetComponent<ShowVideoCom>();
        if (video)
        {
            video.OnPlayerEnter();
        }
        // Running the stay logic at once lets a box be picked up on the frame the player touches
        // it.
        OnTriggerStay(other);
    }

    private void OnTriggerStay(Collider other)
    {
        if (isSceneOver)
        {
            return;
        }
        FeedGrassCom grass = other.GetComponent<FeedGrassCom>();
        if (grass)
        {
            CutGrass(grass);
            return;
        }
        if (getTimer < GetInterval)
        {
            return;
        }
        BaseBoxCom box = other.GetComponent<BaseBoxCom>();
        EggCom egg = other.GetComponent<EggCom>();
        TranslateMachiemCom translate = other.GetComponent<TranslateMachiemCom>();
        // Short-circuit order tries a box, then an egg, then the belt, and stops at the first that
        // succeeds; a failed try leaves getTimer running so the next call can retry.
        if ((box && GetBox(box)) || (egg && GetEgg(egg)) || (translate && PutOnTranslate(translate)))
        {
            getTimer = 0;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        UseResourse use = other.GetComponent<UseResourse>();
        if (use)
        {
            // Remove returns true only for a zone that was listed, so OnPlayerExit pairs with an
            // earlier OnPlayerEnter. Zones dropped by UseResources for being inactive or destroyed
            // get no exit call.
            if (uses.Remove(use))
            {
                use.OnPlayerExit();
            }
            return;
        }
        AddReward reward = other.GetComponent<AddReward>();
        if (reward)
        {
            reward.OnPlayerExit();
        }
        ShowVideoCom video = other.GetComponent<ShowVideoCom>();
        if (video)
        {
            video.OnPlayerExit();
        }
    }

    //拿起机器产出的箱子
    private bool GetBox(BaseBoxCom box)
    {
        // A box already on the stack can still sit in the trigger; the Contains check keeps it
        // from being added twice.
        if (boxs.Contains(box) || IsBagFull())
        {
            return false;
        }
        MilkBoxCom milk = box as MilkBoxCom;
        PackageBoxCom package = box as PackageBoxCom;
        CheeseBoxCom cheese = box as CheeseBoxCom;
        CakeBoxCom cake = box as CakeBoxCom;
        FishBoxCom fish = box as FishBoxCom;
        if (milk)
        {
            if (milk.GetDirty())
            {
                return false;
            }
            // Milk is marked by OnFix rather than SetDirty, and its dirty flag is checked the same
            // way before pickup.
            milk.OnFix();
        }
        else if (package)
        {
            if (package.GetDirty())
            {
                return false;
            }
            package.SetDirty(true);
            package.Remove();
        }
        else if (cheese)
        {
            if (cheese.GetDirty())
            {
                return false;
            }
            cheese.SetDirty(true);
            cheese.Remove();
        }
        else if (cake)
        {
            if (cake.GetDirty())
            {
                return false;
            }
            cake.SetDirty(true);
            cake.Remove();
        }
        else if (fish)
        {
            if (fish.GetDirty())
            {
                return false;
            }
            fish.SetDirty(true);
            fish.Remove();
        }
        else
        {
            // Any other BaseBoxCom subclass cannot be picked up by walking into it.
            return false;
        }
        AddBox(box);
        return true;
    }

    //牛奶放上传送带，由它送进打包机
    private bool PutOnTranslate(TranslateMachiemCom translate)
    {
        // Only the topmost milk box goes, one per call. The IsFull check in the loop condition
        // makes a full belt return false so the pickup timer is not reset.
        for (int i = boxs.Count - 1; i > -1 && !translate.IsFull(); i--)
        {
            if (boxs[i].GetBoxType() == BoxType.Base)
            {
                GameObject go = boxs[i].gameObject;
                boxs.RemoveAt(i);
                RefreshBoxPos();
                RefreshBoxCount();
                // DOKill(false) stops the stack tween where the box is, so the belt takes it from
                // its current position.
                go.transform.DOKill(false);
                translate.AddGoods(go);
                return true;
            }
        }
        return false;
    }

    //鸡蛋四个一盒
    private bool GetEgg(EggCom egg)
    {
        EggBoxCom eggBox = null;
        // The search takes the highest egg box that still has room. Eggs going into an existing
        // box take no bag slot; only a new egg box does.
        for (int i = boxs.Count - 1; i > -1; i--)
        {
            EggBoxCom com = boxs[i] as EggBoxCom;
            if (com && !com.IsFull())
            {
                eggBox = com;
                break;
            }
        }
        if (eggBox == null)
        {
            if (IsBagFull())
            {
                return false;
            }
            eggBox = CreatBox(BaseIncGameController.ins.EggBox, egg.transform.position).GetComponent<EggBoxCom>();
            AddBox(eggBox);
        }
        // Disabling the egg's collider keeps it from triggering another pickup while it rides in
        // the box.
        egg.GetComponent<BoxCollider>().enabled = false;
        eggBox.AddChild(egg.gameObject);
        egg.RemoveCtrl();
        return true;
    }

    private void CutGrass(FeedGrassCom grass)
    {
        // Cutting needs ripe grass and a free slot, so a full bag leaves grass uncut. grassCount
        // carries over between patches: with a GrassAddCount of 5, the fifth cut from any patches
        // makes one feed box.
        if (!grass.isFull || IsBagFull())
        {
            return;
        }
        grass.OnWork();
        grassCount++;
        if (grassCount >= Const.GrassAddCount)
        {
            grassCount = 0;
            AddBox(CreatBox(BaseIncGameController.ins.FeedBox, grass.transform.position).GetComponent<BaseBoxCom>());
        }
    }

    public void AddBaseBox()
    {
        AddNewBox(BaseIncGameController.ins.BaseBox);
    }

    public void AddPackageBox()
    {
        AddNewBox(BaseIncGameController.ins.PackageBox);
    }

    public void AddCheeseBox()
    {
        AddNewBox(BaseIncGameController.ins.CheeseBox);
    }

    private void AddNewBox(GameObject template)
    {
        if (!IsBagFull())
        {
            // Going through GetBox marks the new box dirty, like a walked-over one, so the
            // template must be one of the five pickable kinds or the new box is left unstacked.
            GetBox(CreatBox(template, transform.position).GetComponent<BaseBoxCom>());
        }
    }

    private GameObject CreatBox(GameObject template, Vector3 pos)
    {
        GameObject go = Instantiate(template);
        go.transform.position = pos;
        go.SetActive(true);
        return go;
    }

    private void AddBox(BaseBoxCom box)
    {
        boxs.Add(box);
        Transform trans = box.transform;
        trans.DOKill(false);
        trans.SetParent(BoxRoot);
        // The new box is the last element, so it tweens to the top slot: the 11th box goes to
        // height 10 * 0.3 = 3.
        trans.DOLocalMove(GetBoxPos(boxs.Count - 1), 0.2f);
        trans.DOLocalRotate(Vector3.zero, 0.2f);
        trans.DOScale(Vector3.one * boxScale, 0.2f);
        RefreshBoxCount();
        if (box.GetBoxType() == BoxType.Base)
        {
            DataStatic.player.GetIsFirstGetMilk();
            EvtDispatcher.Trigger(Events.OnGetBaseBox);
        }
        else if (box.GetBoxType() == BoxType.Feed)
        {
            EvtDispatcher.Trigger(Events.OnAddFeedBox);
        }
    }

    private Vector3 GetBoxPos(int i)
    {
        return new Vector3(0, i * boxHeight, 0);
    }

    private void RefreshBoxPos()
    {
        for (int i = 0; i < boxs.Count; i++)
        {
            // DOKill(true) finishes any running tween first so every box restarts from its settled
            // slot. After removing index 2 of 5 boxes, the old indices 3 and 4 slide from 0.9 and
            // 1.2 down to 0.6 and 0.9.
            boxs[i].transform.DOKill(true);
            boxs[i].transform.DOLocalMove(GetBoxPos(i), 0.1f);
        }
    }

    private void RefreshBoxCount()
    {
        // The order of this list is the contract with listeners: index 0 is milk and index 6 is
        // fish. Each entry is a separate pass over the stack.
        List<int> counts = new List<int>
        {
            GetBoxCount(BoxType.Base),
            GetBoxCount(BoxType.Package),
            GetBoxCount(BoxType.Feed),
            GetBoxCount(BoxType.Cheese),
            GetBoxCount(BoxType.Egg),
            GetBoxCount(BoxType.Cake),
            GetBoxCount(BoxType.Fish)
        };
        EvtDispatcher.Trigger(Events.OnBoxCountChange, counts);
    }

    public int GetBoxCount(BoxType type)
    {
        int count = 0;
        for (int i = 0; i < boxs.Count; i++)
        {
            if (boxs[i].GetBoxType() == type)
            {
                count++;
            }
        }
        return count;
    }

    public int GetMaxBoxCount()
    {
        // The result is the size at the last index whose threshold unlockLevel reaches. Index 0
        // needs 0, so any level of 0 or more gets at least 10; a level at or above techLv3Bag but
        // below techLv4Bag gets 20.
        int unlockLevel = DataStatic.player.GetUnlockLevel();
        int size = bagSizes[0];
        for (int i = 0; i < bagUnlockLevels.Length; i++)
        {
            if (unlockLevel >= bagUnlockLevels[i])
            {
                size = bagSizes[i];
            }
        }
        return size;
    }

    public bool IsBagFull()
    {
        return boxs.Count >= GetMaxBoxCount();
    }

    public int GetCanAddBoxCount()
    {
        int count = GetMaxBoxCount() - boxs.Count;
        // Clamped at 0 so callers never see a negative room.
        return count > 0 ? count : 0;
    }

    //卖掉背上的资源，金币由售卖界面加
    public void SaleResorucesForMoney(BoxType type, int count)
    {
        int sale = 0;
        // Sales take matching boxes from the top down and stop at count. The event reports how
        // many actually left, which may be fewer than asked, and nothing is raised when none
        // match.
        for (int i = boxs.Count - 1; i > -1 && sale < count; i--)
        {
            if (boxs[i].GetBoxType() != type)
            {
                continue;
            }
            GameObject go = boxs[i].gameObject;
            boxs.RemoveAt(i);
            sale++;
            go.transform.DOKill(false);
            go.transform.SetParent(null);
            go.transform.DOScale(Vector3.zero, 0.2f).OnComplete(() => Destroy(go));
        }
        if (sale > 0)
        {
            RefreshBoxPos();
            RefreshBoxCount();
            EvtDispatcher.Trigger(Events.OnPlayerSaleResources, type, sale);
        }
    }

    private void UseResources()
    {
        // Walking backwards keeps RemoveAt safe during the loop. Destroyed or hidden zones are
        // pruned here, and one tick serves at most one zone, trying boxes before money.
        for (int i = uses.Count - 1; i > -1; i--)
        {
            UseResourse use = uses[i];
            if (use == null || !use.gameObject.activeInHierarchy)
            {
                uses.RemoveAt(i);
                continue;
            }
            if (!use.isOver && (UseBox(use) || UseMoney(use)))
            {
                return;
            }
        }
    }

    //交一个箱子
    private bool UseBox(UseResourse use)
    {
        for (int i = boxs.Count - 1; i > -1; i--)
        {
            BaseBoxCom box = boxs[i];
            int type = (int)box.GetBoxType();
            // The box type's integer is an index into the zone's need list. Types past the end of
            // that list, or with need 0, are skipped for this zone.
            if (type < use.need.Count && use.need[type] > 0 && CanUse(use, box))
            {
                // The box leaves the stack and the survivors close up before PutBox moves it, so
                // the stack and the counts event already exclude it.
                boxs.RemoveAt(i);
                RefreshBoxPos();
                RefreshBoxCount();
                PutBox(use, box);
                return true;
            }
        }
        return false;
    }

    private bool CanUse(UseResourse use, BaseBoxCom box)
    {
        if (use is PackageMachiemUse)
        {
            return !GetMachiem<PackageMachiemCom>(use).IsContainFull();
        }
        if (use is CheeseMachiemUse)
        {
            return !GetMachiem<CheeseMachiemCom>(use).IsContainFull();
        }
        if (use is CakeMachiemEggUse)
        {
            return !GetMachiem<CakeMachiemCom>(use).IsEggContainFull();
        }
        if (use is CakeMachiemMilkUse)
        {
            return !GetMachiem<CakeMachiemCom>(use).IsMilkContainFull();
        }
        if (use is FactoryMachiemPathUse)
        {
            return !GetMachiem<FactoryMachiemPathCom>(use).IsContainFull();
        }
        if (use is FeederUse)
        {
            return (use as FeederUse).CanAddFeed();
        }
        if (use is EggFeederUse)
        {
            return (use as EggFeederUse).CanAddFeed();
        }
        // Zones without a machine or feeder always accept.
        return true;
    }

    private void PutBox(UseResourse use, BaseBoxCom box)
    {
        int type = (int)box.GetBoxType();
        GameObject go = box.gameObject;
        go.transform.DOKill(false);
        if (use is TruckUse)
        {
            // Milk boxes land on the truck mirrored on the x axis and other boxes at normal scale.
            go.transform.DOScale(box.GetBoxType() == BoxType.Base ? new Vector3(-1, 1, 1) : Vector3.one, 0.2f);
            (use as TruckUse).CreatLastSaveBoxToTruck(this, box, truck);
            use.UseForPase(type);
        }
        else if (use is PackageMachiemUse)
        {
            GetMachiem<PackageMachiemCom>(use).AddEggBox(go);
            use.UseForPackageEgg(type);
        }
        else if (use is CakeMachiemEggUse)
        {
            GetMachiem<CakeMachiemCom>(use).AddEggBox(go);
            use.UseForPackageEgg(type);
        }
        else if (use is CakeMachiemMilkUse)
        {
            GetMachiem<CakeMachiemCom>(use).AddBaseBox(go);
            use.UseForPackageEgg(type);
        }
        else if (use is CheeseMachiemUse)
        {
            GetMachiem<CheeseMachiemCom>(use).AddEggBox(go);
            use.UseForCheeseEgg(type);
        }
        else if (use is FactoryMachiemPathUse)
        {
            GetMachiem<FactoryMachiemPathCom>(use).AddContainBox(go);
            use.UseForWork(type);
        }
        else if (use is ChickenHouseUse)
        {
            ThrowBox(go, use.transform);
            use.UseForAddChicken(type);
        }
        else
        {
            ThrowBox(go, use.transform);
            use.UseForWork(type);
        }
    }

    private void ThrowBox(GameObject go, Transform target)
    {
        go.transform.SetParent(null);
        go.transform.DOScale(Vector3.one * 0.3f, 0.2f);
        // The box shrinks and flies to the zone's centre, then is destroyed when the 0.2 s move
        // ends.
        go.transform.DOMove(target.position, 0.2f).OnComplete(() => Destroy(go));
    }

    //交金币，每次交剩余的十分之一
    private bool UseMoney(UseResourse use)
    {
        int money = (int)BoxType.Money;
        int coin = DataStatic.player.GetCoin();
        if (use.need.Count <= money || use.need[money] <= 0 || coin <= 0)
        {
            return false;
        }
        // A tenth of what is still owed, at least 1 and never more than the coins held. A need of
        // 250 with 1000 coins pays 25; a need of 7 pays 1; a need of 500 with 3 coins pays 3.
        int count = use.need[money] / 10;
        count = Mathf.Min(count < 1 ? 1 : count, coin);
        if (use is MoneyCostForLevelUse || use is LandExpandMoneyUse)
        {
            use.UseForWork(count);
        }
        else
        {
            use.UseForGiveMoney(count);
            // Here the argument is the money type index, not an amount; the amount went to
            // UseForGiveMoney.
            use.UseForWork(money);
        }
        return true;
    }

    private T GetMachiem<T>(UseResourse use) where T : Component
    {
        // GetComponentInParent searches the zone's own object and then its parents. If none is
        // found, the first matching component anywhere in the scene is used.
        T com = use.gameObject.GetComponentInParent<T>();
        return com ? com : FindObjectOfType<T>();
    }

    public void OnSceneOver()
    {
        isSceneOver = true;
        isMove = false;
        // Zones are forgotten without OnPlayerExit. isSceneOver then blocks Update and
        // OnTriggerStay, so nothing is picked up or handed over afterwards.
        uses.Clear();
        joyStick.gameObject.SetActive(false);
        anim.SetFloat(eAnimType.run.ToString(), 0);
    }
}
