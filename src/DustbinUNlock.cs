/*
 * Sends a product id to ZallalinSDK for billing and, when the purchase succeeds, passes the stored
 * item to the callback.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System;

public class DustbinUNlock: ZallalinComponent
{
    public System.Action<GameDataEditor.GDEItemData> callBack;
    public GameDataEditor.GDEItemData itemData;
    public string purcharKey = string.Empty;
    public void Purchar (string id)
    {
        purcharKey = id;
        ZallalinSDK.Instance().BillItem(this, purcharKey);
    }

    public override void BuySucceeded()
    {
        // callBack and itemData must be set before buying.
        callBack(itemData);
    }

}
