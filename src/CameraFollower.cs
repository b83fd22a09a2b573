/*
 * Follows a target with the camera. Each frame it finds how far the target sits from the view's
 * center at the target's depth and moves the destination by that amount. The destination is
 * clamped to rangeX and rangeY, and the camera smooth-damps toward it. It pauses while the
 * CameraShakeZoom on this object plays. Init sets the target and can jump straight to it. Start
 * and Init both reset rangeY to (-0.1, 0.2).
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class CameraFollower : MonoBehaviour
{
	public Transform target;
	public Vector2 rangeX;
	public Vector2 rangeY;
	public float dampTime = 0.3f;	
	private Vector3 _velocity = Vector3.zero;
    private CameraShakeZoom _cameraShakeZoom;
    private CameraShakeZoom cameraShakeZoom
    {
        get
        {
            if(_cameraShakeZoom == null)
            {
                _cameraShakeZoom = transform.GetComponent<CameraShakeZoom>();
            }
            return _cameraShakeZoom;
        }
    }

    public void Init(Transform _target, bool now=false)
    {
        rangeY = new Vector2(-0.1f, 0.2f);
        target = _target;
        if(now)
        {
            Vector3 viewportPosition = camera.WorldToViewportPoint(target.position);
            // Viewport (0.5, 0.5) at the target's depth is the world point at screen center, so
            // the delta recenters the target.
            Vector3 delta = target.position - camera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, viewportPosition.z));
            Vector3 destination = transform.position + delta;
            // Clamping keeps the camera inside its ranges even when the target moves past them.
            destination.x = Mathf.Clamp(destination.x, rangeX.x, rangeX.y);
            destination.y = Mathf.Clamp(destination.y, rangeY.x, rangeY.y);
            transform.position = destination;
        }
    }

	private void Start ()
	{
        rangeY = new Vector2(-0.1f, 0.2f);
    }

    private void Update()
    { 
        // While a shake or zoom plays, following stops so the two do not fight over the position.
        if (cameraShakeZoom.IsPlaying)
            return;
        Vector3 viewportPosition = camera.WorldToViewportPoint(target.position);
        Vector3 delta = target.position - camera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, viewportPosition.z));
        Vector3 destination = transform.position + delta;
        destination.x = Mathf.Clamp(destination.x, rangeX.x, rangeX.y);
        destination.y = Mathf.Clamp(destination.y, rangeY.x, rangeY.y);
        // _velocity carries over between frames; dampTime roughly sets how long the camera takes
        // to catch up.
        transform.position = Vector3.SmoothDamp(transform.position, destination, ref _velocity, dampTime);
    }
}
