/*
 * Plain data holders for a chat send request and a load-more page request.
 */
using UnityEngine;

public class _chatSendVO
{
	public int CMD;
	public string chatMSG;
	public GameObject target;
}
public class _chatLoadMoreVO
{
	public int ChatType;
	public int Page;
	public GameObject target;
}
