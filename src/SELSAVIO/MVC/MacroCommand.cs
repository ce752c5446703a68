using System;
using System.Collections.Generic;

namespace SELSAVIO.MVC
{
	/// <summary>
	/// Runs its sub-commands in the order they were added, each as a new instance, with the same
	/// notification.
	/// </summary>
	public class MacroCommand : SimpleCommand
	{
		private readonly List<Type> subCommands = new List<Type>();

		public MacroCommand()
		{
			InitializeMacroCommand();
		}

		protected virtual void InitializeMacroCommand()
		{
		}

		protected void AddSubCommand(Type commandType)
		{
			subCommands.Add(commandType);
		}

		public override void Execute(INotification notification)
		{
			foreach (Type type in subCommands.ToArray())
			{
				((ICommand)Activator.CreateInstance(type)).Execute(notification);
			}
		}
	}
}
