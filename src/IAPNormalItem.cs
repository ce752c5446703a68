/*
 * Normal offer slot; OnBuyGold passes its own GameObject upward, and IAPItem reads its name as the
 * offer index.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class IAPNormalItem :  MonoBehaviour 
{
  public UILabel name;
  public UILabel price;

  public Product product {get;set;}
  public int IapID {get;set;}
  public void OnBuyGold(){
    SendMessageUpwards("OnClickItemPaymentBuy", gameObject);
  }
}
