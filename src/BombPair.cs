/// <summary>
/// Holds an unordered pair of strings. Two pairs are equal when they hold the same two values in
/// either order, and the hash adds both string hashes, so swapped pairs hash alike.
/// </summary>
public class BombPair {
	
	public string a;
	public string b;

	public BombPair (string pa, string pb) {
		a = pa;
		b = pb;
	}

    public override bool Equals(object obj) {
		var pair = obj as BombPair;
		return pair != null && CompareTo(pair);
	}
	
	public override int GetHashCode() {
		return a.GetHashCode() + b.GetHashCode();
	}

	public bool CompareTo (BombPair pair) {

		var result = false;

		result = result || ((pair.a == this.a) && (pair.b == this.b));
		result = result || ((pair.a == this.b) && (pair.b == this.a));
		
		return result;

	}

	/// <summary>
	/// Same order-free test as the overload above, but against two loose strings, so no pair object
	/// has to be built.
	/// </summary>
	public bool CompareTo (string pa, string pb) {

		var result = false;

		result = result || ((pa == this.a) && (pb == this.b));
		result = result || ((pa == this.b) && (pb == this.a));

		return result;

	}

}
