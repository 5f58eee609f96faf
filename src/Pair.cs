/// <summary>
/// An element of a sequence together with its position, so a Select with index can be filtered
/// on the element and still give back where it was.
/// </summary>
public class Pair<TIndex, TValue> {
	public TIndex Index { get; private set; }
	public TValue Value { get; private set; }

	public Pair(TIndex index, TValue value) {
		this.Index = index;
		this.Value = value;
	}
}
