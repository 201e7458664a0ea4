using UnityEngine;

// Base class for GUI scripts, whose rects are laid out for one fixed design resolution
public class BaseGUI : BaseScript
{
    public const float DesignWidth = 1024;
    public const float DesignHeight = 768;

    // Maps a rect laid out for the design resolution onto the current screen size
    public static Rect Scale(Rect rect)
    {
        float scaleX = Screen.width / DesignWidth;
        float scaleY = Screen.height / DesignHeight;
        return new Rect(rect.x * scaleX, rect.y * scaleY, rect.width * scaleX, rect.height * scaleY);
    }
}
