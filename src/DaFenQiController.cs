/*
 * Charges a power value while the PressBtn button is held and spins rotateObj each frame by the
 * charge above minimum, scaled by level; the same fraction fills powerStateImage. At full charge
 * the object rises at 0.1 units per second up to maxLocalUpValue and level becomes 2. On release,
 * songshou acts once: it lowers a raised object back to local Y 0 with a strong coast spin, or
 * gives a short weak coast, and resetFalse then ends the spin and hides the tip.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using ETCInputType = ETCInput.InputType;

public class DaFenQiController : MonoBehaviour
{
    [Tooltip("最大的蓄力值")]
    public float maxPowerValue;
    [Tooltip("最小的蓄力值")]
    public float minPowerValue;
    [Tooltip("显示蓄力状态变化的图片")]
    public Image powerStateImage;
    [Tooltip("蓄力速度")]
    public float upSpeed = 0;

    [Header("最大的上升高度local")]
    public float maxLocalUpValue;

    float currentPower;//当前的蓄力值
    bool isShongshou;//是否被松手过
    bool needRotate;
    float guanxingSpeed = 0;
    public Transform rotateObj;
    public GameObject tipImage;
    float changValue;

    private CommonPlaneGroundScript gps;
    bool isTracked;
    public GameObject peiyin;
    void Start()
    {
        GameObject gpsGameObj = GameObject.Find("GroundPlaneManager");
        if (gpsGameObj != null)
        {
            gps = gpsGameObj.GetComponent<CommonPlaneGroundScript>();
        }

        // Range used to normalise the fill, so maxPowerValue must exceed minPowerValue. With 10
        // and 30 the range is 20, and a charge of 15 fills 0.25.
        changValue = maxPowerValue - minPowerValue;
        currentPower = minPowerValue;

        DefaultTrackableEventHandler.onfoundEvent += onFound;
        DefaultTrackableEventHandler.onlostEvent += onLost;
    }

    void onFound(string s)
    {
        if (!isTracked)
        {
            isTracked = true;
            peiyin.SetActive(true);
        }
    }

    void onLost()
    {

    }

    void OnDestroy()
    {
        DefaultTrackableEventHandler.onfoundEvent -= onFound;
        DefaultTrackableEventHandler.onlostEvent -= onLost;
    }

    void Update()
    {
        if (ETCInput.GetButton("PressBtn"))
        {
            isShongshou = true;
            if (!tipImage.activeSelf)
            {
                tipImage.SetActive(true);
            }
            if (currentPower < maxPowerValue)
            {
                // Charge grows by upSpeed per second; on the frame it passes the maximum it is
                // clamped back on the next frame.
                currentPower += Time.deltaTime * upSpeed;

            }
            else
            {
                currentPower = maxPowerValue;

                if (transform.localPosition.y < maxLocalUpValue)
                {
                    transform.Translate(Vector3.up * Time.deltaTime * 0.1f);
                }
                level = 2f;
            }
        }
        else
        {
            // Releasing drops the charge straight back to minimum, which makes the charge spin
            // zero and leaves only the coast spin.
            currentPower = minPowerValue;
            songshou();
        }
        rotateObj.Rotate(Vector3.down * (currentPower - minPowerValue) * level, Space.Self);
        powerStateImage.fillAmount = (currentPower-minPowerValue) / changValue;

        if (needRotate)
        {
            rotateObj.Rotate(Vector3.down * guanxingSpeed, Space.Self);
        }
    }
    float level = 1;
    void songshou() 
    {
        // isShongshou makes songshou act once per release rather than on every frame while the
        // button is up.
        if (isShongshou)
        {
            isShongshou = false;
            needRotate = true;
            // A raised object coasts at 10 degrees per frame until its 1-second descent ends; on
            // the ground it coasts at 1 degree per frame for half a second.
            if(transform.localPosition.y>0)
            {
                transform.DOLocalMoveY(0,1).OnComplete(()=> 
                {
                    resetFalse();
                });
                guanxingSpeed = 10;
                return;
            }
            else
            {
                guanxingSpeed = 1;
                Invoke("resetFalse", 0.5f);
            }
            
        }
    }

    void resetFalse()
    {
        needRotate = false;
        tipImage.SetActive(false);
    }

    void bgz() 
    {
        resetFalse();
    }
}
