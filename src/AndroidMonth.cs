/// <summary>
/// Enum AndroidMonth values are shell ports from android
/// https://developer.android.com/reference/java/util/Calendar.html
/// </summary>
public enum AndroidMonth
{
/// <summary>
/// JANUARY is 0 and DECEMBER is 11, so add one for a month number.
/// </summary>
JANUARY,
FEBRUARY,
MARCH,
APRIL,
MAY,
JUNE,
JULY,
AUGUST,
SEPTEMBER,
OCTOBER,
NOVEMBER,
DECEMBER,
}
