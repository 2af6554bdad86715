/*
 * Moves a character along a MegaShape spline through a MegaShapeFollow set to Distance mode.
 * Callers change distance and the side offset, then call DoUpdate each step. DoUpdate first
 * raycasts down to find the floor height and the grounded state. It then pushes distance into the
 * follow, casts again from the new position, applies gravity to the vertical speed and clamps the
 * height to the floor. When no floor is hit, the floor falls back to the spline point at the
 * current distance or to minTerrainY.
 */
using UnityEngine;

public class MegaMovePlayer : MonoBehaviour 
{
	[HideInInspector]
	public float				distance;
	public MegaShapeFollow		follow;
	public LayerMask			raycastMask;
	private float _totalDistance;
	private float _vSpeed;
	private float _terrainY;
	private Vector3 _pos;
	private bool _isGrounded;
	private RaycastHit _hitInfo;
	private PhysicMaterial _physicMaterial;
	private bool _flying;
	private float _laterlaVelocity;
	

	public float gravity              = 0.98f;	
	public float minYOffsetToBeGorunded = 0.05f;
	public float maxTerrainHeight       = 2.0f;
	public float minTerrainY            = -10000000.0f;
	
	// Use this for initialization
	
	void Start () 
	{
		// The follow, from the inspector or this object, is switched to Distance mode here.
		if(!follow)
			follow = GetComponent<MegaShapeFollow>();
		follow.mode = MegaFollowMode.Distance;
		Reset();
	}
	
	/// <summary>
	/// The ray starts maxTerrainHeight above the player and reaches 1000 units down, so floors up
	/// to that height above the feet are still found. Being grounded needs a vertical speed of zero
	/// or less and a height within minYOffsetToBeGorunded of the floor, and landing zeroes the
	/// speed.
	/// </summary>
	void ComputeTerrainCollision(bool useSplineAdMinY)
	{
		// find the floor
		if(Physics.Raycast(transform.position + Vector3.up * maxTerrainHeight, Vector3.down, out _hitInfo, 1000.0f, raycastMask.value))
		{
			_terrainY = _hitInfo.point.y;
			_physicMaterial = _hitInfo.collider.material;
		}
		else
		{
			_physicMaterial = null;
			if(useSplineAdMinY)
				_terrainY = GetPositionWithoutLocalOffset().y;
			else
				_terrainY = minTerrainY;
		}

		// if we fly, don't take in account the floor
		if(_flying)
		{
			_isGrounded = false;
		}
		// if floor exist, check if the player is grounded
		else
		{
			if(_vSpeed <= 0.0f && transform.position.y <= _terrainY + minYOffsetToBeGorunded)
			{
				_isGrounded = true;
				_vSpeed = 0;
			}
			else
				_isGrounded = false;
		}
			
	}
	void UpdateMovement(bool onlyGravity, bool useSplineAsMinY)
	{
		if(follow)
		{
			float oldY = transform.position.y;
			
			// With onlyGravity set, the follow is not advanced and the _terrainY found by
			// ComputeTerrainCollision is kept.
			if(!onlyGravity)
			{
				follow.distance = distance;
				follow.DoUpdate();

					
				// find the floor
				if(Physics.Raycast(transform.position + Vector3.up * maxTerrainHeight, Vector3.down, out _hitInfo, 1000.0f, raycastMask.value))
				{
					_terrainY = _hitInfo.point.y;
				}
				else
				{
					if(useSplineAsMinY)
						_terrainY = GetPositionWithoutLocalOffset().y;
					else
						_terrainY = minTerrainY;
				}
			}
			
			if(!_flying)
				_vSpeed -= gravity * Time.deltaTime;
			else
				_vSpeed = 0.0f;
			
			_pos = transform.position;
			// Clamping to the floor stops falls through it. For example, oldY 1.0, _vSpeed -2 and
			// deltaTime 0.5 give 0.0, which is raised to _terrainY if the floor is higher.
			_pos.y = Mathf.Clamp(oldY + _vSpeed * Time.deltaTime, _terrainY, float.MaxValue);
			transform.position = _pos;
		}		
	}
	
	public void Reset()
	{
		_totalDistance = 0;
		_vSpeed = 0;
		_pos = transform.position;
		_isGrounded = false;
		_terrainY = minTerrainY;
		_physicMaterial = null;
		// Reset dereferences follow, so it needs Start or the inspector to have provided one.
		follow.localOffset.x = 0.0f;
		distance = 0.0f;
		_flying = false;
	}
	
	public void DoUpdate(bool onlyGravity, bool useSplineAdMinY)
	{
		ComputeTerrainCollision(useSplineAdMinY);
		UpdateMovement(onlyGravity, useSplineAdMinY);
	}
	
	public void SetAtTerrainHeight()
	{
		ComputeTerrainCollision(true);

		_pos = transform.position;
		_pos.y = _terrainY;
		transform.position = _pos;
	}
	
	public bool isGounded
	{
		get { return _isGrounded; }
	}
	
	public float sideOffset
	{
		get { return follow.localOffset.x; }
		set { follow.localOffset.x = value; }
	}
	
	public PhysicMaterial groundMaterial 
	{ 
		get { return _physicMaterial; }
	}
	
	public void MoveForward(float speed)
	{
		_totalDistance += speed * Time.deltaTime;
		distance += speed * Time.deltaTime;
	}
	
	public void Jump(float jumpSpeed)
	{
		_vSpeed = jumpSpeed;
	}
	
	public void EndJump()
	{
		_vSpeed = 0;
	}
	
	public void ResetJump()
	{
		_vSpeed = 0;
		_pos = transform.position;
		_pos.y = _terrainY;
		transform.position = _pos;
	}
	
	public void MoveLateral(float speed)
	{
		follow.localOffset.x += speed * Time.deltaTime;
	}
	public bool MoveLateralDamped(float targetOffset, float time, float tolerance)
	{
		follow.localOffset.x = Mathf.SmoothDamp(follow.localOffset.x, targetOffset, ref _laterlaVelocity, time);
		// Once within tolerance, the SmoothDamp velocity is cleared so the next damped move starts
		// from rest.
		if(Mathf.Abs(follow.localOffset.x - targetOffset) < tolerance)
		{
			_laterlaVelocity = 0.0f;
			return true;
		}
		
		return false;
	}
	public void GoToLeft(float speed)
	{
		follow.localOffset.x -= speed * Time.deltaTime;
	}
	
	public void GoToright(float speed)
	{
		follow.localOffset.x += speed * Time.deltaTime;
	}

	public float normalizedPosition
	{
		get { return follow.Alpha; }
	}
	
	public void SetSpline(MegaShape spline, float dist)
	{
		// The length of the current target's first spline is subtracted from dist before the shape
		// is switched, so a distance past the end of the old spline carries over into the new one.
		// For example, dist 12 on a 10-long spline gives 2.
		float delta = follow.Targets[0].shape.splines[0].length;
		
		float newDist = dist - delta;
		follow.Targets[0].shape = spline;
		distance = newDist;
		follow.distance = distance;
	}
	
	public void SetSplineNoOffset(MegaShape spline)
	{
		follow.Targets[0].shape = spline;
		distance = 0.02f;
		follow.distance = distance;
	}
	
	public void SetNormalizedPositionIntoSplince(float position)
	{
		// Length is computed with 100 steps, so position 0.5 on a 40-long shape sets distance 20.
		float totalLength = follow.Targets[0].shape.CalcLength(100);
		
		distance = totalLength * position;
		follow.distance = distance;
	}
	
	public void SetSpline(MegaShape spline)
	{
		follow.Targets[0].shape = spline;
	}
	
	public float terrainY
	{
		get { return _terrainY; }
	}
	
	public float verticalSpeed
	{
		get { return _vSpeed; }
	}
	
	public float totalDistance
	{
		get { return _totalDistance; }
		set { _totalDistance = value; }
	}
	
	public Vector3 GetPositionWithoutLocalOffset()
	{
		return follow.GetPosDist(distance);
	}
	
	public bool flying 
	{
		get { return _flying; }
		set { _flying = value; }
	}
}
