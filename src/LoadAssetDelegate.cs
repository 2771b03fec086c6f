/*
 * Delegate type that takes a path string and a Type and returns a Unity Object.
 */
using System;
using UnityEngine;

public delegate UnityEngine.Object LoadAssetDelegate(string path, Type type);
