/*
 * Runs a hen's behaviour each frame as a priority chain after a three-second start delay: fleeing
 * the player, a random long idle, walking to nearby food, returning toward the feeder when far
 * from it, then wandering. Two coroutines drive wandering and searching: Wait calls Timer every 3
 * seconds to toggle walking, and Find calls FindFood every 3.5 seconds until food is near.
 * Animator bools such as walk, Eat, Run1 and Run2 carry much of the state between these steps.
 * SetLandCtrl must be called before AddEgg so new eggs get the controller.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class Hen : MonoBehaviour
{
    private Animator m_Animator;
    public int key;
    public bool temp;
    [SerializeField] bool scared;
    [SerializeField] bool canEat;
    [SerializeField] float idleTimer;
    [SerializeField] GameObject player;
    [SerializeField] int longIdle;
    [SerializeField] float scareTimer;
    public float EggTimer;
    public List<GameObject> FoodsPlace;
    public GameObject eatTarget;
    public float BornTimer;
    private Rigidbody rig;
    public GameObject Feeder;
    private ChickenLandCtrl landCtrl;
    private bool doRot;
    public float MoveSpeed = 1f, RotateSpeed = 30f, scareDistance = 5, foodDistance = 5;
    public void SetLandCtrl(ChickenLandCtrl ctrl)
    {
        landCtrl = ctrl;
    }
    void Start()
    {
        // The feeder, player and tagged food object are found at start, so they must already exist
        // in the scene.
        Feeder = FindObjectOfType<EggFeederUse>().gameObject;
        key = 1;
        rig = transform.GetComponent<Rigidbody>();
        m_Animator = GetComponent<Animator>();
        temp = false;
        BornTimer = 0;
        if (WaitCoroutine != null) StopCoroutine(WaitCoroutine);
        WaitCoroutine = StartCoroutine(Wait());
        if (FindCoroutine != null) StopCoroutine(FindCoroutine);
        FindCoroutine = StartCoroutine(Find());
        // Collider and gravity switch on 0.1 seconds after start.
        StartCoroutine(SetRig());
        player = FindObjectOfType<BasePlayerCtrl>().gameObject;
        FoodsPlace.Add(GameObject.FindWithTag("weishiqi"));
    }

    void Update()
    {
        // For the first 3 seconds after Start nothing else runs.
        if (BornTimer < 3)
        {
            BornTimer += Time.deltaTime;
            return;
        }

        // Entering scareDistance sets scared and cancels eating; only scareMove clears scared
        // again.
        if (Vector3.Distance(player.transform.position, transform.position) < scareDistance) { scared = true; canEat = false; }

        idleTimer += Time.deltaTime;
        // After 12 seconds with no run, walk or eat bool set, a long idle of type 1 to 3 is
        // queued; the branches below reset idleTimer to 0 to 3, so the next one follows at least 9
        // seconds later.
        if (idleTimer >= 12 && !m_Animator.GetBool("Run1") && !m_Animator.GetBool("Run2") && !m_Animator.GetBool("walk") && !m_Animator.GetBool("Eat")) { m_Animator.SetBool("walk", false); temp = false; longIdle = Random.Range(1, 4); }

        // A hen eating at an empty feeder stays put even while scared.
        if (scared) { if (m_Animator.GetBool("Eat") && Feeder.GetComponent<EggFeederUse>().content == 0) return; idleTimer = Random.Range(0, 4); scareMove(); return; };

        if (longIdle != 0) { LongIdle(); return; }
        if (canEat) { idleTimer = Random.Range(0, 4); ToEat(); return; }
        // Beyond 8 units on the ground plane, the hen heads for the feeder every frame until it is
        // back in range.
        if (UnityExtension.DistanceXZ(transform.position, Feeder.transform.position) > 8f)
        {
            eatTarget = Feeder;
            idleTimer = Random.Range(0, 4);
            ToEat(); return;
        }
        movec();
    }

    public void AddEgg()
    {
        GameObject egg = Instantiate(BaseIncGameController.ins.Egg, this.transform.position, this.transform.rotation);
        egg.transform.SetParent(BaseIncGameController.ins.EggRoot);
        egg.AddComponent<EggCom>().SetCtrl(landCtrl);
        egg.SetActive(true);
    }

    Coroutine WaitCoroutine;
    IEnumerator Wait()
    {
        while (true)
        {
            yield return new WaitForSeconds(3f);
            // The loop ends once the hen is eating; IfEat or StartWait starts a new one.
            if (m_Animator.GetBool("Eat")) break;
            Timer();
        }
    }
    Coroutine FindCoroutine;
    IEnumerator Find()
    {
        while (true)
        {
            yield return new WaitForSeconds(3.5f);
            FindFood();
        }
    }
    IEnumerator SetRig()
    {
        yield return new WaitForSeconds(0.1f);
        this.transform.GetComponent<BoxCollider>().enabled = true;
        this.transform.GetComponent<Rigidbody>().useGravity = true;
    }

    void FindFood()
    {
        // Slot 0 is looked up again by tag if its object has been destroyed.
        if (FoodsPlace[0] == null) { print(FoodsPlace.Count); FoodsPlace[0] = GameObject.FindWithTag("weishiqi"); }
        if (FoodsPlace[0] != null)
            foreach (GameObject Target in FoodsPlace)
                if (Vector3.Distance(transform.position, Target.transform.position) < foodDistance) { StopAllCoroutines(); canEat = true; eatTarget = Target; return; }
    }

    void LongIdle()
    {
        if (WaitCoroutine != null) StopCoroutine(WaitCoroutine);
        switch (longIdle)
        {
            case 1:
                m_Animator.SetBool("LongIdle1", true);
                break;
            case 2:
                m_Animator.SetTrigger("LongIdle2");
                break;
            case 3:
                m_Animator.SetTrigger("LongIdle3");
                break;
        }
        idleTimer = Random.Range(0, 4); longIdle = 0;
    }


    void ToEat()
    {
        if (m_Animator.GetBool("Eat")) return;
        // Further than 1.7 the hen faces the target and steps toward it; closer than 1.7 it stops
        // and eats.
        if (Vector3.Distance(transform.position, eatTarget.transform.position) > 1.7f)
        {
            transform.forward = (eatTarget.transform.position - transform.position);
            rig.position += transform.forward * MoveSpeed * Time.deltaTime;
            m_Animator.SetBool("walk", true);

        };
        if (Vector3.Distance(transform.position, eatTarget.transform.position) < 1.7f)
        {
            m_Animator.SetBool("walk", false);
            m_Animator.SetBool("Eat", true);
        }
    }

    void movec()
    {
        // temp is set by Timer; every key from 1 to 4 turns and moves the same way, a slow circle
        // at RotateSpeed degrees per second.
        if (temp == false) return;
        switch (key)
        {
            case 1:
                transform.Rotate(0, 1 * RotateSpeed * Time.deltaTime, 0, Space.Self);
                rig.position += transform.forward * MoveSpeed * Time.deltaTime;
                break;
            case 2:
                transform.Rotate(0, 1 * RotateSpeed * Time.deltaTime, 0, Space.Self);
                rig.position += transform.forward * MoveSpeed * Time.deltaTime;
                break;
            case 3:
                transform.Rotate(0, 1 * RotateSpeed * Time.deltaTime, 0, Space.Self);
                rig.position += transform.forward * MoveSpeed * Time.deltaTime;
                break;
            case 4:
                transform.Rotate(0, 1 * RotateSpeed * Time.deltaTime, 0, Space.Self);
                rig.position += transform.forward * MoveSpeed * Time.deltaTime;
                break;
            default: break;
        }
    }

    void scareMove()
    {
        if (WaitCoroutine != null) StopCoroutine(WaitCoroutine);
        if (!m_Animator.GetBool("Run1") && !m_Animator.GetBool("Run2"))
        {
            if (Random.Range(1, 3) == 1) m_Animator.SetBool("Run1", true);
            else m_Animator.SetBool("Run2", true);
        }
        // The second test compares seconds with scareDistance, so with the default 5 the hen keeps
        // fleeing until scareTimer passes 5 seconds, even after the player leaves.
        if (Vector3.Distance(player.transform.position, transform.position) < scareDistance || scareTimer <= scareDistance)
        {
            scareTimer += Time.deltaTime;
            rig.position += transform.forward * MoveSpeed * Time.deltaTime * 3;
            // Angle between facing and the direction away from the player, 0 to 180 degrees; under
            // 30 counts as already facing away.
            float angel = Vector3.Angle(transform.forward, (transform.position - player.transform.position));

            if (transform.rotation.y + angel >= 180 && transform.rotation.y + angel <= -180) print(transform.rotation.y + angel);
            if (angel < 30) angel = 0;
            // The turn is 30% of the way from the rotation quaternion's y component to that plus
            // the angle, applied as degrees this frame.
            this.transform.Rotate(0, Mathf.Lerp(transform.rotation.y, transform.rotation.y + angel, 0.3f), 0, Space.Self);
        }
        else { doRot = false; scared = false; m_Animator.SetBool("Run1", false); m_Animator.SetBool("Run2", false); scareTimer = 0; StartWait(); }
    }

    void Timer()
    {
        // Range(0, 4) gives 0 to 3, so 2 or 3 (half the time) turns the hen around and starts
        // walking; otherwise it stops and gets a new key of 1 to 3.
        if (Random.Range(0, 4) > 1) { temp = true; m_Animator.SetBool("walk", true); this.transform.Rotate(0, 180, 0, Space.Self); }
        else { temp = false; m_Animator.SetBool("walk", false); key = Random.Range(1, 4); }
    }

    /// <summary>
    /// Range(0, 20) gives 0 to 19, so 11 to 19 ends LongIdle1 and restarts Wait, a 9 in 20 chance.
    /// </summary>
    void IsRestOver() { if (Random.Range(0, 20) > 10) { m_Animator.SetBool("LongIdle1", false); StartWait(); } }

    void StartWait() { if (WaitCoroutine != null) StopCoroutine(WaitCoroutine); WaitCoroutine = StartCoroutine(Wait()); }

    void IfEat()
    {
        // Range(1, 100) gives 1 to 99, so 81 to 99 (19 in 99) ends eating and restarts both
        // coroutines.
        if (Random.Range(1, 100) > 80)
        {
            m_Animator.SetBool("Eat", false);
            if (WaitCoroutine != null) StopCoroutine(WaitCoroutine);
            WaitCoroutine = StartCoroutine(Wait());
            if (FindCoroutine != null) StopCoroutine(FindCoroutine);
            FindCoroutine = StartCoroutine(Find());
        }
    }
}
