/*
 * Scene singleton that survives scene loads and runs coroutine and HTTP work for code that is not
 * a component. PollingLoadGDS spreads GDSManager loading of each entry from
 * VersionSystem.GetGDSAttr over successive frames, then calls back. SyncDownload fetches a URL
 * through a WWW coroutine and AsyncDownload through a blocking HttpWebRequest. Both deliver a
 * DownLoadResponse whose result is 1 on success and 0 on error.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

using System.Collections;
using System.Net;
using System.Text;
using SELSAVIO.Net;

public class CoroutineSystem : MonoBehaviour
{
	private static CoroutineSystem m_CoroutineSystem = null;
	private CoroutineSystem()
	{
	}
	
	/// <summary>
	/// Throws unless Awake has already run on an instance placed in the scene.
	/// </summary>
	public static CoroutineSystem Instance 
	{
		get 
		{ 
			if(null == m_CoroutineSystem)
			{
				throw new Exception("you should put it on gameobject in scene!");
			}
			return m_CoroutineSystem; 
		}
	}

	private void Awake()
	{
		m_CoroutineSystem = this;
        DontDestroyOnLoad(this);
	}

	public void PollingLoadGDS(Action completeCallback)
	{
        StartCoroutine(LoadGDS(completeCallback));
	}

    IEnumerator LoadGDS(Action CallBack)
    {
        int counter = 0;
        // One entry per frame: yield return null resumes the loop on the next frame, so 30 entries
        // take 30 frames.
        foreach (KeyValuePair<string, GDSAttr> pair in VersionSystem.Instance.GetGDSAttr)
        {
           GDSManager.Instance.LoadGDS(pair.Key);
           counter++;
           yield return null;
        }
        // After the loop the counter equals the dictionary size, so CallBack runs once after the
        // last entry. With an empty dictionary it runs before PollingLoadGDS returns.
        if (counter >= VersionSystem.Instance.GetGDSAttr.Count)
        {
            CallBack();
        }
    }

	IEnumerator Download(string url, Action<DownLoadResponse> callback, DownLoadRequest request)
	{
		WWW www = new WWW(url);
		 yield return www;
		
		DownLoadResponse param = new DownLoadResponse();
		if (www.error == null)
		{
			param.tag = request.tag;
            param.Type = request.Type;
			param.result = 1;
			// The request type picks which WWW accessor fills data, so callers cast data to
			// Texture2D, string, byte[] or AssetBundle to match.
			switch(request.Type)
            {
                case DownLoadType.IMAGE:
                    param.data = www.texture;
                    break;
                case DownLoadType.TXT:
                    param.data = www.text;
                    break;
                case DownLoadType.BINARY:
                    param.data = www.bytes;
                    break;
                case DownLoadType.BUNDLE:
                    param.data = www.assetBundle;
                    break;
			}
			GKLog.Printf("download from=>" + url);
		}
		else
		{
			// On error tag and Type stay unset, so callers check result before reading them.
			param.result = 0;
			GKLog.PrintfError(url + www.error);
		}

		// Runs after the yield, on a later frame, not within the SyncDownload call.
		callback(param);
	}

	public void SyncDownload(string url, Action<DownLoadResponse> callback, DownLoadRequest request)
	{ 
		StartCoroutine(Download(url, callback, request));
	}

    public void AsyncDownload(string url, Action<DownLoadResponse> callback, DownLoadRequest request)
	{
        // Runs on the calling thread: GetResponse blocks until the server answers, and the
        // callback fires before AsyncDownload returns.
        HttpWebRequest request_http = (HttpWebRequest)WebRequest.Create(new Uri(url));
        request_http.Method = "GET";
        request_http.ContentType = "application/x-www-form-urlencoded";

        DownLoadResponse param = new DownLoadResponse();
        HttpWebResponse response = null;
        try
        {
            response = (HttpWebResponse)request_http.GetResponse();
            using (System.IO.Stream s = response.GetResponseStream())
            {
                System.IO.StreamReader sr = new System.IO.StreamReader(s, System.Text.Encoding.UTF8);
                param.tag = request.tag;
                param.Type = request.Type;
                param.result = 1;
                // The body is read as UTF-8 text whatever request.Type says.
                param.data = sr.ReadToEnd();
                sr.Close();
            }
        }
        catch
        {
            // Any exception, including a connection failure, is reduced to result 0 with no error
            // detail.
            param.result = 0;
        }
        finally
        {
            if (response != null)
            {
                response.Close();
                response = null;
            }
        }
		callback(param);
	}
}
