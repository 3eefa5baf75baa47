namespace ZentaLix.DataS
{
	/// <summary>
	/// A node of the intrusive lists (TList, Pool): it carries its own links and the list that
	/// holds it, and knows how to reset and free itself.
	/// </summary>
	public interface INodeListable<T> where T : class, INodeListable<T>
	{
		T prev { get; set; }
		T next { get; set; }
		TList<T> parentList { get; set; }

		void clear();
		void destroy();
	}
}
