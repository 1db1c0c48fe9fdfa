/*
 * Serializable strip settings: a key, a dock RectTransform and multiline item text, plus an
 * Inspector-hidden UI reference and item list.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Brabefen.UI.MenuStripUI
{
	[System.Serializable]
	public class MenuStripData
	{
		#region VARS
		public string key;
		public RectTransform dockTransform;

		[Multiline(20)]
		public string itemText;

		[HideInInspector]
		public MenuStripUI menuUI;

		/// <summary>
		/// NonSerialized, so this list is never saved; each new instance starts with the
		/// initializer's empty list.
		/// </summary>
		[HideInInspector]
		[System.NonSerialized]
		public List<MenuStripItemData> itemData = new List<MenuStripItemData>();
		#endregion
		
	}
}
