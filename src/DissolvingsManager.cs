/*
 * Keeps a list of DissolveItem objects that callers add and remove. Check reports whether the list
 * holds fewer than ten.
 */
using UnityEngine;
using System.Collections.Generic;

class DissolvingsManager
{
        int maxCount = 10;

        List<DissolveItem> items = new List<DissolveItem>();
	public DissolvingsManager()
	{
	}

        public bool Check()
        {
            return items.Count < maxCount;
        }

        public void Add(DissolveItem item)
        {
            items.Add(item);
        }

        public void Remove(DissolveItem item)
        {
            items.Remove(item);
        }
}
