/*
 * Runs a demo flow in which download first shows a 15-second simulated progress tween. After that,
 * it opens a QR scan view, or loads an asset bundle and adds its scene once a scan has succeeded.
 * The static flags isDownload and isactive persist across instances, so later calls skip the tween
 * and the scan. Each view change also tells the FirstSceneManager object's MainPageController
 * whether to show the resource item view, when that object exists.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TushuPeiTaoDemo : MonoBehaviour
{
	public GameObject downloadBtn;

	public Text ProgressText;

	public Image ProgressImage;

	public Text downSpeedText;

	public GameObject rootUI;

	public GameObject scanUI;

	public GameObject ScanQRCodeCompont;

	public QRCodeDecodeController qrcodecontroller;

	private int i;

	private static bool isDownload = false;

	private static bool isactive = false;

	private void Start()
	{
	}

	private void Update()
	{
		// Copies the tweened counter i (0 to 100) into the label and the fill each frame; for
		// example, i = 40 gives a fill of 0.4.
		ProgressText.text = "正在下载" + i + "%";
		ProgressImage.fillAmount = (float)i / 100f;
	}

	public void openurl(string url)
	{
		Application.OpenURL(url);
	}

	public void download()
	{
		if (!isDownload)
		{
			downloadBtn.SetActive(true);
			i = 0;
			// Tweens i from 0 to 100 over 15 seconds. On completion, isDownload is set, so later
			// calls go straight to jihuo.
			DOTween.To(() => i, delegate(int x)
			{
				i = x;
			}, 100, 15f).OnComplete(delegate
			{
				isDownload = true;
				downloadBtn.SetActive(false);
				jihuo();
			});
		}
		else
		{
			jihuo();
		}
	}

	private void jihuo()
	{
		if (isactive)
		{
			success();
			return;
		}
		rootUI.SetActive(false);
		GameObject gameObject = GameObject.Find("FirstSceneManager");
		if (gameObject != null)
		{
			gameObject.GetComponent<MainPageController>().toResourseItemView(true);
		}
		scanUI.SetActive(true);
		ScanQRCodeCompont.SetActive(true);
		// onScanFinished runs when the controller reports a decoded code; backFormScan removes
		// this handler.
		qrcodecontroller.onQRScanFinished += onScanFinished;
	}

	private void success()
	{
		GameObject gameObject = GameObject.Find("FirstSceneManager");
		if (gameObject != null)
		{
			gameObject.GetComponent<MainPageController>().toResourseItemView(true);
		}
		rootUI.SetActive(false);
		StartCoroutine(LoadScene());
	}

	private void onScanFinished(string str)
	{
		isactive = true;
		if (qrcodecontroller != null)
		{
			qrcodecontroller.StopWork();
		}
		ScanQRCodeCompont.SetActive(value: false);
		success();
	}

	public void backFormScan()
	{
		qrcodecontroller.onQRScanFinished -= onScanFinished;
		ScanQRCodeCompont.SetActive(value: false);
		scanUI.SetActive(value: false);
		GameObject gameObject = GameObject.Find("FirstSceneManager");
		if (gameObject != null)
		{
			gameObject.GetComponent<MainPageController>().toResourseItemView(false);
		}
		rootUI.SetActive(true);
	}

	public void BackAction()
	{
		if (SceneManager.GetActiveScene().name != "FirstPage")
		{
			SceneManager.LoadSceneAsync("FirstPage");
		}
		else
		{
			SceneManager.UnloadScene("bookDemoScene");
		}
	}

	public void chunfenback()
	{
		rootUI.SetActive(true);
		GameObject gameObject = GameObject.Find("FirstSceneManager");
		if (gameObject != null)
		{
			gameObject.GetComponent<MainPageController>().toResourseItemView(false);
		}
	}

	private IEnumerator LoadScene()
	{
		string bundleFileName = "drasalor_chunfen.unity3d";
		// Android reads the bundle from the streaming assets path, and other platforms use a file
		// URL under the data folder's Raw directory. The cached copy is keyed by version number
		// 20.
		string bundleUrl = (Application.platform == RuntimePlatform.Android) ? (Application.streamingAssetsPath + "/" + bundleFileName) : ("file://" + Application.dataPath + "/Raw/" + bundleFileName);
		WWW download = WWW.LoadFromCacheOrDownload(bundleUrl, 20);
		yield return download;
		// Reading assetBundle loads the bundle so its scene can then be added by name below.
		_ = download.assetBundle;
		int slashIndex = bundleUrl.LastIndexOf("/");
		string urlFileName = bundleUrl.Substring(slashIndex + 1);
		Debug.Log(urlFileName);
		Debug.Log(urlFileName.Split('.')[0]);
		scanUI.SetActive(value: false);
		Application.LoadLevelAdditive("drasalor_chunfen");
	}
}
