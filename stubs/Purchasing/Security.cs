// Stands in for the app store's receipt-checking namespace: the game imports it but calls nothing in it.
namespace UnityEngine.Purchasing.Security
{
    internal static class Empty
    {
    }
}
