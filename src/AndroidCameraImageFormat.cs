/// <summary>
/// Camera image output format: JPG, the default, or PNG.
/// </summary>
public enum AndroidCameraImageFormat
{
JPG,
PNG,
}
