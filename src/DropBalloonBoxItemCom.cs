/*
 * Handles the box left by a popped balloon: it slides to local Y 1.92 and then becomes clickable.
 * On the first click it unlocks role 16, and on later clicks it gives coins. Either way it asks
 * for the next balloon and destroys itself.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

public class DropBalloonBoxItemCom : MonoBehaviour, IClickable
{
    public void Init()
	{
        // The BoxCollider is only switched on after the 2 s move completes.
        transform.DOLocalMoveY(1.92f, 2f).SetEase(Ease.InOutQuint).OnComplete(() =>
        {
            GetComponent<BoxCollider>().enabled = true;
        });
    }

    public void OnClick()
	{
        if (!DataStatic.player.CotainUnlockRole(16))
		{
            DataStatic.player.AddUnlockRoleList(16);
            if(Mgr.uiMgr.Get<GetCharacterPanel>() != null)
			{
                Mgr.uiMgr.Get<GetCharacterPanel>().SetPosZ(-700);

            }
		}
        else
		{
            EvtDispatcher.Trigger(Events.OnCreatMultiCoinEffect, transform.position);
            // Integer Random.Range gives 20 to 99 coins.
            DataStatic.player.SetCoin(DataStatic.player.GetCoin() + Random.Range(20, 100));
        }
        // This lets CreatDropBalloon schedule the next balloon.
        EvtDispatcher.Trigger(Events.OnAddDropBalloon);
        Destroy(gameObject);
    }
}
