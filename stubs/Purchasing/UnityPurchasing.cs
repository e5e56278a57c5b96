// Stand-in for Unity IAP (UnityEngine.Purchasing, IStoreListener API): products from the builder, every purchase answers unpaid.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable
    }

    public enum PurchaseFailureReason
    {
        UserCancelled
    }

    public enum PurchaseProcessingResult
    {
        /// <summary>
        /// Only Complete here; Unity IAP also has Pending.
        /// </summary>
        Complete
    }

    public interface IPurchasingModule
    {
    }

    public interface IExtensionProvider
    {
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

        public static StandardPurchasingModule Instance()
        {
            return instance;
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> definitions = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            // The modules are ignored here.
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            definitions.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        static IStoreListener listener;
        static StoreController controller;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var products = new List<Product>();
            foreach (ProductDefinition definition in builder.definitions)
            {
                products.Add(new Product(definition));
            }
            UnityPurchasing.listener = listener;
            controller = new StoreController(listener, new ProductCollection(products));
            // Calls OnInitialized at once, inside Initialize, and never OnInitializeFailed; Unity
            // IAP reports back later, asynchronously.
            listener.OnInitialized(controller, new ExtensionProvider());
        }

        // Test hook: the only way a purchase reaches ProcessPurchase. It carries a placeholder receipt
        // (which CrossPlatformValidator still refuses).
        public static PurchaseProcessingResult SimulatePaidPurchaseForTest(string productId)
        {
            if (controller == null)
            {
                throw new InvalidOperationException("UnityPurchasing is not initialized");
            }
            Product product = controller.products.WithID(productId);
            if (product == null)
            {
                throw new ArgumentException("Unknown product " + productId);
            }
            product.receipt = "{\"Store\":\"StandIn\",\"TransactionID\":\"test\",\"Payload\":\"placeholder\"}";
            return listener.ProcessPurchase(new PurchaseEventArgs(product));
        }

        class ExtensionProvider : IExtensionProvider
        {
        }

        class StoreController : IStoreController
        {
            readonly IStoreListener listener;

            public StoreController(IStoreListener listener, ProductCollection products)
            {
                this.listener = listener;
                this.products = products;
            }

            public ProductCollection products { get; private set; }

            public void InitiatePurchase(Product product)
            {
                Debug.Log("UnityPurchasing: purchase of " + product.definition.id + " not paid");
                // Fails every purchase as UserCancelled without any store flow; Unity IAP would
                // open the store's purchase dialog.
                listener.OnPurchaseFailed(product, PurchaseFailureReason.UserCancelled);
            }
        }
    }
}
