/*
 * Holds the price labels, name labels and buttons, indexed alike by product.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class SDKPurchaseUI : MonoBehaviour
{
    public Text[] proPriceText;
    public Text[] proNameText;
    public Button[] productBtn; 
}
