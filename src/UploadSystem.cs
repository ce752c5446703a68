/*
 * Scene singleton that survives scene loads. It turns a base64 image string into a Texture2D for
 * m_callback and can post a texture as a PNG file in a multipart form.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UploadSystem : MonoBehaviour{
    private static UploadSystem m_UploadSystem = null;

    const string UPLOAD_PHOTO_IP = "www.baidu.com";

    private Action<Texture2D> m_callback;

    private UploadSystem(){
    }

    public static UploadSystem Instance{
        get{
            if (null == m_UploadSystem){
                throw new Exception("you should put it on gameobject in scene!");
            }
            return m_UploadSystem;
        }
    }

    private void Awake(){
        m_UploadSystem = this;
        DontDestroyOnLoad(this);
    }

    public void OpenActionSheet(Action<Texture2D> callback){
    }

    public void OpenPhoto(){
    }

    public void OpenCamera(){
    }

    public static Texture2D Base64StringToTexture2D(string base64){
        // Starts as a 4x4 texture; LoadImage resizes it to the decoded image's size.
        Texture2D tex = new Texture2D(4, 4, TextureFormat.ARGB32, false);
        try{
            byte[] bytes = Convert.FromBase64String(base64);
            tex.LoadImage(bytes);
        }
        catch (Exception e){
            Debug.LogError(e.Message);
        }

        return tex;
    }

    private void PickImageCallBack_Base64(string base64){
        if (m_callback == null){
            return;
        }
        Texture2D tex = Base64StringToTexture2D(base64);
        m_callback(tex);
    }

    private void SaveImageToPhotosAlbumCallBack(string msg){
    }

    IEnumerator UpLoadFile(Texture2D tex){
        // 创建WebForm表单
        byte[] bytes = tex.EncodeToPNG();
        WWWForm form = new WWWForm();
        form.AddField("enctype", "multipart/form-data");
        // Sent under the form field "fileUpload" with the file name "filename" and the PNG MIME
        // type.
        form.AddBinaryData("fileUpload", bytes, "filename", "image/png");
        WWW www = new WWW(UPLOAD_PHOTO_IP, form);
        // The outcome is only logged.
        yield return www;
        if (www.error != null){
            Debug.Log("www.error" + www.error);
        }
        else{
            Debug.Log("Finish");
        }
    }
}
