/*
 * Runs one player, human or computer-run, that leaves its own zone, lays a trail, and on coming
 * back turns the loop it drew into new zone area. Each frame Update moves the player, watches zone
 * entry and exit, samples path points into _points and lays pooled trail pieces plus line-renderer
 * points. OnZoneEnter then calls DrawShape, which has the Zone rebuild its mesh, cut the rival
 * zones crossed on the way and refresh the percent through SetPercent. Touching a trail calls Hit
 * on that trail's owner, and BurnTail eats the trail until Die runs. Die, KillPlayer and Respawn
 * work with ZoneManager, UIManager and GameManager on kills, the extra-life offer and game over,
 * and AddXp grows level, scale and speed.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Serialization;
using TMPro;

/// <summary>
/// OwnerID 1 is the local human throughout: only that ID updates the UI score and kill count,
/// writes achievements and takes the extra-life path in Die.
/// </summary>
public class Player : MonoBehaviour
{
	public GameObject Shape;
	/// <summary>
	/// Start reads the Zone component from this MeshFilter's object into _zone, which every zone
	/// call below goes through.
	/// </summary>
	public MeshFilter Zone;
	public GameObject Dot;
	public GameObject Skin;
    public string SkinId;
    /// <summary>
    /// Holds the older part of a hit trail, from its first point up to the hit point, while
    /// BurnTail removes points from its end.
    /// </summary>
    public LineRenderer LineRendererForBurning;
    public GameObject PlayerNameObject;
    public TMP_FontAsset ChineseFont;
    public ParticleSystem ZoneParticles;
    /// <summary>
    /// Start replaces this with an instance of CrownPrefab that follows the player and starts
    /// hidden.
    /// </summary>
    public GameObject Crown;
    public GameObject CrownPrefab;

    private GameObject _playerNameObject;
	public GameObject PlayerNameGameObject { get { return _playerNameObject; } }

    public bool IsIA = false;

    /// <summary>
    /// These defaults are replaced in Start and UpdateSpeed by the GameManager tuning values.
    /// </summary>
    private float _baseSpeed = 15;
    private float _baseSpeedIA = 15;
    private float _baseRotationSpeed = 8;
    private float _baseRotationSpeedIA = 4;

    /// <summary>
    /// Last non-zero input direction, so the human keeps moving straight when the stick is
    /// released.
    /// </summary>
    private Vector3 _lastMovement;
    /// <summary>
    /// Path sampled while outside the own zone, seeded with the exit position, and handed to
    /// Zone.CheckZone and Zone.DrawZone.
    /// </summary>
    private List<Vector2> _points = new List<Vector2>();
    /// <summary>
    /// Starts true, so the first frame found outside the zone runs the exit logic exactly once.
    /// </summary>
    private bool _inZone = true;
    private float _startTime;
    private Vector3 _lastPos;
    private bool _shapeDrawn;

    /// <summary>
    /// Trail pieces in the order they were laid; Hit uses a piece's index in this list to split the
    /// line renderer's points.
    /// </summary>
    private List<GameObject> _trailColliders = new List<GameObject>();
	/// <summary>
	/// Mask pieces are laid only while the player is inside another player's zone.
	/// </summary>
	private List<GameObject> _trailMasks = new List<GameObject>();
	private Vector3 _lastTrailPos;

    private bool _inOtherZone;
    private Zone _curentZone;

    private LineRenderer _lineRenderer;

    private bool _victory;
	public LineRenderer LineRenderer { get { return _lineRenderer; } }
	public bool Drawing { get { return _drawing; } }
    /// <summary>
    /// Set on the first DrawShape and not cleared anywhere in this class; it is handed to the
    /// game-over screens.
    /// </summary>
    private bool _drawing;
    /// <summary>
    /// Guards Die and KillPlayer so each runs once per life; Respawn clears it.
    /// </summary>
    private bool _killed;
    private float _exitZoneTime;

    public int OwnerID;
    private Zone _zone;
    public Zone PlayerZone { get { return _zone; } }

    /// <summary>
    /// Time gathered since the last path sample; a point is added once it passes frameTimeToPrint.
    /// </summary>
    private float frameTime;
    private float frameTimeToPrint = 0.04f;

    private IA _ia;

    /// <summary>
    /// Set by Die and cleared by a successful Respawn.
    /// </summary>
    private bool _isDead;

    private Color _color;
    public Color ExplosionColor
    {
	    get { return _color;  }
	    set { _color = value; }
    }
    
    private float _zonePercent;
    public float ZonePercent { get { return _zonePercent; } }

    private Coroutine _burnRoutine;

    /// <summary>
    /// Makes Update call SetPercent once, on the first frame after the game has started.
    /// </summary>
    private bool _firstZoneUpdate;
    private bool _isBurning;

    /// <summary>
    /// Foreign zones entered during the current trip outside; DrawShape cuts each of them and then
    /// starts a new list.
    /// </summary>
    private List<Zone> zoneList = new List<Zone>();

    private int _killCount;
    /// <summary>
    /// Die on the victim raises the killer's count by one, so each kill runs this setter once.
    /// </summary>
    public int KillCount
    {
	    get { return _killCount; }
	    set
	    {
		    _killCount = value;
		    if (OwnerID == 1)
		    {
			    UIManager.Instance.UpdateKillCount(_killCount);
			    AchievementManager.instance.SetPersistentData(AchievementKeys.Kill, _killCount, true);
                
			    string feedback = string.Empty;
                
			    // The streak is reset when the human re-enters its zone, so kills on one trip read
			    // Kill!, Double kill!, Triple kill!, then Serial killer! from the fourth on;
			    // setting zero in Start shows nothing.
			    if (_killCount > 0)
			    {
				    _serialKillCount++;
                    
				    if(_serialKillCount <= 1)
					    feedback = "Kill!";
				    else if(_serialKillCount <= 2)
					    feedback = "Double kill!";
				    else if(_serialKillCount <= 3)
					    feedback = "Triple kill!";
				    else
					    feedback = "Serial killer!";
                    
				    UIManager.Instance.PlayFeedback(feedback, KillColor);
			    }
		    }
            
		    // Any non-zero assignment gives 50 XP, so with one-step increments that is 50 XP per
		    // kill.
		    if (GameManager.instance.EnableLevelKill && _killCount != 0)
		    {
			    AddXp(50);
		    }
	    }
    }

    private int _serialKillCount;
    /// <summary>
    /// Gates Update: the human gets it at the end of StartAnim, IA players in Start, and WinFinish
    /// clears it.
    /// </summary>
    private bool _started;

    private Player _killer;

    public string PlayerName = string.Empty;

    /// <summary>
    /// Set by the victim just before it raises KillCount, so the kill feedback shows the victim's
    /// zone color.
    /// </summary>
    [HideInInspector]
    public Color KillColor = Color.white;

    private bool _extralifeUsed;
    public bool ExtralifeUsed { get { return _extralifeUsed; } }

    private bool _isKing;
    public bool IsKing
    {
	    get { return _isKing; }
	    set { _isKing = value; }
    }

    private int _currentXP;
    /// <summary>
    /// One level costs 100 XP; leftover XP carries over in AddXp.
    /// </summary>
    private int _expToGrow = 100;
    private int _level = 1;
    public int Level { get { return _level; } }

    public ProgressCanvas ProgressCanvasPrefab;
    private ProgressCanvas _currentProgressCanvas;

    private void Start()
    {
	    // Speeds are read here and again in UpdateSpeed; Update reads them every frame.
	    _baseSpeed = GameManager.instance.PlayerSpeed;
	    _baseSpeedIA = GameManager.instance.IASpeed;
	    _baseRotationSpeed = GameManager.instance.PlayerRotationSpeed;
	    _baseRotationSpeedIA = GameManager.instance.IARotationSpeed;

		// The name label is a separate object that follows this transform, so Die and KillPlayer
		// destroy it on their own.
		_playerNameObject = Instantiate(PlayerNameObject);
		_playerNameObject.GetComponent<FollowTarget>().references.target = transform;
		_playerNameObject.GetComponent<TextMeshPro>().text = PlayerName;

		if (Lean.Localization.LeanLocalization.CurrentLanguage == "Chinese")
		{
			_playerNameObject.GetComponent<TextMeshPro>().font = ChineseFont;
		}

		Crown = Instantiate(CrownPrefab);
		Crown.GetComponent<FollowTarget>().references.target = transform;
		Crown.SetActive(false);

		// _zone, _ia and _lineRenderer must be set here before any Update or SetPercent call reads
		// them.
		_zone = Zone.GetComponent<Zone>();
        
		_playerNameObject.GetComponent<TextMeshPro>().color = _zone.ScoreColor;
        
		_ia = GetComponent<IA>();
		_lineRenderer = GetComponent<LineRenderer>();
		// This first call uses up _firstPercent, so the starting area gives no feedback or XP.
		SetPercent();
        
		// Goes through the setter so the human's kill counter in the UI starts at zero.
		if(!IsIA)
			KillCount = 0;

		UIManager.Instance.UpdateRanking();

		// The human stays hidden and idle until StartAnim, invoked half a second later, sets
		// _started.
		if (!IsIA)
		{
			GameManager.instance.OnPlayerSpawned(new Vector3(_zone.Offset.x, _zone.Offset.y, 0));
			_playerNameObject.SetActive(false);
			_zone.SetPlayerStartShadow(false);

			if (!GameManager.instance.EnableMaps)
			{
				Camera.main.GetComponent<FollowTarget>().Target = transform;
			}
			Invoke("StartAnim", 0.5f);

        }
		else
		{
			// IA players skip the drop animation and move at once.
			_started = true;
			_zone.SetPlayerStartShadow(false);
		}

		// Empties both line renderers and the trail lists before the first frame.
		ClearTrails();

		GetComponent<UseSkin>().Apply();
		
		// A progress bar exists only when one of the level modes is on.
		if (GameManager.instance.EnableLevelKill || GameManager.instance.EnableLevelZone)
		{
			_currentProgressCanvas = Instantiate(ProgressCanvasPrefab);
			_currentProgressCanvas.GetComponent<FollowTarget>().references.target = transform;
			_currentProgressCanvas.SetLevelBarColor(_zone.ShadowColor);
			_currentProgressCanvas.SetFill(_currentXP, false);

			if (IsIA)
			{
				// Random.Range with ints excludes the top, so IA players start with 0 to 249 XP;
				// for example 230 becomes level 3 with 30 XP left.
				AddXp(Random.Range(0, 250));

				if (!GameManager.instance.EnableLevelZone)
				{
					// With only kill leveling on, IA players grow on a timer of 15 to 24 seconds
					// instead of from area.
					Invoke("GetBigger", Random.Range(15, 25));
				}
			}
		}
    }

    /// <summary>
    /// Lets tuning changed in GameManager take effect during play.
    /// </summary>
    public void UpdateSpeed()
    {
	    _baseSpeed = GameManager.instance.PlayerSpeed;
		_baseSpeedIA = GameManager.instance.IASpeed;
	    _baseRotationSpeed = GameManager.instance.PlayerRotationSpeed;
	    _baseRotationSpeedIA = GameManager.instance.IARotationSpeed;
    }

    /// <summary>
    /// Gives one level's worth of XP only when the player is more than 10% outside the viewport on
    /// some axis, or when there is no main camera; either way it schedules itself again.
    /// </summary>
    private void GetBigger()
    {
	    if (Camera.main)
	    {
		    Vector2 viewPos = Camera.main.WorldToViewportPoint(transform.position);

		    if (viewPos.x < -.1f || viewPos.x > 1.1f || viewPos.y < -.1f ||viewPos.y > 1.1f)
		    {
			    AddXp(100);
		    }
	    }
	    else
	    {
		    AddXp(100);
	    }
	    
	    Invoke("GetBigger", Random.Range(15, 25));
    }

    /// <summary>
    /// Called by another player's DrawShape after its zone was cut, so a path still open outside is
    /// checked against the new shape.
    /// </summary>
    public void ForceCheckZone()
    {
	    if (!_inZone)
	    {
		    _zone.CheckZone(_points);
	    }
    }

    /// <summary>
    /// Drops the player from z -15 to 0, fires a squash and stretch, then gives the camera back and
    /// sets _started.
    /// </summary>
    private void StartAnim()
    {
	    FollowTarget f = Camera.main.GetComponent<FollowTarget>();
	    // The camera stops following during the drop and picks the player up again in the last
	    // callback.
	    f.Target = null;
	    _playerNameObject.SetActive(true);
	    _playerNameObject.SetActive(true);
	    _zone.SetPlayerStartShadow(true);
	    transform.position = new Vector3(_zone.Offset.x, _zone.Offset.y, -15);
	    if (!GameManager.instance.HidePlayer)
	    {
		    Skin.SetActive(true);
	    }
	    Sequence s = DOTween.Sequence();
	    
	    s.Append(transform.DOLocalMoveZ(0, 0.25f));
	    s.AppendCallback(() =>
	    {
		    _zone.SetPlayerStartShadow(false);
	    });
	    s.Append(transform.DOScale(new Vector3(1.2f, 1.2f, 0.5f), 0.1f));
	    s.Append(transform.DOScale(new Vector3(0.8f, 0.8f, 2f), 0.1f));
	    s.Append(transform.DOScale(new Vector3(1f, 1f, 1f), 0.1f));
	    s.AppendCallback(() =>
	    {
		    _started = true;
		    Camera.main.GetComponent<FollowTarget>().enabled = true;
		    Camera.main.GetComponent<FollowTarget>().Target = transform;
	    });
    }

    /// <summary>
    /// Property blocks set the color per renderer without touching the shared materials.
    /// </summary>
    public void SetColor(Color color)
    {
		Skin skin = Skin.GetComponent<Skin>();
	    foreach (Renderer r in skin.Renderers)
	    {
		    MaterialPropertyBlock block = new MaterialPropertyBlock();
		    r.GetPropertyBlock(block);
		    block.SetColor("_Color", color);
		    r.SetPropertyBlock(block);
	    }

	    _color = color;

	    // Both trail renderers use the player color at half alpha.
	    _lineRenderer.startColor = new Color(color.r, color.g, color.b, 0.5f);
	    _lineRenderer.endColor = new Color(color.r, color.g, color.b, 0.5f);

	    LineRendererForBurning.startColor = new Color(color.r, color.g, color.b, 0.5f);
	    LineRendererForBurning.endColor = new Color(color.r, color.g, color.b, 0.5f);
    }

	private void OnDestroy()
	{
		// Nothing is reported when ZoneManager.instance is null.
		if (ZoneManager.instance != null)
		{
			if (OwnerID == 1 && UIManager.Instance != null && !_victory)
			{
				// A human that did not win stores its final score here before being deregistered.
				UIManager.Instance.SetGameOverScore(_zonePercent, _killCount);
			}
			ZoneManager.instance.DeregisterPlayer(this, !_victory);
		}
	}

	void Update()
	{
		// Until started only the start gate is checked; the pseudonym hiding below runs every
		// frame after that.
		if (!_started)
			return;
		
		if (GameManager.instance.HidePseudos)
		{
			_playerNameObject.gameObject.SetActive(false);
		}
		
		if (!GameManager.instance.IsStarted)
			return;
		
		// A dead player does not move; it only calls Die once it is past z 50.
		if (_isDead)
		{
			Vector3 pos = transform.position;
			if (pos.z > 50)
			{
				Die(true);
			}

			return;
		}

		if (!_firstZoneUpdate)
		{
			SetPercent();
			_firstZoneUpdate = true;
		}

		// Both handlers act only when _inZone changes, so calling one of them every frame is
		// harmless.
		if (_zone.IsPointInside(transform.position))
		{
			OnZoneEnter();
		}
        else
        {
            OnZoneExit();
        }
        
		// Movement
        var delta = transform.position;

        if (!IsIA)
        {
            var movement = Vector3.zero;
            // The input is normalized, so any stick tilt gives full speed.
            var direction = new Vector3(CnControls.CnInputManager.GetAxis("Horizontal"), CnControls.CnInputManager.GetAxis("Vertical"), 0);
            movement = direction.normalized;

            // Fix continue movements in Idle
            if (movement.sqrMagnitude < 0.00001f)
                movement = _lastMovement;

            var next = (transform.position + movement);
            var to = next - transform.position;
            // Atan2 measures from +x while the player moves along transform.up, hence the -90;
            // input (1,0) gives 0, then -90, which turns up toward +x.
            var angle = Mathf.Atan2(to.y, to.x) * Mathf.Rad2Deg;
            angle -= 90;

            var qAngle = Quaternion.AngleAxis(angle, Vector3.forward);

            if (GameManager.instance.EnableLevelKill || GameManager.instance.EnableLevelZone)
            {
	            // With levels on, speed rises in a straight line from base at level 1 to base + 4
	            // at level 20 (rotation + 1); Mathf.Lerp clamps past 20. At level 10 with base 15
	            // the speed is about 16.89. The capped deltaTime limits one long frame to 0.04 s
	            // of motion.
	            transform.rotation =  Quaternion.Lerp(transform.rotation, qAngle, Mathf.Min(Time.deltaTime, 0.04f) * Mathf.Lerp(_baseRotationSpeed, _baseRotationSpeed + 1, (_level - 1) / 19f));
	            transform.position += transform.up * Mathf.Lerp(_baseSpeed, _baseSpeed + 4, (_level - 1) / 19f) * Mathf.Min(Time.deltaTime, 0.04f);
            }
            else
            {
	            transform.rotation = Quaternion.Lerp(transform.rotation, qAngle, Mathf.Min(Time.deltaTime, 0.04f) * _baseRotationSpeed);
	            transform.position += transform.up * _baseSpeed * Mathf.Min(Time.deltaTime, 0.04f);
            }

            _lastMovement = movement;
        }
        else
        {
            // IA players steer toward the destination given by _ia, and their turn rate grows by 2
            // over the levels instead of 1.
            var target = _ia.GetCurrentDestination();

            var to = target - transform.position;
            var angle = Mathf.Atan2(to.y, to.x) * Mathf.Rad2Deg;
            angle -= 90;

            var qAngle = Quaternion.AngleAxis(angle, Vector3.forward);
            if (GameManager.instance.EnableLevelKill || GameManager.instance.EnableLevelZone)
            {
	            transform.rotation = Quaternion.Lerp(transform.rotation, qAngle, Mathf.Min(Time.deltaTime, 0.04f) * Mathf.Lerp(_baseRotationSpeedIA, _baseRotationSpeedIA + 2, (_level - 1) / 19f));
	            transform.position += transform.up * Mathf.Lerp(_baseSpeedIA, _baseSpeedIA + 4, (_level - 1) / 19f) * Mathf.Min(Time.deltaTime, 0.04f);
            }
            else
            {
	            transform.rotation = Quaternion.Lerp(transform.rotation, qAngle, Mathf.Min(Time.deltaTime, 0.04f) * _baseRotationSpeedIA);
	            transform.position += transform.up * _baseSpeedIA * Mathf.Min(Time.deltaTime, 0.04f);
            }
        }

        var center = Vector3.zero;
        var fromOriginToObject = transform.position - center;
        // Keeps the player inside a circle of Playground radius around the origin.
        fromOriginToObject = Vector3.ClampMagnitude(fromOriginToObject, Playground.Instance.Radius);
        transform.position = center + fromOriginToObject;

        if (!_inZone)
        {
            frameTime += Time.deltaTime;
            // A path point is sampled when more than 0.04 s has built up, not every frame.
            if (frameTime > frameTimeToPrint)
            {
                _points.Add(transform.position);
                frameTime = 0;
            }
            
            // Above 10% area the check runs only while the point count is a multiple of 4; the
            // count holds between samples, so at 8 points it runs every frame until the ninth
            // point arrives.
            if (_zonePercent > 10f)
            {
	            if (_points.Count % 4 == 0)
	            {
		            _zone.CheckZone(_points);
	            }
            }
            else
            {
	            _zone.CheckZone(_points);
            }

			// A new trail piece is laid every 0.25 units moved.
			if (Vector3.Distance(_lastTrailPos, transform.position) > 0.25f)
			{
				GameObject o = PoolManager.instance.GetTrail();
				TrailCollider c = o.GetComponent<TrailCollider>();
				c.Init(_zone.ShadowColor);
				c.OwnerID = OwnerID;
                
				o.transform.DOScaleY(transform.localScale.y, 0f);
                
				// Subtracting forward times -0.5 puts the piece at z + 0.5, the depth of the
				// line-renderer points.
				o.transform.position = transform.position - Vector3.forward * -0.5f;
				o.transform.rotation = Quaternion.Euler(new Vector3(transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.z + 90));
				// The human's pieces go on layer 0 and everyone else's on layer 9.
				if (OwnerID == 1)
				{
					c.gameObject.layer = 0;
				}
				else
				{
					c.gameObject.layer = 9;
				}

				_trailColliders.Add(o);
				_lastTrailPos = transform.position;
                
                // Refreshes the pathfinding graph over the new piece's bounds.
                AstarPath.active.UpdateGraphs(o.GetComponent<Collider>().bounds);
                
                if (_inOtherZone)
                {
	                GameObject g = PoolManager.instance.GetTrailMask();
	                g.transform.DOScaleY(transform.localScale.y, 0f);
	                
	                g.transform.position = transform.position - Vector3.forward * -0.25f;
	                g.transform.rotation = Quaternion.Euler(new Vector3(transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.z + 90));
	                _trailMasks.Add(g);
                }

				Vector3[] positions = new Vector3[_lineRenderer.positionCount + 1];
				// On the first piece the line starts at _lastPos, so the renderer holds one point
				// more than there are pieces.
				if (_lineRenderer.positionCount == 0)
				{
					positions = new Vector3[_lineRenderer.positionCount + 1];
					_lineRenderer.GetPositions(positions);
					positions[positions.Length - 1] = new Vector3(_lastPos.x, _lastPos.y, 0.5f);

					_lineRenderer.positionCount = positions.Length;
					_lineRenderer.SetPositions(positions);
				}
				positions = new Vector3[_lineRenderer.positionCount + 1];
				_lineRenderer.GetPositions(positions);
				positions[positions.Length - 1] = new Vector3(transform.position.x, transform.position.y, 0.5f);

				_lineRenderer.positionCount = positions.Length;
				_lineRenderer.SetPositions(positions);
			}
		}

		// The zone check and exit logic on the next frame read this position.
		_lastPos = transform.position;
	}

	private void OnZoneEnter()
	{
		if (!_inZone)
		{
            // Coming home while burning saves the player: the path is dropped instead of drawn,
            // and BurnTail stops because _isBurning is now false.
            if (_isBurning)
            {
	            _isBurning = false;
                _points.Clear();
                ClearTrails();
            }
            else
            {
                DrawShape();
            }

            _inZone = true;
            
            if (IsIA)
            {
                _ia.ChooseDestinations();
            }
            else
            {
                if(GameManager.instance.Vibrations)
                    VibrationUtils.Vibrate(VibrationUtils.VibrationType.Medium);
                
                // Seconds spent outside, rounded, go to the achievement; 3.6 s is stored as 4.
                float diff = Time.time - _exitZoneTime;
                
                AchievementManager.instance.SetPersistentData(AchievementKeys.SecondsOutsideZone, Mathf.RoundToInt(diff), true);

                _serialKillCount = 0;
            }

            frameTime = 0;

            StopInZoneFX();
		}
	}

    /// <summary>
    /// Seeds the new path with the exit position and tells the zone where the player left.
    /// </summary>
    private void OnZoneExit()
    {
        if (_inZone)
        {
            _inZone = false;
            _points.Add(_lastPos);
            _zone.SetPlayerExitPosition(_lastPos);
            _isBurning = false;

            _exitZoneTime = Time.time;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
	    // A player's own trail counts only while the piece is active; another player's trail kills
	    // that trail's owner, with this player as killer.
	    if (other.CompareTag("TrailCollider") && !_isDead)
	    {
		    TrailCollider trail = other.GetComponent<TrailCollider>();
		    if (trail.OwnerID == OwnerID)
		    {
			    if (trail.IsActive)
			    {
				    Hit(trail, this);
			    }
		    }
		    else
		    {
			    Player target = ZoneManager.instance.GetPlayerByID(trail.OwnerID);
			    if (target != null)
			    {
				    target.Hit(trail, this);
			    }
		    }
	    }

	    if (other.CompareTag("Zone"))
	    {
		    Zone zone = other.GetComponent<Zone>();
		    // Touching the own zone's collider is ignored here; Update's point test handles it.
		    if (zone.OwnerID != OwnerID)
		    {
			    OnZoneEnter(zone);
		    }
	    }
    }

    private void OnTriggerExit(Collider other)
    {
	    if (other.CompareTag("Zone"))
	    {
		    Zone zone = other.GetComponent<Zone>();
		    if (zone.OwnerID != OwnerID)
		    {
			    OnZoneExit(zone);
		    }
	    }
    }

    private void OnZoneEnter(Zone zone)
    {
        // The zone is kept once, to be cut when the loop closes.
        if(!zoneList.Contains(zone))
            zoneList.Add(zone);

        _curentZone = zone;
        _inOtherZone = true;
	    zone.OnPlayerEnter(this);
	    InZoneFX(zone);
    }

    private void OnZoneExit(Zone zone)
    {
	    // With overlapping zones, leaving an older one keeps _inOtherZone set; only leaving the
	    // last one entered clears it.
	    if (zone == _curentZone)
	    {
		    _inOtherZone = false;
	    }
	    zone.OnPlayerExit(this);
	    StopInZoneFX();
    }

    // A player colliding in a trail bigger than him can go outside the zone in his back
    public void ForceZoneExit(Zone zone)
    {
	    OnZoneExit(zone);
    }

    public void SetPercent()
    {
	    float oldPercent = _zonePercent;
	    // The percent comes from the zone's mesh area, so it must be called after the mesh
	    // changes.
	    _zonePercent = Playground.Instance.GetPercent(_zone.GetMeshArea());
	    float zonePercentIncrease = _zonePercent - oldPercent;

	    if (_firstPercent)
		    _firstPercent = false;
	    else
	    {
		    // The gain is rounded to two decimals for display, so 0.456 shows as +0.46%.
		    float increaseRounded = (Mathf.Round(zonePercentIncrease * 100f)) / 100f;

		    if (GameManager.instance.EnableFeedbacks && OwnerID == 1 && increaseRounded > 0)
		    {
			    UIManager.Instance.PlayFeedback("+" + increaseRounded.ToString("F2") + "%", _zone.ShadowColor);
		    }

		    // A 2.5% gain gives a human 50 XP and an IA player 250 XP.
		    if (GameManager.instance.EnableLevelZone)
		    {
			    if(!IsIA)
				    AddXp(Mathf.RoundToInt(zonePercentIncrease * 20));
			    else
				    AddXp(Mathf.RoundToInt(zonePercentIncrease * 100));
		    }
	    }

	    if (OwnerID == 1)
	    {
		    UIManager.Instance.UpdateScore(_zonePercent);
		    // Percent times 100, floored, is stored, so 12.345% becomes 1234; the pacific score is
		    // written only while there are no kills.
		    AchievementManager.instance.SetPersistentData(AchievementKeys.GameScore, Mathf.FloorToInt(_zonePercent * 100), true);

		    if (_killCount <= 0)
		    {
			    AchievementManager.instance.SetPersistentData(AchievementKeys.PacificScore, Mathf.FloorToInt(_zonePercent * 100), true);
		    }
	    }

		UIManager.Instance.UpdateRanking();

	    // Reaching 100% copies the zone for the end screen and shows game over two seconds later.
	    if (_zonePercent >= 100)
	    {
		    UIManager.Instance.references.VictoryFX.SetActive(true);
		    UIManager.Instance.SetGameOverScore(_zonePercent, _killCount);

		    _victory = true;
		    
            CopyZone();
            
		    Invoke("WinFinish", 2);
	    }
    }

    private void WinFinish()
    {
	    // Stops Update before the game-over screen opens.
	    _started = false;
	    UIManager.Instance.ShowGameOver(_drawing, this);
    }

    private bool _firstPercent = true;

    private void DrawShape()
    {
        _drawing = true;
        // The path is checked before the zone is drawn from it, and SetPercent reads the area only
        // after the mesh is rebuilt.
        _zone.CheckZone(_points);
        _zone.DrawZone(_points);
        SetPercent();

        for(int i = 0; i < zoneList.Count; i++)
        {
            if(zoneList[i] != null && !zoneList[i].IsDestroyed)
            {
                // Each zone crossed is cut by the new shape, and its owner rechecks any open path
                // against the new outline.
                zoneList[i].CutZone(_zone);
                Player p = ZoneManager.instance.GetPlayerByID(zoneList[i].OwnerID);
                if (p != null) p.ForceCheckZone();
            }
        }

        ZoneManager.instance.CheckEncompass(_zone);

        // Path, zone list and trails are reset together so the next trip starts empty.
        zoneList = new List<Zone>();
        _points.Clear();
        ClearTrails();

        GameManager.instance.AdaptCamera();
    }

    /// <summary>
    /// Pooled pieces are disabled, not destroyed, and a pathfinding update is queued over each
    /// one's bounds.
    /// </summary>
    private void ClearTrails()
    {
        for (int i = 0; i < _trailColliders.Count; i++)
        {
	        GameManager.instance.AddAstarRecalculation(_trailColliders[i].GetComponent<Collider>().bounds);
            _trailColliders[i].SetActive(false);
        }
        _trailColliders = new List<GameObject>();
        
		for (int i = 0; i < _trailMasks.Count; i++)
		{
			_trailMasks[i].SetActive(false);
		}
		_trailMasks = new List<GameObject>();
		
		_lineRenderer.SetPositions(new Vector3[0]);
        _lineRenderer.positionCount = 0;

        LineRendererForBurning.SetPositions(new Vector3[0]);
        LineRendererForBurning.positionCount = 0;
    }

    private void Hit(TrailCollider trail, Player killer)
    {
	    // A second hit during a burn is ignored.
	    if (_isBurning)
		    return;
	    
        if (!IsIA && GameManager.instance.Vibrations)
        {
	        VibrationUtils.Vibrate(VibrationUtils.VibrationType.Strong);
        }

        // When an IA player is killed by the human, the human's device gets a medium vibration.
        if (IsIA && killer.OwnerID == 1 && GameManager.instance.Vibrations)
        {
	        VibrationUtils.Vibrate(VibrationUtils.VibrationType.Medium);
        }

        _killer = killer;
        _isBurning = true;

        int startIndex = _trailColliders.IndexOf(trail.gameObject);
        
        // Turning off every piece stops further hits on this trail.
        foreach (GameObject c in _trailColliders)
        {
	        c.SetActive(false);
        }

        Vector3[] positions = new Vector3[_lineRenderer.positionCount];
        _lineRenderer.GetPositions(positions);

        List<Vector3> newPosBurnTrail = new List<Vector3>();
        List<Vector3> newPosEnemyTrail = new List<Vector3>();

        // The hit index lands in both halves; with 10 points hit at 4 the burn line gets points 0
        // to 4 and the main line keeps 4 to 9, so burning spreads both ways from the hit.
        for (int i = 0; i <= startIndex; i++)
        {
	        if (i < _lineRenderer.positionCount)
	        {
		        newPosBurnTrail.Add(_lineRenderer.GetPosition(i));
	        }
        }
        
        for (int i = startIndex; i < _lineRenderer.positionCount; i++)
        {
	        if (i < _lineRenderer.positionCount)
	        {
		        newPosEnemyTrail.Add(_lineRenderer.GetPosition(i));
	        }
        }

        LineRendererForBurning.positionCount = newPosBurnTrail.Count;
        LineRendererForBurning.SetPositions(newPosBurnTrail.ToArray());
        
        _lineRenderer.positionCount = newPosEnemyTrail.Count;
        _lineRenderer.SetPositions(newPosEnemyTrail.ToArray());
        
        HitRecursive();
    }

    /// <summary>
    /// Each step runs as a new coroutine, kept in _burnRoutine so Die can stop it.
    /// </summary>
    private void HitRecursive()
    {
	    _burnRoutine = StartCoroutine(BurnTail(0.01f));
    }

    private  IEnumerator BurnTail(float delay)
    {
	    yield return new WaitForSeconds(delay);

	    // The per-step count is scaled to the frame rate: 4 at 60 fps becomes ceil(60 / 30 × 4) =
	    // 8 at 30 fps, so the burn speed holds across frame rates.
	    int nbToDestroyPerFrame = 4;
	    if (GameManager.instance.EnableSlowTailBurn)
	    {
		    nbToDestroyPerFrame = 2;
	    }
	    
	    float frameRate = 1f / Time.deltaTime;
	    
		nbToDestroyPerFrame = Mathf.CeilToInt((60 / frameRate) * nbToDestroyPerFrame);
			
		if (LineRendererForBurning.positionCount > 0)
		{
			Vector3[] positions = new Vector3[LineRendererForBurning.positionCount];
			LineRendererForBurning.GetPositions(positions);

			List<Vector3> newPositions = new List<Vector3>();
			newPositions.AddRange(positions);
			// The burn line shrinks from its end and the main line from its start, both moving
			// away from the hit point.
			for (int i = 0; i < nbToDestroyPerFrame; i++)
			{
				if(newPositions.Count > 0)
					newPositions.RemoveAt(newPositions.Count - 1);
			}

			LineRendererForBurning.positionCount = newPositions.Count;

			LineRendererForBurning.SetPositions(newPositions.ToArray());
		}
		
		if (_lineRenderer.positionCount > 0)
		{
			Vector3[] positions = new Vector3[_lineRenderer.positionCount];
			_lineRenderer.GetPositions(positions);

			List<Vector3> newPositions = new List<Vector3>();
			newPositions.AddRange(positions);

			for (int i = 0; i < nbToDestroyPerFrame; i++)
			{
				if(newPositions.Count > 0)
					newPositions.RemoveAt(0);
			}

			_lineRenderer.positionCount = newPositions.Count;

			_lineRenderer.SetPositions(newPositions.ToArray());
		}

		// The player dies when the main line is empty while still burning; any points left on the
		// burn line are cleared by Die.
		if (_lineRenderer.positionCount <= 0 && _isBurning)
		{
			Die();
		}
		else if(_isBurning && !_isDead)
		{
			HitRecursive();
		}
    }

    public void CheckBestScore()
    {
	    if (_zonePercent > GameManager.instance.BestScore && OwnerID == 1)
	    {
		    GameManager.instance.SetBestScore(_zonePercent);
	    }
    }

    /// <summary>
    /// Order matters: best score, then the burn stops, the end-screen copy is made, and the player
    /// is marked dead and hidden before the killer is credited.
    /// </summary>
    public void Die(bool destroy = true)
    {
	    if (_killed)
		    return;

	    if (_zonePercent > GameManager.instance.BestScore && OwnerID == 1)
	    {
		    GameManager.instance.SetBestScore(_zonePercent);
	    }

	    if (_burnRoutine != null)
	    {
		    StopCoroutine(_burnRoutine);
	    }
	    
	    if (OwnerID == 1)
	    {
		    // destroy decides only the end-screen copy and the explosion; the rest runs either
		    // way.
		    if (destroy)
		    {
			    CopyZone();
		    }
	    }
	    _isDead = true;

	    _isBurning = false;

	    gameObject.SetActive(false);
	    _points.Clear();
	    ClearTrails();

	    if (destroy)
	    {
		    DestroyFX();
	    }

	    if (_killer != this && _killer != null)
	    {
		    _killer.KillColor = _zone.Color;
		    _killer.KillCount++;

		    if (_killer.OwnerID == 1 && _isKing)
		    {
			    AchievementManager.instance.SetTemporaryData(AchievementKeys.Kingslayer, 1);
		    }
	    }

	    if (OwnerID == 1)
	    {
		    // With a rewarded video ready and the extra life not yet used, the human stays
		    // inactive, waiting for Respawn or KillPlayer from the panel; otherwise the game ends
		    // at once.
		    if (VoodooSauce.IsRewardedVideoAvailable() && !_extralifeUsed)
		    {
			    if (!_victory)
			    {
				    Invoke("DelayedShowRVPanel", 1f);
			    }

			    Crown.SetActive(false);
			    _playerNameObject.SetActive(false);
			    _extralifeUsed = true;
		    }
		    else
		    {
			    KillPlayer(false);
		    }
	    }

	    // Every other player is removed for good along with its zone, crown, label and progress
	    // bar.
	    if (OwnerID != 1)
	    {
		    Destroy(Crown);
		    _zone.Die();
		    Destroy(_playerNameObject);
		    
		    if (_currentProgressCanvas)
		    {
			    Destroy(_currentProgressCanvas.gameObject);
		    }
		    
		    Destroy(gameObject);
	    }
    }

    private void DelayedShowRVPanel()
    {
	    UIManager.Instance.ShowRVPanel();
    }

    public void KillPlayer(bool fromRvPanel, bool fromVictory = false)
    {
	    if (_killed)
		    return;

	    _killed = true;
	    
	    // A win skips the game-over call and its delayed screen; the score is the percent times
	    // 100, rounded.
	    if (!fromVictory)
		    GameManager.instance.OnGameOver(Mathf.RoundToInt(_zonePercent * 100));

	    Destroy(Crown);
	    _zone.Die();
	    Destroy(_playerNameObject);

	    if (_currentProgressCanvas)
	    {
		    Destroy(_currentProgressCanvas.gameObject);
	    }
	    
	    Destroy(gameObject);

	    float delay = 1f;
	    // Coming from the panel shortens the game-over delay from 1 s to 0.5 s.
	    if (fromRvPanel)
	    {
		    delay = 0.5f;
	    }

	    if (!fromVictory)
		    GameManager.instance.CallDelayedGameOver(delay, _drawing);
    }

    public void Respawn()
    {
	    _killed = false;
	    if (UIManager.Instance.references.EndZone)
	    {
		    Destroy(UIManager.Instance.references.EndZone);
	    }

	    // Tries up to 100 times: four random zone points, repeats allowed, give a box center,
	    // which is kept if it lies inside the zone.
	    List<Vector2> targets = _zone.GetPoints();

	    bool foundPos = false;

	    if (targets.Count > 0)
	    {
		    int i = 0;

		    Vector2 center = Vector2.zero;

		    while (!foundPos && i < 100)
		    {
			    List<Vector2> randomPoints = new List<Vector2>();
			    for (int j = 0; j < 4; j++)
			    {
				    randomPoints.Add(targets[Random.Range(0, targets.Count)]);
			    }
			
			    center = FindCenter(randomPoints);

			    if (_zone.IsPointInside(new Vector3(center.x, center.y, 0)))
			    {
				    foundPos = true;
			    }

			    i++;
		    }
		    
		    // The last center tried is applied even when none passed.
		    transform.position =
			    new Vector3(center.x, center.y, transform.position.z);
		    
	    }

	    if (foundPos)
	    {
		    _isDead = false;
		    gameObject.SetActive(true);
		    _playerNameObject.SetActive(true);
	    }
	    else
	    {
		    _zone.Die();
		    Destroy(_playerNameObject);
		    
		    if (_currentProgressCanvas)
		    {
			    Destroy(_currentProgressCanvas.gameObject);
		    }
		    
		    Destroy(Crown);
		    
		    ZoneManager.instance.SpawnPlayer(false);
		    Destroy(gameObject);
	    }
    }

    /// <summary>
    /// Returns the middle of the axis-aligned box around the points, not their average; (0,0),
    /// (4,0), (0,2), (4,2) give (2,1). The list must hold at least one point.
    /// </summary>
    private Vector2 FindCenter(List<Vector2> targets)
    {
	    Vector2 bottomLeft = targets[0];
	    Vector2 topRight = targets[0];

	    for (int i = 1; i < targets.Count; i++)
	    {
		    Vector2 target = targets[i];
		    if (target.x < bottomLeft.x)
		    {
			    bottomLeft.x = target.x;
		    }

		    if (target.x > topRight.x)
		    {
			    topRight.x = target.x;
		    }

		    if (target.y < bottomLeft.y)
		    {
			    bottomLeft.y = target.y;
		    }

		    if (target.y > topRight.y)
		    {
			    topRight.y = target.y;
		    }
	    }

	    Vector2 center = bottomLeft + 0.5f * (topRight - bottomLeft);

	    return center;
    }

    private void DestroyFX()
    {
	    ParticleSystem fx = PoolManager.instance.GetDestroyFX();
	    // The explosion is scaled with the player's current size.
	    fx.transform.localScale = Vector3.one * transform.localScale.x;
	    var colorOverLifetime = fx.colorOverLifetime;
	    colorOverLifetime.enabled = true;

	    Gradient grad = new Gradient();
	    // The color holds steady while alpha stays at 1 until halfway, then fades to 0.
	    grad.SetKeys(
		    new GradientColorKey[] {new GradientColorKey(_color, 0.0f), new GradientColorKey(_color, 1.0f)},
		    new GradientAlphaKey[] {new GradientAlphaKey(1.0f, 0.0f), new GradientAlphaKey(1.0f, 0.5f), new GradientAlphaKey(0.0f, 1.0f)}
	    );

	    colorOverLifetime.color = grad;
	    
	    float z = fx.transform.position.z;
	    fx.GetComponent<AutoDesactive>().Init();
	    fx.transform.position = transform.position - Vector3.forward;
	    // Takes the player's x and y but keeps the effect's own z.
	    fx.transform.position =
		    new Vector3(fx.transform.position.x, fx.transform.position.y, z);
	    fx.Play();

	    ParticleSystemRenderer r = fx.GetComponent<ParticleSystemRenderer>();
	    MaterialPropertyBlock block = new MaterialPropertyBlock();
	    r.GetPropertyBlock(block);
	    block.SetColor("_Color", _color);
	    r.SetPropertyBlock(block);
    }

    private void InZoneFX(Zone zone)
    {
	    // The particles take the color of the zone being entered.
	    var color = zone.ShadowColor;
	    ParticleSystemRenderer r = ZoneParticles.GetComponent<ParticleSystemRenderer>();
	    MaterialPropertyBlock block = new MaterialPropertyBlock();
	    r.GetPropertyBlock(block);
	    block.SetColor("_Color", color);
	    r.SetPropertyBlock(block);
	    ZoneParticles.Play();
    }

    private void StopInZoneFX()
    {
	    ZoneParticles.Stop();
    }

    /// <summary>
    /// Builds a separate object from this zone's mesh and materials, with its shadow one unit
    /// behind, for the end screen.
    /// </summary>
    private void CopyZone()
    {
        GameObject copyZone = new GameObject();
        copyZone.name = "Zone " + OwnerID + " Copy";

        copyZone.AddComponent<EndGameZone>();
        copyZone.AddComponent<MeshFilter>();
        copyZone.AddComponent<MeshRenderer>();

        copyZone.GetComponent<MeshFilter>().mesh = _zone.GetComponent<MeshFilter>().mesh;
        copyZone.GetComponent<MeshRenderer>().material = _zone.GetComponent<MeshRenderer>().material;

        GameObject shadowCopyZone = new GameObject();
        shadowCopyZone.name = "Zone " + OwnerID + " Shadow Copy";

        shadowCopyZone.AddComponent<MeshFilter>();
        shadowCopyZone.AddComponent<MeshRenderer>();
        
        shadowCopyZone.GetComponent<MeshFilter>().mesh = _zone.GetComponent<MeshFilter>().mesh;
        shadowCopyZone.GetComponent<MeshRenderer>().material = _zone.ShadowMesh.GetComponent<MeshRenderer>().material;
        
        shadowCopyZone.transform.SetParent(copyZone.transform);
        shadowCopyZone.transform.localPosition = new Vector3(0, 0, 1);
        
        copyZone.GetComponent<EndGameZone>().ShadowMesh = shadowCopyZone.GetComponent<MeshFilter>();
        copyZone.GetComponent<EndGameZone>().Color = _zone.Color;
        copyZone.GetComponent<EndGameZone>().ShadowColor = _zone.ShadowColor;
        
        copyZone.AddComponent<BoxCollider>();

        // Only one end zone is kept: the previous copy is destroyed once the new one is stored.
        GameObject oldEndZone = UIManager.Instance.references.EndZone;
        UIManager.Instance.references.EndZone = copyZone;

        if (oldEndZone != null)
		    Destroy(oldEndZone);
        
        UIManager.Instance.SetEndZone();
    }

    private void AddXp(int amount)
    {
	    _currentXP += amount;

	    bool leveledUp = false;
	    
	    if (_currentXP >= _expToGrow)
	    {
		    leveledUp = true;
		    
		    // Several levels can come at once: level 1 with 80 XP plus 150 makes 230, so level 3
		    // with 30 left.
		    _level += _currentXP / _expToGrow;
		    
		    _currentXP = _currentXP % _expToGrow;

		    // Scale grows 0.2 per level (1.4 at level 3), the crown offset 0.1 per level, and the
		    // progress bar keeps its 0.02 base.
		    transform.DOScale(1f + ((_level - 1) * 0.2f), 0.3f);
		    
		    Crown.transform.DOScale(1f + ((_level - 1) * 0.2f), 0.3f);
		    
		    Crown.GetComponent<FollowTarget>().references.offset.z = -(1f + ((_level - 1) * 0.1f));
		    
		    if (_currentProgressCanvas)
		    {
			    _currentProgressCanvas.transform.DOScale(0.02f * (1f + ((_level - 1) * 0.2f)), 0.3f);
		    }

		    if (OwnerID == 1)
		    {
			    GameManager.instance.AdaptCamera();
		    }

		    if (GameManager.instance.EnableFeedbacks && OwnerID == 1)
		    {
			    Invoke("DelayedSizeUp", 0.5f);
		    }
	    }
	    
	    // The bar is updated on every call, and the flag tells it whether a level was gained.
	    _currentProgressCanvas.SetFill(_currentXP, leveledUp);
    }

    private void DelayedSizeUp()
    {
	    UIManager.Instance.PlayFeedback("Size Up!", _zone.ShadowColor);
    }
}
