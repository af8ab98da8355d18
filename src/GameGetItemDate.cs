/*
 * Tallies popped amounts per item kind by adding each GameItem's itemCount under its Item key; an
 * unknown item reads as a count of 0 or a null record.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameGetItemDate {
	public class GetDate {
		public int count;
		public List<GameItem> getItemUI = new List<GameItem>();
		public GetDate() { }
	}
	private Dictionary<Item, GetDate> GetItemDate = new Dictionary<Item, GetDate>();

	public GameGetItemDate() { }

	public bool ContainsKey(Item keyItem) {
		return GetItemDate.ContainsKey(keyItem);
	}

	public int GetItemCount(Item keyItem) {
		if (GetItemDate.ContainsKey(keyItem)) {
			return GetItemDate[keyItem].count;
		}
		return 0;
	}

	public GetDate GetItemGetDate(Item keyItem) {
		if (GetItemDate.ContainsKey(keyItem)) {
			return GetItemDate[keyItem];
		}
		return null;
	}

	/// <summary>
	/// Null items are ignored. The first time an item is seen, a record is created, and later calls
	/// add to it, so an itemCount of 3 adds 3, not 1.
	/// </summary>
	public void AddGetItem(GameItem addItem) {
		if (addItem == null) {
			return;
		}
		if (GetItemDate.ContainsKey(addItem.item)) {
			GetItemDate[addItem.item].count += addItem.itemCount;
		} else {
			GetDate newData = new GetDate();
			newData.count += addItem.itemCount;
			GetItemDate.Add(addItem.item, newData);
		}
	}
}
