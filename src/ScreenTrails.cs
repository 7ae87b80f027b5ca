/*
 * Draws finger trails with TrailRenderer children placed on a plane in front of the main camera.
 * Start sizes that plane from the camera's field of view and the screen aspect ratio, and creates
 * one DragTrack per child. It also registers with the DragDetector, which then calls onPressed and
 * onDrag. Each event is offered to the tracks in child order until one claims it, so several
 * touches can each drive their own trail.
 */
using UnityEngine;

public class ScreenTrails : MonoBehaviour {
	
	public static readonly string path = "/Stage/Main Camera";
	
	private float disFromCamera;
	private Rect viewPortRec;
	
	public DragDetector dragDetector;
	
	private DragTrack[] tracks;
	
	void Start () {
		GameObject mainCameraGo = GameObject.Find(path);

		if(mainCameraGo != null)
		{
			Camera camera = mainCameraGo.GetComponent<Camera>();
			// The trail plane sits 6 units past the near clip plane. Half its height is tan(fov/2)
			// × distance, and its width follows the aspect ratio. For example, fov 60 and near 0.3
			// give a distance of 6.3 and a half-height of about 3.64. At 1920×1080 the half-width
			// is about 6.47.
			disFromCamera = camera.near + 6f; 
			float fieldOfView = camera.fieldOfView;
			float halfHeightInRadians = fieldOfView / 2 * Mathf.Deg2Rad;
			float height = Mathf.Tan(halfHeightInRadians) * disFromCamera;
			float width = height * Screen.width / Screen.height;
			viewPortRec.Set(-width, height, 2 * width, 2 * height);
			transform.localPosition = new Vector3(0, 0, disFromCamera);
		}
		else
		{
			Debug.LogError("can not find main camera by path:" + path);
		}
		
		if(dragDetector != null)
		{
			dragDetector.registe(onPressed, onDrag);
		}
		else
		{
			Debug.LogError("dragDetector is null.....");
		}
		
		// The track count is fixed here, so children added later get no DragTrack.
		tracks = new DragTrack[transform.childCount];
		for(int i = 0; i < tracks.Length; i ++)
		{
			tracks[i] = new DragTrack(this, i);
		}
	}
	
	
	public void onPressed(GameObject go, bool isPressed)
	{
		bool used = false;
		for(int i = 0; i < tracks.Length; i ++)
		{
			DragTrack track = tracks[i];
			used = track.onPressed(go, isPressed);
			if(used)
				break;
		}
		
	}
	
	public void onDrag(GameObject go, Vector2 delta)
	{
		bool used = false;
		for(int i = 0; i < tracks.Length; i ++)
		{
			DragTrack track = tracks[i];
			used = track.onDrag(go, delta);
			if(used)
				break;
		}
	}
	
	
	public class DragTrack
	{
		
		private int caredTouchId;
		private bool pressed;
		private Vector2 dragStartPoint;
		private float lastUseTime;
		private readonly ScreenTrails trails;
		public readonly int index;
		private float trailRenderTime;
		
		public DragTrack(ScreenTrails trails, int index)
		{
			this.trails = trails;
			this.index = index;
		}
		
		private TrailRenderer getTrailRender() 
		{ 
			return trails.transform.GetChild(index).GetComponent<TrailRenderer>();
		}
		
		
		/// <summary>
		/// A new press is claimed only by an idle track that has not moved for 0.5 s. A track that
		/// is already pressed returns false, which passes the press on to the next track. Setting
		/// tr.time to 0 keeps the jump to the start point from drawing a streak. A release counts
		/// only when it comes from the same touch ID, and the renderer is switched off 0.3 s later
		/// so the tail can fade.
		/// </summary>
		public bool onPressed(GameObject go, bool isPressed)
		{
			
			if(!pressed && isPressed)
			{
				if(Time.time - lastUseTime < 0.5f)
				{
					return false;
				}
				
				pressed = true;
				caredTouchId = UICamera.currentTouchID;
				dragStartPoint = UICamera.currentTouch.pos;
				setScreenPosition(dragStartPoint);
				TrailRenderer tr = getTrailRender();
				trailRenderTime = tr.time;
				tr.enabled = true;
				
				tr.time = 0;
				
				return true;
			}
			else if(pressed && !isPressed && caredTouchId == UICamera.currentTouchID)
			{
				pressed = false;
				setScreenPosition(UICamera.currentTouch.pos);
				Match.addDelayTask( (obj) => 
				                   {
					getTrailRender().enabled = false;
					}, 0.3f);	
				return true;
			}
			
			return false;
		}
		
		public bool onDrag(GameObject go, Vector2 delta)
		{
			if(pressed && caredTouchId == UICamera.currentTouchID)
			{
				setScreenPosition(UICamera.currentTouch.pos);
				// Restores the trail length saved on press, now that the trail starts from the
				// touch point.
				getTrailRender().time = trailRenderTime;
				return true;
			}
			return false;
		}
		
		private void setScreenPosition(Vector2 screenPos)
		{
			setScreenPosition(screenPos.x, screenPos.y);
		}
		
		/// <summary>
		/// Converts screen pixels, measured from the centre of the screen, into plane units. For
		/// example, on a 1920-wide screen with a plane width of 12.94, x = 1440 becomes 480 ×
		/// 0.00674 ≈ 3.24. This method also refreshes lastUseTime, the value the 0.5 s cooldown is
		/// measured from.
		/// </summary>
		private void setScreenPosition(float screenX, float screenY)
		{
			Transform track = trails.transform.GetChild(index);
			screenX = screenX - Screen.width / 2f;
			screenY = screenY - Screen.height / 2f;
			
			float rate_width = trails.viewPortRec.width / Screen.width;
			float rate_height = trails.viewPortRec.height / Screen.height;
			
			
			float actualX = screenX * rate_width;
			float actualY = screenY * rate_height;
			
			track.localPosition = new Vector3(actualX, actualY, 0);
			lastUseTime = Time.time;	
		}
		
	}
}
