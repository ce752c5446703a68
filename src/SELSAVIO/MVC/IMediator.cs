/*
 * A view-side observer: the facade registers each name in ListNotificationInterests with its
 * handler, calls OnRegister afterwards, and calls OnRemove when the mediator is removed.
 */
using System;
using System.Collections.Generic;

namespace SELSAVIO.MVC
{
	public interface IMediator
	{
		string MediatorName { get; }
		object ViewComponent { get; set; }
		IDictionary<string, Action<INotification>> ListNotificationInterests();
		void OnRegister();
		void OnRemove();
	}
}
