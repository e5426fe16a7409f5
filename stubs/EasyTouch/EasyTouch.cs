// Stands in for EasyTouch (the touch-gesture plug-in): the static gesture events the scripts
// subscribe to, and Gesture. There is no touch screen here; the host raises the events.
using UnityEngine;

public class Gesture
{
	public Vector2 deltaPosition;
	public float deltaPinch;
	public GameObject pickObject;
}

public static class EasyTouch
{
	public delegate void TouchHandler(Gesture gesture);

	public static event TouchHandler On_SimpleTap, On_DoubleTap, On_SwipeStart, On_Swipe, On_SwipeEnd, On_PinchIn, On_PinchOut, On_PinchEnd;

	/// <summary>Fires the event of that name (e.g. "On_SimpleTap") with g, as the plug-in does for a detected gesture.</summary>
	public static void Raise(string eventName, Gesture g)
	{
		TouchHandler h;
		switch (eventName)
		{
			case "On_SimpleTap": h = On_SimpleTap; break;
			case "On_DoubleTap": h = On_DoubleTap; break;
			case "On_SwipeStart": h = On_SwipeStart; break;
			case "On_Swipe": h = On_Swipe; break;
			case "On_SwipeEnd": h = On_SwipeEnd; break;
			case "On_PinchIn": h = On_PinchIn; break;
			case "On_PinchOut": h = On_PinchOut; break;
			case "On_PinchEnd": h = On_PinchEnd; break;
			default: throw new System.ArgumentException("No EasyTouch event " + eventName);
		}
		if (h != null) h(g);
	}
}
