/// <summary>
/// HTTP verbs for requests: GET by default, POST or DELETE.
/// </summary>
public enum FB_HttpMethod
{
GET,
POST,
DELETE,
}
