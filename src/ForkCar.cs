/*
 * Drives the digger from the keyboard and controls its dust particle effect. While isPlayerCtrl is
 * set, Update moves the digger along its own local axes with W, S, A and D by MoveSpeed per frame,
 * and turns it about its local up axis with Q and E by RotSpeed degrees per frame. ForkCarDetect
 * calls ChangeEffect from collisions: true keeps the effect on, and false stops it after a 0.5 s
 * delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ForkCar : MonoBehaviour
{
    public bool isPlayerCtrl;
    public float MoveSpeed = 0.1f;
    public float RotSpeed = 1.0f;

    public GameObject CubesPfb;
    public Transform cubesRoot;
    public Transform childsRoot;
    public ParticleSystem cubeEffect;
    
    private bool hasKey = false;
    private float timer = 0;
    private Transform m_Transform;
    Coroutine playEffectCoroutine;

    public OBBRect obbRect;

    // Start is called before the first frame update
    void Start()
    {
        m_Transform = this.transform;
    }

    // Update is called once per frame
    void Update()
    {
        if (!isPlayerCtrl) return;
        hasKey = false;

        if (Input.GetKey(KeyCode.W))//让这个对象跟着坐标系方向走
        {
            m_Transform.Translate(Vector3.forward * MoveSpeed, Space.Self);
            hasKey = true;
        }
        if (Input.GetKey(KeyCode.S))
        {
            m_Transform.Translate(Vector3.back * MoveSpeed, Space.Self);
            hasKey = true;
        }
        if (Input.GetKey(KeyCode.A))
        {
            m_Transform.Translate(Vector3.left * MoveSpeed, Space.Self);
            hasKey = true;
        }
        if (Input.GetKey(KeyCode.D))
        {
            m_Transform.Translate(Vector3.right * MoveSpeed, Space.Self);
            hasKey = true;
        }
        if (Input.GetKey(KeyCode.Q))
        {
            m_Transform.Rotate(Vector3.up, -RotSpeed);
        }
        if (Input.GetKey(KeyCode.E))
        {
            m_Transform.Rotate(Vector3.up, RotSpeed);
        }
    }

    public void ChangeEffect(bool index)
    {
        if (index)
        {
            // Cancelling a pending delayed stop keeps the effect running when contact resumes
            // within 0.5 s, so it doesn't flicker between collision frames.
            if (playEffectCoroutine != null)
            {
                StopCoroutine(playEffectCoroutine);
                playEffectCoroutine = null;
            }
            if (!cubeEffect.isPlaying)
            {
                cubeEffect.Play();
            }
        }
        else
        {
            if (cubeEffect.isPlaying && playEffectCoroutine == null)
            {
                playEffectCoroutine = StartCoroutine(CloseEffectShow());
            }
        }
    }

    void CloseEffect()
    {
        if (cubeEffect.isPlaying)
        {
            cubeEffect.Stop();
        }
    }

    IEnumerator CloseEffectShow()
    {
        yield return new WaitForSeconds(0.5f);
        CloseEffect();
        playEffectCoroutine = null;
    }

    /// <summary>
    /// Rotates a vector by angle degrees about axis. For example, (1, 0, 0) rotated 90 about
    /// Vector3.up gives (0, 0, -1).
    /// </summary>
    public Vector3 Rotate(Vector3 source, Vector3 axis, float angle)
    {
        System.Func<Quaternion> GetQuaternion = () =>
        {
            return Quaternion.AngleAxis(angle, axis);
        };
        return GetQuaternion() * source;
    }
}
