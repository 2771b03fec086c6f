// Stand-in for the device-to-device link plug-in between two phones. Here the other phone is this
// same program: each packet arrives at once at the NetworkController receiver that matches the
// Send method it came from, as it would on the other phone.
public static class DeviceLink {
  public static void SendServerBytes(byte[] bytes) { NetworkController.RecievedServerBytes(bytes); }
  public static void SendClientBytes(byte[] bytes) { NetworkController.RecievedClientBytes(bytes); }
  public static void SendName(byte[] bytes) { NetworkController.RecievedName(bytes); }
  public static void SendServerInt(byte[] bytes) { NetworkController.RecievedServerInt(bytes); }
}
