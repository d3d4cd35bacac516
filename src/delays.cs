using UnityEngine;
using System;
using Boo.Lang;
using UnityScript.Lang;

[System.Serializable]
public enum delays {
    /// <summary>
    /// Members take implicit values 0, 1, 2; reordering them changes stored numbers.
    /// </summary>
    None,
    Normal,
    Many
}
