using System;

namespace SELSAVIO.MVC
{
	/// <summary>
	/// Names the mediator that __RegisterMediator creates for the view component carrying it.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class RegisterAttribute : Attribute
	{
		public RegisterAttribute(Type mediatorType)
		{
			MediatorType = mediatorType;
		}

		public Type MediatorType { get; private set; }
	}
}
