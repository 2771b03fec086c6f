using System;
using UnityEngine;

// Event handler delegate
[Serializable]
public delegate void EZValueChangedDelegate(IUIObject obj);
