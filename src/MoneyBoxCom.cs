/*
 * Money box component that stores an integer amount via SetMoney and returns it from GetMoney.
 */
using DG.Tweening;
using UnityEngine;

public class MoneyBoxCom : BaseBoxCom
{
    private int CurMoney;

    public void SetMoney(int index)
    {
        CurMoney = index;
    }

    public int GetMoney()
    {
        return CurMoney;
    }

    public override BoxType GetBoxType()
    {
        return BoxType.Money;
    }
}
