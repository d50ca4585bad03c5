using UnityEngine;

public class UIRect : MonoBehaviour { }
public class UIBasicSprite : UIWidget { }
public class UIWidgetContainer : MonoBehaviour { }
public class UITweener : MonoBehaviour { }
