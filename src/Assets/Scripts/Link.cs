namespace Assets.Scripts
{
	/// <summary>A reference to a linked object: its id, its cell (x, y) and its object code.</summary>
	public class Link
	{
		public int id;
		public int x;
		public int y;
		public int type;

		public Link()
		{
		}

		public Link(int id, int x, int y, int type)
		{
			this.id = id;
			this.x = x;
			this.y = y;
			this.type = type;
		}
	}
}
