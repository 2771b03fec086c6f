/*
 * Contract for an object with a readable and writable boolean Value and a name.
 */
using UnityEngine;

public interface IRadioButton {
  bool Value { get; set; }
  string name { get; set; }
}
