// Stand-in for the Facebook SDK (Facebook.Unity) and its example menu base: billing is not
// rebuilt, so FB.Canvas.Pay never pays; it answers with a cancelled result naming what was asked.
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T result);

    public interface IPayResult
    {
        bool Cancelled { get; }
        string RawResult { get; }
    }

    public static class FB
    {
        public static class Canvas
        {
            public static void Pay(string product, string action, int quantity, int? quantityMin, int? quantityMax,
                string requestId, string pricepointId, string testCurrency, FacebookDelegate<IPayResult> callback)
            {
                callback(new PayResult { RawResult = "cancelled, unpaid: product=" + product + " action=" + action + " quantity=" + quantity });
            }
        }

        class PayResult : IPayResult
        {
            public bool Cancelled { get { return true; } }
            public string RawResult { get; set; }
        }
    }
}

namespace Facebook.Unity.Example
{
    /// <summary>
    /// A menu drawn from OnGUI through GUILayout, showing the last result under its controls.
    /// </summary>
    public abstract class MenuBase : MonoBehaviour
    {
        protected string LastResponse = string.Empty;

        protected abstract void GetGui();

        protected void OnGUI()
        {
            GetGui();
            GUILayout.Label(LastResponse);
        }

        protected void LabelAndTextField(string label, ref string text)
        {
            GUILayout.Label(label);
            text = GUILayout.TextField(text);
        }

        protected bool Button(string label)
        {
            return GUILayout.Button(label);
        }

        protected void HandleResult(IPayResult result)
        {
            LastResponse = result.RawResult;
            Debug.Log(LastResponse);
        }
    }
}
