/// <summary>
/// The store a build is made for; it picks store links, analytics and the more-apps catalogue.
/// </summary>
public enum NativeAPITarget {
	GooglePlay,
	Android,
	Amazon,
	AmazonKindle,
	iOS,
	SlideMe,
	GetJar,
	Mobango,
	Squaggle
}
