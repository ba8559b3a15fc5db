/*
 * A dictionary of inner dictionaries. Reading the indexer with an unseen outer key adds and
 * returns an empty inner dictionary, while the two-key ContainsKey checks both levels without
 * adding anything.
 */
using UnityEngine;
using System.Collections.Generic;

public class MultiKeyDictionary<T1,T2,T3> : Dictionary<T1, Dictionary<T2, T3>> {
	
	public new Dictionary<T2,T3> this[T1 key] {
		get {
		    if (!this.ContainsKey(key)) this.Add(key, new Dictionary<T2, T3>());
		    Dictionary<T2,T3> e;
		    
		    TryGetValue(key, out e);
		    
		    return e;
	    }
    }
	
	public bool ContainsKey(T1 key1, T2 key2)
	{
		Dictionary<T2,T3> e;
		
		TryGetValue(key1, out e);
		
		if (e == null) return false;
		
		return e.ContainsKey(key2);
	}
	
}
