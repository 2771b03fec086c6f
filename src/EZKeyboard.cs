/*
 * Declares a serializable delegate type that takes one IKeyFocusable control.
 */
using System;
using UnityEngine;

[Serializable]
public delegate void EZKeyboardCommitDelegate(IKeyFocusable control);
