namespace Jaldefen.Mve.Core
{
	/// <summary>
	/// A link from an out-port to an in-port.
	/// </summary>
	public class Link
	{
		private OutPort from;
		private InPort to;

		private Link(OutPort from, InPort to)
		{
			this.from = from;
			this.to = to;
		}

		public OutPort From { get { return from; } }
		public InPort To { get { return to; } }

		/// <summary>
		/// Links the out-port to the in-port when the in-port's type accepts the out-port's type
		/// and no PortConnecting handler of the target module refuses.
		/// </summary>
		public static Link Connect(OutPort from, InPort to)
		{
			string text = from.Owner.Name + "." + from.Name + " -> " + to.Owner.Name + "." + to.Name;
			if (to.Link != null)
				throw new MveException(to.Owner, "In-port " + to.Name + " is already linked: " + text);
			if (!to.PortType.IsAssignableFrom(from.PortType))
				throw new MveException(to.Owner, "Types do not fit (" + from.PortType.Name + " to " +
					to.PortType.Name + "): " + text);
			if (!to.Owner.OnPortConnecting(from, to))
				throw new MveException(to.Owner, "Link refused: " + text);
			Link link = new Link(from, to);
			from.Links.Add(link);
			to.Link = link;
			return link;
		}

		/// <summary>
		/// Removes the link unless a PortDisconnecting handler of the target module refuses.
		/// </summary>
		public void Disconnect()
		{
			if (!to.Owner.OnPortDisconnecting(to))
				throw new MveException(to.Owner, "Unlink refused: " + to.Name);
			from.Links.Remove(this);
			to.Link = null;
		}
	}
}
