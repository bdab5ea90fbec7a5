/*
 * Keeps the list of active buffs, stacks or lengthens repeats of the same concrete type, and
 * expires buffs by elapsed time. AddBuff stamps startTime from TimeScaleStatic and calls Start.
 * The owner must call Update every tick so that each buff's Update runs and finished buffs are
 * removed and ended.
 */
using System.Collections.Generic;
using System;
using DG.Tweening;

public class BuffMgr
{
    // 全部buff
    public List<BaseBuff> allbuffs = new List<BaseBuff>();
    /// <summary>
    /// 添加buff，buff可能覆盖
    /// </summary>
    /// <param name="b"></param>
    public void AddBuff(BaseBuff b)
    {
        // Buffs match only by exact runtime type, so subclasses count as distinct. A repeated
        // non-stacking buff is discarded without Start, and only its duration is added to the
        // existing one: 5 plus 3 gives 8, still measured from the first startTime.
        if (HasBuff(b.GetType()))
        {
            //可以叠加buff,直接添加
            if (b.canOverlying)
            {
                allbuffs.Add(b);
                b.startTime = b.unTimeScaled? TimeScaleStatic.inst.GetGameTime() : TimeScaleStatic.inst.GetEnemyTime();
                b.Start();
            }
            else //buff可以延长时间
            {
                BaseBuff buff = GetBuff(b.GetType());
                // A duration of -1 marks a buff that never expires, so it is not lengthened.
                if(buff.duration != -1)
                {
                    buff.duration += b.duration;
                }
            }
        }
        else //直接加载buff
        {
            allbuffs.Add(b);
            b.startTime = b.unTimeScaled ? TimeScaleStatic.inst.GetGameTime() : TimeScaleStatic.inst.GetEnemyTime();
            b.Start();
        }
    }

    // 是否含有buff
    public bool HasBuff(Type t)
    {
        for(int  i= 0; i < allbuffs.Count; i++)
        {
            BaseBuff tmp = allbuffs[i];
            if(tmp.GetType() == t)
            {
                return true;
            }
        }
        return false;
    }

    public BaseBuff GetBuff(Type t)
    {
        for (int i = 0; i < allbuffs.Count; i++)
        {
            BaseBuff tmp = allbuffs[i];
            if (tmp.GetType() == t)
            {
                return tmp;
            }
        }
        return null;
    }

    public void Update()
    {
        for(int i = 0; i < allbuffs.Count; i++)
        {
            allbuffs[i].Update();
            if(allbuffs[i].duration != -1)
            {
                if ((allbuffs[i].unTimeScaled ? TimeScaleStatic.inst.GetGameTime() : TimeScaleStatic.inst.GetEnemyTime()) - allbuffs[i].startTime > allbuffs[i].duration)
                {
                    BaseBuff rm = allbuffs[i];
                    allbuffs.Remove(rm);
                    i--;
                    rm.End();
                }
            }
        }
    }

    // 全部停用buff
    public void StopAllBuff()
    {
        for (int i = 0; i < allbuffs.Count; i++)
        {
            allbuffs[i].End();
        }
        allbuffs.Clear();
    }
}
