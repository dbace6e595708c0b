/*
 * Holds an editable level as a grid of columns of cells, plus level settings such as ink amounts
 * and flags, clone count, weather, terrain, drag, gravity and fox direction. Init fills the
 * defaults and builds a 45 by 23 grid whose cells stay null until an object is placed. addObject
 * creates cells on demand and hands out ids from a running counter, and objects are then found by
 * cell plus id or type. Links are stored on both linked objects, so removeObject clears the
 * partners' copies before dropping the object, and setWidth empties trimmed columns this way
 * before removing them.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace Assets.Scripts{
    public class Level_EX
    {
        public int width { get; set; }
        public int height { get; set; }
        /// <summary>
        /// Indexed as layout[x].column[y]; each Column is built with one slot per row, and a slot
        /// holds null until AddCell fills it.
        /// </summary>
        public List<Column> layout = new List<Column>();
        /// <summary>
        /// Twelve slots; Init sets every amount to 3 and every flag in bActiveInk to true.
        /// </summary>
        public int[] nInkAmount = new int[12];
        public bool[] bActiveInk = new bool[12];
        public int nCloneCount;
        public int nWeather;
        public int nTerrain;
        /// <summary>
        /// Next id addObject hands out; only addObject increments it, and SetObjectCount overwrites
        /// it.
        /// </summary>
        private int objectcount;
        /// <summary>
        /// Only fGravity has an initializer, so fDrag starts at 0.
        /// </summary>
        public float fDrag, fGravity = 1f;
        public int nFoxDirection;

        public Level_EX()
        {
        }
        /// <summary>
        /// Must run before any grid method: until then width and height are 0, so every bounds
        /// check fails and addObject returns -1.
        /// </summary>
        public void Init()
        {
            for (int i = 0; i < 12; i++)
            {
                nInkAmount[i] = 3;
                bActiveInk[i] = true;
            }
            nCloneCount = 3;

            width = 45;
            height = 23;
            for (int i = 0; i < width; i++)
            {
                layout.Add(new Column(height));
            }
        }
        /// <summary>
        /// Only widths above 45 take effect; 45 or less changes nothing. Growing appends 23-row
        /// columns, and shrinking walks down from the last column, e.g. 50 columns set to 47
        /// removes columns 49 then 48.
        /// </summary>
        public void setWidth(int width)
        {
            if (width > 45)
            {
                if (width > layout.Count())
                {
                    for (int i = layout.Count(); i < width; i++)
                    {
                        layout.Add(new Column(23));
                    }
                }
                else if (width < layout.Count())
                {
                    // Going from the end keeps the RemoveAt index valid as columns are dropped.
                    for (int i = layout.Count() - 1; i >= width; i--)
                    {
                        for (int j = 0; j < height; j++)
                        {
                            Cell cell = layout[i].column[j];
                            if (cell != null)
                            {
                                // removeObject takes objects out of the cell, so the first one
                                // is always the next to remove.
                                while (cell.nObjectCount > 0)
                                {
                                    MapObject target = cell.Objects[0];
                                    removeObject(i, j, target.type);
                                }
                            }
                        }
                        layout.RemoveAt(i);
                    }
                }
                this.width = width;
            }           
        }
        /// <summary>
        /// Returns the new object's id, or -1 when the position is past the grid or the cell
        /// already holds an object of this type. After Init the first two successful calls return 0
        /// and 1.
        /// </summary>
        public int addObject(int x, int y, int type)
        {
            if (x < width && y < height)
            {
                if (GetCell(x, y) == null)
                {
                    AddCell(x, y);
                }
                else if (layout[x].column[y].Objects.Exists(o => o.type == type))
                {
                    return -1;
                }
                MapObject MapObj = new MapObject(this.objectcount, type);
                objectcount++;
                GetCell(x, y).Add(MapObj);
                return MapObj.id;
            }
            return -1;           
        }
        /// <summary>
        /// Builds the Link as partners stored this object (its id, x, y, type) and removes that
        /// from each linked object; does nothing if the cell has no object of this type.
        /// </summary>
        public void removeObject(int x, int y, int type)
        {
            MapObject mapobject = FindObject_type(x, y, type);
            if (mapobject != null)
            {
                Link link = new Link(mapobject.id, x, y, mapobject.type);
                foreach (Link l in mapobject.linkedObjects)
                {
                    FindObject_id(l.x, l.y, l.id).RemoveLink(link);
                }
                GetCell(x, y).Remove(mapobject);
            }
        }
        /// <summary>
        /// Each array is {x, y, id}; each object gets a link naming the other's id, position and
        /// type, so removeObject can later reach both ends.
        /// </summary>
        public void LinkObjects(int[] in_1, int[] in_2)
        {
            MapObject o1 = this.FindObject_id(in_1[0], in_1[1], in_1[2]);
            MapObject o2 = this.FindObject_id(in_2[0], in_2[1], in_2[2]);
            Link l1 = new Link(in_1[2], in_1[0], in_1[1], o1.type);
            Link l2 = new Link(in_2[2], in_2[0], in_2[1], o2.type);
            o1.AddLink(l2);
            o2.AddLink(l1);
        }
        public void UnLinkObjects(int[] in_1, int[] in_2)
        {
            MapObject o1 = this.FindObject_id(in_1[0], in_1[1], in_1[2]);
            MapObject o2 = this.FindObject_id(in_2[0], in_2[1], in_2[2]);
            Link l1 = new Link(in_1[2], in_1[0], in_1[1], o1.type);
            Link l2 = new Link(in_2[2], in_2[0], in_2[1], o2.type);
            o1.RemoveLink(l2);
            o2.RemoveLink(l1);
        }
        /// <summary>
        /// Null both outside the grid and for a cell no object has been added to yet.
        /// </summary>
        public Cell GetCell(int x, int y)
        {
            if (x < width && y < height)
            {
                return layout[x].column[y];
            }
            return null;
        }
        public void AddCell(int x, int y)
        {
            if (x < width && y < height)
            {
                layout[x].column[y] = new Cell();
            }
                
        }
        public MapObject FindObject_id(int x, int y, int id)
        {
            if (x < width && y < height)
            {
                // Single throws unless exactly one object in the cell has this id, so the caller
                // must pass an existing object.
                return layout[x].column[y].Objects.Single(r => r.id == id);
            }
            return null;            
        }
        public MapObject FindObject_type(int x, int y, int type)
        {
            if (x < width && y < height)
            {
                // Find returns null when no object of this type is present, and so does a cell
                // that never held anything (null).
                return layout[x].column[y]?.Objects.Find(r => r.type == type);
            }
            return null;            
        }
        public void SetObjectCount(int c)
        {
            objectcount = c;
        }
    }
}
