/*
 * Keeps the round's players and zones. It spawns the human and the bots at free spots and holds
 * each new player in _spawning until its Start has given it a zone. Every read of Players first
 * moves ready players into the started list, so lookups, counts, sorting and the crown only see
 * started players. CheckEncompass kills zones swallowed by another zone, UpdateCrown marks the
 * leader every frame, and DeregisterZone also frees a zone's colour index.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ZoneManager : MonoBehaviour
{
	public static ZoneManager instance;

	public Zone ZonePrefab;
	public Player PlayerPrefab;

	// The players whose Start has given them their zone
	public List<Player> Players { get { AddStartedPlayers(); return _players; } }

	private List<Player> _players = new List<Player>();
	// Spawned players not started yet, with the human's colour at their spawn
	private Dictionary<Player, int> _spawning = new Dictionary<Player, int>();
	private List<Zone> _zones = new List<Zone>();
	/// <summary>
	/// Bot IDs start at 2 and the human always gets 1, which the forced crown looks up.
	/// </summary>
	private int _nextBotID = 2;

	void Awake()
	{
		instance = this;
	}

	void Update()
	{
		UpdateCrown();
	}

	public void RegisterZone(Zone zone, bool isPlayer)
	{
		// A zone that is already listed is not added again.
		if (!_zones.Contains(zone))
			_zones.Add(zone);
	}

	public void DeregisterZone(Zone zone)
	{
		_zones.Remove(zone);
		ColorManager.Instance.DeregisterColorIndex(zone.IndexColor);
	}

	public Player SpawnPlayer(bool isIA)
	{
		float zoneRadius = ZonePrefab.Radius;
		// Keeps a new zone 1.5 zone radii inside the edge; for example, playground 40 and zone 4
		// give a spawn radius of 34, and a zone that is too big gives 0.
		float spawnRadius = Mathf.Max(0, Playground.Instance.Radius - zoneRadius * 1.5f);
		Vector2 offset = Vector2.zero;
		// Tries up to 50 times; if no spot is free, the last offset tried is used anyway.
		for (int i = 0; i < 50; i++)
		{
			float angle = Random.Range(0f, 2f * Mathf.PI);
			// Taking the square root of a uniform value spreads spawns evenly over the disc's area
			// instead of bunching them at the centre; u = 0.25 gives a distance of 17 out of 34.
			float distance = Mathf.Sqrt(Random.Range(0f, 1f)) * spawnRadius;
			offset = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) * distance;
			if (IsFreeSpawn(offset, zoneRadius))
				break;
		}

		Zone zone = Instantiate(ZonePrefab);
		Player player = Instantiate(PlayerPrefab);

		int colorIndex = isIA ? ColorManager.Instance.GetRandomColorIndex() : ColorManager.Instance.PlayerColorIndex;
		player.OwnerID = isIA ? _nextBotID++ : 1;
		player.IsIA = isIA;
		player.Zone = zone.GetComponent<MeshFilter>();
		player.PlayerName = isIA ? NameManager.Instance.GetRandomName() : NameManager.Instance.GetPlayerName();
		player.transform.position = new Vector3(offset.x, offset.y, 0);

		zone.OwnerID = player.OwnerID;
		zone.Owner = player;
		zone.Offset = offset;
		zone.IsPlayer = !isIA;
		zone.IndexColor = colorIndex;
		zone.Color = ColorManager.Instance.GetColorForIndex(colorIndex);
		zone.ShadowColor = ColorManager.Instance.GetShadowColorForIndex(colorIndex);
		zone.ScoreColor = ColorManager.Instance.GetScoreColorForIndex(colorIndex);

		// Records the human's colour now, so that AddStartedPlayers can tell whether the human
		// changed colour before this player started.
		_spawning.Add(player, ColorManager.Instance.PlayerColorIndex);
		return player;
	}

	private void AddStartedPlayers()
	{
		if (_spawning.Count == 0)
			return;
		// Iterates over a copy of the keys, because entries are removed both here and by nested
		// calls.
		foreach (Player p in new List<Player>(_spawning.Keys))
		{
			// Skips one still waiting for its Start, or one a nested read took in (the colour's rule reads Players)
			if ((p != null && p.PlayerZone == null) || !_spawning.Remove(p, out int playerColorAtSpawn) || p == null)
				continue;
			_players.Add(p);
			// The human took this bot's colour while it was spawning: the colour's rule kills it
			int playerColor = ColorManager.Instance.PlayerColorIndex;
			if (p.IsIA && p.PlayerZone.IndexColor == playerColor && playerColorAtSpawn != playerColor)
				ColorManager.Instance.SetPlayerSpecificColor(playerColor);
		}
	}

	private bool IsFreeSpawn(Vector2 position, float zoneRadius)
	{
		// Players is read before the enumeration starts, so the players it promotes have already
		// left _spawning and are not checked twice.
		foreach (Player p in _spawning.Keys.Concat(Players))
		{
			if (p == null || p.Zone == null)
				continue;
			Zone z = p.Zone.GetComponent<Zone>();
			// Too close: the centres are less than 2.5 zone radii apart, for example under 10 with
			// a zone radius of 4.
			if (Vector2.Distance(z.Offset, position) < zoneRadius * 2.5f)
				return false;
		}
		foreach (Zone z in _zones)
		{
			// Zones with no points are skipped.
			if (z.GetPoints() != null && z.IsPointInside(position))
				return false;
		}
		return true;
	}

	public void DeregisterPlayer(Player player, bool updateRanking)
	{
		// Removes the player from both lists, since it may still be spawning.
		_spawning.Remove(player);
		Players.Remove(player);
		if (updateRanking && UIManager.Instance != null)
			UIManager.Instance.UpdateRanking();
	}

	public Player GetPlayerByID(int id)
	{
		// Searches started players only, returning the first match, or null if no player has that
		// id.
		return Players.Find(p => p != null && p.OwnerID == id);
	}

	public int GetNbPlayers()
	{
		// Counts bots only, whether started or still spawning; the human is left out.
		return Players.FindAll(p => p.IsIA).Count + _spawning.Keys.Count(p => p != null && p.IsIA);
	}

	public List<Player> GetSortedPlayerList()
	{
		List<Player> sorted = Players.FindAll(p => p != null && p.PlayerZone != null);
		// Sorts by descending ZonePercent: 30, 12 and 45 come out as 45, 30, 12.
		sorted.Sort((p1, p2) => p2.ZonePercent.CompareTo(p1.ZonePercent));
		return sorted;
	}

	// Kills every other zone lying entirely inside the given one
	public void CheckEncompass(Zone zone)
	{
		// Iterates over a snapshot, so Die calls that change _zones cannot break the loop.
		foreach (Zone other in _zones.ToArray())
		{
			// A zone that a cut left with no points is wholly covered
			if (other == zone || other.IsDestroyed || other.GetPoints() == null)
				continue;
			// An empty but non-null point list passes TrueForAll, so that zone is killed too.
			if (other.GetPoints().TrueForAll(point => zone.IsPointInside(point)))
			{
				Player owner = GetPlayerByID(other.OwnerID);
				// A dead human waiting on the revive offer is left to its answer
				if (owner != null && !owner.gameObject.activeSelf)
					continue;
				// A zone whose owner is not among the started players dies on its own.
				if (owner != null)
					owner.Die(true);
				else
					other.Die();
			}
		}
	}

	private void UpdateCrown()
	{
		Player king = null;
		// With the crown disabled, king stays null and every crown is turned off below.
		if (!GameManager.instance.CrownDisabled)
		{
			if (GameManager.instance.ForceCrownOnPlayer)
				king = GetPlayerByID(1);
			else
			{
				List<Player> sorted = GetSortedPlayerList();
				if (sorted.Count > 0)
					king = sorted[0];
			}
		}

		foreach (Player p in Players)
		{
			if (p == null)
				continue;
			// An inactive king is not marked and shows no crown.
			bool isKing = p == king && p.gameObject.activeInHierarchy;
			p.IsKing = isKing;
			// Toggles the crown only when its state changes.
			if (p.Crown != null && p.Crown.activeSelf != isKing)
				p.Crown.SetActive(isKing);
		}
	}
}
