/*
 * Holds a serializable list of per-level rows with low, high and two boss values as a
 * ScriptableObject asset.
 */
using UnityEngine;
using System.Collections.Generic;

public class floorDatabase : ScriptableObject
{
	[System.Serializable]
	public class Param
	{
        public int lv;
		public int low;
		public int high;
		public int boss1;
		public int boss2;
	}

	public List<Param> param = new List<Param>();
}
