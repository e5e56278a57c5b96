// Stand-in for Unity IAP receipt validation (UnityEngine.Purchasing.Security): the validator refuses every receipt, the tangles hold no data.
using System;

namespace UnityEngine.Purchasing.Security
{
    public class IAPSecurityException : Exception
    {
        public IAPSecurityException(string message) : base(message)
        {
        }
    }

    public interface IPurchaseReceipt
    {
        string productID { get; }
        DateTime purchaseDate { get; }
        string transactionID { get; }
    }

    public static class GooglePlayTangle
    {
        public static byte[] Data()
        {
            return new byte[0];
        }
    }

    public static class AppleTangle
    {
        public static byte[] Data()
        {
            return new byte[0];
        }
    }

    public class CrossPlatformValidator
    {
        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId)
        {
        }

        public IPurchaseReceipt[] Validate(string unityIAPReceipt)
        {
            // Throws for every receipt here; Unity IAP's validator returns the parsed receipts of
            // a valid one.
            throw new IAPSecurityException("No receipt can be validated here");
        }
    }
}
