/*
 * Persistent singleton that registers every shop pack's store id as a consumable product with
 * Unity IAP and keeps the controller the store returns. A second copy destroys itself in Awake.
 */
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Kept across scenes; starts the store with every pack's store id and keeps its controller.
/// </summary>
public class InAppPurchaseManager : MonoBehaviour, IStoreListener
{
    public static InAppPurchaseManager Instance;
    public static IStoreController m_StoreController;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void Start()
    {
        // Reads the pack list from TheDataManager, so that manager must already hold its Instance.
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        foreach (IAPdata pack in TheDataManager.Instance.m_IapMananger.LIST_IAP)
        {
            builder.AddProduct(pack.strIdKeyStore, ProductType.Consumable);
        }
        UnityPurchasing.Initialize(this, builder);
    }

    /// <summary>
    /// Until this callback runs, m_StoreController stays null.
    /// </summary>
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        m_StoreController = controller;
    }

    /// <summary>
    /// On failure the controller is never set; only a log line is written.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("In-app purchase initialization failed: " + error);
    }
}
