/*
 * Steers a bot through a queue of waypoints forming a loop: out of its zone, sideways, back
 * alongside, and home to the zone centre. Start must run first, since ChooseDestinations uses the
 * Player found there. GetCurrentDestination drops reached waypoints and plans a new loop when the
 * queue empties, so it always returns a point.
 */
using System.Collections.Generic;
using UnityEngine;

public class IA : MonoBehaviour
{
	public float MinLoopSize = 4;
	public float MaxLoopSize = 10;
	public float ReachDistance = 2;

	private Player _player;
	private List<Vector3> _destinations = new List<Vector3>();

	void Start()
	{
		_player = GetComponent<Player>();
		ChooseDestinations();
	}

	public Vector3 GetCurrentDestination()
	{
		// Drops every waypoint already within ReachDistance, which can be several in one call.
		while (_destinations.Count > 0 && Vector2.Distance(_destinations[0], transform.position) < ReachDistance)
		{
			_destinations.RemoveAt(0);
		}
		// The loop ended without coming back into the zone (it could not leave it): another one
		if (_destinations.Count == 0)
			ChooseDestinations();
		return _destinations[0];
	}

	// A short loop out of the zone, that comes back into it
	public void ChooseDestinations()
	{
		Zone zone = _player.Zone.GetComponent<Zone>();
		Vector3 home = new Vector3(zone.Offset.x, zone.Offset.y, 0);
		Vector3 start = transform.position;
		Vector3 outward = start - home;
		outward.z = 0;
		// A bot at its zone centre has no outward direction, so a random one is picked.
		if (outward.sqrMagnitude < 0.01f)
		{
			float angle = Random.Range(0f, 2f * Mathf.PI);
			outward = new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0);
		}
		outward = outward.normalized;
		// The side is perpendicular to outward, mirrored at random; for outward (1,0,0) it is
		// (0,-1,0) or (0,1,0).
		Vector3 side = Vector3.Cross(outward, Vector3.forward) * (Random.Range(0, 2) == 0 ? 1 : -1);
		// The loop size scales with the bot's x scale; for example, 6 at scale 1 puts the first
		// waypoint 6 units past the zone edge.
		float size = Random.Range(MinLoopSize, MaxLoopSize) * transform.localScale.x;
		Vector3 edge = start + outward * zone.Radius;

		_destinations.Clear();
		_destinations.Add(InPlayground(edge + outward * size));
		_destinations.Add(InPlayground(edge + outward * size + side * size));
		_destinations.Add(InPlayground(edge + side * size));
		_destinations.Add(home);
	}

	private Vector3 InPlayground(Vector3 position)
	{
		// Clamps the length from the world origin to 95% of the playground radius.
		return Vector3.ClampMagnitude(position, Playground.Instance.Radius * 0.95f);
	}
}
