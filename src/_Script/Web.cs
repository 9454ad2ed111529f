/*
 * Sends a purchase receipt and its signature to a server script for checking, then logs the
 * result. A singleton component, found or created on first use, owns the request. Start posts one
 * hard-coded receipt pair as soon as the component starts. Receipt starts one coroutine per call,
 * and each coroutine posts a form, waits for the reply and logs whether the body was "1".
 */
using UnityEngine;
using System.Collections;

public class Web : MonoBehaviour
{
    static Web instance_ = null;
    /// <summary>
    /// Returns the first Web found in the scene, or creates a new GameObject and adds one when none
    /// exists. Later calls reuse the cached reference until it compares equal to null.
    /// </summary>
    public static Web Instance
    {
        get
        {
            if (instance_ == null)
            {
                instance_ = FindObjectOfType(typeof(Web)) as Web;
                if (instance_ == null)
                {
                    // 조건에 맞는 객체가 없을 때,
                    GameObject obj = new GameObject("0_Info");
                    instance_ = obj.AddComponent(typeof(Web)) as Web;
                }
            }
            return instance_;
        }
    }

    static string APIKey;
    /// <summary>
    /// Uses the server address from an environment variable when one is set, and the fixed fallback
    /// otherwise.
    /// </summary>
    string ServerPhp = System.Environment.GetEnvironmentVariable("DEADRAIN_RECEIPT_URL") ?? "https://welvovia.example/ZStory/Php/Server.php";

    void Start()
    {
        string t = "{\"packageName\":\"com.Company.Z\",\"productId\":\"gem.2\",\"purchaseTime\":1487432469187,\"purchaseState\":0,\"purchaseToken\":\"PURCHASE_TOKEN_PLACEHOLDER\"}";

        t = "{\"packageName\":\"com.TalnoTix.MiniDash\",\"productId\":\"cash_180\",\"purchaseTime\":1487420330281,\"purchaseState\":0,\"purchaseToken\":\"PURCHASE_TOKEN_PLACEHOLDER\"}";

        string r = "CVEz7yzVsjP2QmcNtr4c4nt/s+QVrUbjFp9LCRzyt2hhp/E3+9kh5vMAirIWR4Oi7FZMA5bI84tem6DGEaawDGMaBa2NqEAsmXOo8xvYmtrC/MxM2FQeJSYNyv4tB6g+RK/DLqCVXSrV58DszZV5yMyqjNlYpBA2DhAVeeQd8FmlNSEjq4IXCwaH/UclBssEQY2BBzU7kXiOZPapu9sPwZAvyrN176+7QhTq0eOB2slR2U1vlcN0IDsfex+0fjbmsIPz5h1ZSn6LhG8gECxrRysOj3cyIBqiwjK1VpTiwrmzKZGp0vaS5sHifg6hQ2K0rOrFURiFPXXr1NEU6nWVBQ==";
        r = "XtRknp2JA/fhfuWzKIPScTV1eEo73nWIpbSOfMpHti5E+HvLqbuqs0PDxcSyXxWTts8ZuowRtyo0gz2Z1jlSM9TzD7BtJn/T199EDw4lfw4JopEZtVfOiZygb65zp0H6n5NV5E0/qx4NfoKuprzLCBNLuh/fGi0+TXdgsFDrUxEsEZBRwHSmQ0jBlxruNqd+TYL3xwVctpOYAwSHFuev+FN/2MpGvxzBoaMmtrgQ26rlq2mzYcMBuGu4zffp1pNhRjQmoTi9DV8p7BgHwyKZ7tpXNlHAFEyzx1wIoJivVDOulMsvkaPs0ss3jccmIB1exNAMNjCySeJdTgK0t/qgsA==";
        Receipt(t, r, "1");
    }

    public void Receipt(string _itemorg, string _itemsign, string _item)
    {
        // The coroutine runs on this component, so it stops if the component's GameObject is
        // disabled or destroyed.
        StartCoroutine(IE_Receipt(_itemorg, _itemsign, _item));
    }
    IEnumerator IE_Receipt(string _itemorg, string _itemsign, string _item)
    {
        WWWForm wForm = new WWWForm();
        wForm.AddField("select", "Signature");
        wForm.AddField("org", _itemorg);
        wForm.AddField("singed", _itemsign);

        WWW www = new WWW(ServerPhp, wForm);

        // Waits until the request completes; error is null only when the request succeeded.
        yield return www;

        if (www.error == null)
        {
            // The reply is trimmed before comparing, so trailing whitespace or a newline from the
            // server still counts as accepted.
            if(www.text.Trim() == "1")
            {
                Debug.Log("Receipt : O");
            }
            else
            {
                Debug.Log("Receipt : X");
            }
        }
        else
        {
            Debug.Log("ERROR" + www.error);
        }
    }
}
