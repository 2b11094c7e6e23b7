/*
 * Runs a single background file download and shows its progress. On start, it resumes the first
 * download left from an earlier session. startdownload begins a new download and saves it under
 * the file name taken from the URL. The shared download field links the coroutines to Update.
 * While that field is non-null, Update copies the progress into the slider and a percentage text
 * each frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using Unity.Networking;
using System.IO;
using UnityEngine.UI;

public class Test : MonoBehaviour
{
    string downloadUrl = "http://downloads.example/upload/apps/20190313191716962_fly_2.0.1.apk";
    public Text progress;
    public Slider s;
    public Text faileText;

    private BackgroundDownload download;

    void Start()
    {
        StartCoroutine(ResumeDownload());
    }


    public void startdownload()
    {
        StartCoroutine(downloadStart());
    }

    IEnumerator downloadStart()
    {
        // The file is saved under the last path segment of the URL, and the policy lets it
        // download on any network type.
        BackgroundDownloadConfig config = new BackgroundDownloadConfig
        {
            filePath = Path.GetFileName(downloadUrl),
            url = new System.Uri(downloadUrl),
            policy = BackgroundDownloadPolicy.AlwaysAllow
        };
        // The using block disposes the download once it has finished, and the status and error are
        // shown whatever the outcome.
        using (download = BackgroundDownload.Start(config))
        {
            yield return download;
            Debug.Log("state:" + download.status);
            Debug.Log("error:" + download.error);

            faileText.text = download.status + "   error :" + download.error;
        }
        // Clearing the field stops Update from reading a disposed download.
        download = null;
    }

    // Use this when you start application and there are some background downloads from previous session.
    IEnumerator ResumeDownload()
    {
        // When no downloads carry over from an earlier session, nothing is resumed.
        if (BackgroundDownload.backgroundDownloads.Length == 0)
        {
            yield break;
        }

        // Only the first carried-over download is resumed.
        download = BackgroundDownload.backgroundDownloads[0];
        s.value = download.progress;
        // Progress is a fraction from 0 to 1, so 0.42 shows as 42%.
        progress.text = (download.progress * 100) + "%";
        yield return download;
        // The resumed download is disposed by hand here, because it is not inside a using block.
        download.Dispose();
        download = null;
    }

    // Update is called once per frame
    void Update () {
        if(download!=null)
        {
            s.value = download.progress;
            progress.text = (download.progress * 100) + "%";
        }
		
	}
}
