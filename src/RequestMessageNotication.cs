/*
 * Has no fields, and the constructor relies on the base class's parameterless constructor.
 */
using UnityEngine;

public class RequestMessageNotication : SELSAVIO.MVC.Notification
{
	public RequestMessageNotication()
	{

	}
}
