/// <summary>
/// Time spans declared in reverse: ALL_TIME 2, WEEK 1, TODAY 0.
/// </summary>
public enum GPBoardTimeSpan {
ALL_TIME = 2,
WEEK = 1,
TODAY = 0,
}
