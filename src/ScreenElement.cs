/*
 * Draws one animated, fading texture and chains fades between elements. Update picks the current
 * frame's texture, advances alpha, and steps CurrentFrame every PausePeriod seconds while
 * IsPlaying; an owner calls DoGUI to draw. A completed fade-in holds for NextPause seconds, then
 * fades out, after which each element in NextScreens starts fading in.
 */
using UnityEngine;
 
public class ScreenElement : BaseGUI
{
	public Rect TextureRect;
	public Texture[] TexFrames;
	public bool IsPlaying;
    public float FadeTime;
	public ScreenElement[] NextScreens;
	public float NextPause;
    public float InitAlpha;

    public float PausePeriod = .2f;
	public bool IsLoop = true;
	
	public int CurrentFrame;

    float _curAlpha = 0.0f;
    bool _fadingIn = false;
    bool _fadingOut = false;
    bool _InHold = false;
    float  _pauseCounter ;
	float  _playCounter;
	Texture _currentTex = null;
	
	public void Start()
	{
        _curAlpha = InitAlpha;
	}
 
    void Update()
    {
		checkUpdateValidTexture();
        updateAlpha();
		if (IsPlaying) { 
			_playCounter += Time.deltaTime;
			// With PausePeriod 0.2 and 3 frames, the frame goes 0, 1, 2, then wraps to 0 if IsLoop
			// or stays on 2.
			if (_playCounter > PausePeriod) {
				_playCounter = 0;
				CurrentFrame++;
				if (CurrentFrame  >= TexFrames.Length) {
					if (IsLoop) {
						CurrentFrame = 0;
					} else {
						CurrentFrame = TexFrames.Length-1;
					}
				}			
				
			}
		}
 
    }
 
    public void DoGUI()
    {
        GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, _curAlpha);
		GUI.DrawTexture(BaseGUI.Scale(TextureRect), _currentTex, ScaleMode.StretchToFill, true, 0.5f);
    }

	private void checkUpdateValidTexture() {
		if (TexFrames != null && TexFrames.Length > 0 
			&& CurrentFrame >= 0 && CurrentFrame < TexFrames.Length) {
			_currentTex = TexFrames[CurrentFrame];
		}
	}
	
	public void StartFadeIn() { 
		_fadingIn = true;

	}
	
	public void StartFadeOut() { 
		_fadingOut = true;

		
	}

	private void updateAlpha() {

			if (_fadingIn) {
				// Alpha moves by 1/FadeTime per second, so FadeTime 2 takes two seconds from 0 to
				// 1.
				_curAlpha += Time.deltaTime/FadeTime;
				if (_curAlpha > 1) {
					_curAlpha = 1;
					_fadingIn = false;
					// The hold, and so the automatic fade-out, starts only when there are next
					// screens.
					if (NextScreens.Length > 0) {
						_InHold = true;
						_pauseCounter = 0;
					}
				}
			}
			else if (_fadingOut) { 
				_curAlpha -= Time.deltaTime/FadeTime;
				if (_curAlpha < 0) {
					_curAlpha = 0;
					_fadingOut = false;
					if (NextScreens.Length > 0) {
						for (int x = 0; x < NextScreens.Length; x++) { 
							NextScreens[x].StartFadeIn();
						}
					}
				}
			}
			else if (_InHold)
			{
				_pauseCounter += Time.deltaTime;
				if (_pauseCounter > NextPause)
				{
					_InHold = false;
					_fadingOut = true;
				}
			}
	}
}
