/// <summary>
/// Which half of a split test a build belongs to; None when the build is not split.
/// </summary>
public enum NativeAPISplitType {
	None,
	A,
	B
}
