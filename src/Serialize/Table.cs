/*
 * A serializable key/value list that Unity can store in the inspector, with a dictionary built
 * from it lazily. GetTable converts the list on its first call and caches the result. Changes made
 * afterwards to the list returned by GetList do not show up in that dictionary.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Serialize {

	[System.Serializable]
	public class TableBase<TKey, TValue, Type> where Type : Serialize.KeyAndValue<TKey, TValue> {
		[SerializeField] private List<Type> _list;
		private Dictionary<TKey, TValue> _table;

		public Dictionary<TKey, TValue> GetTable() {
			if ( _table == null ) {
				_table = ConvertListToDictionary( _list );
			}
			return _table;
		}

		public List<Type> GetList() {
			return _list;
		}

		private static Dictionary<TKey, TValue> ConvertListToDictionary( List<Type> list ) {
			Dictionary<TKey, TValue> dic = new Dictionary<TKey, TValue>();
			// Dictionary.Add throws ArgumentException on a repeated key, so every key in the list
			// must be distinct.
			foreach ( Serialize.KeyAndValue<TKey, TValue> pair in list ) {
				dic.Add( pair.Key, pair.Value );
			}
			return dic;
		}
	}

	[System.Serializable]
	public class KeyAndValue<TKey, TValue> {
		public TKey   Key;
		public TValue Value;

		public KeyAndValue( TKey key, TValue value )
        {
			this.Key   = key;
			this.Value = value;
		}

		public KeyAndValue( KeyValuePair<TKey, TValue> pair )
		{
			this.Key   = pair.Key;
			this.Value = pair.Value;
		}
	}
}
