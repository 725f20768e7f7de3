/*
 * Holds one captured Unity log entry with a repeat count; Equals compares message, stack trace and
 * type but not count, so repeats of one entry compare equal.
 */
using UnityEngine;

namespace Consolation {
	internal struct Log {
		
		
		#region Public Variables
		public int count;
		public string message;
		public string stackTrace;
		public LogType type;
		#endregion
		

		#region Private Variables
		private const int MaxMessageLength = 16382;
		#endregion

		public bool Equals( Log log ) {
			return this.message == log.message && this.stackTrace == log.stackTrace && this.type == log.type;
		}

		public string GetTruncatedMessage() {
			if ( string.IsNullOrEmpty( this.message ) ) {
				return this.message;
			}
			// A 20000-character message returns its first 16382 characters; null or empty is
			// returned as is.
			return this.message.Length <= MaxMessageLength ? this.message : this.message.Substring( 0, MaxMessageLength );
		}
    }
}
