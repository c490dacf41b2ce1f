/*
 * Drives one download card in the interface. On start it rebuilds each entry's url as urlPath plus
 * its name, then one frame later shows folderPath and picks the Ready or Download state, depending
 * on whether every listed file exists under persistentDataPath/VDO/folderPath. A click in the
 * Ready state loads the scene "SceneAR_" + folderPath. A click in the Download state makes sure
 * the folder exists and runs SetLoad. SetLoad fetches missing files and re-fetches those whose
 * local size differs from the server's. The isReady flag is written only by LoadStandby and
 * LoadFinish, and OnClick reads it to choose its branch.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using UnityEngine.Networking;
using System.Net;

/// <summary>
/// Serializable lets the entries be filled in the Inspector, but Start overwrites url and
/// fileformat, so only name needs to be set there.
/// </summary>
[System.Serializable]
public class FileDownload
{
    public string name;
    public string fileformat;
    public string url;

    public FileDownload(string _url , string _fileformat, string _name)
    {
        url = _url;
        fileformat = _fileformat;
        name = _name;
    }
}

public class LoadFile : MonoBehaviour
{
    public string urlPath;
    public string folderPath;

    public List<FileDownload> listFileDownload = new List<FileDownload>();

    public Text folderName;
    public Image defaultImage;
    public Image readyImage;

    public Button clickBtn;
    public Text progressText;
    public Image loadbar;

    public string sceneAR;

    public string progress;
    public bool isReady;

    /// <summary>
    /// Returns a pattern whose "name" group captures the text of each link, and only for urlPath
    /// itself; any other url throws NotSupportedException.
    /// </summary>
    public string GetDirectoryListingRegexForUrl(string url)
    {
        if (url.Equals(this.urlPath))
        {
            return "<a href=\".*\">(?<name>.*)</a>";
        }
        throw new NotSupportedException();
    }

    void Start()
    {
        foreach (FileDownload fileDownload in listFileDownload)
        {
            // Plain concatenation, so urlPath must end with a slash for the name to become a path
            // segment. The saved file is also named by name alone, never by name plus fileformat.
            fileDownload.url = urlPath + fileDownload.name;
            fileDownload.fileformat = ".mp4";
        }

        StartCoroutine(Checking());
    }

    IEnumerator Checking()
    {
        // Resumes on the next frame before touching the UI.
        yield return null;

        folderName.text = folderPath;
        // folderPath "X" gives the scene name "SceneAR_X", which must exist among the built scenes
        // for OnClick to load it.
        sceneAR = "SceneAR_" + folderPath;

        if (CheckReady())
        {
            LoadFinish();
        }
        else
        {
            LoadStandby();
        }
    }

    public void OnClick()
    {
        if (isReady == true)//ไฟล์พร้อมแล้ว
        {
            // The path handed on is relative ("VDO/" + folderPath), without the persistentDataPath
            // prefix used for the downloads.
            manage.folderPath = "VDO/" + folderPath;
            Application.LoadLevel(sceneAR);
        }
        else//ยังไม่มีไฟล์
        {
            Debug.Log(Application.persistentDataPath + "/VDO/" + folderPath);

            // SetLoad starts only once the folder is confirmed to exist, so File.WriteAllBytes has
            // a directory to write into.
            if (Directory.Exists(Application.persistentDataPath + "/VDO/" + folderPath))
            {
                StartCoroutine(SetLoad());
            }
            else
            {
                Directory.CreateDirectory(Application.persistentDataPath + "/VDO/" + folderPath);

                if (Directory.Exists(Application.persistentDataPath + "/VDO/" + folderPath))
                {
                    StartCoroutine(SetLoad());
                }
                else
                {
                    Directory.CreateDirectory(Application.persistentDataPath + "/VDO/" + folderPath);
                }
            }
        }
    }

    /// <summary>
    /// Download state: the button stays interactable so a click starts SetLoad, and the bar is
    /// emptied.
    /// </summary>
    public void LoadStandby()
    {
        clickBtn.interactable = true;
        isReady = false;
        defaultImage.gameObject.SetActive(true);
        readyImage.gameObject.SetActive(false);
        clickBtn.targetGraphic = defaultImage;
        loadbar.fillAmount = 0;
        progressText.text = "Download";
    }

    /// <summary>
    /// Ready state: the button switches its graphic to readyImage, and the next click loads sceneAR
    /// instead of downloading.
    /// </summary>
    public void LoadFinish()
    {
        clickBtn.interactable = true;
        isReady = true;
        defaultImage.gameObject.SetActive(false);
        readyImage.gameObject.SetActive(true);
        clickBtn.targetGraphic = readyImage;
        loadbar.fillAmount = 1;
        progressText.text = "Ready";
    }

    IEnumerator SetLoad()
    {
        yield return new WaitForEndOfFrame();
        // Entries are handled one at a time in list order, and each download finishes before the
        // next entry begins.
        for (int i = 0; i < listFileDownload.ToArray().Length; i++)
        {
            if (File.Exists(Application.persistentDataPath + "/VDO/" + folderPath + "/" + listFileDownload.ToArray()[i].name) == false)
            {
                Debug.Log("Not Have File :" + Application.persistentDataPath + "/VDO/" + folderPath + "/" + listFileDownload.ToArray()[i].name);
                string full_link = listFileDownload.ToArray()[i].url;
                Debug.Log(full_link);
                UnityWebRequest www = UnityWebRequest.Get(full_link);

                // Send only starts the request; the loop below polls isDone once per frame, so the
                // UI keeps running.
                www.Send();

                while (!www.isDone)
                {
                    progress = "DownloadFile " + listFileDownload.ToArray()[i].name + (www.downloadProgress * 100f).ToString("N0") + "%...";

                    progressText.text = "[" + (i + 1) + "/" + listFileDownload.ToArray().Length + "] --> " + (www.downloadProgress * 100f).ToString("N0") + "%";
                    // The bar counts finished files, not bytes. While the second of 4 files
                    // downloads, it sits at 1/4 = 0.25 and the text reads "[2/4] --> 37%".
                    loadbar.fillAmount = (i * 1f) / listFileDownload.ToArray().Length;
                    yield return null;
                }

                // A failed fetch stops the whole loop and returns the card to Download. Files
                // saved earlier stay on disk, so a later click skips the missing-file branch for
                // them.
                if (www.isNetworkError || www.isHttpError)
                {
                    www.Dispose();
                    LoadStandby();
                    yield break;
                }
                string fullPath = Application.persistentDataPath + "/VDO/" + folderPath + "/" + listFileDownload.ToArray()[i].name;
                // The whole body is held in memory before it is written out in one call.
                File.WriteAllBytes(fullPath, www.downloadHandler.data);
                www.Dispose();
                Debug.Log(fullPath);
            }
            else
            {
                // The file exists, so only its size is checked against the server's
                // Content-Length.
                FileInfo fileInfo = new FileInfo(Application.persistentDataPath + "/VDO/" + folderPath + "/" + listFileDownload.ToArray()[i].name);
                string full_link = listFileDownload.ToArray()[i].url;

                System.Net.WebRequest req = System.Net.WebRequest.Create(full_link);
                // The answer is awaited over frames, and a failed check returns the card to Download.
                IAsyncResult answer = req.BeginGetResponse(null, null);
                while (!answer.IsCompleted)
                {
                    yield return null;
                }
                System.Net.WebResponse response;
                try
                {
                    response = req.EndGetResponse(answer);
                }
                catch (WebException)
                {
                    LoadStandby();
                    yield break;
                }
                // Only the header is used; the body is never read before Close. A missing length
                // reads as -1, which never equals a file length, so the file is fetched again.
                long urlFileSize = response.ContentLength;
                response.Close();
                req = null;

                Debug.Log("Local  file ==> " + fileInfo.Length);
                Debug.Log("Server file ==> " + urlFileSize);
                // Matching sizes count as up to date; the contents themselves are never compared.
                if (fileInfo.Length != urlFileSize)
                {
                    Debug.Log("File Updating.");
                    Debug.Log(full_link);
                    UnityWebRequest www = UnityWebRequest.Get(full_link);

                    www.Send();

                    while (!www.isDone)
                    {
                        progress = "DownloadFile " + listFileDownload.ToArray()[i].name + (www.downloadProgress * 100f).ToString("N0") + "%...";

                        progressText.text = "[" + (i + 1) + "/" + listFileDownload.ToArray().Length + "] --> " + (www.downloadProgress * 100f).ToString("N0") + "%";
                        loadbar.fillAmount = (i * 1f) / listFileDownload.ToArray().Length;
                        yield return null;
                    }

                    if (www.isNetworkError || www.isHttpError)
                    {
                        www.Dispose();
                        LoadStandby();
                        yield break;
                    }
                    string fullPath = Application.persistentDataPath + "/VDO/" + folderPath + "/" + listFileDownload.ToArray()[i].name;
                    // The old copy is removed first, and then the fresh bytes are written under
                    // the same name.
                    File.Delete(fullPath);
                    File.WriteAllBytes(fullPath, www.downloadHandler.data);
                    www.Dispose();
                    Debug.Log(fullPath);
                }
                else
                {
                    Debug.Log("File Updated.");
                }
            }
        }

        yield return new WaitForEndOfFrame();
        // This is reached only when no fetch failed; a failed one has returned the card to Download,
        // keeping what was already saved.
        LoadFinish();
    }

    /// <summary>
    /// Counts existing files in order and stops at the first missing one. With 3 entries and the
    /// second missing, check ends at 1 and the result is false. An empty list gives 0 == 0, so it
    /// returns true.
    /// </summary>
    public bool CheckReady()
    {
        int check = 0;

        for (int i = 0; i < listFileDownload.ToArray().Length; i++)
        {
            if (File.Exists(Application.persistentDataPath + "/VDO/" + folderPath + "/" + listFileDownload.ToArray()[i].name) == true)
            {
                check += 1;
            }
            else
            {
                break;
            }
        }

        if (check == listFileDownload.ToArray().Length)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
