/*
 * Turns touch input into at most one swipe direction per frame. Update walks the current touches
 * and keeps per-finger state in a TouchInfo array indexed by fingerId. It skips detection for
 * touches whose ray from the UI camera hits a UI layer. A swipe is found either when the drag from
 * the start point passes a threshold while the finger moves, or when a single frame's movement
 * passes it at begin or end. The finger is then marked complete until it lifts. Swiped compares a
 * name with the result, which Update clears at the start of each pass.
 */
using UnityEngine;

public class TouchInfo {
    public Vector2 startPosition;
    public Vector2 touchPosition;
    public bool swipeComplete;
    public float timeSwipeStarted;
    public SwipeDirection swapDirection;
}

[AddComponentMenu("Norreno Studios/Actors/Swipe Detector")]
public class SwipeDetector : MonoBehaviour {
	
	public static readonly string Up = "Up";
    public static readonly string Down = "Down";
    public static readonly string Left = "Left";
    public static readonly string Right = "Right";
	
    /// <summary>
    /// The threshold is in inches because it is multiplied by Screen.dpi: 0.3 on a 326 dpi screen
    /// means about 98 pixels.
    /// </summary>
    public float swipeLength;
    public UILabel debugText;
	public LayerMask _uiLayers;
	
    private TouchInfo[] touchInfoArray;
    private float _absSwipeDeltaX;
    private float _absSwipeDeltaY;
	private Camera _uiCamera;
	private bool _rayCastHitUI;
	private string _dbgTxt;
    private string _swiped = "none";
    
    public bool Swiped(string swipeName) {
        return swipeName == _swiped;
    }
 
    private void Start() {
        // Slots are indexed by fingerId, so ids must stay below 64.
        touchInfoArray = new TouchInfo[64];
        _swiped = "none";
		_uiCamera = UICamera.mainCamera;
	}
    
    private void Update() {
        // A result lasts only until the next Update, so callers must read it within one frame.
        _swiped = "none";
		_rayCastHitUI = false;
		
		// The debug buffer is emptied only when exactly four touches are down.
		if (debugText != null && Input.touchCount == 4) {
			_dbgTxt = string.Empty;
		}
		
        // Only one to five simultaneous touches are processed.
        if (Input.touchCount > 0 && Input.touchCount < 6) {
			
			foreach (Touch touch in Input.touches) {
				
				if (debugText != null) {
					_dbgTxt += "finger "  + touch.fingerId + " ,  phase " + touch.phase + " pos " + touch.position + " delta pos " + touch.deltaPosition + "\n";
				}
				
	            if (touchInfoArray[touch.fingerId] == null) {
	                touchInfoArray[touch.fingerId] = new TouchInfo();
				}
				
				if (_uiCamera != null) {
					Ray ray = _uiCamera.ScreenPointToRay(touch.position);
					RaycastHit hit;
					_rayCastHitUI = Physics.Raycast(ray.origin, ray.direction, out hit, Mathf.Infinity, _uiLayers.value);	
				}
				

				ManageBeginOrMovedTouchPhase(touch, _rayCastHitUI);
				
				ManageEndTouchPhase(touch, _rayCastHitUI);
			}
		}

		if (debugText != null) {
			debugText.text = _dbgTxt;
		}
    }
    
    private void CheckDeltaPosition(Touch touch) {
        // A finger that has already swiped reports nothing more until it lifts.
        if (!touchInfoArray[touch.fingerId].swipeComplete) {
    
            _absSwipeDeltaX = Mathf.Abs(touch.deltaPosition.x);
            _absSwipeDeltaY = Mathf.Abs(touch.deltaPosition.y);
    
            // Uses only this frame's movement, so it catches a fast flick. The larger axis decides
            // the direction, and positive y is up on screen.
            if (_absSwipeDeltaX > swipeLength * Screen.dpi || _absSwipeDeltaY > swipeLength * Screen.dpi) {
                if (_absSwipeDeltaX > _absSwipeDeltaY) {
                    if (touch.deltaPosition.x > 0) {
                        _swiped = Right;
                        
						touchInfoArray[touch.fingerId].swipeComplete = true;
                    }
                    else {
                        _swiped = Left;
                        
						touchInfoArray[touch.fingerId].swipeComplete = true;
                    }
                }
                else {
                    if (touch.deltaPosition.y > 0) {
                        _swiped = Up;
                        
						touchInfoArray[touch.fingerId].swipeComplete = true;
                    }
                    else {
                        _swiped = Down;
                        
						touchInfoArray[touch.fingerId].swipeComplete = true;
                    }
                }
            }
        }
    }
	
	private void ManageBeginOrMovedTouchPhase(Touch touch, bool uiHit) {
		
		// A touch that begins over the UI keeps its own start too, for a drag that leaves the UI.
		if (touch.phase == TouchPhase.Began) {
			touchInfoArray[touch.fingerId].startPosition = touch.position;
		}
		
		if (!uiHit) {
			
			if (touch.phase == TouchPhase.Began) {
				
				// A new touch resets the rest of its record; the start position, set above, is the
				// reference for drag swipes.
				touchInfoArray[touch.fingerId].swapDirection = SwipeDirection.none;
				
				touchInfoArray[touch.fingerId].touchPosition = touch.position;
				
				touchInfoArray[touch.fingerId].timeSwipeStarted = Time.time;
				
				CheckDeltaPosition(touch);
			}
			
			if (touch.phase == TouchPhase.Moved && !touchInfoArray[touch.fingerId].swipeComplete) {
			
				// Measures the total drag from the start point on whichever axis moved more. For
				// example, a start of (100, 200) and a position of (250, 230) with a 98-pixel
				// threshold gives Right.
				if (Mathf.Abs(touch.position.x - touchInfoArray[touch.fingerId].startPosition.x) > Mathf.Abs(touch.position.y - touchInfoArray[touch.fingerId].startPosition.y)) {
				
					if (touch.position.x - touchInfoArray[touch.fingerId].startPosition.x > (swipeLength * Screen.dpi)) {
						
						_swiped = Right;
						touchInfoArray[touch.fingerId].swipeComplete = true;
					}
					
					if (touch.position.x - touchInfoArray[touch.fingerId].startPosition.x < -(swipeLength * Screen.dpi)) {
						
						_swiped = Left;
						touchInfoArray[touch.fingerId].swipeComplete = true;
					}
				}
				else {
					
					if (touch.position.y - touchInfoArray[touch.fingerId].startPosition.y > (swipeLength * Screen.dpi)) {
						
						_swiped = Up;
						touchInfoArray[touch.fingerId].swipeComplete = true;
					}
		
					if (touch.position.y - touchInfoArray[touch.fingerId].startPosition.y < -(swipeLength * Screen.dpi)) {
						
						_swiped = Down;
						touchInfoArray[touch.fingerId].swipeComplete = true;
					}
				}
			}
		}
	}
	
	private void ManageEndTouchPhase(Touch touch, bool uiHit) {
		
		// On Ended, a touch over the UI skips the flick check but still clears the flag, so the
		// finger id can swipe again.
		if (touch.phase == TouchPhase.Ended) {
			
			if (!uiHit)	{
				CheckDeltaPosition(touch);
			}
				
			touchInfoArray[touch.fingerId].swipeComplete = false;
		}
		
		// A touch the system cancels never lifts, so its completion is cleared here.
		if (touch.phase == TouchPhase.Canceled) {
			touchInfoArray[touch.fingerId].swipeComplete = false;
		}
	}
}
