/*
 * Asset of one level's settings: order, player count, icon, playground scale.
 */
using UnityEngine;

public class LevelData : ScriptableObject
{
	public int m_Order;
	public int m_PlayerCount = 14;
	public Sprite m_LevelIcon;
	public float m_PlaygroundScale = 1;
}
