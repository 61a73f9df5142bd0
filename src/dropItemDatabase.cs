/*
 * Holds a serializable list of Param rows, each giving a floor number and integer values for its
 * drop columns, stored as a Unity ScriptableObject asset.
 */
using UnityEngine;
using System.Collections.Generic;

public class dropItemDatabase : ScriptableObject
{
	[System.Serializable]
	public class Param
	{
		public int floor;
		public int potion1;
		public int potion2;
		public int food1;
		public int food2;
		public int food3;
		public int wand1;
		public int wand2;
		public int wand3;
		public int dmgbook;
		public int arrow;
		public int book1;
		public int book2;
		public int mat1;
		public int mat2;
		public int mat3;

	}

	/// <summary>
	/// Starts empty, so a new asset has no rows until some are added.
	/// </summary>
	public List<Param> param = new List<Param>();
}
