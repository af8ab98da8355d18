using System;

using UnityEngine;

/// <summary>
/// Sounds of one item; any of them may be null (the audio manager skips a null clip).
/// </summary>
[Serializable]
public class ItemSoundSetting
{
	#region
	[HideInInspector][SerializeField] private AudioClip	m_swapSound;							// swapped by the player
	[HideInInspector][SerializeField] private AudioClip	m_dropSound;							// lands after a drop
	[HideInInspector][SerializeField] private AudioClip	m_spawnSound;							// spawned
	[HideInInspector][SerializeField] private AudioClip	m_clickSound;							// clicked
	[HideInInspector][SerializeField] private AudioClip	m_popSound;								// popped
	[HideInInspector][SerializeField] private AudioClip	m_toPlayerGetSound;						// starts flying to the goal
	[HideInInspector][SerializeField] private AudioClip	m_playerGetSound;						// reaches the goal
	#endregion

	#region Get properties
	public AudioClip swapSound
	{
		get {
			return m_swapSound;
		}
	}

	public AudioClip dropSound
	{
		get {
			return m_dropSound;
		}
	}

	public AudioClip spawnSound
	{
		get {
			return m_spawnSound;
		}
	}

	public AudioClip clickSound
	{
		get {
			return m_clickSound;
		}
	}

	public AudioClip popSound
	{
		get {
			return m_popSound;
		}
	}

	public AudioClip toPlayerGetSound
	{
		get {
			return m_toPlayerGetSound;
		}
	}

	public AudioClip playerGetSound
	{
		get {
			return m_playerGetSound;
		}
	}
	#endregion
}
