using System;
using System.Collections.Generic;
using System.Linq;

namespace LORDELOR.common {
	/// <summary>
	/// 	An extended dictionary class that maps both ways
	/// </summary>
	/// <typeparam name="T1">Primary Key Type</typeparam>
	/// <typeparam name="T2">Secondary Key Type</typeparam>
	public class BiDictionary<T1, T2> {
		public Dictionary<T1, T2> Dic1;
		public Dictionary<T2, T1> Dic2;

		/// <summary>
		/// 	Creates a new instance of a two-sided dictionary
		/// </summary>
		public BiDictionary() {
			Dic1 = new Dictionary<T1, T2>();
			Dic2 = new Dictionary<T2, T1>();
		}

		/// <summary>
		/// 	Clears the dictionaries
		/// </summary>
		public void clear() {
			Dic1.Clear();
			Dic2.Clear();
		}

		/// <summary>
		/// 	Adds an entry to the dictionary
		/// </summary>
		/// <param name="t1">Primary Entry</param>
		/// <param name="t2">Secondary Entry</param>
		public void add(T1 t1, T2 t2) {
			Dic1.Add(t1, t2);
			Dic2.Add(t2, t1);
		}

		/// <summary>
		/// 	Gets the entry mapped by the secondary key
		/// </summary>
		/// <param name="t">The secondary key</param>
		/// <returns>The primary entry</returns>
		public T1 get1(T2 t) {
			T1 result = default(T1);
			if (Dic2.TryGetValue(t, out result)) {
				return result;
			}
			Game2D.DoExit = true;
			throw new ArgumentException("Argument " + t.ToString() + " is invalid.");
		}

		/// <summary>
		/// 	Gets the entries mapped by the secondary keys
		/// </summary>
		/// <param name="ts">The secondary keys</param>
		/// <returns>The primary entries</returns>
		public List<T1> get1(List<T2> ts) {
			List<T1> res = new List<T1>();
			foreach (T2 t in ts) {
				res.Add(get1(t));
			}
			return res;
		}

		/// <summary>
		/// 	Tries to get the entry mapped by the secondary key
		/// 	
		/// 	If the operation fails, returns false and sets the standard value in the
		/// 	provided variable.
		/// </summary>
		/// <param name="t">The secondary key</param>
		/// <param name="target">The target variable</param>
		/// <param name="standard">The standard value</param>
		/// <returns>If the operation was successful or not</returns>
		public bool tryGet1(T2 t, out T1 target, T1 standard) {
			if (t == null) {
				target = standard;
				return false;
			}
			if (Dic2.TryGetValue(t, out target)) {
				return true;
			}
			target = standard;
			return false;
		}

		/// <summary>
		/// 	Gets the entry mapped by the primary key
		/// </summary>
		/// <param name="t">The primary key</param>
		/// <returns>The secondary entry</returns>
		public T2 get2(T1 t) {
			T2 result = default(T2);
			if (Dic1.TryGetValue(t, out result)) {
				return result;
			}
			Game2D.DoExit = true;
			throw new ArgumentException("Argument " + t.ToString() + " is invalid.");
		}

		/// <summary>
		/// 	Gets the entries mapped by the primary keys
		/// </summary>
		/// <param name="ts">The primary keys</param>
		/// <returns>The secondary entries</returns>
		public List<T2> get2(List<T1> ts) {
			List<T2> res = new List<T2>();
			foreach (T1 t in ts) {
				res.Add(get2(t));
			}
			return res;
		}

		/// <summary>
		/// 	Tries to get the entry mapped by the primary key
		/// 	
		/// 	If the operation fails, returns false and sets the standard value in the
		/// 	provided variable.
		/// </summary>
		/// <param name="t">The primary key</param>
		/// <param name="target">The target variable</param>
		/// <param name="standard">The standard value</param>
		/// <returns>If the operation was successful or not</returns>
		public bool tryGet2(T1 t, out T2 target, T2 standard) {
			if (t == null) {
				target = standard;
				return false;
			}
			if (Dic1.TryGetValue(t, out target)) {
				return true;
			}
			target = standard;
			return false;
		}



		/// <summary>
		/// 	Returns true if the primary key exists in the dictionary
		/// </summary>
		/// <param name="t">The primary key</param>
		/// <returns>If the primary key exists in the dictionary</returns>
		public bool has1(T1 t) {
			return Dic1.Keys.Contains(t);
		}

		/// <summary>
		/// 	Returns true if the secondary key exists in the dictionary
		/// </summary>
		/// <param name="t">The secondary key</param>
		/// <returns>If the secondary key exists in the dictionary</returns>
		public bool has2(T2 t) {
			return Dic2.Keys.Contains(t);
		}
	}
}
