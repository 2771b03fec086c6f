/*
 * Mirrors match state between two devices through DeviceLink. SendServerBytes packs the home
 * striker, visitor striker and puck positions into nine floats (36 bytes). The static
 * RecievedServerBytes unpacks them, negating x and z and swapping the two strikers so the receiver
 * sees the table from the opposite end. SendClientBytes and RecievedClientBytes do the same for
 * one touch point, which is stored in GameController._ClientTouch. Every position goes through
 * GameController.Instance, which must already exist.
 */
using UnityEngine;
using System;
using System.Text;

public class NetworkController : MonoBehaviour {
  public static NetworkController Instance;
  public NetworkController() {
  }
  
	void Awake() {
	  // Renames the GameObject to the class name, NetworkController.
	  name = GetType().ToString();
		Instance = this;
	}
	
  public void SendServerBytes()
  {     
    Vector3 position = GameController.Instance._StrikerHomeTransform.position;
      
    // Layout: bytes 0-11 hold the home striker, 12-23 the visitor striker and 24-35 the puck, each
    // as x, y, z floats.
    Byte[] byteArray = new Byte[(sizeof(float) * 3) * 3];
    
    // BitConverter uses the platform's byte order on both the sending and receiving side, so both
    // devices must share that order.
    System.Buffer.BlockCopy(BitConverter.GetBytes(position.x), 0, byteArray, 0, sizeof(float));
    System.Buffer.BlockCopy(BitConverter.GetBytes(position.y), 0, byteArray, sizeof(float), sizeof(float));
    System.Buffer.BlockCopy(BitConverter.GetBytes(position.z), 0, byteArray, sizeof(float)*2, sizeof(float));
    
    position = GameController.Instance._StrikerVisitorTransform.position;
    
    System.Buffer.BlockCopy(BitConverter.GetBytes(position.x), 0, byteArray, sizeof(float)*3, sizeof(float));
    System.Buffer.BlockCopy(BitConverter.GetBytes(position.y), 0, byteArray, sizeof(float)*4, sizeof(float));
    System.Buffer.BlockCopy(BitConverter.GetBytes(position.z), 0, byteArray, sizeof(float)*5, sizeof(float));
    
    position = GameController.Instance._PuckTransform.position;
    
    System.Buffer.BlockCopy(BitConverter.GetBytes(position.x), 0, byteArray, sizeof(float)*6, sizeof(float));
    System.Buffer.BlockCopy(BitConverter.GetBytes(position.y), 0, byteArray, sizeof(float)*7, sizeof(float));
    System.Buffer.BlockCopy(BitConverter.GetBytes(position.z), 0, byteArray, sizeof(float)*8, sizeof(float));
    
    DeviceLink.SendServerBytes(byteArray);
		print("SendServerBytes" + Time.realtimeSinceStartup);
	}

	
	/// <summary>
	/// Expects at least 36 bytes in the SendServerBytes layout.
	/// </summary>
	public static void RecievedServerBytes(byte[] bytes)
  {        
    Vector3 position = new Vector3();
    
    position.x = BitConverter.ToSingle(bytes, 0);
    // Negating x and z turns the sender's view half a turn: a puck sent at (2, 24, -5) lands at
    // (-2, 24, 5), with y unchanged.
    position.x *= -1;
    position.y = BitConverter.ToSingle(bytes, sizeof(float));
    position.z = BitConverter.ToSingle(bytes, sizeof(float) * 2);
    position.z *= -1;
    // The sender's home striker becomes this device's visitor striker, and the reverse happens
    // below.
    GameController.Instance._StrikerVisitorTransform.position = position;
    
    position.x = BitConverter.ToSingle(bytes, sizeof(float) * 3);
    position.x *= -1;
    position.y = BitConverter.ToSingle(bytes, sizeof(float) * 4);
    position.z = BitConverter.ToSingle(bytes, sizeof(float) * 5);
    position.z *= -1;
    GameController.Instance._StrikerHomeTransform.position = position;
    
    position.x = BitConverter.ToSingle(bytes, sizeof(float) * 6);
    position.x *= -1;
    position.y = BitConverter.ToSingle(bytes, sizeof(float) * 7);
    position.z = BitConverter.ToSingle(bytes, sizeof(float) * 8);
    position.z *= -1;
    GameController.Instance._PuckTransform.position = position;
  
		print("RecievedServerBytes " + Time.realtimeSinceStartup);
  }
	
  public void SendClientBytes(Vector3 touch)
  {     
    // Twelve bytes: the touch's x, y and z as floats.
    Byte[] byteArray = new Byte[(sizeof(float) * 3)];
    
    System.Buffer.BlockCopy(BitConverter.GetBytes(touch.x), 0, byteArray, 0, sizeof(float));
    System.Buffer.BlockCopy(BitConverter.GetBytes(touch.y), 0, byteArray, sizeof(float), sizeof(float));
    System.Buffer.BlockCopy(BitConverter.GetBytes(touch.z), 0, byteArray, sizeof(float)*2, sizeof(float));
        			
    DeviceLink.SendClientBytes(byteArray);
		print("SendClientBytes" + Time.realtimeSinceStartup);
	}
	
	/// <summary>
	/// Expects 12 bytes and mirrors x and z as RecievedServerBytes does, so the point lands in this
	/// device's table coordinates.
	/// </summary>
	public static void RecievedClientBytes(byte[] bytes)
  {
    Vector3 touch = new Vector3();
    
    touch.x = BitConverter.ToSingle(bytes, 0);
    touch.x *= -1;
    touch.y = BitConverter.ToSingle(bytes, sizeof(float));
    touch.z = BitConverter.ToSingle(bytes, sizeof(float) * 2);
    touch.z *= -1;
    
    GameController.Instance._ClientTouch = touch;
		print("RecievedClientBytes");
  }
  
	public void SendName(string name)
	{
    // UTF-8 keeps non-ASCII names intact, and RecievedName decodes with the same encoding.
    Byte[] byteArray = Encoding.UTF8.GetBytes(name);
    DeviceLink.SendName(byteArray);
	}
	
	public static void RecievedName(byte[] bytes)
	{
    string name = Encoding.UTF8.GetString(bytes);
	}
	
	
	public void SendServerInt(int number)
	{
    // Four bytes in the platform's byte order.
    Byte[] byteArray = new Byte[sizeof(int)];
    
    System.Buffer.BlockCopy(BitConverter.GetBytes(number), 0, byteArray, 0, sizeof(int));
    DeviceLink.SendServerInt(byteArray);
	}
	
	public static void RecievedServerInt(byte[] bytes)
	{    
	}
}
