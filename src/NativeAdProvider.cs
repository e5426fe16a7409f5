/// <summary>
/// Ad networks; Undefined marks an ad whose subclass forgot to set its provider.
/// </summary>
public enum NativeAdProvider {
	Undefined,
	Millennial,
	Vungle
}
