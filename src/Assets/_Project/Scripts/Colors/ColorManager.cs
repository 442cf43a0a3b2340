/*
 * Holds a fixed palette of fifteen color slots, each with a main, shadow and score shade, and
 * hands out slot indexes from a shared pool. Awake fills the pool with every index and then picks
 * a random color for the player. GetRandomColorIndex takes indexes out of the pool and
 * DeregisterColorIndex puts them back. When the player's color is set, any player in ZoneManager
 * already holding that index is killed, and the index is taken out of the pool.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ColorManager : MonoBehaviour
{
    public static ColorManager Instance;

    /// <summary>
    /// Main palette. The shadow and score arrays below are read with the same index, so all three
    /// must keep the same length and order.
    /// </summary>
    uint[] _colors = new uint[]
    {
        0x3EA8FB,
        0xB7B7B7,
        0x383838,
        0xAFE635,
        0x0074A6,
        0xF08A0C,
        0xFC4A3C,
        0xFF88A5,
        0xE069DB,
        0xE54C99,
        0x9B37E4,
        0xFFCC00,
        0x008B55,
        0x33CCCC,
        0x3BD275
    };

    uint[] _shadowColors = new uint[]
    {
        0x2F7EBD,
        0x919191,
        0x242424,
        0x86B027,
        0x005B82,
        0xE16D38,
        0xC93B30,
        0xD66484,
        0xB04DAC,
        0xB03A76,
        0x7A28B5,
        0xFFA22F,
        0x006940,
        0x289E9E,
        0x299151
    };

    uint[] _scoreColors = new uint[]
    {
        0x2A70A8,
        0x727272,
        0x000000,
        0x789E23,
        0x004D6E,
        0xC9582E,
        0xA83127,
        0xBF5876,
        0x994396,
        0x943163,
        0x6C24A1,
        0xF08A0C,
        0x005735,
        0x2F8A8A,
        0x26874B
    };

    /// <summary>
    /// Slot indexes not yet handed out. It starts as 0 to 14 and gets no duplicates, because
    /// DeregisterColorIndex checks before adding.
    /// </summary>
    List<int> _colorsIndexAvailable = new List<int>();
    /// <summary>
    /// -1 means the player has no color yet, which lets both setters skip returning an old index to
    /// the pool.
    /// </summary>
    int _playerColorIndex = -1;
    public int PlayerColorIndex
    {
        get
        {
            return _playerColorIndex;
        }
    }

    void Awake()
    {
        // Only the first instance becomes the singleton, but a later one still builds its own pool
        // and picks a color.
        if (Instance == null) Instance = this;

        for (int i = 0; i < _colors.Length; ++i)
        {
            _colorsIndexAvailable.Add(i);
        }

        SetPlayerColor();
    }

    public int SetPlayerColor()
    {
        if (_playerColorIndex >= 0)
        {
            DeregisterColorIndex(_playerColorIndex);
        }

        // The int overload excludes the upper bound, so with 15 colors this yields 0 to 14. It can
        // pick the previous index, which was just put back in the pool and is removed again below.
        _playerColorIndex = UnityEngine.Random.Range(0, _colors.Length);

        // If another player/bot had the same color, kill him
        if (ZoneManager.instance != null)
        {
            // Matches are collected first and killed in a second pass, so the Players enumeration
            // is not altered while it runs if Die changes that collection.
            List<Player> playersToKill = new List<Player>();
            foreach (Player player in ZoneManager.instance.Players)
            {
                if (player.PlayerZone.IndexColor == _playerColorIndex)
                    playersToKill.Add(player);
            }

            // Me siento mal asi que lo hago en 2 bracles
            foreach (Player player in playersToKill)
            {
                player.Die(true);
            }
        }

        if (_colorsIndexAvailable.Contains(_playerColorIndex))
        {
            _colorsIndexAvailable.Remove(_playerColorIndex);
        }

        return _playerColorIndex;
    }

    public void SetPlayerSpecificColor(int index)
    {
        if (_playerColorIndex >= 0)
        {
            DeregisterColorIndex(_playerColorIndex);
        }

        // Out-of-range input is clamped rather than rejected: with 15 colors, 20 becomes 14 and -3
        // becomes 0.
        _playerColorIndex = Mathf.Clamp(index, 0, _colors.Length - 1);

        // If another player/bot had the same color, kill him
        if (ZoneManager.instance != null)
        {
            List<Player> playersToKill = new List<Player>();
            foreach (Player player in ZoneManager.instance.Players)
            {
                if (player.PlayerZone.IndexColor == _playerColorIndex)
                    playersToKill.Add(player);
            }

            // Me siento mal asi que lo hago en 2 bracles
            foreach (Player player in playersToKill)
            {
                player.Die(true);
            }
        }

        if (_colorsIndexAvailable.Contains(_playerColorIndex))
        {
            _colorsIndexAvailable.Remove(_playerColorIndex);
        }
        
    }

    public int GetRandomColorIndex()
    {
        int index = 0;
        // With an empty pool the method returns 0 and removes nothing.
        if (_colorsIndexAvailable.Count > 0)
        {
            index = _colorsIndexAvailable[UnityEngine.Random.Range(0, _colorsIndexAvailable.Count)];
            _colorsIndexAvailable.Remove(index);
        }
        
        return index;
    }

    public void DeregisterColorIndex(int index)
    {
        if (!_colorsIndexAvailable.Contains(index)) _colorsIndexAvailable.Add(index);
    }

    public Color GetColorForIndex(int index)
    {
        return ColorUtils.HexToColor(_colors[index], 1f);
    }

    public Color GetShadowColorForIndex(int index)
    {
        return ColorUtils.HexToColor(_shadowColors[index], 1f);
    }

    public Color GetScoreColorForIndex(int index)
    {
        return ColorUtils.HexToColor(_scoreColors[index], 1f);
    }

    /// <summary>
    /// Lists every slot from 0 to n-1 whether in use or not, so a position in this list equals its
    /// slot index.
    /// </summary>
    public List<int> GetPossibleColorIndexes()
    {
        List<int> indexes = new List<int>();
        for (int i = 0; i < _colors.Length; ++i)
        {
            indexes.Add(i);
        }
        return indexes;
    }
}
