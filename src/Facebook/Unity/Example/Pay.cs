/*
 * Draws a product text field and a button that requests a Facebook canvas payment for the typed
 * product, passing the result to HandleResult.
 */
using Facebook.Unity;
using UnityEngine;

namespace Facebook.Unity.Example
{
  internal class Pay : MenuBase
  {
    private string payProduct = string.Empty;

    protected override void GetGui()
    {
      this.LabelAndTextField("Product: ", ref this.payProduct);
      if (this.Button("Call Pay"))
        this.CallFBPay();
      GUILayout.Space(10f);
    }

    private void CallFBPay()
    {
      // Requests a quantity of 1 and leaves the other optional values empty.
      FB.Canvas.Pay(this.payProduct, "purchaseitem", 1, new int?(), new int?(), (string) null, (string) null, (string) null, new FacebookDelegate<IPayResult>(this.HandleResult));
    }
  }
}
