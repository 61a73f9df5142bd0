/*
 * Holds a serializable list of item rows (text fields, image name, effect strings, numeric stats
 * and flags) as a Unity ScriptableObject asset.
 */
using UnityEngine;
using System.Collections.Generic;

public class itemDatabase : ScriptableObject
{
	[System.Serializable]
	public class Param
	{
		public int id;
		public string name;
		public string des;
        public string sort;
		public string img;
		public string fx1;
        public string fx2;
        public string type;
        public int rare;
        public int lv;
		public int num;
		public int price;
		public int hp;
		public int exp;
		public int food;
        public int lvuplmt;
        public int evoto;
		/// <summary>
		/// atkf is the only fractional column; every other value is an int or a string.
		/// </summary>
		public float atkf;
		public int atkl;
		public int atkh;
		public int defl;
		public int defh;
		public int menu;
        public int count;
		public int eqflg;
		public int scflg;
        public int actv;
	}

	/// <summary>
	/// Starts empty, so lookups into a new asset find no rows.
	/// </summary>
	public List<Param> param = new List<Param>();
}
