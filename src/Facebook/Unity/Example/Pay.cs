/*
 * Shows a small IMGUI menu where a product is typed in and a button starts a Facebook canvas
 * payment for it, with the result passed to the inherited HandleResult.
 */
using UnityEngine;
using Facebook.Unity;
using Newtonsoft.Json;

namespace Facebook.Unity.Example
{
    internal class Pay : MenuBase
    {

        private string payProduct = string.Empty;

        public Pay()
        {
                     
        }

        protected override void GetGui()
        {
            this.LabelAndTextField("Product: ", ref this.payProduct);

            if (this.Button("Call Pay"))
            {
              this.CallFBPay();
            }

            GUILayout.Space(10);
        }

        private void CallFBPay()
        {
            // Pays for one unit of the typed product with the "purchaseitem" action and passes
            // nothing for the remaining optional parameters.
            FB.Canvas.Pay(
                this.payProduct,
                "purchaseitem",
                1,
                null,
                null,
                null,
                null,
                null,
                this.HandleResult);
                  
        }
            
    }
}
