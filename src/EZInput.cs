using System;
using UnityEngine;

// Event delegate
[Serializable] public delegate void EZInputDelegate(ref POINTER_INFO ptr);
