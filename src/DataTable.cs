/*
 * An untyped key-value store over a Hashtable. Getters return 0, 0.0f or null for a missing key,
 * and the add and subtract helpers are built as get-then-set.
 */
using System.Collections;

public class DataTable {
	private Hashtable table;

	public DataTable() {
		table = new Hashtable();
	}

	/// <summary>
	/// Values are boxed, so reading a key stored as an int through FloatForKey, or the reverse,
	/// throws InvalidCastException on unboxing.
	/// </summary>
	public float FloatForKey(string key) {
		if (this.table.ContainsKey(key)) {
			return (float)this.table[key];
		}
		return 0.0f;
	}

	public void SetFloatForKey(string key, float value) {
		this.table[key] = value;
	}

	/// <summary>
	/// A missing key starts from zero: adding 3 to an absent key stores 3.
	/// </summary>
	public void AddFloatForKey (string key, float value) {
		if (this.table.ContainsKey(key)) {
			value += this.FloatForKey(key);
		}
		this.SetFloatForKey (key, value);
	}

	public void SubtractFloatForKey (string key, float value) {
		this.AddFloatForKey(key, -value);
	}

	public int IntForKey(string key) {
		if (this.table.ContainsKey(key)) {
			return (int)this.table[key];
		}
		return 0;
	}

	public void SetIntForKey(string key, int value) {
		this.table[key] = value;
	}

	public void AddIntForKey (string key, int value) {
		if (this.table.ContainsKey(key)) {
			value += this.IntForKey(key);
		}
		this.SetIntForKey (key, value);
	}

	public void SubtractIntForKey (string key, int value) {
		this.AddIntForKey(key, -value);
	}

	public string StringForKey(string key) {
		if (this.table.ContainsKey(key)) {
			return (string)this.table[key];
		}
		return null;
	}

	public void SetStringForKey(string key, string value) {
		this.table[key] = value;
	}
	
	public void Clean () {
		this.table.Clear();
	}
}
