namespace SELSAVIO.MVC
{
	/// <summary>
	/// A named message with an optional payload, delivered by the facade to the observers and the
	/// command registered under its name.
	/// </summary>
	public class Notification : INotification
	{
		public Notification() : this(null, null)
		{
		}

		public Notification(string name) : this(name, null)
		{
		}

		public Notification(string name, object obj)
		{
			Name = name;
			Obj = obj;
		}

		public string Name { get; protected set; }

		public object Obj { get; set; }

		public override string ToString()
		{
			return "Notification " + Name;
		}
	}
}
