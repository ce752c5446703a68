/*
 * Data carriers for CoroutineSystem downloads; the request's tag and Type are copied into the
 * response.
 */
using System;

public class DownLoadResponse {
	
	public object data;
	public string tag;
	/// <summary>
	/// 资源类型
	/// </summary>
	public DownLoadType Type;
	/// <summary>
	/// 0失败 1成功
	/// </summary>
	public short result;

    public DownLoadResponse()
    {
    }
}

public class DownLoadRequest
{
	public string tag;
	public DownLoadType Type;

    public DownLoadRequest()
    {
    }
}
