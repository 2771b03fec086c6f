/*
 * Delegate type that takes a Unity Object and returns a string.
 */
using System;
using UnityEngine;

public delegate string GetAssetPathDelegate(UnityEngine.Object asset);
