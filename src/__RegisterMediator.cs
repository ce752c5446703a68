using System;
using System.Collections.Generic;
using SELSAVIO.MVC;
using UnityEngine;

/// <summary>
/// On Awake creates and registers, for each component on this object whose class carries
/// [Register(typeof(M))], a mediator M(component); on OnDestroy removes them again.
/// It wakes after the views of a loaded scene: mediators' constructors read what the views' Awake
/// set (QuickWindow.instance, TutorialView.Instance) and may hide their view.
/// </summary>
[DefaultExecutionOrder(100)]
public class __RegisterMediator : MonoBehaviour
{
	private readonly List<IMediator> mediators = new List<IMediator>();

	void Awake()
	{
		foreach (Component component in GetComponents<Component>())
		{
			foreach (RegisterAttribute attr in component.GetType().GetCustomAttributes(typeof(RegisterAttribute), true))
			{
				IMediator mediator = (IMediator)Activator.CreateInstance(attr.MediatorType, new object[] { component });
				mediators.Add(mediator);
				Facade.Instance.RegisterMediator(mediator);
			}
		}
	}

	void OnDestroy()
	{
		foreach (IMediator mediator in mediators)
		{
			if (Facade.Instance.RetrieveMediator(mediator.MediatorName) == mediator)
			{
				Facade.Instance.RemoveMediator(mediator.MediatorName);
			}
		}
		mediators.Clear();
	}
}
