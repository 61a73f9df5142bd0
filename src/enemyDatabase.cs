/*
 * Holds a serializable list of enemy rows (identity, image name, stats and item columns) as a
 * Unity ScriptableObject asset.
 */
using UnityEngine;
using System.Collections.Generic;

public class enemyDatabase : ScriptableObject
{
	[System.Serializable]
	public class Param
	{
		public int id;
		public string name;
		public string img;
        public int lv;
		public int hp;
		public int exp;
		public int coin;
        public int pow;
		public int atk;
		public int def;
		/// <summary>
		/// atkf and drop are the only fractional columns in a row.
		/// </summary>
		public float atkf;
		public float drop;
		public int item1;
		public int item2;
		public int item3;
	}

	public List<Param> param = new List<Param>();
}
