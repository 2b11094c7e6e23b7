/*
 * After startCountDown, disables the button for 60 seconds and shows the seconds left in its child
 * Text, then restores normalText and enables it again.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CountDownBtn : MonoBehaviour
{
	public Button smsBtn;

	public string normalText = "发送验证码";

	private int countDownTotalTime = 60;

	private void Start()
	{
	}

	public void startCountDown()
	{
		StartCoroutine(countDownTimer());
	}

	private IEnumerator countDownTimer()
	{
		// Reset here so each run counts down from 60.
		countDownTotalTime = 60;
		smsBtn.interactable = false;
		Text smsText = smsBtn.GetComponentInChildren<Text>();
		smsText.text = "重新发送\n（60s）";
		while (countDownTotalTime >= 1)
		{
			yield return new WaitForSeconds(1f);
			countDownTotalTime--;
			smsText.text = "重新发送\n（" + countDownTotalTime + "s）";
			if (countDownTotalTime <= 0)
			{
				smsText.text = normalText;
				smsBtn.interactable = true;
				break;
			}
		}
	}
}
