/*
 * Shows a rest countdown. DOTween turns minuteImg by -180 degrees over 30 seconds at linear speed,
 * and each frame writes the whole seconds left into cutdownText.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class relaxPageCutdown : MonoBehaviour
{
	public Image minuteImg;
	public Text cutdownText;

	/// <summary>
	/// Starting at 31 makes the first frames show 30, since the (int) cast truncates, for example
	/// 30.98 to 30.
	/// </summary>
	private float time = 31f;

	void Start()
	{
		minuteImg.rectTransform.DOLocalRotate(new Vector3(0, 0, -180), 30).SetEase(Ease.Linear);
	}

	void Update()
	{
		if (time > 0)
		{
			time -= Time.deltaTime;

			cutdownText.text = "快快休息" + (int)time + "秒！";
		}
	}

	private void close()
	{
		Application.Quit();
	}


}
