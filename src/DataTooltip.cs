/*
 * Tooltip entry pairing an id with its text; valid only when both strings are non-empty.
 */
using System;
using UnityEngine;

[System.Serializable]
public class DataTooltip : IData
{
    public string id;
    public string text;

    public bool IsValid()
    {
        return (0 < id.Length && 0 < text.Length);
    }

    public void PostSerialize()
    { }
}
