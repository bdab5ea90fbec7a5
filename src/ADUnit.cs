/*
 * Ties one ad unit id to a BaseADHandler. The constructor subscribes OnShow and OnLoaded to the
 * handler's shown and loaded lists, and Dispose must be called to remove them, or the handler
 * keeps calling the unit. Every event carries a unit id, so each unit filters for its own.
 * BannerADUnit passes show and close requests to the handler with its id.
 */
using UnityEngine;

public class ADUnit
{
    public string unitId;
    protected BaseADHandler handler;

    public ADUnit(BaseADHandler hdr, string id)
    {
        handler = hdr;
        unitId = id;
        handler.AddShownCb(OnShow);
        handler.AddLoadedCb(OnLoaded);
    }

    public virtual void Dispose()
    {
        // Each method-group conversion makes a new delegate, but delegate equality compares target
        // and method, so this matches the one added in the constructor.
        handler.RemoveShownCb(OnShow);
        handler.RemoveLoadedCb(OnLoaded);
    }

    protected virtual void OnShow(string id, bool flag)
    {
        // Every unit subscribed to the handler receives every event; this check picks out the ones
        // for this unit.
        if (id.Equals(unitId))
        {

        }
    }

    protected virtual void OnLoaded(string id, bool flag)
    {
        if (id.Equals(unitId))
        {

        }
    }

    public virtual bool IsReady()
    {
        throw new System.Exception("Not Impl!");
    }

    public virtual void Preload()
    {

    }
}

public class BannerADUnit : ADUnit
{
    public BannerADUnit(BaseADHandler hdr, string id) : base(hdr, id)
    {

    }

    public override void Preload()
    {
    }

    /// <summary>
    /// Banners always report ready and need no preload.
    /// </summary>
    public override bool IsReady()
    {
        return true;
    }

    public void Show(eBannerADPosition aDPosition)
    {
        handler.ShowBannerAD(aDPosition, unitId);
    }

    public void Close()
    {
        handler.CloseBannerAD(unitId);
    }
}
