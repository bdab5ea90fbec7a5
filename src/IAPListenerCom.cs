using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;
using UnityEngine.Purchasing.Security;
using System;
using System.Collections.Generic;

public class IAPListenerCom : MonoBehaviour, IStoreListener
{
    private System.Action<Product[]> productsCb;

    private System.Action<bool, string> initCb;

    private System.Action<bool, string> restoreCb;

    // The Unity Purchasing system.
    private IStoreController m_Controller;

    // Apple App Store-specific IAP features.
    private IAppleExtensions m_AppleExtensions;

    private IGooglePlayStoreExtensions m_GooglePlayStoreExtensions;

    // True if the store we've selected through the ConfigurationBuilder is the
    // Google Play store *and* the device we're running on has the Google Play
    // store. Allows this script to demonstrate platform-specific features
    // relevant to the Google Play store, in particular restoring transactions.
    private bool m_IsGooglePlayStoreSelected;

    // The last received transaction ID, which is a unique identifier for the
    // transaction as a whole (that is, a given transaction's ID matches the ID
    // in the TransactionLog of a PurchaseEvent in ProcessPurchase).
    private string m_LastTransactionID;


    private bool m_FetchReceiptPayloadOnPurchase;

    // True if this script thinks a purchase is currently in progress. Used to
    // enforce the class's single-purchase-in-progress API contract, no matter
    // what happens in the store implementation.
    private bool m_PurchaseInProgress;

    public static IAPListenerCom inst;

    public bool isInited;

    private void Awake()
    {
        inst = this;
        DontDestroyOnLoad(gameObject);
    }

    public virtual void Start()
    {
        Init();
    }


    public void AddInitCallback( System.Action<bool, string> iCb )
    {
        this.initCb = iCb;
    }

    public void AddRestoreCallback(System.Action<bool, string> iCb)
    {
        this.restoreCb = iCb;
    }


    private void OnInited( bool success, string errorStr )
    {
        this.isInited = success;
        if( this.initCb != null )
        {
            this.initCb( success, errorStr );
        }
    }


    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        this.m_Controller = controller;

        m_AppleExtensions = extensions.GetExtension<IAppleExtensions>();
        m_GooglePlayStoreExtensions = extensions.GetExtension<IGooglePlayStoreExtensions>();
        // Register to callbacks on products which can have their status changed deferred.
        m_AppleExtensions.RegisterPurchaseDeferredListener(OnDeferred);

        this.OnInited( true, "" );

        LogProductDefinitions();
    }

    public string GetLocalMoneyCurrency()
    {
        if( this.m_Controller != null && 
            this.m_Controller.products != null && 
            this.m_Controller.products.all.Length > 0 )
        {
            return this.m_Controller.products.all[0].metadata.isoCurrencyCode;
        }

        return "USD";
    }


    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        Debug.Log("Purchase OK: " + e.purchasedProduct.definition.id);
        Debug.Log("Receipt: " + e.purchasedProduct.receipt);

        m_LastTransactionID = e.purchasedProduct.transactionID;
        m_PurchaseInProgress = false;

        this.TriggerResultToOrder( e.purchasedProduct.definition.id, true );

        // 充值成功
        this.SendInAppPurchaseFireBase(e.purchasedProduct.metadata.isoCurrencyCode,(double)(decimal)e.purchasedProduct.metadata.localizedPrice, e.purchasedProduct.transactionID);
        this.SendInAppPurchaseAdjust(e.purchasedProduct);

        return PurchaseProcessingResult.Complete;
    }

    private void TriggerResultToOrder( string id, bool result  )
    {
        Mgr.uiMgr.Close<WaitingPanel>(true);

        if( this.orders.Count > 0 )
        {
            bool isFirst = false;
            for( int i = this.orders.Count-1; i >= 0; i--  )
            {
                if( this.orders[i].itemId.Equals(id) )
                {
                    if( !isFirst )
                    {
                        if( result )
                        {
                            this.orders[i].OnBuySuccess();
                        }
                        else
                        {
                            this.orders[i].OnBuyFail();                     
                        }
                        isFirst = true;
                    }                    

                    this.orders[i].Dispose();                   

                    this.orders.RemoveAt(i);

                    return;
                }
            }
        }

        if( this.restoreOrders.Count > 0 )
        {
            bool hasRestoreItem = false;
            for( int i = this.restoreOrders.Count-1; i >= 0; i-- )
            {
                if( this.restoreOrders[i].itemId.Equals(id) )
                {
                    if( result )
                    {
                        hasRestoreItem = true;
                        this.restoreOrders[i].OnBuySuccess(true);
                    }
                    else
                    {
                        this.restoreOrders[i].OnBuyFail(true);
                    }
                }
            }

            if( hasRestoreItem  )
            {
                this.restoreCb(true, "");
            }
        }
    }

    public void OnPurchaseFailed(Product item, PurchaseFailureReason r)
    {
        Debug.Log("Purchase failed: " + item.definition.id);
        Debug.Log(r);

        this.TriggerResultToOrder( item.definition.id, false );
        m_PurchaseInProgress = false;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("Billing failed to initialize!");
        switch (error)
        {
            case InitializationFailureReason.PurchasingUnavailable:
                // Ask the user if billing is disabled in device settings.
                Debug.Log("Billing disabled!");
                break;
            case InitializationFailureReason.NoProductsAvailable:
                // Developer configuration error; check product metadata.
                Debug.Log("No products available for purchase!");
                break;
            case InitializationFailureReason.AppNotKnown:
                break;
        }

        this.OnInited(false, error.ToString());
    }


    public Product[] GetProducts()
    {
        if( this.m_Controller != null )
        {
            return this.m_Controller.products.all;
        }
        return new Product[0];
    }

    public void Init()
    {
        // Begin to configure our connection to Purchasing
        // Create a builder, first passing in a suite of Unity provided stores.
        var module = StandardPurchasingModule.Instance();

        module.useFakeStoreUIMode = FakeStoreUIMode.StandardUser;

        var builder = ConfigurationBuilder.Instance(module);
        builder.Configure<IMicrosoftConfiguration>().useMockBillingSystem = false;


        // CHOOSE YOUR STORE
        m_IsGooglePlayStoreSelected = Application.platform == RuntimePlatform.Android && module.appStore == AppStore.GooglePlay;

        // Add products that will be purchasable and indicate its type.
        var catalog = ProductCatalog.LoadDefaultCatalog();

        foreach (var product in catalog.allValidProducts)
        {
            if (product.allStoreIDs.Count > 0)
            {
                var ids = new IDs();
                foreach (var storeID in product.allStoreIDs)
                {
                    ids.Add(storeID.id, storeID.store);
                }
                builder.AddProduct(product.id, product.type, ids);
            }
            else
            {
                builder.AddProduct(product.id, product.type);
            }
        }

        UnityPurchasing.Initialize(this, builder);
    }


    public void AddRestoreOrders(List<PayOrder> orders)
    {
        this.restoreOrders = new List<PayOrder>();
        this.restoreOrders.AddRange(orders);
    }

    private void OnTransactionsRestored(bool success)
    {
        Debug.Log("Transactions restored." + success.ToString());
    }

    private void OnDeferred(Product item)
    {
        Debug.Log("Purchase deferred: " + item.definition.id);
    }

    private List<PayOrder> orders = new List<PayOrder>();

    private List<PayOrder> restoreOrders = new List<PayOrder>();

    public void Buy(PayOrder order)
    {
        string productId = order.itemId;

        orders.Add(order);

        // If a purchase is already in progress ...
        if (m_PurchaseInProgress == true)
        {
            // ... log such a message and return to indicate failure:
            Debug.Log("Please wait, purchase in progress");

            return;
        }
         

        // Otherwise ...
        if (m_Controller == null)
        {
            // ... report the unavailability of Purchasing subsystem:
            Debug.LogError("Purchasing is not initialized");
            // ... and return to indicate failure:
            return;
        }
         

        // Otherwise ... look up the Product reference to the product identifier passed as arguments:
        Product product = m_Controller.products.WithID(productId);

        // If the look up found no product for this device's store ... 
        if (product == null)
        {
            // ... report the product look-up failure situation  
            Debug.LogError("No product has id " + productId);
            // ... and return to indicate failure:
            return;
        }

        m_PurchaseInProgress = true;


        // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed asynchronously:
        m_Controller.InitiatePurchase(product, "developerPayload");

        Mgr.uiMgr.Add<WaitingPanel>(true);
    }

    public void Restore( System.Action<bool> cb )
    {
        if (m_IsGooglePlayStoreSelected)
        {
            m_GooglePlayStoreExtensions.RestoreTransactions((result) =>
            {
                cb(result);
            });            
        }

        else
        {

            // For Apple and Mac platforms we need to pass a callback to recieve the Apple or Mac response.
            // The callback is important because:
            // Apple users will be promped to input their passwords.
            // Mac users don't have to input their passwords.
            // The result of the restore is returned only through the callback.           

            m_AppleExtensions.RestoreTransactions((result) =>
            {
                cb(result);
            });
            
        }
    }

     

    private void LogProductDefinitions()
    {
        var products = m_Controller.products.all;
         foreach (var product in products)
        {
            Debug.Log(string.Format("id: {0}\nstore-specific id: {1}\ntype: {2}\nenabled: {3}\n",
                product.definition.id,
                product.definition.storeSpecificId,
                product.definition.type.ToString(),
                product.definition.enabled ? "enabled" : "disabled"));
        }
    }


    private void SendInAppPurchaseAdjust( Product product  )
    {
    }

    public void SendInAppPurchaseFireBase( string currency, double value, string transactionID )
    {
    }
     
}
