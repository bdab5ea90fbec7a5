/*
 * Base purchase order keyed by store product id. Its success, failure and disposal hooks do
 * nothing unless overridden.
 */
using UnityEngine;

public class PayOrder 
{
    public string itemId;

	public PayOrder( string id )
    {
        this.itemId = id;
    }


    public virtual void OnBuySuccess( bool isRestore = false )
    {

    }

    public virtual void OnBuyFail( bool isRestore = false )
    {

    }

    public virtual void Dispose()
    { 

    }
}
