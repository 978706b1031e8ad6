/*
 * Wraps Unity IAP in one shared store listener that sells consumable shop items. Init reads store
 * ids from the shop table, registers them as consumables and starts Unity Purchasing with this
 * object as the listener. When the store answers, OnInitialized keeps the controller and fills
 * allProducts. Pay turns a shop key into a store product and starts a purchase. Every purchase
 * result is routed through OnProcessPurchaseCallBack, which either hands a PayData to
 * ShopModel.PayBack or shows an alert.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
namespace DataSpace
{
    public class IOSPurchasing : IStoreListener
    {
        /// <summary>
        /// Created once when the type is first used; GetInstence returns this same object on every
        /// call.
        /// </summary>
        private static readonly IOSPurchasing _inst = new IOSPurchasing();

        public static IOSPurchasing GetInstence()
        {
            return _inst;
        }
        /// <summary>
        /// Set only in OnInitialized; IsInitialized treats a non-null value as a finished store
        /// initialization.
        /// </summary>
        private IStoreController m_Controller;
        private IAppleExtensions m_AppleExtensions;
        /// <summary>
        /// Set by Buy and cleared when the purchase succeeds or fails, so only one purchase can be
        /// pending at a time.
        /// </summary>
        private bool m_PurchaseInProgress;
        private string Googlepublickey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";

        /// <summary>
        /// Keyed by the lower-cased store id that Init used for the product definitions, which is
        /// the same form Pay looks up.
        /// </summary>
        private Dictionary<string, Product> allProducts = new Dictionary<string, Product>();

        public void Init()
        {
            var data = PlayerModel.GetInstence().ShopData();
            var shopids = data.TableIDs;
            // Cleared before each new initialization so the Add calls in OnInitializedCallBack do
            // not hit ids left from an earlier run.
            allProducts = new Dictionary<string, Product>();
            List<string> allplist = new List<string>();
            var len = shopids.Count;
            for(int i=0;i<len;i++)
            {
                var single = data.GetLineFromKey(shopids[i]);
                string payid = single.GetString("google_pay_id");
                // Rows with "0" have no store product; for example, five rows of which two hold
                // "0" give three definitions.
                if (payid == "0")
                    continue;
                allplist.Add(payid);
            }
            
            ProductDefinition[] allplist2 = new ProductDefinition[allplist.Count];

            len = allplist.Count;
            for (int i = 0; i < len; i++)
            {
                string tmpids = string.Empty;
                // Lower-cased here and again in Pay, so a table value such as "Gem_01" is stored
                // and looked up as "gem_01".
                tmpids = allplist[i].ToLower();
                allplist2[i] = new ProductDefinition(tmpids, ProductType.Consumable);
            }

            var module = StandardPurchasingModule.Instance();
            
            module.useFakeStoreUIMode = FakeStoreUIMode.StandardUser;

            var builder = ConfigurationBuilder.Instance(module);
            if (Application.platform == RuntimePlatform.Android)
            {
                Debug.Log("======Android========");
                builder.Configure<IGooglePlayConfiguration>().SetPublicKey(Googlepublickey);
            }
            if(Application.platform ==RuntimePlatform.IPhonePlayer)
            {
                Debug.Log("======IOS========");
                builder.Configure<IAppleConfiguration>().SetApplePromotionalPurchaseInterceptorCallback((p) =>
                {
                });
            }

            builder.AddProducts(allplist2);

            // Initialization runs asynchronously; the result arrives later through OnInitialized
            // or OnInitializeFailed.
            UnityPurchasing.Initialize(this, builder);
        }
        private void OnDeferred(Product item)
        {
            Debug.Log("=====>Purchase deferred: " + item.definition.id);
        }
        private void OnInitializedCallBack(Product[] products, bool isSuccess, InitializationFailureReason error)
        {
            Debug.Log("====OnInitializedCallBack isSuccess:==> " + isSuccess);
            if (isSuccess)
            {
                foreach (var item in products)
                {
                    // Dictionary.Add throws if the same id is already present.
                    allProducts.Add(item.definition.id, item);
                }
            }
            else
            {
                Debug.LogError("=====>OnInitializedCallBack failed:" + error);
            }

        }
        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            Debug.Log("========>OnInitialized=========");
            m_Controller = controller;
            m_AppleExtensions = extensions.GetExtension<IAppleExtensions>();
            m_AppleExtensions.RegisterPurchaseDeferredListener(this.OnDeferred);
            // On the success path the reason argument only fills the parameter and is not read.
            OnInitializedCallBack(controller.products.all, true, InitializationFailureReason.AppNotKnown);
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            if (error == InitializationFailureReason.PurchasingUnavailable)
            {
                Debug.Log("==>Not Can USE APP Purchase");
            }
            // An empty array means that nothing is added and only the failure is logged.
            OnInitializedCallBack(new Product[] { }, false, error);
        }

        public void OnPurchaseFailed(Product item, PurchaseFailureReason p)
        {
            m_PurchaseInProgress = false;
            OnProcessPurchaseCallBack(false, item, p);
        }
        private static System.Action<Product> qw;
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            // Each delivered purchase is reported as a success; returning Complete tells Unity IAP
            // that the transaction is finished.
            OnProcessPurchaseCallBack(true, e.purchasedProduct, PurchaseFailureReason.DuplicateTransaction);
            return PurchaseProcessingResult.Complete;
        }
        private bool IsInitialized()
        {
            bool flag = false;
            flag = m_Controller != null;
            return flag;
        }
        /// <summary>
        /// The id is a shop table key, not a store id. Before initialization the call starts Init
        /// and drops this request, so the caller must call Pay again later.
        /// </summary>
        public void Pay(string id)
        {
            if (IsInitialized())
            {
                var data = PlayerModel.GetInstence().ShopData();
                var single = data.GetLineFromKey(id);
                string payid = single.GetString("google_pay_id");
                string tmpids = string.Empty;
                tmpids = payid.ToLower();
                if (!allProducts.ContainsKey(tmpids))
                {
                    Debug.LogError("=====>Not have Shop ID:" + tmpids);
                    return;
                }
                var product = allProducts[tmpids];
                Buy(product);
            }
            else
            {
                this.Init();
                Debug.Log("=====>BuyProductID FAIL. Not initialized.");
            }
        }
        private void Buy(Product product)
        {
            // A second request made while a purchase is pending is ignored rather than queued.
            if (m_PurchaseInProgress == true)
            {
                Debug.Log("=====>Please wait, purchasing ...");
                return;
            }
            if (product != null && product.availableToPurchase)
            {
                m_PurchaseInProgress = true;
                // The outcome comes back through ProcessPurchase or OnPurchaseFailed, and both of
                // them clear the flag.
                m_Controller.InitiatePurchase(product);
            }
            else
            {
                Debug.Log("=====>BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        void OnProcessPurchaseCallBack(bool isSuccess, Product product, PurchaseFailureReason r, string buytype = "")
        {
            Debug.Log("===Buy isSuccess:" + isSuccess);
            m_PurchaseInProgress = false;
            if (isSuccess)
            {
                PayData data = new PayData();
                data.isOK = true;
                // This is the lower-cased store id from the product definition, not the shop table
                // key that was given to Pay.
                data.buyid = product.definition.id;
                Debug.Log("===Buy:" + data.buyid);
                ShopModel.PayBack(data);
            }
            else
            {
                Debug.Log("===>Purchase failed:" + r.ToString());

                AlterManager.GetInstence().Alter("Purchase failed", 2f, null, 0f);
            }
        }
    }
}
