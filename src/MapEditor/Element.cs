/*
 * A palette entry linking a name and sprite to a one-character tile type.
 */
namespace MapEditor {
	using System.Collections.Generic;
	using UnityEngine;
	using ElementList = System.Collections.Generic.List<Element>;
	
	[System.Serializable]
	public class Element	{
		public string name;
		public Sprite sprite;
		public string typeString;
		/// <summary>
		/// Reading type throws when typeString is empty.
		/// </summary>
		public char type { get { return typeString[0]; } set { typeString = value.ToString(); } }
        public bool hideInPallete;
    }

}
