/*
 * Passes a payment outcome to the UI controllers found in the scene by GameObject name. The charge
 * page gets it if present, otherwise the item scene requeries coins, and the user center is
 * notified in either case.
 */
using UnityEngine;

public class PaySuccessNotify : MonoBehaviour
{
    public static void notify(bool success)
    {
        GameObject chargeManager = GameObject.Find("chargeManager");
        if (chargeManager != null)
        {
            chargeManager.GetComponent<ChargePageController>().PaySuccessRefresh(success);
        }
        else
        {
            GameObject itemSceneManager = GameObject.Find("ItemSceneManager");
            if (itemSceneManager != null)
            {
                // On this path the success flag is not passed on, and coins are requeried
                // regardless of outcome.
                itemSceneManager.GetComponent<ItemSceneController>().queryCoinValue();
            }
        }

        GameObject userCenterManager = GameObject.Find("userCenterManager");
        if (userCenterManager != null)
        {
            userCenterManager.GetComponent<UserCenterController>().PaySuccessRefresh(success);
        }
    }

    public static void refreshMainPageMember()
    {
    }
}
