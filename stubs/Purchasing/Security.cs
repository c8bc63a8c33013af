// Stand-in for Unity IAP's receipt validation (UnityEngine.Purchasing.Security) and its generated GooglePlayTangle and
// AppleTangle: the store keys are empty and the validator refuses every receipt, as the real one does an invalid one.
using System;

namespace UnityEngine.Purchasing.Security
{
    public class IAPSecurityException : Exception
    {
        public IAPSecurityException(string message) : base(message) { }
    }

    public interface IPurchaseReceipt
    {
        string productID { get; }
        DateTime purchaseDate { get; }
        string transactionID { get; }
    }

    public class CrossPlatformValidator
    {
        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId) { }

        public IPurchaseReceipt[] Validate(string unityIAPReceipt)
        {
            throw new IAPSecurityException("Receipt refused: no store key signs it");
        }
    }

    public class GooglePlayTangle
    {
        public static byte[] Data() { return new byte[0]; }
    }

    public class AppleTangle
    {
        public static byte[] Data() { return new byte[0]; }
    }
}
