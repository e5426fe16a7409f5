/// <summary>
/// Simulated time per real second. The values run 0 to 10 so the speed slider maps value / 10
/// straight onto them, with Realtime in the middle.
/// </summary>
public enum SimSpeed
{
    MinusThreeMonths = 0,
    MinusFourWeeks,
    MinusOneWeek,
    MinusOneDay,
    MinusOneHour,
    Realtime,
    OneHour,
    OneDay,
    OneWeek,
    FourWeeks,
    ThreeMonths
}
