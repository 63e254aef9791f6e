namespace BackendLibrary.UtilsFolder
{
	/// <summary>
	/// Size of an image in pixels (what the platform asks the server for)
	/// </summary>
	public class ImageSize
	{
		public int Width { get; set; }
		public int Height { get; set; }

		public ImageSize(int width, int height)
		{
			Width = width;
			Height = height;
		}

		/// <summary>
		/// Formats as width, "x", height: 320 by 240 gives "320x240".
		/// </summary>
		public override string ToString()
		{
			return Width + "x" + Height;
		}
	}
}
