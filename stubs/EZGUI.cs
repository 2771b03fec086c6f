// Stand-in for the EZ GUI menu library: the button, panel and panel manager members that
// GameController calls, keeping their state, and the types that the interface and delegate files
// of src/ name, with no members since nothing calls any.
using UnityEngine;

public class UIButton : MonoBehaviour {
  public Color color;
  bool hidden;

  public void Hide(bool tf) { hidden = tf; }
  public bool IsHidden() { return hidden; }
  public void SetColor(Color c) { color = c; }
}

public class UIBtnChangePanel : UIButton {}
public class UIPanel : MonoBehaviour {}

public class UIPanelManager : MonoBehaviour {
  public UIPanel CurrentPanel;
  public void BringIn(UIPanel panel) { CurrentPanel = panel; }
}

public interface IUIObject {}
public interface IKeyFocusable {}
public interface IEZDragDrop {}
public class EZDragDropParams {}
public struct POINTER_INFO {}
public class SpriteRoot { public enum ANCHOR_METHOD {} }
public class TextureAnim {}
public class CSpriteFrame {}
