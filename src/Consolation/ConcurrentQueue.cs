/*
 * A first-in first-out queue in which Enqueue and TryDequeue hold the same private lock, so
 * threads can share it; TryDequeue reports an empty queue by returning false.
 */
using System.Collections.Generic;

namespace Consolation {
	public class ConcurrentQueue<T> 
	{
		
		#region Private Variables
		private readonly object queueLock = new object();
		private readonly System.Collections.Generic.Queue<T> queue = new System.Collections.Generic.Queue<T>();
		#endregion

		public void Enqueue( T item ) {
			lock ( this.queueLock ) {
				this.queue.Enqueue( item );
			}
		}

		public bool TryDequeue( out T result ) {
			lock ( this.queueLock ) {
				// The count check and the removal sit under one lock, so no other caller can empty
				// the queue between them.
				if ( this.queue.Count == 0 ) {
					result = default(T);
					return false;
				}

				result = this.queue.Dequeue();
				return true;
			}
		}
	}
}
