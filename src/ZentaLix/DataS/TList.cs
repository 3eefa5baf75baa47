/*
 * Doubly linked list whose nodes carry their own prev, next and parentList links. The list keeps
 * head, tail and a count. A node can belong to only one list at a time, because linking it
 * overwrites those fields.
 */
using UnityEngine;

namespace ZentaLix.DataS
{
    public class TList<T> where T:class, INodeListable<T>
	{
		public T head;	
		public T tail;
		protected int _count;
		public int length { get { return _count; } }

		public TList()
		{
			head = tail = null;
			_count = 0;
		}

		public void append( T p_node )
		{
			if( head != null )
			{
				tail.next = p_node;
				p_node.prev = tail;
				tail = p_node;
			}
			else
			{
				tail = head = p_node;
			}
			
			// parentList records ownership, and removeItem checks it.
			p_node.parentList = this;
			_count ++;
		}
				
		public void prepend( T p_node )
		{
			if( head != null )
			{
				head.prev = p_node;
				p_node.next = head;
				head = p_node;
			}
			else
			{
				tail = head = p_node;
			}
			
			p_node.parentList = this;
			_count ++;
		}
		
		public T removeItem( T p_node )
		{
			// A node from another list is only logged. The unlinking still goes ahead and changes
			// _count on this list.
			if( p_node.parentList != this )
			{
				Debug.LogError("remove sur un element non présent dans le pool!!!!");
			}
			
			p_node.parentList = null;
			
			// remove du node
			if( p_node == head )
			{
				head = p_node.next;
				if ( head != null ) 
					head.prev = null;
			}
			else 
			{
				// The head and tail cases are handled apart, so a lone node clears both ends.
				p_node.prev.next = p_node.next;
			}
			if ( p_node == tail )
			{
				tail = p_node.prev;
				if ( tail != null ) 
					tail.next = null;
			}
			else 
			{
				p_node.next.prev = p_node.prev;
			}
			
			p_node.prev = null;
			p_node.next = null;
			_count --;
			
			return p_node;
		}
		
		public T removeHead()
		{
			T tmp = head;
			
			if( head != null )
			{
				head = tmp.next;
				// When the last node is taken, tail is cleared as well, so the list ends empty.
				if ( head != null ) head.prev = null;
				else tail = null;
				_count --;
				tmp.next = null;
			}
			
			return tmp;
		}

		public T removeTail()
		{
			T tmp = tail;
			
			if( tail != null )
			{
				tail = tmp.prev;
				if ( tail != null ) tail.next = null;
				else head = null;
				_count --;
				tmp.prev = null;
			}
			
			return tmp;
		}
		
		public virtual void clear()
		{	// when we clear we do note remove from memory...of opur case its done in poool
			// Each node's links are reset one by one, and _count drops to zero.
			while( head != null )
			{
				_count --;
				T tmp = head;
				
				head = head.next;
				tmp.prev = null;
				tmp.next = null;
			}
			head = tail = null;
		}
	}

}
