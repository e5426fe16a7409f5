/// <summary>
/// Score collection scope: global is zero and friends is one.
/// </summary>
public enum GPCollectionType {
GLOBAL = 0,
FRIENDS,
}
