/*
 * Drives one hen's wandering, idling and feeding. Update does nothing for three seconds after each
 * enable, then picks one of three things: a long idle animation, walking toward the EatTarget when
 * feeding is allowed, or circling while temp is set. Two coroutines feed Update through shared
 * fields. Wait rerolls temp and key every three seconds. Find checks every twenty seconds whether
 * the target is within foodDistance and sets canEat. IfEat and IsRestOver clear the eating or
 * long-idle state and restart Wait, which LongIdle stops.
 */
using System.Collections;
using UnityEngine;

public class AreaHen : MonoBehaviour
{
    public float MoveSpeed = 1;
    public float RotateSpeed = 30;
    public float MaxEatTimer = 3;
    public int key = 1;
    public float foodDistance = 5;

    public bool temp;
    private Animator m_Animator;
    /// <summary>
    /// Amount added to prepDistance after each failed IfEat roll, which raises that roll's lower
    /// bound.
    /// </summary>
    private int addPrepIndex = 30;
    private int prepDistance;
    [SerializeField] private bool canEat;
    [SerializeField] private float idleTimer;
    [SerializeField] private int longIdle;

    public float eatTimer;
    public Transform eatTarget;
    public float BornTimer;


    private void OnEnable()
    {
        key = 1;
        rig = transform.GetComponent<Rigidbody>();
        m_Animator = GetComponent<Animator>();

        temp = false;
        BornTimer = 0;
        // Looks up the EatTarget as a sibling under the parent, so the hen must be enabled under a
        // parent that has such a child.
        eatTarget = transform.parent.Find("EatTarget");
        // Stopping the old handles first keeps a re-enable from running two Wait or Find loops at
        // once.
        if (WaitCoroutine != null)
        {
            StopCoroutine(WaitCoroutine);
        }

        WaitCoroutine = StartCoroutine(Wait());

        if (FindCoroutine != null)
        {
            StopCoroutine(FindCoroutine);
        }

        FindCoroutine = StartCoroutine(Find());

        StartCoroutine(SetRig());
    }

    private void OnDisable()
    {
        StopAllCoroutines();
    }

    private void Update()
    {
        // For three seconds after enable the hen does nothing, which leaves SetRig time to turn on
        // its collider and gravity.
        if (BornTimer < 3f)
        {
            BornTimer += Time.deltaTime;
            return;
        }

        idleTimer += Time.deltaTime;

        // A long idle starts only after twelve seconds with no walk, run or eat flag set.
        // idleTimer then restarts at a random 0 to 3, so the next long idle needs 9 to 12 more
        // seconds.
        if (idleTimer >= 12 && !m_Animator.GetBool("Run1") && !m_Animator.GetBool("Run2") &&
            !m_Animator.GetBool("walk") && !m_Animator.GetBool("Eat"))
        {
            m_Animator.SetBool("walk", false);
            temp = false;
            idleTimer = Random.Range(0, 4);
            longIdle = Random.Range(1, 4);
            return;
        }

        // longIdle set above is handled on the next frame, and it takes priority over eating and
        // walking.
        if (longIdle != 0)
        {
            LongIdle();
            return;
        }

        if (canEat)
        {
            ToEat();
            return;
        }

        movec();
    }

    Rigidbody rig;
    Coroutine WaitCoroutine;
    IEnumerator Wait()
    {
        while (true)
        {
            yield return new WaitForSeconds(3);
            // Once Eat is set the loop exits and the coroutine ends, so Timer stops rerolling
            // movement until Wait is started again.
            if (m_Animator.GetBool("Eat"))
            {
                break;
            }

            Timer();
        }
    }

    Coroutine FindCoroutine;

    IEnumerator Find()
    {
        while (true)
        {
            yield return new WaitForSeconds(20);
            FindFood();
        }
    }

    IEnumerator SetRig()
    {
        yield return new WaitForSeconds(0.1f);
        transform.GetComponent<BoxCollider>().enabled = true;
        transform.GetComponent<Rigidbody>().useGravity = true;
    }

    private void FindFood()
    {
        if (Vector3.Distance(transform.position, eatTarget.transform.position) < foodDistance)
        {
            // StopAllCoroutines ends Wait and Find so that random walking does not fight the
            // approach to the target; IfEat restarts both.
            StopAllCoroutines();
            canEat = true;
        }
    }

    private void LongIdle()
    {
        // Stopping Wait keeps Timer from starting a walk during the idle animation. Wait is
        // started again by StartWait through IsRestOver, by IfEat or by OnEnable.
        if (WaitCoroutine != null)
        {
            StopCoroutine(WaitCoroutine);
        }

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

        idleTimer = Random.Range(0, 4);
        longIdle = 0;
    }

    private void ToEat()
    {
        if (m_Animator.GetBool("Eat"))
        {
            return;
        }

        // Within 1.7 units the hen stops and sets Eat, after which this method returns at once. At
        // exactly 1.7 neither branch runs for that frame.
        if (Vector3.Distance(transform.position, eatTarget.transform.position) > 1.7f)
        {
            // Assigning forward turns the hen toward the target before it steps MoveSpeed units
            // per second along that direction.
            transform.forward = eatTarget.transform.position - transform.position;
            rig.position += transform.forward * MoveSpeed * Time.deltaTime;
            m_Animator.SetBool("walk", true);
        }

        if (Vector3.Distance(transform.position, eatTarget.transform.position) < 1.7f)
        {
            m_Animator.SetBool("walk", false);
            m_Animator.SetBool("Eat", true);
        }
    }

    private void movec()
    {
        if (!temp)
        {
            return;
        }

        // Every key turns the hen RotateSpeed degrees per second while it moves forward, so it
        // walks in a circle. With MoveSpeed 1 and RotateSpeed 30, a lap takes 12 s and has a
        // radius of about 1.9 units.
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
        }
    }

    private void Timer()
    {
        // Random.Range(0, 4) gives 0 to 3, so the values 2 and 3 (half the rolls) start a walk
        // after a 180 degree turn. Otherwise the hen stops and key gets 1, 2 or 3.
        if (Random.Range(0, 4) > 1)
        {
            temp = true;
            m_Animator.SetBool("walk", true);
            transform.Rotate(0, 180, 0, Space.Self);
        }
        else
        {
            temp = false;
            m_Animator.SetBool("walk", false);
            key = Random.Range(1, 4);
        }
    }

    private void IsRestOver()
    {
        // Values 11 to 19 out of 0 to 19 pass, so each call ends the rest with a 9 in 20 chance.
        if (Random.Range(0, 20) > 10)
        {
            m_Animator.SetBool("LongIdle1", false);
            StartWait();
        }
    }

    private void StartWait()
    {
        if (WaitCoroutine != null)
        {
            StopCoroutine(WaitCoroutine);
        }

        WaitCoroutine = StartCoroutine(Wait());
    }

   

    void IfEat()
    {
        // The roll is an integer from prepDistance to 99, and each miss raises that floor by 30.
        // At first 19 of 100 values pass, then 19 of 70, then 19 of 40. From 90 every value
        // passes, so the fourth call always ends eating.
        if (Random.Range(prepDistance, 100) > 80)
        {
            prepDistance = 0;
            canEat = false;
            idleTimer = Random.Range(0, 4);
            longIdle = 0;
            m_Animator.SetBool("Eat", false);

            if (WaitCoroutine != null)
            {
                StopCoroutine(WaitCoroutine);
            }

            // Restarts both loops, which FindFood stopped when eating began.
            WaitCoroutine = StartCoroutine(Wait());

            if (FindCoroutine != null)
            {
                StopCoroutine(FindCoroutine);
            }

            FindCoroutine = StartCoroutine(Find());
        }
        else
        {
            prepDistance += addPrepIndex;
        }
    }
}
