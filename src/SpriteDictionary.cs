using System;
using System.Collections.Generic;
using UnityEngine;

// Sprite name to sprite, filled in the inspector.
[Serializable]
public class SpriteDictionary : Dictionary<string, Sprite>
{
}
