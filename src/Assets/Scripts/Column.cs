/*
 * A list of cells; the height constructor pre-fills null slots so indexing works.
 */
using System.Collections.Generic;

namespace Assets.Scripts
{
	public class Column
	{
		public List<Cell> column = new List<Cell>();

		public Column()
		{
		}

		public Column(int height)
		{
			for (int i = 0; i < height; i++)
			{
				column.Add(null);
			}
		}
	}
}
