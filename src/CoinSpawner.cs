/*
 * Sits on a track segment and, when SpawnCoinsAndBonuses runs, places coins and bonuses along the
 * segment's splines. It also previews the same layout as editor gizmos. A random pattern is
 * expanded line by line into coins every coinDistance units, either flat or along the character's
 * jump arc, and a bonus may go at a random placer. Positions come from the CoinManager's shared
 * MegaShapeFollow, which is pointed at a lane's spline, offset and distance and then read back.
 * Spawned objects go onto the segment's despawn list.
 */
using UnityEngine;

[AddComponentMenu("Norreno Studios/Coins And Bonuses/Coin Spawner")]
[ExecuteInEditMode]
public class CoinSpawner : MonoBehaviour {
	
	public CoinPattern[] coinPatterns;
	
	public PowerUpPlacer[] powerUpPlacers;
	
	/// <summary>
	/// Index of the pattern drawn as gizmos. It is clamped to the valid range before drawing.
	/// </summary>
	public int patternDrawInEditor;
	
	private WorldDirector _worldDirector;

	private CoinManager _coinManager;
	private  Segment _segment;
	/// <summary>
	/// On a Fork each lane can have its own spline. A null entry falls back to the segment's main
	/// spline.
	/// </summary>
	private MegaShape GetCorrectSpline(int laneToFollow = 0) {
		if (_segment is Fork) {
			Fork fork = _segment as Fork;
			if (fork.splines[laneToFollow] != null) {
				return fork.splines[laneToFollow];
			}
			return _segment.spline;
		} else  {
			return _segment.spline;
		}
	}
	#region SegmentFlow
	
	/// <summary>
	/// Caches both singletons and this object's Segment, so those managers must be in the scene.
	/// </summary>
	void Awake() {
		_worldDirector = WorldDirector.instance;
		_coinManager = CoinManager.instance;
		_segment = GetComponent<Segment>();
	}
	
	public void SpawnCoinsAndBonuses(){
		// The coin and bonus checks are independent, so a segment can get either, both or neither.
		// ShouldSpawnBonus runs first, so its timer restarts even on segments without placers.
		if (_coinManager.ShouldSpawnCoin() && coinPatterns.Length > 0) {
			SpawnPattern (coinPatterns [Random.Range(0, coinPatterns.Length)]);
		}
		if (_coinManager.ShouldSpawnBonus() && powerUpPlacers.Length > 0) {
			int rand = Random.Range (0, powerUpPlacers.Length); //Sceglie a caso uno dei powerup placer e vi crea un power-up
			SpawnSingleBonus (powerUpPlacers[rand].dist, powerUpPlacers[rand].height, powerUpPlacers[rand].lane);
		}
	}

	#endregion

	#region CHECKS_CODE
	void SpawnPattern (CoinPattern pattern) {
		int maxElem = pattern.coinLines.Length;
		for (int i = 0; i < maxElem; i ++) {
			if (pattern.coinLines[i].jumpLine) {
				SpawnJump (pattern.coinLines[i]);
			} else {
				SpawnLine (pattern.coinLines[i]);
			} 
		}
	}
	
	/// <summary>
	/// Follows a jump launched at the current speed, with tan(alfa) = jumpSpeed/speed. Because
	/// v·cos(alfa) equals speed, the x² coefficient is g/(2·speed²). Example: speed 10, jumpSpeed
	/// 10 and g 20 give height = x − 0.1x², which is 2.5 at x = 5 and 0 at x = 10.
	/// </summary>
	void SpawnJump (CoinLine coinLine) {
		 GameDirector gm = GameDirector.instance;
	        float g = gm.megaMovePlayer.gravity;
	        float upV = gm.mainCharacterController.jumpSpeed;
	        float baseV = gm.mainCharacterController.speed;
	        float v = Mathf.Sqrt(baseV*baseV+upV*upV);
	        float tanAlfa = upV / baseV;
	        float alfa = Mathf.Atan(tanAlfa);
	        float height = 0.0f;

	        float start, end;
	        // Swaps reversed bounds so the loop always walks forward.
	        if (coinLine.start <= coinLine.end) {
	            start = coinLine.start;
	            end = coinLine.end;
	        } else {
	            start = coinLine.end;
	            end = coinLine.start;
	        }
	        float dist = start;
	        float cosalpa = Mathf.Cos(alfa);
	        while (dist < end) {
	            float x = dist - start;
	            height = x * tanAlfa - (x * x) * (g / (2 * v * v * cosalpa * cosalpa));
	            
	            // Points past the landing would fall below the line, so they stay at base height.
	            if (height < 0)
	                height = 0;

	            SpawnSingleCoin(dist, _coinManager.coinHeight + height, coinLine.lane);
	            dist += _coinManager.coinDistance;
	        }
	}
	
	void SpawnLine (CoinLine coinLine) {
		float start, end;
		if (coinLine.start <= coinLine.end) {
			start = coinLine.start;
			end = coinLine.end;
		} else {
			start = coinLine.end;
			end = coinLine.start;
		}
		float dist = start;
		// The end is excluded: 0 to 3 with coinDistance 1 gives coins at 0, 1 and 2. coinDistance
		// must be positive or the loop never ends.
		while (dist < end) {
			SpawnSingleCoin(dist, _coinManager.coinHeight, coinLine.lane);
			dist += _coinManager.coinDistance;
		}
	}
	
	/// <summary>
	/// Moves the CoinManager's own follower object to the lane's spline point and reads its
	/// position back, so every call overwrites the last result. After the target shape changes,
	/// DoUpdate runs a second time. The height is then added straight up in world space.
	/// </summary>
	Vector3 GetShapeFollowPosition (float dist, float height, int lane) {
		bool shapeChanged = false;
		if (_coinManager.shapeFollow.Targets[0].shape != GetCorrectSpline(lane)) {
			
			_coinManager.shapeFollow.Targets[0].shape = GetCorrectSpline(lane);
			shapeChanged = true;
		}
		_coinManager.shapeFollow.localOffset = Vector3.left * _worldDirector.lanesOffsets[lane];
		_coinManager.shapeFollow.distance = dist;
		_coinManager.shapeFollow.DoUpdate();
		if (shapeChanged) {
			_coinManager.shapeFollow.DoUpdate();
		}
        Vector3 position = _coinManager.shapeFollow.transform.position;
        position += Vector3.up * height;
		return position;
	}
	
	void SpawnSingleCoin (float dist, float height, int lane) {
		GameObject _coin = _coinManager.InstantiateCoin(GetShapeFollowPosition (dist, height, lane), Quaternion.identity);
		_segment.AddObjectToDespawnObjectList(_coin);
	}
	
	/// <summary>
	/// InstantiateBonus gives null when there are no bonus prefabs, so only real objects are
	/// registered.
	/// </summary>
	void SpawnSingleBonus (float dist, float height, int lane) {
		GameObject _bonus = _coinManager.InstantiateBonus(GetShapeFollowPosition (dist, height, lane), Quaternion.identity);
		if (_bonus != null) {
			_segment.AddObjectToDespawnObjectList(_bonus);
		}
	}
	#endregion
	#region EDITOR_TOOL
	/// <summary>
	/// Editor preview. Power-up placers are drawn only when at least one coin pattern exists.
	/// </summary>
	void OnDrawGizmosSelected() {
		if (coinPatterns != null && coinPatterns.Length > 0) {
			patternDrawInEditor = Mathf.Clamp(patternDrawInEditor, 0, coinPatterns.Length - 1);
			DrawGizmoCoins ();
			int maxElem = powerUpPlacers.Length;
			for (int i = 0; i < maxElem; i ++) {
				DrawGizmoSingle(powerUpPlacers[i].dist, powerUpPlacers[i].height, powerUpPlacers[i].lane, Color.red);
			}
		}
	}
	
	public void DrawGizmoCoins () {
		if (patternDrawInEditor >= 0 && patternDrawInEditor < coinPatterns.Length) {
			DrawGizmoPattern (coinPatterns [patternDrawInEditor]);
		}
	}
	
	void DrawGizmoPattern (CoinPattern pattern) {
		int maxElem = pattern.coinLines.Length;
		for (int i = 0; i < maxElem; i ++) {
			if (pattern.coinLines[i].jumpLine) {
				DrawGizmoJump (pattern.coinLines[i]);
			} else {
				DrawGizmoLine (pattern.coinLines[i]);
			}
		}
	}
	
	/// <summary>
	/// Uses the same arc as SpawnJump, but with startSpeed and components read from the main
	/// character, so it previews a jump at starting speed.
	/// </summary>
	void DrawGizmoJump (CoinLine coinLine) {
		GameDirector gm = GameDirector.instance;
		MainCharacterController mcController = gm.mainCharacter.GetComponent<MainCharacterController>();
		MegaMovePlayer megaMove = gm.mainCharacter.GetComponent<MegaMovePlayer>();
		float g = megaMove.gravity;
		float upV = mcController.jumpSpeed;
		float baseV = mcController.startSpeed;
        float v = Mathf.Sqrt(baseV * baseV + upV * upV);
        float tanAlfa = upV / baseV;
        float alfa = Mathf.Atan(tanAlfa);
        float height = 0.0f;
		
		float start, end;
		if (coinLine.start <= coinLine.end) {
			start = coinLine.start;
			end = coinLine.end;
		} else {
			start = coinLine.end;
			end = coinLine.start;
		}
		float dist = start;
		float cosalpa = Mathf.Cos(alfa);
		while (dist < end) {
			float x = dist - start;
			height = x * tanAlfa - (x * x) * (g / (2 * v * v * cosalpa * cosalpa));
			
			if (height < 0)
				height = 0;
			DrawGizmoSingle(dist, _coinManager.coinHeight + height, coinLine.lane, Color.yellow);
			dist += _coinManager.coinDistance;
		}
	}
	
	void DrawGizmoLine (CoinLine coinLine) {
		float start, end;
		if (coinLine.start <= coinLine.end) {
			start = coinLine.start;
			end = coinLine.end;
		} else {
			start = coinLine.end;
			end = coinLine.start;
		}
		float dist = start;
		while (dist < end) {
			DrawGizmoSingle(dist, _coinManager.coinHeight, coinLine.lane, Color.yellow);
			dist += _coinManager.coinDistance;
		}
	}

	/// <summary>
	/// Skips lanes outside lanesOffsets and falls back to a child named spline. It then places a
	/// 0.5-radius sphere the same way coins are placed.
	/// </summary>
	void DrawGizmoSingle (float dist, float height, int lane, Color color) {
		if (lane >= 0 && lane < _worldDirector.lanesOffsets.Length) {
			MegaShape spline = GetCorrectSpline (lane);
			if (spline == null) {
				spline = transform.FindChild("spline").GetComponent<MegaShape>();
			}
			MegaShapeFollow follow = _coinManager.gameObject.GetComponent<MegaShapeFollow>();
			bool shapeChanged = false;
			if (follow.Targets[0].shape != spline) {
				follow.Targets[0].shape = spline;
				shapeChanged = true;
			}
			follow.localOffset = Vector3.left * _worldDirector.lanesOffsets[lane];
			follow.distance = dist;
			follow.DoUpdate();
			if (shapeChanged) {
				follow.DoUpdate();
			}
	        Vector3 position = follow.transform.position;
	        position += Vector3.up * height;
	        Gizmos.color = color;
	        Gizmos.DrawSphere(position, 0.5f);
		}
	}

	#endregion
}
