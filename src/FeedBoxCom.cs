/*
 * Feed box component; it only reports BoxType.Feed and sets its init flag on Awake.
 */
using DG.Tweening;
using UnityEngine;

public class FeedBoxCom : BaseBoxCom
{
    private bool isInit = false;
    
    private void Awake()
    {
        Init();
    }

    void Init()
    {
        isInit = true; 
    }

    public override BoxType GetBoxType()
    {
        return BoxType.Feed;
    }
}
