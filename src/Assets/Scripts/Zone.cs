/*
 * Keeps a territory outline as an ordered list of 2D points (zonePoints), turns it into a filled
 * mesh, a matching shadow mesh and a mesh collider, and animates the area each capture adds. Start
 * lays out a circle around Offset and builds the first mesh, so it must run before any other
 * rebuild because it fetches the MeshFilter that GenerateZoneMesh writes to. A capture is two
 * steps: SetPlayerExitPosition snaps the exit to the nearest vertex, then DrawZone splices the
 * trail in, builds two candidate outlines and lets GenerateZoneMesh keep the larger one. CutZone
 * removes the vertices that lie inside another zone and rejoins what is left. Die fades and sinks
 * the zone, then destroys it.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.Events;
using DG.Tweening;

public class Zone : MonoBehaviour
{
	Vector2[] polygon;

	/// <summary>
	/// Radius of the starting circle in world units. It also sets vertex density: Start steps by
	/// 0.08 / Radius of a turn, so Radius 10 gives about 126 vertices about 2.9 degrees apart.
	/// </summary>
	public float Radius = 10;
	/// <summary>
	/// Prefab cloned by CreateDots; it needs a SpriteRenderer.
	/// </summary>
	public GameObject Dot;
	/// <summary>
	/// Average of the kept outline's vertices, recomputed on every GenerateZoneMesh.
	/// </summary>
	private Vector2 center;
    /// <summary>
    /// The current outline in drawing order. GenerateZoneMesh and CutZone replace the whole list
    /// rather than editing a copy, and GetPoints hands this same list to other zones.
    /// </summary>
    private List<Vector2> zonePoints;
    private GameObject dotCenterZone;
    private GameObject dotCenterPoints;
    private GameObject dotCenterPlayerZone;
    /// <summary>
    /// Fetched in Start; GenerateZoneMesh writes through it, so it must be set first.
    /// </summary>
    private MeshFilter _mesh;
    private List<GameObject> _dots = new List<GameObject>();
    /// <summary>
    /// Marker objects made by CreateDots; GenerateZoneMesh and DrawZone destroy them all before
    /// rebuilding.
    /// </summary>
    private List<GameObject> dots = new List<GameObject>();
    private bool _switched;
    private int _currentCase;
    private int _switchedCase;
    /// <summary>
    /// Zone vertex nearest to where the owner left the zone. Vector3.zero means unset; DrawZone
    /// resets it to zero, and CutZone and GetZoneToKeep branch on that.
    /// </summary>
    private Vector3 _playerExitPosition;
    /// <summary>
    /// Index into zonePoints of the vertex nearest the trail's last point, found in DrawZone.
    /// </summary>
    private int _indexEnter;
    /// <summary>
    /// Index into zonePoints of the exit vertex; DrawZone reads it and may shift it by one.
    /// </summary>
    private int _indexExit;
    /// <summary>
    /// Destroyed and re-added on each rebuild so the collider uses the new mesh.
    /// </summary>
    private MeshCollider _collider;
    /// <summary>
    /// First vertex normal of the kept mesh, read to check triangle winding.
    /// </summary>
    private Vector3 _normal = Vector3.zero;

	/// <summary>
	/// Gets the same mesh as the zone, with its own shadow color and render queue.
	/// </summary>
	public MeshFilter ShadowMesh;
	/// <summary>
	/// MaskMesh and CreatedMesh are shown only while CreatedAnim plays.
	/// </summary>
	public MeshFilter MaskMesh;
	public MeshFilter CreatedMesh;
	/// <summary>
	/// Disc placed at Offset in Start; SetPlayerStartShadow toggles it.
	/// </summary>
	public MeshRenderer ShadowStartRenderer;

    /// <summary>
    /// Owner's SkinId picks the capture animation style; OwnerID names the zone and is used to look
    /// up the owning player.
    /// </summary>
    public Player Owner;
    public int OwnerID;
    /// <summary>
    /// Centre of the starting circle.
    /// </summary>
    public Vector2 Offset;
    public Color dotColor;

    public int IndexColor;
    /// <summary>
    /// Fill color, and the color the capture animation fades to.
    /// </summary>
    public Color Color;
    /// <summary>
    /// Used for the shadow and start disc, as the capture fade's starting color, and as Die's
    /// target color.
    /// </summary>
    public Color ShadowColor;
    public Color ScoreColor;
    /// <summary>
    /// Renderer whose colors Die fades.
    /// </summary>
    public Renderer Renderer;
    /// <summary>
    /// Shared scratch block, replaced with a new instance before each use.
    /// </summary>
    private MaterialPropertyBlock propBlock;

    /// <summary>
    /// Set by Die; DrawZone and CutZone return at once when it is true.
    /// </summary>
    public bool IsDestroyed;
    /// <summary>
    /// The one sequence shared by Die and CreatedAnim; each kills the running one first, so only
    /// one tween drives the colors.
    /// </summary>
    private Sequence createdTween;
    

    /// <summary>
    /// Passed to ZoneManager when the zone registers.
    /// </summary>
    public bool IsPlayer;
    /// <summary>
    /// Filled by OnPlayerEnter and emptied by OnPlayerExit or Die.
    /// </summary>
    private List<Player> _playersInZone = new List<Player>();
    /// <summary>
    /// True when the last rebuild had to reverse the triangle order.
    /// </summary>
    private bool _reversed; 
    private bool _pause;
    /// <summary>
    /// DrawZone records which splice branch built each candidate (1 to 3 short, 5 to 7 long), and
    /// GenerateZoneMesh copies the kept candidate's number here.
    /// </summary>
    private int _case; 
    private int _shortCase; 
    private int _longCase; 

    /// <summary>
    /// Registers the zone, builds a circular outline and its mesh, colors the fill, shadow, start
    /// disc and capture meshes, then hides the capture meshes.
    /// </summary>
    void Start()
    {
        name = "Zone_" + OwnerID;
        ZoneManager.instance.RegisterZone(this, IsPlayer); 

        _mesh = GetComponent<MeshFilter>();

        Renderer[] tempRenderers = GetComponents<Renderer>(); 
        foreach (Renderer rend in tempRenderers) {
            // All renderers on this object share queue 3002; the shadow is later set to 2000 so it
            // draws before the fill.
            rend.material.renderQueue = 3002;
        }

		// res is the fraction of a full turn between neighbouring vertices, so vertex count grows
		// with the radius.
		float res = 0.08f / Radius;
		float deltaTheta = 0;
		// One vertex more than the number of steps in a full turn. For Radius 10, res is 0.008 and
		// the result is about 126.
		int NUM_VERTICES = (int)((1f / res) + 1);
        Vector2[] polygon = new Vector2[NUM_VERTICES]; 

		for (int i = 0; i < polygon.Length; i++) {
			// The angle grows before the first vertex is placed, so vertex 0 sits one step past
			// angle zero and the last vertex lands one step beyond a full turn, at about the same
			// angle as vertex 0.
			deltaTheta += (2f * Mathf.PI) * res;
            float x = Radius * Mathf.Cos (deltaTheta) + Offset.x;
            float y = Radius * Mathf.Sin (deltaTheta) + Offset.y;
            polygon[i] = new Vector2(x, y);
		}

        // The one-argument overload passes an empty second outline, so the circle is kept as long
        // as its area is not less than that of the empty mesh.
        GenerateZoneMesh(polygon);

        propBlock = new MaterialPropertyBlock();
        GetComponent<Renderer> ().GetPropertyBlock(propBlock);
        // The fill color is set on a property block rather than on the material's own color.
        propBlock.SetColor("_Color", Color);
        GetComponent<Renderer> ().SetPropertyBlock(propBlock);

        // MESHES //
        propBlock = new MaterialPropertyBlock();
        CreatedMesh.GetComponent<Renderer>().GetPropertyBlock(propBlock);
        // This block colors CreatedMesh with ShadowColor; it is applied further down, after the
        // shadow block is set up.
        propBlock.SetColor("_Color", ShadowColor);

        ShadowMesh.GetComponent<Renderer>().material.renderQueue = 2000;
        // Moves the shadow one unit along local z, away from the fill; Die brings it back to local
        // z 0.
        ShadowMesh.transform.localPosition = Vector3.forward;

        // shadow mask
        MaterialPropertyBlock tempPropBlock = new MaterialPropertyBlock();
        ShadowMesh.GetComponent<Renderer>().GetPropertyBlock(tempPropBlock);
        tempPropBlock.SetColor("_Color", ShadowColor);
        ShadowMesh.GetComponent<Renderer>().SetPropertyBlock(tempPropBlock);

        CreatedMesh.GetComponent<Renderer>().SetPropertyBlock(propBlock);
        // The start disc shares the shadow's block, so it gets ShadowColor too, at z 0.49 over
        // Offset.
        ShadowStartRenderer.SetPropertyBlock(tempPropBlock);
        ShadowStartRenderer.transform.position = new Vector3(Offset.x, Offset.y, 0.49f);

        // Both stay hidden until CreatedAnim turns them on.
        CreatedMesh.gameObject.SetActive(false);
        MaskMesh.gameObject.SetActive(false);
    }

    public void SetPlayerStartShadow(bool active) {
        ShadowStartRenderer.gameObject.SetActive(active);
    }

    /// <summary>
    /// Takes the zone out of play: deregisters it, flags it destroyed, fades the fill to
    /// ShadowColor over 0.22 s, sinks it to z 1 over 0.25 s and then destroys it, and pushes every
    /// player inside out of it.
    /// </summary>
    public void Die ()
    {
        ZoneManager.instance.DeregisterZone(this);
        IsDestroyed = true;

        // Stops any capture animation so it cannot fight this fade for the colors.
        if (createdTween != null) createdTween.Kill();
        createdTween = DOTween.Sequence();
        Color startColor = ShadowColor;
        // currentColor is captured by the tween's getter, setter and update closures, which all
        // change this one local.
        Color currentColor = Color; 

        createdTween.Join(
            DOTween.To(() => currentColor, x => currentColor = x, startColor, 0.22f).OnUpdate(
                () => {
                    propBlock = new MaterialPropertyBlock();
                    Renderer.GetPropertyBlock(propBlock);
                    propBlock.SetColor("_Color", currentColor);
                    // Sets both color properties on each tween step, for shaders that read either
                    // one.
                    propBlock.SetColor("_ColorConstant", currentColor);
                    Renderer.SetPropertyBlock(propBlock);
                })
        );

        // OnComplete calls the private parameterless Destroy below, which removes the whole
        // GameObject.
        transform.DOMoveZ(1, 0.25f).OnComplete(Destroy);
        ShadowMesh.transform.DOLocalMoveZ(0, 0.25f);

        // Loops over a snapshot so changes made to _playersInZone during the calls do not disturb
        // the loop.
        Player[] arr = _playersInZone.ToArray();
        foreach (Player p in arr) {
            if (p != null) p.ForceZoneExit(this);
        }
        _playersInZone.Clear();
    }

    /// <summary>
    /// Parameterless wrapper so destruction can be used as a tween callback.
    /// </summary>
    void Destroy()
    {
        Destroy(gameObject); 
    }

    // Normal mesh generation
    public void GenerateMesh(Vector2[] vertices2D, MeshFilter mesh)
    {
        // Triangulates the outline and writes a flat mesh at z 0 into the given filter. Used only
        // for the capture meshes, so it has no winding check, UVs, collider or zone-state update.
        Triangulator tr = new Triangulator(vertices2D);
        int[] indices = tr.Triangulate();

        // Create the Vector3 vertices
        Vector3[] vertices = new Vector3[vertices2D.Length];
        for (int i=0; i<vertices.Length; i++)
        {
            vertices[i] = new Vector3(vertices2D[i].x, vertices2D[i].y, 0);
        }

        // Create the mesh
        Mesh msh = new Mesh();
        msh.vertices = vertices;
        msh.triangles = indices;
        msh.RecalculateNormals();
        msh.RecalculateBounds();

        mesh.mesh = msh;
    }

    // Used to generate the initial zone meshes
    public void GenerateZoneMesh(Vector2[] vertices)
    {
        // Uses the two-outline overload with an empty second outline and ignores its result.
        GenerateZoneMesh(vertices, new List<Vector2>().ToArray());
    }


    // Used to generate zone mesh everytime a zone is destroyed
    // This function wil also check which part of the zone mesh is the bigger one and keeps it
    // Returns 1 if it keeps the short mesh, returns 2 if it keeps the long mesh

    public int GenerateZoneMesh(Vector2[] vertices2DShort, Vector2[] vertices2DLong)
    { 
        // Builds meshes for both candidate outlines, keeps the larger by area (ties go to the
        // short one), makes it face a consistent way, and refreshes center, collider and UVs.
        // Returns 1 if the short one is kept, 2 if the long one is.
        foreach (GameObject dot in dots) {
            Destroy(dot); 
        }
        dots = new List<GameObject>(); 

        // The old collider is removed here, and a new one is added once the kept mesh is in place.
        if (_collider) Destroy(_collider);

        // List of the resulting points 
        List<Vector2> zonePointsShort = new List<Vector2>();
        List<Vector2> zonePointsLong = new List<Vector2>();

        // Both candidates are triangulated and built whether or not they end up kept, because the
        // choice depends on both areas.
        Triangulator tr = new Triangulator(vertices2DShort);
        int[] indicesShort = tr.Triangulate();

        Triangulator tr2 = new Triangulator(vertices2DLong);
        int[] indicesLong = tr2.Triangulate();

        // Create the Vector3 vertices
        Vector3[] verticesShort = new Vector3[vertices2DShort.Length];
        for (int i=0; i<verticesShort.Length; i++)
        {
            verticesShort[i] = new Vector3(vertices2DShort[i].x, vertices2DShort[i].y, 0);
            zonePointsShort.Add(vertices2DShort[i]);
        }

        Vector3[] verticesLong = new Vector3[vertices2DLong.Length];
        for (int i=0; i < vertices2DLong.Length; i++)
        {
            verticesLong[i] = new Vector3(vertices2DLong[i].x, vertices2DLong[i].y, 0);
            zonePointsLong.Add(vertices2DLong[i]);
        }

        // Create the mesh
        Mesh mshShort = new Mesh();
        mshShort.vertices = verticesShort;
        mshShort.triangles = indicesShort;
        mshShort.RecalculateNormals();
        mshShort.RecalculateBounds();

        float AreaShort = MeshUtils.GetMeshArea(mshShort);

        // Create the mesh
        Mesh mshLong = new Mesh();
        mshLong.vertices = verticesLong;
        mshLong.triangles = indicesLong;
        mshLong.RecalculateNormals();
        mshLong.RecalculateBounds();

        float AreaLong = MeshUtils.GetMeshArea(mshLong);

        int result = 0;
        List<Vector2> newZone = new List<Vector2>(); 
        // If the winning outline has no points, the method returns without changing mesh,
        // zonePoints or center, after dots and collider have already been removed.
        if (AreaShort >= AreaLong) {
            result = 1;
            if (zonePointsShort.Count <= 0) return 1;

            zonePoints = new List<Vector2>();
            // zonePoints now refers to the kept list itself.
            zonePoints = zonePointsShort;

            _mesh.mesh = mshShort;
            // Zone and shadow get the same Mesh; the losing mesh is destroyed so it does not
            // linger.
            ShadowMesh.mesh = mshShort;
            Destroy(mshLong);

            newZone.AddRange(vertices2DShort);
            // Records which DrawZone branch built the kept outline.
            _case = _shortCase;

        } else {
            result = 2;
            if (zonePointsLong.Count <= 0) return 2;

            zonePoints = new List<Vector2>();
            zonePoints = zonePointsLong;

            _mesh.mesh = mshLong;
            ShadowMesh.mesh = mshLong;
            Destroy(mshShort);

            newZone.AddRange(vertices2DLong);
            _case = _longCase;

        }

        _normal = _mesh.mesh.normals[0];
        // Flips the winding unless the normal already points along -z. A normal z of -1 rounds to
        // -1 and is kept; a z of 1 rounds to 1, so the triangle order is reversed. Reversing the
        // whole index array flips every triangle.
        if (Mathf.Round(_normal.z) > -1) {
            _mesh.mesh.triangles = _mesh.mesh.triangles.Reverse ().ToArray ();
            _mesh.mesh.RecalculateNormals();
            _mesh.mesh.RecalculateBounds();

            // The shadow's triangles are reversed the same way so both meshes face alike.
            ShadowMesh.mesh.triangles = ShadowMesh.mesh.triangles.Reverse ().ToArray ();
            ShadowMesh.mesh.RecalculateNormals();
            ShadowMesh.mesh.RecalculateBounds();

            _normal = _mesh.mesh.normals[0];
            _reversed = true;

            _normal = _mesh.mesh.normals[0];
        } else {
            _reversed = false;
        }

        Vector2 result2 = new Vector2();
        foreach (Vector2 p in newZone)
        {
            result2 += p;
        }
        // The early returns above ensure newZone is not empty here, so the division is by at least
        // 1.
        center = result2 / newZone.Count;


        _collider = gameObject.AddComponent<MeshCollider>();

        // We set UVs so that there is no repeat of the same texture should the zone get too big
        Bounds boundaries = _mesh.mesh.bounds;
        Vector3[] verticesMesh = _mesh.mesh.vertices;

        // UVs are the mesh vertex positions divided by 75, so the texture spans 75 world units. A
        // vertex at (150, -75) gets UV (2, -1). The array is sized from newZone, which has one
        // entry for each mesh vertex.
        Vector2[] newVertices = new Vector2[newZone.Count];
        for (var i = 0; i < verticesMesh.Length; i++)
        {
            newVertices[i] = new Vector2(verticesMesh[i].x / 75, verticesMesh[i].y / 75);
        }

        _mesh.mesh.uv = newVertices;
        _mesh.mesh.RecalculateNormals();
        _mesh.mesh.RecalculateBounds();
        _mesh.mesh.RecalculateTangents();

        return result;
    }

    // Used to generat the zone Meshes ! 
    // Takes an array of vectors2 as input (zone points)
    // Baseline of the original algorithm
    public void GenerateZoneMeshOLD(Vector2[] vertices2D)
    {
        // Builds the mesh from a single outline with no area comparison, winding check or UVs, and
        // points zone and shadow at the same new mesh.
        if (_collider) Destroy(_collider);
        zonePoints = new List<Vector2>();

        Triangulator tr = new Triangulator(vertices2D);
        int[] indices = tr.Triangulate();

        // Create the Vector3 vertices
        Vector3[] vertices = new Vector3[vertices2D.Length];
        for (int i=0; i<vertices.Length; i++)
        {
            vertices[i] = new Vector3(vertices2D[i].x, vertices2D[i].y, 0);
            zonePoints.Add(vertices2D[i]);
        }

        Vector2 result2 = new Vector2();
        foreach (Vector2 p in vertices2D)
        {
            result2 += p;
        }
        center = result2 / vertices2D.Length;

        // Create the mesh
        Mesh msh = new Mesh();
        msh.vertices = vertices;
        msh.triangles = indices;
        msh.RecalculateNormals();
        msh.RecalculateBounds();

        _mesh.mesh = msh;
        ShadowMesh.mesh = msh;

        _collider = gameObject.AddComponent<MeshCollider>();

    }
    /// <summary>
    /// Returns the live list, not a copy; CutZone on another zone reads it.
    /// </summary>
    public List<Vector2> GetPoints()
    {
		return zonePoints;
    }

    /// <summary>
    /// Records where the owner left the zone, snapped to the nearest vertex. DrawZone relies on the
    /// _indexExit this sets, so this call must come first.
    /// </summary>
    public void SetPlayerExitPosition(Vector3 position)
    {
		SetIndexExit(position);
        // SetIndexExit has already run; on an empty outline it leaves _indexExit as it was, and
        // only the error is logged.
        if (zonePoints.Count > 0) {
            _playerExitPosition = zonePoints[_indexExit];
        } else {
            Debug.LogError("SetPlayerExitPosition : zonePoints is empty");
        }
    }

    /// <summary>
    /// Throws if zonePoints is empty or shorter than _indexExit.
    /// </summary>
    public Vector2 GetExitPosition()
    {
        return zonePoints[_indexExit];
    }

	/// <summary>
	/// Linear scan for the vertex nearest position. Ties keep the lower index, and a vertex farther
	/// than 10000000 units is never chosen.
	/// </summary>
	private void SetIndexExit(Vector3 position)
    {
        float minDist = 10000000; 
        for (int j = 0; j < zonePoints.Count; j++) {
            float dist = Vector2.Distance(zonePoints[j], position);
            if (dist < minDist) {
                _indexExit = j; 
                minDist = dist; 
            }
        }
    }

    public void CheckZone(List<Vector2> _points)
    {
    }


    /// <summary>
    /// Splices a player trail into the outline. _points runs from the exit vertex to the re-entry
    /// point. The short candidate replaces the arc between exit and entry that has fewer vertices
    /// with the trail; the long candidate replaces the arc that has more. GenerateZoneMesh keeps
    /// the larger by area, and the removed arc plus the trail becomes the captured shape that
    /// CreatedAnim animates.
    /// </summary>
    public void DrawZone(List<Vector2> _points)
    {
        if (IsDestroyed) return;

        if (_points.Count <= 0) {
            Debug.Log("Zone " + OwnerID + " is empty !");
            return; 
        }

        // Clears markers; GenerateZoneMesh will clear them again.
        foreach (GameObject dot in dots)
        {
            Destroy(dot); 
        }
        dots = new List<GameObject>(); 

        // The trail's last point is where it re-entered; the nearest vertex becomes _indexEnter.
        Vector2 endPoint = _points[_points.Count - 1]; 

        float minDist = 10000000; 
        for (int j = 0; j < zonePoints.Count; j++) {
            float dist = Vector2.Distance(zonePoints[j], endPoint);

            if (dist < minDist) {
                _indexEnter = j;
                minDist = dist; 
            }
        }

        List<Vector2> zonePointsShort = new List<Vector2>();
        zonePointsShort.AddRange(zonePoints);

        List<Vector2> zonePointsLong = new List<Vector2>();
        zonePointsLong.AddRange(zonePoints);

        List<Vector2> playerPoints = new List<Vector2>();
        playerPoints.AddRange(_points);
        // Reversed copy of the trail, used wherever the removed arc is walked from entry back to
        // exit.
        playerPoints.Reverse(); 

        List<Vector2> pointsToInsert = new List<Vector2>();
        List<Vector2> zonePointsPoints = new List<Vector2>(); 
        List<Vector2> zonePointsPointsOpposite = new List<Vector2>();

        // startShort is the lower of the two indices and indexShort their gap. Both are fixed
        // here, before the equal-index bumps below, which change only the field checks and ranges
        // read after them.
        int startShort = 0; 
        int indexShort = 0; 

        if (_indexExit < _indexEnter) {
            startShort = _indexExit;
            indexShort = _indexEnter - _indexExit;
        } else {
            startShort = _indexEnter; 
            indexShort = _indexExit - _indexEnter; 
        } 

        // for the short line
        pointsToInsert.AddRange (_points.ToArray ());
        // The gap covers more than half the vertices, so the short arc is the wrap-around: cut
        // from the higher index to the end, then from 0 to the lower index, and append the trail.
        // The tail is removed before the head so the head's indices stay valid.
        if (indexShort > zonePoints.Count/2) {

            if (_indexExit < _indexEnter) {
                pointsToInsert = playerPoints;
                zonePointsPoints.AddRange(zonePoints.GetRange (_indexEnter, zonePoints.Count - _indexEnter));
                zonePointsPoints.AddRange(zonePoints.GetRange (0, _indexExit));
                zonePointsShort.RemoveRange (_indexEnter, zonePoints.Count - _indexEnter);
                zonePointsShort.RemoveRange (0, _indexExit);
                _shortCase = 1;
            } else {
                if (_indexEnter == _indexExit) _indexEnter++;
                zonePointsPoints.AddRange(zonePoints.GetRange (_indexExit, zonePoints.Count - _indexExit));
                zonePointsPoints.AddRange(zonePoints.GetRange (0, _indexEnter));
                zonePointsShort.RemoveRange (_indexExit, zonePoints.Count - _indexExit);
                zonePointsShort.RemoveRange (0, _indexEnter);
                _shortCase = 2;
            }
            zonePointsShort.AddRange (pointsToInsert);

        } else {

            // Equal indices would leave nothing between them; bumping exit makes the orientation
            // check below reverse the trail.
            if (_indexEnter == _indexExit) _indexExit++;
            if (_indexExit > _indexEnter) pointsToInsert = playerPoints;
            // Example with 100 vertices, exit 10 and entry 30: vertices 10 to 30 (21 points) are
            // collected and removed, and the trail is inserted forward at 10, since it runs from
            // exit to entry.
            zonePointsPoints.AddRange(zonePoints.GetRange (startShort, indexShort+1));
            zonePointsShort.RemoveRange (startShort, indexShort+1);
            zonePointsShort.InsertRange (startShort, pointsToInsert);
            _shortCase = 3;
        }


        // The trail is reset to forward order for the long candidate.
        pointsToInsert.Clear ();
        pointsToInsert.AddRange (_points.ToArray ());

        // Mirror of the short branch. With the same example (exit 10, entry 30), this removes 30
        // to 99 and then 0 to 9, leaving 10 to 29, and appends the reversed trail from entry back
        // to exit.
        if (indexShort < zonePoints.Count/2f) {

            if (_indexExit < _indexEnter) {
                zonePointsPointsOpposite.AddRange(zonePoints.GetRange (_indexEnter, zonePoints.Count - _indexEnter));
                zonePointsPointsOpposite.AddRange(zonePoints.GetRange (0, _indexExit));
                pointsToInsert = playerPoints;
                zonePointsLong.RemoveRange (_indexEnter, zonePoints.Count - _indexEnter);
                zonePointsLong.RemoveRange (0, _indexExit);
                _longCase = 5;

            } else {
                if (_indexEnter == _indexExit) _indexEnter++;
                zonePointsPointsOpposite.AddRange(zonePoints.GetRange (_indexExit, zonePoints.Count - _indexExit));
                zonePointsPointsOpposite.AddRange(zonePoints.GetRange (0, _indexEnter));
                zonePointsLong.RemoveRange (_indexExit, zonePoints.Count - _indexExit);
                zonePointsLong.RemoveRange (0, _indexEnter);
                _longCase = 6;
            }
            zonePointsLong.AddRange (pointsToInsert);

        } else {
            if (_indexEnter == _indexExit) _indexExit++;
            if (_indexExit > _indexEnter) pointsToInsert = playerPoints;

            zonePointsPointsOpposite.AddRange(zonePoints.GetRange (startShort, indexShort+1));
            zonePointsLong.RemoveRange (startShort, indexShort+1);
            zonePointsLong.InsertRange (startShort, pointsToInsert);
            _longCase = 7;
        }

        // Walks backwards and drops any point more than 5 units from the point before it. The
        // first point is never dropped, and after a removal the earlier neighbours are compared
        // next.
        for (int j = zonePointsShort.Count - 1; j >= 0; j--) {
            if (j > 0 && Vector2.Distance (zonePointsShort [j - 1], zonePointsShort [j]) > 5) {
                zonePointsShort.RemoveAt (j);
            }
        }

        for (int j = zonePointsLong.Count - 1; j >= 0; j--) {
            if (j > 0 && Vector2.Distance (zonePointsLong [j - 1], zonePointsLong [j]) > 5) {
                zonePointsLong.RemoveAt (j);
            }
        }

        Vector2[] verticesShort = new Vector2[zonePointsShort.Count]; 
        for (int j = 0; j < zonePointsShort.Count; j++) {
            verticesShort [j] = zonePointsShort [j];
        }

        Vector2[] verticesLong = new Vector2[zonePointsLong.Count]; 
        for (int j = 0; j < zonePointsLong.Count; j++) {
            verticesLong [j] = zonePointsLong [j];
        }

        // 1 means the short candidate was kept, 2 the long one.
        int switchZone = GenerateZoneMesh(verticesShort, verticesLong);

        // Clears exit state, so a later CutZone looks up the player's live position.
        _switched = false;
        _currentCase = 0;
        _switchedCase = 0;
        _playerExitPosition = Vector3.zero;


        List<Vector2> resultMesh;
        // The vertices cut from the kept candidate, which together with the trail outline the
        // captured area.
        if (switchZone == 1) resultMesh = zonePointsPoints; else resultMesh = zonePointsPointsOpposite;

        // Dirty way to add the playerPoints to the result zone
        if (resultMesh.Count > 0) {
            float dist1 = Vector2.Distance (resultMesh [0], _points [0]);
            float dist2 = Vector2.Distance (resultMesh [0], _points [_points.Count -1]);
            // If the run's first point is nearer the trail's start, the run is reversed so it ends
            // next to the trail's first point before the trail is appended.
            if (dist1 < dist2) {
                resultMesh.Reverse ();   
            }
			resultMesh.AddRange(_points);
        }

        Vector2[] createdArr = new Vector2[resultMesh.Count]; 
        for (int j = 0; j < resultMesh.Count; j++) {
            createdArr [j] = resultMesh [j];
        }

        if (createdArr.Length > 0) {
            CreatedAnim(createdArr); 
        }
    }

    /// <summary>
    /// Shows the captured outline rising from local z 1 to -0.05 over 0.35 s. The CUBE skin also
    /// fades from ShadowColor to Color over 0.5 s and hides the meshes when the fade ends; other
    /// skins take the zone's material and Color at once and hide them after 0.5 s.
    /// </summary>
    private void CreatedAnim(Vector2[] vertices)
    {
        GenerateMesh(vertices, MaskMesh);
        GenerateMesh(vertices, CreatedMesh);
        CreatedMesh.gameObject.SetActive(true);
        MaskMesh.gameObject.SetActive(true);

        if (createdTween != null) createdTween.Kill();
        createdTween = DOTween.Sequence();
        // The fade starts from ShadowColor, the color Start gave CreatedMesh.
        Color currentColor = ShadowColor; 

        CreatedMesh.transform.localPosition = new Vector3(0, 0, 1);

        createdTween.Join(CreatedMesh.transform.DOLocalMoveZ(-0.05f, 0.35f));

        if (Owner && Owner.SkinId == "CUBE") {
            createdTween.Join(
                DOTween.To(() => currentColor, x => currentColor = x, Color, 0.5f).OnUpdate(
                    () => {
                        propBlock = new MaterialPropertyBlock();
                        CreatedMesh.GetComponent<Renderer>().GetPropertyBlock(propBlock);
                        propBlock.SetColor("_Color", currentColor);
                        propBlock.SetColor("_ColorConstant", currentColor);
                        CreatedMesh.GetComponent<Renderer>().SetPropertyBlock(propBlock);
                }).OnComplete(EndCreatedAnim));
        } else {
            // Non-CUBE skins hide the mask immediately and show only the recolored capture mesh.
            CreatedMesh.GetComponent<MeshRenderer>().material = GetComponent<MeshRenderer>().material;
            MaskMesh.gameObject.SetActive(false);

            propBlock = new MaterialPropertyBlock();
            CreatedMesh.GetComponent<Renderer>().GetPropertyBlock(propBlock);
            propBlock.SetColor("_Color", Color);
            propBlock.SetColor("_ColorConstant", Color);
            CreatedMesh.GetComponent<Renderer>().SetPropertyBlock(propBlock);
            // Invoke looks up EndCreatedAnim by name, so renaming that method breaks this call.
            Invoke("EndCreatedAnim", 0.5f);
        }
    }

    /// <summary>
    /// Hides both capture meshes; called when the fade completes or by the delayed Invoke.
    /// </summary>
    private void EndCreatedAnim()
    {
        CreatedMesh.gameObject.SetActive(false);
        MaskMesh.gameObject.SetActive(false);
    }

    /// <summary>
    /// Linear membership test that stops at the first match. Unity's Vector2 == allows a tiny
    /// tolerance, so nearly equal points count as equal. An empty list gives false.
    /// </summary>
    private bool ManualPointsContain(List<Vector2> points, Vector2 pointToSearch)
    {
        bool contains = false;

        int count = points.Count; 
        for (int i = 0; i < count; i++) {
            if (points[i] == pointToSearch) {
                contains = true;
                break; 
            }
        }

        return contains; 
    }

    // Cuts a zone
    // Two cases : 
    // 1 - The outer points of the concurrent zone are inside the current zone
    // 2 - The outer points are outside the current zone
    // In both cases it removes them from the current zone
    // For the second case it simply removes the intersection points, and then inserts
    // the outer points, in the right order in the zone points.
    // For the first, it has to create new zone(s) using the outer points
    public void CutZone(Zone concurrentZone)
    {
        // Removes from this outline every vertex inside concurrentZone that is not also one of its
        // vertices, splits what remains into runs, and rejoins them using the runs of the other
        // zone's vertices that lie inside this zone. Then it rebuilds the mesh, re-snaps the exit
        // index and updates the owner's percent.
        if (IsDestroyed) return;

        // A live reference to the other zone's list.
        List<Vector2> concurrentZonePoints = concurrentZone.GetPoints();
        // Snapshot taken before removals; the inside tests below use it, and it can be restored on
        // failure.
        List<Vector2> savePoints = new List<Vector2>(zonePoints);
        Vector3 exitPlayer = Vector3.zero;

        if (_playerExitPosition == Vector3.zero) {
            Player p = ZoneManager.instance.GetPlayerByID(OwnerID); 
            if (p != null) exitPlayer = p.transform.position;
        } else {
            exitPlayer = _playerExitPosition;
        }

        int currStart = -1;
        List<int> outerPointsIndexes = new List<int>();

        // Walks backwards so each removal does not shift unvisited indices. When a kept vertex
        // follows a removed run, the run's lowest index is recorded, and every later removal
        // shifts the recorded indices down by one. Example: with 10 vertices and indices 2, 6 and
        // 7 inside, the list ends as [5, 2], positions in the shrunk list of the vertices that
        // followed each gap (originals 8 and 3).
        for (int i = zonePoints.Count-1; i >= 0; i--)
        {
            if (concurrentZone.IsPointInside(zonePoints[i]) && !ManualPointsContain(concurrentZonePoints, zonePoints[i])) {
                zonePoints.RemoveAt (i);
                currStart = i;
                for (int j = 0; j < outerPointsIndexes.Count; j++) {
                    outerPointsIndexes[j] = outerPointsIndexes[j] - 1;
                }
                
            } else if (currStart >= 0) {
                outerPointsIndexes.Add ( currStart );
                currStart = -1;
            }

        }

        // Test if start of zone is inside target zone
        // coalesce first index in outerPointsIndexes if zonePointsIndexes[0] is inside target zone
        if (currStart != -1) {
            outerPointsIndexes.Add (currStart);
        }

        // Reverse outerPointsIndexes
        outerPointsIndexes.Reverse(); 

        List<List<Vector2>> lists = new List<List<Vector2>>(); 
        for (int i = 0; i < outerPointsIndexes.Count; i++) {
            int start = 0; 
            int index = outerPointsIndexes[i]; 

            if (i > 0) {
                start = outerPointsIndexes[i-1]; 
                index = outerPointsIndexes[i] - outerPointsIndexes[i-1];
            } 

            // Each kept run spans from the previous gap position up to the next. In the example,
            // run 0 is originals 0 and 1, and run 1 is originals 3, 4 and 5.
            lists.Add(zonePoints.GetRange(start, index));

            // With more than one gap, the tail after the last gap wraps around to the front of run
            // 0, which in the example becomes originals 8, 9, 0, 1. With a single gap the tail is
            // not joined.
            if (i == 0 && outerPointsIndexes.Count > 1 && outerPointsIndexes[outerPointsIndexes.Count-1] < zonePoints.Count) {
                lists[i].InsertRange(0, zonePoints.GetRange (outerPointsIndexes[outerPointsIndexes.Count-1], zonePoints.Count - outerPointsIndexes[outerPointsIndexes.Count-1]));
            }

        }

        // Remove concurrentZonePoints points that are in zonePoints
        // Add the others to zoneInnerPointsCoalesce

        List<List<Vector2>> zoneInnerPointsCoalesce = new List<List<Vector2>>(); 
        List<Vector2> zoneInnerPoints = null; 
        // Groups the other zone's vertices that lie inside the saved outline into consecutive
        // runs. A vertex shared with this outline is skipped without ending a run; a vertex
        // outside ends one.
        for (int i = 0; i < concurrentZonePoints.Count; i++) {
            if (ManualPointsContain(savePoints, concurrentZonePoints[i])) {
                continue;
            }
            
            if (MeshUtils.IsPointInside (concurrentZonePoints[i], savePoints)) {
                if (zoneInnerPoints == null) {
                    zoneInnerPoints = new List<Vector2> (); 
                } 

                zoneInnerPoints.Add (concurrentZonePoints[i]); 

            } else {
                if (zoneInnerPoints != null) {
                    zoneInnerPointsCoalesce.Add (zoneInnerPoints); 
                    zoneInnerPoints = null; 
                }
            }
        }

        if (zoneInnerPoints != null) {
            zoneInnerPointsCoalesce.Add (zoneInnerPoints); 
        }



        // The outline has split into several pieces. Each kept run is paired with the inner run
        // nearest its first point and the inner run nearest its last point, then the pieces are
        // assembled.
        if (lists.Count > 1 && zoneInnerPointsCoalesce.Count > 1) {
            List<ZoneCollisionInfo> infos = new List<ZoneCollisionInfo>();

            // code to find relationships between lists
            for (int j = 0; j < lists.Count; j++) {
                if (lists[j].Count == 0) continue;
                float dist1 = 10000000; 
                float dist2 = 10000000;
                List<Vector2> minCoalescePoints1 = null; 
                List<Vector2> minCoalescePoints2 = null; 
                int firstIndex = -1; 
                int secondIndex = -1; 

                for (int q = 0; q < zoneInnerPointsCoalesce.Count; q++)
                {
                    if (zoneInnerPointsCoalesce [q].Count == 0) continue;
                    float tempDist1 = Vector3.Distance (lists [j] [0], zoneInnerPointsCoalesce [q] [0]);
                    float tempDist2 = Vector3.Distance (lists [j] [lists [j].Count - 1], zoneInnerPointsCoalesce [q] [0]);

                    // The inner run nearest the kept run's first point is turned so that it ends
                    // beside that point; when its first point is the near end it is reversed.
                    if (tempDist1 < dist1) {
                        firstIndex = q;
                        dist1 = tempDist1;
                        minCoalescePoints1 = new List<Vector2> (zoneInnerPointsCoalesce [q]);
                        minCoalescePoints1.Reverse ();
                    }

                    // The inner run nearest the kept run's last point is turned so that it starts
                    // beside that point; when its last point is the near end it is reversed.
                    if (tempDist2 < dist2) {
                        secondIndex = q;
                        dist2 = tempDist2;
                        minCoalescePoints2 = new List<Vector2> (zoneInnerPointsCoalesce [q]);
                    }

                    tempDist1 = Vector3.Distance (lists [j] [0], zoneInnerPointsCoalesce [q] [zoneInnerPointsCoalesce [q].Count - 1]);
                    tempDist2 = Vector3.Distance (lists [j] [lists [j].Count - 1], zoneInnerPointsCoalesce [q] [zoneInnerPointsCoalesce [q].Count - 1]);

                    if (tempDist1 < dist1) {
                        firstIndex = q;
                        dist1 = tempDist1;
                        minCoalescePoints1 = new List<Vector2> (zoneInnerPointsCoalesce [q]);
                    }

                    if (tempDist2 < dist2) {
                        secondIndex = q;
                        dist2 = tempDist2;
                        minCoalescePoints2 = new List<Vector2> (zoneInnerPointsCoalesce [q]);
                        minCoalescePoints2.Reverse ();
                    }
                }
                // firstIndex and secondIndex stay -1 only if every inner run is empty.
                infos.Add( new ZoneCollisionInfo (lists[j], minCoalescePoints1, firstIndex, minCoalescePoints2, secondIndex) );
            }

            // assemble everything
            List<List<Vector2>> allPointsList = new List<List<Vector2>> (); 
            List<int> addedIndexes = new List<int>(); 
            for (int i = 0; i < infos.Count; i++) {
                if (addedIndexes.Contains (i))
                    continue;
                // Both ends are nearest the same inner run, so that run alone closes this piece.
                if (infos [i].StartIndex == infos [i].EndIndex) {
                    List<Vector2> newPoints = new List<Vector2> (); 
                    newPoints.AddRange (infos [i].Points);
                    newPoints.AddRange (infos [i].StartPoints);
                    addedIndexes.Add (i); 
                    allPointsList.Add (newPoints);
                } else {
                    // Otherwise this run is joined with one unused run whose EndIndex matches its
                    // StartIndex. A run that finds no partner is left out of every piece.
                    for (int j = 0; j < infos.Count; j++) {
                        if (addedIndexes.Contains (j))
                            continue; 
                        if (infos [j].EndIndex == infos [i].StartIndex) {
                            List<Vector2> newPoints = new List<Vector2> (); 
                            newPoints.AddRange (infos [i].StartPoints);
                            newPoints.AddRange (infos [i].Points);
                            newPoints.AddRange (infos [j].StartPoints);
                            newPoints.AddRange (infos [j].Points);
                            addedIndexes.Add (i);
                            addedIndexes.Add (j);
                            allPointsList.Add (newPoints);
                            break; 
                        }
                    }
                }

            }

            // GetZoneToKeep chooses the piece nearest the exit, or the one holding the player.
            List<Vector2> zoneToKeep = GetZoneToKeep(allPointsList);

            if (zoneToKeep.Count <= 0) {
                Debug.LogError("CutZone, ZoneToKeep is empty : zone " + OwnerID);
                // Only OwnerID 1 gets its saved outline back; either way the method returns before
                // the mesh is rebuilt.
                if (OwnerID == 1) zonePoints = savePoints; 
                return;
            }

            zonePoints = zoneToKeep;

        } else if (zoneInnerPointsCoalesce.Count > 0 && outerPointsIndexes.Count > 0) {
            zoneInnerPointsCoalesce[0].Reverse();
            zonePoints.InsertRange(outerPointsIndexes[0], zoneInnerPointsCoalesce[0]);
        }

        // Same 5-unit gap pruning as in DrawZone.
        for (int i = zonePoints.Count - 1; i >= 0; i--) {
            if (i > 0 && Vector2.Distance (zonePoints [i - 1], zonePoints [i]) > 5) {
                zonePoints.RemoveAt (i);
            }
        }


        Vector2[] arr = new Vector2[zonePoints.Count]; 
        for (int j = 0; j < zonePoints.Count; j++) {
            arr [j] = zonePoints[j] ;
        }

        GenerateZoneMesh(arr);

        // Vertex indices changed, so the stored exit is snapped again.
        if (_playerExitPosition != Vector3.zero) {
            SetIndexExit (_playerExitPosition);
        }

        Player player = ZoneManager.instance.GetPlayerByID(OwnerID); 
        if (player != null) player.SetPercent (); 
    }

    /// <summary>
    /// With no exit recorded, keeps the piece that holds the owner's current position, as an exact
    /// vertex or inside it, or an empty list if none does; with no owner found, a random piece.
    /// With an exit recorded, keeps the piece whose vertex lies nearest the exit.
    /// </summary>
    private List<Vector2> GetZoneToKeep(List<List<Vector2>> lists)
    {
        bool newZone = false;
        Vector3 exitPlayer = Vector3.zero; 
        if (_playerExitPosition == Vector3.zero) {
            Player player = ZoneManager.instance.GetPlayerByID(OwnerID);

            // Random.Range with int bounds excludes the upper bound, so the index stays below
            // lists.Count.
            if (player == null) return lists[UnityEngine.Random.Range(0, lists.Count)];

            exitPlayer = player.transform.position;
        } else {
            exitPlayer = _playerExitPosition;
            newZone = true; 
        }

        if (newZone) {
            float minDist = 10000000;
            int finalIndex = -1; 

            for (int i = 0; i < lists.Count; i++) {
                for (int j = 0; j < lists[i].Count; j++) {
                    float dist = Vector2.Distance (lists [i] [j], exitPlayer);
                    if (dist < minDist) { 
                        finalIndex = i; 
                        minDist = dist;
                    }
                }
            }

            // finalIndex stays -1 only when every piece is empty.
            if (finalIndex == -1) {
                Debug.LogError("GetZoneToKeep, Lists are empty : zone " + OwnerID);
                return new List<Vector2>(); 
            }

            return lists[finalIndex];

        } else {
            List<Vector2> newList = new List<Vector2>();
            for (int i = 0; i < lists.Count; i++) {
                if (ManualPointsContain (lists [i], exitPlayer) || MeshUtils.IsPointInside(exitPlayer, lists [i])) {
                    newList = lists [i];
                    break; 
                }
            }

            return newList; 
        }
    }

    /// <summary>
    /// Instantiates a Dot marker at a world position, tinted and sorted by nameIndex. It is
    /// parented to this zone after positioning, so it keeps that world position, and is tracked in
    /// dots so the next rebuild destroys it.
    /// </summary>
    public UnityEngine.GameObject CreateDots(Color color, int nameIndex, Vector2 position, int index)
    {
        GameObject trail = Instantiate (Dot); 
        trail.transform.position = position; 
        trail.name = "Dot_" + nameIndex + " - " + index;
        trail.GetComponent<SpriteRenderer> ().color = color;
        trail.GetComponent<SpriteRenderer> ().sortingOrder = nameIndex;

        trail.transform.parent = transform; 
        dots.Add(trail);

        return trail; 
    }

    /// <summary>
    /// Tests against the current outline; other zones call this from their CutZone.
    /// </summary>
    public bool IsPointInside(Vector3 aLocalPoint)
    {
        return MeshUtils.IsPointInside(aLocalPoint, zonePoints);
    }

    /// <summary>
    /// Sign test for a point in a triangle: a and b are the point's two barycentric weights scaled
    /// by d, twice the signed area. Example: triangle (0,0), (1,0), (0,1) with p (0.25,0.25) gives
    /// a = 0.25, b = 0.25, d = 1, so it is inside. Points on the edges through p0 are excluded (a
    /// or b is 0); points on edge p1 to p2 count as inside.
    /// </summary>
    public bool PointInTriangle(Vector2 p, Vector2 p0, Vector2 p1, Vector2 p2)
    {
        float a = p0.y * p2.x - p0.x * p2.y + (p2.y - p0.y) * p.x + (p0.x - p2.x) * p.y;
        float b = p0.x * p1.y - p0.y * p1.x + (p0.y - p1.y) * p.x + (p1.x - p0.x) * p.y;

        // Sign of determinants differ: point outside
        if ((a < 0) != (b < 0))
            return false;

        float d = (-p1.y * p2.x + p0.y * (p2.x - p1.x) + p0.x * (p1.y - p2.y) + p1.x * p2.y);

        // Flips all three signs for a clockwise triangle so the same comparison works for both
        // windings.
        if (d < 0)
        {
            a = -a;
            b = -b;
            d = -d;
        }

        return a > 0 && b > 0 && (a + b) <= d;
    }

    /// <summary>
    /// Area of whatever mesh the MeshFilter holds now.
    /// </summary>
    public float GetMeshArea()
    {
        return MeshUtils.GetMeshArea(GetComponent<MeshFilter>().mesh);
    }

    public void OnPlayerEnter(Player p)
    {
        // No duplicate check, so the same player can be listed twice.
        _playersInZone.Add(p); 
    }

    public void OnPlayerExit(Player p)
    {
        // Remove takes out only the first occurrence.
        if (_playersInZone.Contains(p)) {
            _playersInZone.Remove(p); 
        }
    }
}
