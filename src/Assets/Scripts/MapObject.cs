using System.Collections.Generic;

namespace Assets.Scripts
{
	/// <summary>
	/// An object placed in a level: its level-wide id, its object code (Global.ObjectState) and the
	/// objects it is linked to, such as a warp entry and its exit.
	/// </summary>
	public class MapObject
	{
		public int id;
		public int type;
		public List<Link> linkedObjects = new List<Link>();

		public MapObject()
		{
		}

		public MapObject(int id, int type)
		{
			this.id = id;
			this.type = type;
		}

		public void AddLink(Link l)
		{
			linkedObjects.Add(l);
		}

		/// <summary>Removes the first link with the same id, cell and type as l.</summary>
		public void RemoveLink(Link l)
		{
			int i = linkedObjects.FindIndex(o => o.id == l.id && o.x == l.x && o.y == l.y && o.type == l.type);
			if (i >= 0)
				linkedObjects.RemoveAt(i);
		}
	}
}
