using System.Collections.Generic;

namespace RenderHeads.Media.AVProVideo
{
	/// <summary>
	/// Represents either content or a playlist of streams to play
	/// </summary>
	public abstract class Stream
	{
		/// <summary>
		/// Represents a video chunk
		/// </summary>
		public struct Chunk
		{
			public string name;
		}

		/// <summary>
		/// These are abstract so that each kind of stream, content or playlist, reports its own
		/// size, bandwidth and address.
		/// </summary>
		public abstract int Width { get; }
		public abstract int Height { get; }
		public abstract int Bandwidth { get; }
		public abstract string URL { get; }


		public abstract List<Chunk> GetAllChunks();
		public abstract List<Chunk> GetChunks();
		public abstract List<Stream> GetAllStreams();
		public abstract List<Stream> GetStreams();
	}
}
