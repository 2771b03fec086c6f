// Stand-in for the Etcetera plug-in's Android alert: the device's dialog is printed instead.
using System;

public class EtceteraAndroid {
  public static void showAlert(string title, string message, string positiveButton) {
    Console.WriteLine("alert: " + title + " / " + message + " [" + positiveButton + "]");
  }
}
