/*
 * Holds a serializable list of per-level rows with exp, hp, atk and def as a ScriptableObject
 * asset.
 */
using UnityEngine;
using System.Collections.Generic;

public class statusDatabase : ScriptableObject
{
	[System.Serializable]
	public class Param
	{
        public int lv;
        public int exp;
        public int hp;
        public int atk;
        public int def;
	}

	public List<Param> param = new List<Param>();
}
