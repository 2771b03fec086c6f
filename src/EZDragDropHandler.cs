/*
 * Declares the serializable EZDragDropDelegate, which takes an EZDragDropParams, and the
 * EZDragDropEvent enum of seven values.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public delegate void EZDragDropDelegate(EZDragDropParams parms);

[Serializable]
public enum EZDragDropEvent {
  Begin, 
  Update, 
  DragEnter, 
  DragExit, 
  Cancelled,
  CancelDone,
  Dropped
}
