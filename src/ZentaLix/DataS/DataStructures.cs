using UnityEngine;

namespace ZentaLix.DataS
{
	/// <summary>
	/// Intrusive doubly linked list: the links live on the nodes, so a node can belong to only one
	/// list at a time.
	/// </summary>
	public class XTList<T> where T : NodeListable<T> {

		public T head;
		public T tail;
		protected int _count;

		public int length {
			get {
				return _count;
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="XTList{T}"/> class.
		/// </summary>
		public XTList()
		{
			head = tail = null;
			_count = 0;
		}

		/// <summary>
		/// Append the specified item to the list.
		/// </summary>
		/// <param name="p_node">Item see Node.</param>
		public void append(T p_node)
		{
			if( head != null )
			{
				// Appending a node already in some list would overwrite its links and corrupt that
				// list; remove it first.
				tail.next = p_node;
				p_node.prev = tail;
				tail = p_node;
			}else{
				head = tail = p_node;
			}
			_count ++;
		}

		/// <summary>
		/// Prepend the specified item to the list.
		/// </summary>
		/// <param name="p_node">Item see Node.</param>
		public void prepend(T p_node)
		{
			if( head != null )
			{
				head.prev = p_node;
				p_node.next = head;
				head = p_node;
			}else{
				head = tail = p_node;
			}
			_count ++;
		}
		
		/// <summary>
		/// Removes the item specified.
		/// NB : Don't forget to clear your node,
		/// especially the doubly-linked references!
		/// 
		/// </summary>
		/// <returns>The item.</returns>
		/// <param name="p_node">Node Item</param>
		public T removeItem( T p_node )
		{
			// The node must belong to this list; a foreign node that is neither head nor tail
			// breaks the neighbour links here.
			if( p_node == head ){
				head = p_node.next;
				if( head != null ) {
					head.prev = null;
				}
			}else{
				p_node.prev.next = p_node.next;
			}
			if( p_node == tail ){
				tail = p_node.prev;
				if( tail != null ){
					tail.next = null;
				}
			}else{
				p_node.next.prev = p_node.prev;
			}
			p_node.prev = null;
			p_node.next = null;
			_count --;
			return p_node;

		}

		/// <summary>
		/// Removes the head.
		/// </summary>
		/// <returns>The head, old and ready to reused</returns>
		public T removeHead()
		{
			T node = head;
			if( head != null ){
				head = node.next;
				if( head != null ){
					head.prev = null;
				}else{
					tail = null;
				}
				_count --;
				// Only the removed head's next is cleared; its prev is already null as the head.
				node.next = null;
			}
			return node;
		}
		/// <summary>
		/// Removes the tail.
		/// </summary>
		/// <returns>The tail, old and ready to reused</returns>
		public T removeTail()
		{
			T node = tail;
			if( tail != null ){
				tail = tail.prev;
				if( tail != null ){
					tail.next = null;
				}else{
					head = null;
				}
				_count --;
				node.prev = null;
			}
			return node;
		}
		public void clear()
		{
			while( head != null ){
				T node = head;
				
				// Each node's links are cut so nothing keeps removed nodes reachable through
				// neighbours.
				head.prev = null;
				head = head.next;
				
				node.next = null;
				_count --;
			}
			head = null;
			tail = null;
		}
	}

	/// <summary>
	/// Pool OBJECT
	/// Use for pooling any objects.
	/// This Class is vanillaready, just replace the types with the ones you need.
	/// 
	/// Note : Don't forget to define your borders in your object
	/// </summary>

	public class XPool<T> : XTList<T> where T : NodeListable<T>, new() {

		protected XTList<T> _freeList;
		protected int _poolSize;
		protected int _poolGrowthRate;

		public XPool( int p_poolSize, int p_poolGrowthrate )
		{
			_freeList = new XTList<T>();

			_poolSize = p_poolSize;
			_poolGrowthRate = p_poolGrowthrate;
			if( _poolGrowthRate < 10 ){
				_poolGrowthRate = 10;
			}
			if( _poolSize < 10 ){
				_poolSize = 10;
			}
			initPool ();
		}
		
		protected void initPool()
		{
			increasePoolSize( _poolSize );
		}
		
		public void increasePoolSize( int p_size ){
			
			for(int i = 0; i < p_size; i ++){

				T mcObj = new T();
				_freeList.append( mcObj );
				
			}
		}

		public T create( bool p_addToTail )
		{	
			// An empty free list grows by _poolGrowthRate new objects before one is taken, so
			// create never returns null.
			if( _freeList.length == 0 ){
				increasePoolSize( _poolGrowthRate );
			}
			
			T obj = _freeList.removeHead();
			if( p_addToTail ){
				append( obj );
			}else{
				prepend( obj );
			}

			return obj;
		}

		public T create(){
			return create( true );
		}

		public void dispose( T p_item )
		{

			// The item is moved back to the free list before its own clear runs; it must belong to
			// this pool's live list.
			_freeList.append( removeItem( p_item ) );
			p_item.clear();
		}

		public void destroy()
		{
			T i_head = head;
			T i_tail;
			
			// The next link is read before destroy, since destroying a node may clear its links.
			while( i_head != null ){
				i_tail = i_head.next;
				i_head.destroy();
				i_head = i_tail;
			}
			
			i_head = _freeList.head;
			while( i_head != null ){
				i_tail = i_head.next;
				i_head.destroy();
				i_head = i_tail;
			}
			
			clear();
			_freeList.clear();
		}
		
	}
}
