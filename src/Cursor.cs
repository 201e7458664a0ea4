using UnityEngine;

[AddComponentMenu("Miscellaneous/Cursor")]
public class Cursor : BaseScript
{
    /// <summary>
    /// The most recently enabled cursor; cleared again when it is disabled.
    /// </summary>
    public static Cursor Current { get; private set; }
    
    public enum CursorType
    {
        GUI, // This should always be the first in the list for it to be the default value
        Point,
        Zoom,
        Head,
        Pull,
		HeadTilt,
        Paint
    }
    
	public CursorType CursorToShow = CursorType.Point;
	
	public bool IsFaded;
	public bool IsHidden;
	
	public Texture GUICursor;
	public Texture PointCursor;
	public Texture ZoomCursor;
	public Texture HeadCursor;
	public Texture HeadTiltCursor;
    public Texture PullCursor;
	public Texture PaintCursor;
	
	public Vector2 GUICursorSize = new Vector2(32, 32);
	public Vector2 GUICursorOffset = Vector2.zero;
	
	public Vector2 PointCursorSize = new Vector2(32, 32);
	public Vector2 PointCursorOffset = Vector2.zero;
	
	public Vector2 ZoomCursorSize = new Vector2(32, 32);
	public Vector2 ZoomCursorOffset = Vector2.zero;
	
	public Vector2 HeadCursorSize = new Vector2(32, 32);
	public Vector2 HeadCursorOffset = Vector2.zero;
	
	public Vector2 HeadTiltCursorSize = new Vector2(32, 32);
	public Vector2 HeadTiltCursorOffset = Vector2.zero;
	
	public Vector2 PullCursorSize = new Vector2(32, 32);
	public Vector2 PullCursorOffset = Vector2.zero;
	
	public Vector2 PaintCursorSize = new Vector2(32, 32);
	public Vector2 PaintCursorOffset = Vector2.zero;
	
	public float FadedAlpha = 0.5f;
	
	private CursorType _cursorToShow;
    private bool _isFaded;
	
	// Called when the object is enabled
	public void OnEnable()
	{
		// Disable the hardware cursor
		UnityEngine.Screen.showCursor = false;
        Current = this;
	}
	
	// Called when the object is disabled
	public void OnDisable()
	{
		// Restore the hardware cursor
		UnityEngine.Screen.showCursor = true;
        Current = null;
    }
	
	// Called each frame to update logic
	public void Update()
	{
		// Latch what other scripts requested since the last Update, then reset the requests below.
		// Any script that wants a cursor type or fading must set it again every frame.
		_cursorToShow = CursorToShow;
		_isFaded = IsFaded;
		
		// Set the next cursor to display
        if (CharacterGUI.Current != null && CharacterGUI.Current.RespondedToInput)
        {
            // The GUI cursor wins whenever the character GUI handled input.
            CursorToShow = CursorType.GUI;
        }
        else
        {
            CursorToShow = CursorType.Point;
        }

        // Fading lasts one frame unless it is requested again.
        IsFaded = false;
	}
	
	// Called to draw the GUI
	public void OnGUI()
	{
		// Make sure we're on top of everything
		GUI.depth = 0;
		
		// IsHidden is read directly, not latched like the type and fade.
		if (IsHidden)
		{
			return;
		}

        // Figure out which cursor to draw
        Texture cursorTex = GetCursorTexture();
        Vector2 cursorSize = GetCursorSize();
        Vector2 cursorOffset = GetCursorOffset();

        // Calculate the screen position of the cursor
        Vector3 mouse = ScreenToGuiPos(Input.mousePosition);
        // Centers the texture on the mouse, then shifts it by the offset. A 32x32 cursor at (100,
        // 200) with zero offset is drawn at (84, 184).
        Rect rect = new Rect(mouse.x - cursorSize.x / 2 + cursorOffset.x,
                             mouse.y - cursorSize.y / 2 + cursorOffset.y,
                             cursorSize.x, cursorSize.y);
		
		// Rotate the cursor if it's always pointing
		CharacterLogic localCharacter = CharacterLogic.LocalCharacter;
		CameraLogic cam = CameraLogic.LocalCamera;
        // Only the Point cursor rotates, and only when both the local character and the local
        // camera exist.
        if (_cursorToShow == CursorType.Point && localCharacter != null && cam != null)
        {
			// Get the direction the cursor is pointing
            Vector3 charScreenPos = ScreenToGuiPos(cam.camera.WorldToScreenPoint(localCharacter.transform.position));
			// Both points are in GUI space, where y grows downward. A mouse straight above the
			// character gives dir (0, -1), atan2 -90, and with +90 an angle of 0, so the texture
			// is drawn unrotated.
			Vector2 dir = mouse - charScreenPos;
			
			// Calculate the angle
			float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg + 90;
			
			// Rotate the cursor
			GUIUtility.RotateAroundPivot(angle, mouse);
        }
		
		// Apply alpha if the cursor is faded
		if (_isFaded)
		{
            // The fade takes precedence over the character GUI tint.
            GUI.color = new Color(1, 1, 1, FadedAlpha);
		}
        else if (CharacterGUI.Current != null)
        {
            GUI.color = CharacterGUI.Current.CurrentColor;
        }
		
		GUI.DrawTexture(rect, cursorTex);
	}
	
	/// <summary>
	/// These three lookups must stay in step. A new CursorType needs a case in each, or it falls to
	/// the default of no texture and zero size.
	/// </summary>
	private Texture GetCursorTexture()
	{
		switch (_cursorToShow)
		{
			case CursorType.GUI:
				return GUICursor;
			case CursorType.Point:
				return PointCursor;
			case CursorType.Zoom:
				return ZoomCursor;
			case CursorType.Head:
				return HeadCursor;
			case CursorType.HeadTilt:
				return HeadTiltCursor;
			case CursorType.Pull:
                return PullCursor;
            case CursorType.Paint:
                return PaintCursor;
			default:
				return null;
		}
	}
	
	private Vector2 GetCursorSize()
	{
		switch (_cursorToShow)
		{
			case CursorType.GUI:
				return GUICursorSize;
			case CursorType.Point:
				return PointCursorSize;
			case CursorType.Zoom:
				return ZoomCursorSize;
			case CursorType.Head:
				return HeadCursorSize;
			case CursorType.HeadTilt:
				return HeadTiltCursorSize;
			case CursorType.Pull:
                return PullCursorSize;
            case CursorType.Paint:
                return PaintCursorSize;
            default:
				return Vector2.zero;
		}
	}
	
	private Vector2 GetCursorOffset()
	{
		switch (_cursorToShow)
		{
			case CursorType.GUI:
				return GUICursorOffset;
			case CursorType.Point:
				return PointCursorOffset;
			case CursorType.Zoom:
				return ZoomCursorOffset;
			case CursorType.Head:
				return HeadCursorOffset;
			case CursorType.HeadTilt:
				return HeadTiltCursorOffset;
			case CursorType.Pull:
                return PullCursorOffset;
            case CursorType.Paint:
                return PaintCursorOffset;
            default:
				return Vector2.zero;
		}
	}
}
