// Stand-in for EasyMobile's in-app purchasing (the app store's billing service). It answers unpaid:
// every purchase fails and no product has a receipt, unless a test sets TestPurchasesSucceed.
using System;
using System.Collections.Generic;

namespace EasyMobile
{
    /// <summary>A store product; receipt stays null until the product is bought.</summary>
    public class Product
    {
        public string receipt;
    }

    public static class InAppPurchasing
    {
        private static bool s_bTestPurchasesSucceed = false;
        private static Dictionary<string, Product> s_Products = new Dictionary<string, Product>();

        /// <summary>
        /// Set only by tests: true makes purchases succeed (a paid store). Setting it starts a new store
        /// account, with no receipts.
        /// </summary>
        public static bool TestPurchasesSucceed
        {
            get { return s_bTestPurchasesSucceed; }
            set
            {
                s_bTestPurchasesSucceed = value;
                s_Products.Clear();
            }
        }

        public static Product GetProduct(string productName)
        {
            Product product;
            if (!s_Products.TryGetValue(productName, out product))
            {
                product = new Product();
                s_Products.Add(productName, product);
            }
            return product;
        }

        /// <summary>Buys the product and answers through the callback: true when it is paid.</summary>
        public static void Purchase(string productName, Action<bool> onCompleted)
        {
            if (s_bTestPurchasesSucceed)
            {
                GetProduct(productName).receipt = "receipt:" + productName + ":" + Guid.NewGuid().ToString("N");
            }
            onCompleted(s_bTestPurchasesSucceed);
        }
    }
}
