using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the sound effects, each clip once, through one AudioSource kept across scenes.
/// The clips load from Resources/Sounds/&lt;Name&gt;.
/// </summary>
public class Sound : MonoBehaviour
{
    private static Sound s_instance = null;

    private AudioSource m_source;
    private Dictionary<string, AudioClip> m_clips = new Dictionary<string, AudioClip>();

    /// <summary>
    /// Creates the sound object on first use (and again after it was destroyed).
    /// </summary>
    public static Sound Get()
    {
        if (!s_instance)
        {
            GameObject gameObject = new GameObject("Sound");
            DontDestroyOnLoad(gameObject);

            s_instance = gameObject.AddComponent<Sound>();
            s_instance.m_source = gameObject.AddComponent<AudioSource>();
        }

        return s_instance;
    }

    /// <summary>
    /// The plain click; false gives the softer one that the dialog and slot buttons use.
    /// </summary>
    public void PlayClick(bool normal)
    {
        Play(normal ? "Click" : "ClickSoft");
    }

    public void PlayClick()
    {
        PlayClick(true);
    }

    public void PlayMiss() { Play("Miss"); }
    public void PlayDead() { Play("Dead"); }
    public void PlayEat() { Play("Eat"); }
    public void PlayHeal() { Play("Heal"); }
    public void PlayInventory() { Play("Inventory"); }
    public void PlayDash() { Play("Dash"); }
    public void PlayCoin() { Play("Coin"); }
    public void PlayUp1() { Play("Up1"); }
    public void PlayAttack() { Play("Attack"); }
    public void PlayPoison() { Play("Poison"); }
    public void PlayDoor() { Play("Door"); }
    public void PlayEquip() { Play("Equip"); }
    public void PlayThrow() { Play("Throw"); }
    public void PlayMove() { Play("Move"); }
    public void PlayWin() { Play("Win"); }
    public void PlayBoss() { Play("Boss"); }

    private void Play(string name)
    {
        AudioClip clip = null;
        if (!m_clips.TryGetValue(name, out clip))
        {
            clip = Resources.Load<AudioClip>("Sounds/" + name);
            m_clips.Add(name, clip);
        }

        // A missing clip is skipped.
        if (clip != null)
        {
            m_source.PlayOneShot(clip);
        }
    }
}
