using System.Collections.Generic;

namespace Assets.Scripts
{
	/// <summary>
	/// One grid cell of a level: the objects placed there, at most one per type (Level_EX.addObject).
	/// </summary>
	public class Cell
	{
		public List<MapObject> Objects = new List<MapObject>();
		// Equals Objects.Count; kept as a field so it is written to the level file.
		public int nObjectCount;

		public Cell()
		{
		}

		public void Add(MapObject obj)
		{
			Objects.Add(obj);
			nObjectCount = Objects.Count;
		}

		public void Remove(MapObject obj)
		{
			Objects.Remove(obj);
			nObjectCount = Objects.Count;
		}
	}
}
