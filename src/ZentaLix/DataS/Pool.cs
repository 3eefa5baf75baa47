/*
 * Keeps reusable list nodes so callers can take one and return it without allocating each time.
 * The pool is itself the list of nodes in use, and _freeList holds the idle ones. create moves a
 * node from the free list into the active list, and dispose moves it back. destroy and reset tear
 * down both lists.
 */
using System;


namespace ZentaLix.DataS
{
	public class Pool<T> : TList<T> where T : class, INodeListable<T>, new()
	{
		protected TList<T> _freeList;
		protected int _poolSize;
		protected int _poolGrowthRate;
		
		public Pool( int p_poolSize, int p_poolGrowthrate )
		{
			_freeList = new TList<T>();
			
			_poolSize = p_poolSize;
			_poolGrowthRate = p_poolGrowthrate;
			
			// Both sizes are floored at 10. A request for 3 starts with 10 nodes and grows by 10
			// at a time.
			if ( _poolGrowthRate < 10 )
				_poolGrowthRate = 10;
			
			if ( _poolSize < 10 )
				_poolSize = 10;
			
			initPool();
		}
		
		protected void initPool()
		{
			increasePoolSize( _poolSize );
		}
		
		public void increasePoolSize( int p_size )
		{
			for ( int i = 0; i < p_size; i ++ )
			{
				T node = (T)Activator.CreateInstance( typeof(T) );
				_freeList.append( node );
			}
			
		}
		
		public T create( bool p_addToTail )
		{
			if ( _freeList.length == 0 )
				increasePoolSize( _poolGrowthRate );
		
			// The free list cannot be empty here because of the refill above.
			T node = _freeList.removeHead();
			if ( p_addToTail )
				append( node );
			else
				prepend( node );
			
			return node;
		}
		
		public T create() { return create( true ); }

		public void dispose( T p_item )
		{
			// removeItem unlinks the node from the active list and returns it, so the node is in
			// neither list while it is moved.
			_freeList.append( removeItem( p_item ) );
			p_item.clear();
		}
		
		public override void clear()
		{
			T item = head;
			while ( item != null )
			{
				// The next node is read before dispose, which resets the links.
				T next = item.next;
				dispose( item );
				item = next;
			}
		}
		
		public void destroy()
		{
			T item = head;
			while ( item != null )
			{
				T next = item.next;
				item.destroy();
				item = next;
			}
			
			item = _freeList.head;
			while ( item != null )
			{
				T next = item.next;
				item.destroy();
				item = next;
			}
			
			
			// Nodes that have been destroyed are only unlinked here. The lists drop their links to
			// them but do not free them.
			base.clear();
			_freeList.clear();		
		}
	
		public void reset()
		{
			destroy();
			// reset refills only the starting size, so growth made by create is lost.
			increasePoolSize( _poolSize );
		}
	}
}
