/// <summary>
/// Social provider choices numbered one to four; zero matches no member.
/// </summary>
public enum AN_SoomlaSocialProvider
{
FACEBOOK = 1,
TWITTER,
GOOGLE,
INSTAGRAM,
}
