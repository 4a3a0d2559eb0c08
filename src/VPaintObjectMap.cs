/*
 * Maps paint objects to 64-bit IDs in both directions, keeping two dictionaries in step so lookups
 * work either way. Add, Remove, RemoveAll and GetCleanList each change both dictionaries together.
 * The dictionaries themselves are not serialized, so the pairs are flattened into two parallel
 * arrays before saving and rebuilt from them after loading. An ID of zero stands for "no object".
 */
using System;
using UnityEngine;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class VPaintObjectMap : IEnumerable<VPaintObject>, ISerializationCallbackReceiver
{
	Dictionary<ulong, VPaintObject> lookup = new Dictionary<ulong, VPaintObject>();
	Dictionary<VPaintObject, ulong> objects = new Dictionary<VPaintObject, ulong>();
	[SerializeField, ConstInEditor]
	ulong[] serializedIDs = new ulong[0];
	[SerializeField, ConstInEditor]
	VPaintObject[] serializedObjects = new VPaintObject[0];

	public int Count
	{
		get
		{
			return objects.Count;
		}
	}

	/// <summary>
	/// Yields 0 both for a null reference and for an object not in the map.
	/// </summary>
	public ulong this[VPaintObject vc]
	{
		get
		{
			if (object.ReferenceEquals(vc, null))
			{
				return 0UL;
			}
			if (objects.ContainsKey(vc))
			{
				return objects[vc];
			}
			return 0UL;
		}
	}

	public VPaintObject this[ulong ID]
	{
		get
		{
			if (lookup.ContainsKey(ID))
			{
				return lookup[ID];
			}
			return null;
		}
	}

	public bool Contains(VPaintObject vc)
	{
		return objects.ContainsKey(vc);
	}

	public bool Contains(ulong ID)
	{
		return lookup.ContainsKey(ID);
	}

	public VPaintObject[] GetCleanList()
	{
		// Works on a copy of the pairs because removing entries from a dictionary while
		// enumerating it would throw.
		List<KeyValuePair<VPaintObject, ulong>> list = objects.ToList();
		foreach (KeyValuePair<VPaintObject, ulong> keyValuePair in list)
		{
			// A key that tests false, as a destroyed Unity object does, is dropped from both maps
			// before the surviving keys are returned.
			if (!keyValuePair.Key)
			{
				lookup.Remove(keyValuePair.Value);
				objects.Remove(keyValuePair.Key);
			}
		}
		return objects.Keys.ToArray<VPaintObject>();
	}

	public ulong GetOrAdd(VPaintObject vc)
	{
		if (!vc)
		{
			return 0UL;
		}
		if (!Contains(vc))
		{
			Add(vc);
		}
		return this[vc];
	}

	public bool Add(VPaintObject vc)
	{
		// An object already in the map keeps its existing ID, so its ID does not change on a
		// repeated Add.
		if (Contains(vc))
		{
			return false;
		}
		ulong id = GUID.GenerateULong();
		objects.Add(vc, id);
		lookup.Add(id, vc);
		return true;
	}

	public bool Remove(VPaintObject vc)
	{
		if (!Contains(vc))
		{
			return false;
		}
		ulong key = objects[vc];
		lookup.Remove(key);
		objects.Remove(vc);
		return true;
	}

	public int RemoveAll(Func<VPaintObject, bool> removeFunc)
	{
		int removed = 0;
		// The keys are copied first so that entries can be removed inside the loop; the return
		// value counts the removals.
		IList<VPaintObject> list = objects.Keys.ToList<VPaintObject>();
		for (int i = 0; i < list.Count; i++)
		{
			VPaintObject vpaintObject = list[i];
			if (removeFunc(vpaintObject))
			{
				ulong key = objects[vpaintObject];
				lookup.Remove(key);
				objects.Remove(vpaintObject);
				removed++;
			}
		}
		return removed;
	}

	public IEnumerator<VPaintObject> GetEnumerator()
	{
		using (Dictionary<VPaintObject, ulong>.KeyCollection.Enumerator enumerator = objects.Keys.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				yield return enumerator.Current;
			}
		}
		yield break;
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return this.GetEnumerator();
	}

	public void OnBeforeSerialize()
	{
		// The arrays are sized to the full count, so any null key skipped below leaves a trailing
		// null object and zero ID, which OnAfterDeserialize skips.
		this.serializedObjects = new VPaintObject[this.objects.Count];
		this.serializedIDs = new ulong[this.objects.Count];
		int index = 0;
		foreach (KeyValuePair<VPaintObject, ulong> keyValuePair in this.objects)
		{
			if (!object.ReferenceEquals(keyValuePair.Key, null))
			{
				this.serializedObjects[index] = keyValuePair.Key;
				this.serializedIDs[index] = keyValuePair.Value;
				index++;
			}
		}
	}

	public void OnAfterDeserialize()
	{
		this.objects.Clear();
		this.lookup.Clear();
		// When the two arrays differ in length, objects cannot be paired with IDs, so the map is
		// left empty.
		if (this.serializedIDs.Length != this.serializedObjects.Length)
		{
			return;
		}
		for (int i = 0; i < this.serializedObjects.Length; i++)
		{
			if (this.serializedObjects[i] != null)
			{
				// Zero would read as "no object", so a fresh ID is generated and written back into
				// the array.
				if (this.serializedIDs[i] == 0UL)
				{
					this.serializedIDs[i] = GUID.GenerateULong();
				}
				this.objects.Add(this.serializedObjects[i], this.serializedIDs[i]);
				this.lookup.Add(this.serializedIDs[i], this.serializedObjects[i]);
			}
		}
	}
}
