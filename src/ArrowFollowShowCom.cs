/*
 * The guide arrow at the player's feet. SetGuid points it at a target, and from then on it follows
 * the player turned towards that target on the ground plane; Finish hides it.
 */
using UnityEngine;

public class ArrowFollowShowCom : MonoBehaviour
{
    private Transform target;
    private Transform player;

    public void SetGuid(Transform trans)
    {
        target = trans;
        gameObject.SetActive(true);
    }

    public void Finish()
    {
        target = null;
        gameObject.SetActive(false);
    }

    void Update()
    {
        if (target == null)
        {
            return;
        }
        if (player == null)
        {
            BasePlayerCtrl playerCtrl = FindObjectOfType<BasePlayerCtrl>();
            if (playerCtrl == null)
            {
                return;
            }
            player = playerCtrl.transform;
        }
        transform.position = player.position;
        transform.LookAtXZ(target.position);
    }
}
