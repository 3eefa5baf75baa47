namespace ZentaLix.DataS
{
	/// <summary>
	/// Base node of XTList and XPool: the links live on the node itself.
	/// </summary>
	public class NodeListable<T> where T : NodeListable<T>
	{
		public T prev;
		public T next;

		public virtual void clear()
		{
		}

		public virtual void destroy()
		{
		}
	}
}
