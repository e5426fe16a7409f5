/*
 * Drives one scene camera that orbits a focus point and flies to a chosen target, steered by
 * EasyTouch tap, swipe and pinch events and advanced each frame by an outside caller of DoUpdate.
 * The input handlers only change target angles and distance, and DoUpdate eases the live values
 * toward them. Awake stores the instance in the static me, which every static method reads, so it
 * must run before any of them. SetTarget starts a two-phase approach: the camera first turns to
 * face the target, then it locks on, reparents the rig under the target and glides to the set
 * distance, calling onTravelling while it moves and onArrive once.
 */
using UnityEngine;

public class OrbitCam : MonoBehaviour
{
    public GameObject camDstObject;
    public Camera cam;
    public Transform camAxis;
    public Transform pivotXY;
    public float zoomSpeed;
    public float swipeSpeedV;
    public float swipeSpeedH;
    public float rotateSpeed;
    public float flightSpeed;
    public float flightSpeedMultiplier;
    public float pinchMultiplier = 1.0f;
    public Vector3 camVelocity;

    public float angleX = 0.0f;
    public float angleY = 0.0f;
    public float targetAngleX = 0.0f; 
	public float targetAngleY = 0.0f;
    public float targetDist = 0.0f;
    /// <summary>
    /// dist is the orbit radius DoUpdate keeps from the target. Zoom clamps it to minDist..maxDist,
    /// so with SetTarget's default 0 and 0 any zoom pins it at 0.
    /// </summary>
    public float dist = 0.0f, minDist, maxDist;
    public static float minTilt = -60f;
    public static float maxTilt = 60f;
    /// <summary>
    /// While camLockedOn is false, DoUpdate only turns the camera. camArrived becomes true once the
    /// glide ends within 1 unit of dist.
    /// </summary>
    public static bool camArrived, camLookDown;
    public static bool camLockedOn;
    public static Quaternion camTargetDir;
    /// <summary>
    /// Both callbacks are set by SetTarget. onArrive is cleared after its single call.
    /// </summary>
    static System.Action onArrive;
    static System.Action<float> onTravelling;
    public static OrbitCam me;

    void Awake()
    {
        me = this;
        cam.transform.position = new Vector3(1, 1, 0);
    }

    void OnEnable()
    {
        EasyTouch.On_SimpleTap += On_SimpleTap;
        EasyTouch.On_DoubleTap += On_DoubleTap;
        EasyTouch.On_SwipeStart += On_SwipeStart;
        EasyTouch.On_Swipe += OnSwipe;
        EasyTouch.On_SwipeEnd += On_SwipeEnd;
        EasyTouch.On_PinchIn += On_PinchIn;
        EasyTouch.On_PinchOut += On_PinchOut;
        EasyTouch.On_PinchEnd += On_PinchEnd;
    }

    void OnDisable()
    {
        EasyTouch.On_SimpleTap -= On_SimpleTap;
        EasyTouch.On_DoubleTap -= On_DoubleTap;
        EasyTouch.On_SwipeStart -= On_SwipeStart;
        EasyTouch.On_Swipe -= OnSwipe;
        EasyTouch.On_SwipeEnd -= On_SwipeEnd;
        EasyTouch.On_PinchIn -= On_PinchIn;
        EasyTouch.On_PinchOut -= On_PinchOut;
        EasyTouch.On_PinchEnd -= On_PinchEnd;
    }

    void OnDestroy()
    {
        OnDisable();
    }

    void On_SimpleTap(Gesture gesture)
    {
        if (gesture != null && gesture.pickObject != null)
        {          
            // Taps over any UI object other than the one named Root2D are ignored, so UI presses
            // do not navigate.
            if (UICamera.hoveredObject == null || UICamera.hoveredObject.name == "Root2D")
            {
                if (gesture.pickObject.layer == LayerMask.NameToLayer("3D"))
                {
                    // Only objects on the "3D" layer that carry a Body navigate, and a planet
                    // takes precedence over a star.
                    Body body = gesture.pickObject.GetComponent<Body>();
                    if (body != null)
                    {
                        if (body.planet != null)
                        {
                            GalaxyManager.NavigateTo(body.planet);
                        }
                        else if (body.star != null)
                        {
                            GalaxyManager.NavigateTo(body.star);
                        }
                    }
                }
            }
        }
    }

    void On_DoubleTap(Gesture gesture)
    {
       
    }

    void On_PinchIn(Gesture gesture)
    {
        if (UICamera.hoveredObject == null || UICamera.hoveredObject.name == "Root2D")
        {
            // Pinch in and pinch out pass the same amount with opposite signs, scaled by frame
            // time and pinchMultiplier; Zoom then applies zoomSpeed.
            Zoom(Time.deltaTime * gesture.deltaPinch * pinchMultiplier);
        }
    }

    void On_PinchOut(Gesture gesture)
    {
        if (UICamera.hoveredObject == null || UICamera.hoveredObject.name == "Root2D")
        {
            Zoom(Time.deltaTime * -gesture.deltaPinch * pinchMultiplier);
        }
    }

    void On_PinchEnd(Gesture gesture)
    {
        
    }

    void On_SwipeStart(Gesture gesture)
    {
        
    }

    public static void OnSwipe(Gesture gesture)
    {
        if (UICamera.hoveredObject == null || UICamera.hoveredObject.name == "Root2D")
        {
            // Horizontal motion feeds yaw and vertical motion feeds pitch, using the instance's
            // speeds because the method is static.
            Rotate(gesture.deltaPosition.x * Time.deltaTime * me.swipeSpeedH, gesture.deltaPosition.y * Time.deltaTime * me.swipeSpeedV);
        }
    }

    void On_SwipeEnd(Gesture gesture)
    {
        
    }

    /// <summary>
    /// The class has no per-frame Update of its own, so nothing moves unless this is called. It
    /// exits quietly if no instance has woken yet.
    /// </summary>
    public static void DoUpdate()
    {
        if (me == null)
        {
            return;
        }

        float dt = Time.deltaTime;

        if (me.camDstObject == null)
        {
            // Lerp closes a fixed share of the remaining gap each frame: with rotateSpeed 5 and dt
            // 0.02 it covers 10%. ClampAngle wraps once by 360 and then bounds the result to ±400.
            me.angleX = ClampAngle(Mathf.Lerp(me.angleX, me.targetAngleX, me.rotateSpeed * dt), -400f, 400f);
            me.angleY = Mathf.Lerp(me.angleY, me.targetAngleY, me.rotateSpeed * dt);
            me.pivotXY.transform.rotation = Quaternion.Euler(me.angleY, me.angleX, 0.0f);
            me.cam.transform.rotation = me.pivotXY.transform.rotation;
        }
        else
        {
            if (camLockedOn)
            {
                me.angleX = ClampAngle(Mathf.Lerp(me.angleX, me.targetAngleX, me.rotateSpeed * dt), -400f, 400f);
                me.angleY = Mathf.Lerp(me.angleY, me.targetAngleY, me.rotateSpeed * dt);
                me.pivotXY.transform.rotation = Quaternion.Euler(me.angleY, me.angleX, 0.0f);

                // The camera sits at camAxis and looks at this rig, which lock-on placed at the
                // target's centre.
                me.cam.transform.position = me.camAxis.transform.position;
                me.cam.transform.LookAt(me.transform, Vector3.up);
                // camAxis is pulled toward the point dist units back along the view. Its smoothing
                // time is ((1 - flightSpeed) * flightSpeedMultiplier + 15) * dt, so flightSpeed
                // 0.5, multiplier 10 and dt 0.02 give 0.4.
                me.camAxis.transform.position = Vector3.SmoothDamp(
                    me.camAxis.transform.position,
                    me.camDstObject.transform.position - me.cam.transform.forward * me.dist,
                    ref me.camVelocity,
                    ((1f - me.flightSpeed) * me.flightSpeedMultiplier + 15f) * dt
                );

                if (!camArrived)
                {
                    // delta measures how far the real distance is from dist. The flight counts as
                    // arrived once this is under 1.
                    float delta = Mathf.Abs(me.dist - Vector3.Distance(me.camAxis.transform.position, me.camDstObject.transform.position));
                    if (delta < 1)
                    {
                        camArrived = true;
                        if (onArrive != null)
                        {
                            onArrive.Invoke();
                            onArrive = null;
                        }
                    }
                    else if (onTravelling != null)
                    {
                        onTravelling.Invoke(delta);
                    }
                }
            }
            else
            {
                // In the turning phase only rotation changes: each frame the camera slerps toward
                // the target at rate 6 * dt.
                Quaternion rotation = Quaternion.LookRotation(me.camDstObject.transform.position - me.cam.transform.position);
                me.cam.transform.rotation = Quaternion.Slerp(me.cam.transform.rotation, rotation, Time.deltaTime * 6);

                float angle = Vector3.Angle(me.camDstObject.transform.position - me.cam.transform.position, me.cam.transform.forward);
                // Lock-on happens only once the view is within 0.01 degrees of the target.
                if (Mathf.Abs(angle) < 0.01f)
                {

                    // camAxis is moved off the rig before the rig moves into the target, and the
                    // parent setter keeps world pose. The pivot then aims at camAxis, and camAxis
                    // goes back under it, so the camera does not jump.
                    me.camAxis.parent = GalaxyManager.me.transform;
                    me.transform.parent = me.camDstObject.transform;
                    me.transform.localPosition = Vector3.zero;
                    me.pivotXY.LookAt(me.camAxis);
                    me.camAxis.parent = me.pivotXY.transform;
                    me.camAxis.LookAt(me.transform);
                    // Seeding both the live and target angles from the pivot keeps the first
                    // locked-on frame from swinging.
                    me.angleX = me.pivotXY.transform.eulerAngles.y;
                    me.angleY = me.pivotXY.transform.eulerAngles.x;
                    me.targetAngleX = me.angleX;
                    me.targetAngleY = me.angleY;
                    // Zeroing the velocity lets SmoothDamp start the new flight from rest.
                    me.camVelocity = Vector3.zero;
                    camLockedOn = true;
                    camArrived = false;
                }
            }
        }
    }

    public static void Rotate(float x, float y)
    {
        // Wrapping shifts angleX by the same 360 so the Lerp gap is kept. For example, target 365
        // and angle 358 become 5 and -2.
        me.targetAngleX += x;
        if (me.targetAngleX < -360)
        {
            me.targetAngleX += 360;
            me.angleX += 360;
        }
        if (me.targetAngleX > 360)
        {
            me.targetAngleX -= 360;
            me.angleX -= 360;
        }
        // The limit is checked before y is added, so one step may carry pitch past it. After that
        // only steps back toward the range are kept.
        if (me.targetAngleY < minTilt)
        {
            y = Mathf.Max(y, 0f);
        }
        if (me.targetAngleY > maxTilt)
        {
            y = Mathf.Min(y, 0.0f);
        }
        me.targetAngleY += y;
        if (me.targetAngleY < -180)
        {
            me.targetAngleY += 360;
            me.angleY += 360;
        }
        if (me.targetAngleY > 180)
        {
            me.targetAngleY -= 360;
            me.angleY -= 360;
        }
    }

    static float ClampAngle(float angle, float min, float max)
    {
        // Wraps at most once, so inputs beyond ±720 stay out of range before the clamp.
        if (angle < -360F)
        {
            angle += 360F;
        }
        if (angle > 360F)
        {
            angle -= 360F;
        }
        return Mathf.Clamp(angle, min, max);
    }  

    public static void Zoom(float delta)
    {
        me.dist = Mathf.Clamp(me.dist + delta * me.zoomSpeed, me.minDist, me.maxDist);
    }

    /// <summary>
    /// The new dist is stored as given, without clamping to the new range.
    /// </summary>
    public static void SetDist(float dist, float minDist, float maxDist)
    {
        me.dist = dist;
        me.maxDist = maxDist;
        me.minDist = minDist;
    }

    public static void SetPitch(float angle)
    {
        me.targetAngleY = angle;
    }

    /// <summary>
    /// Returns the starting gap between the current distance and dist. Reselecting the current
    /// target returns 0 and keeps the existing callbacks and distances.
    /// </summary>
    public static float SetTarget(GameObject target, float dist, float minDist = 0, float maxDist = 0, System.Action<float> onTravelling = null, System.Action onArrive = null)
    {
        if (!target.Equals(me.camDstObject))
        {
            camLockedOn = false;
            me.camDstObject = target;
            me.dist = dist;
            me.minDist = minDist;
            me.maxDist = maxDist;
            OrbitCam.onArrive = onArrive;
            OrbitCam.onTravelling = onTravelling;
            return Mathf.Abs(me.dist - Vector3.Distance(me.camAxis.transform.position, me.camDstObject.transform.position));
        }
        return 0;
    }

    /// <summary>
    /// With no target, DoUpdate falls back to free orbiting, and the rig keeps its current
    /// parenting.
    /// </summary>
    public static void ClearTarget()
    {
        me.camDstObject = null;
        camLockedOn = false;
        onArrive = null;
        onTravelling = null;
    }

    public static Body GetTargetAsBody()
    {
        if (me.camDstObject != null)
        {
            return me.camDstObject.GetComponent<Body>();
        }
        return null;
    }
}
