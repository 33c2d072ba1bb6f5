using System;
using System.Collections;
using System.IO;
using UnityEngine;

// Takes the app's screenshots as PNG files under GlobalSetting.GetSaveShotPath() and keeps what
// the share reward request reports. Its coroutines run on CoroutineProvider.
public class ScreenshotManager
{
	public static ScreenshotManager sInstance = new ScreenshotManager();

	// Sent with the share reward request: the role, "0" role/download, "1" expression, "2" camera,
	// and the action id or "".
	public string share_role_id = string.Empty;
	public string share_source = "0";
	public string share_animation_id = string.Empty;

	// The camera scene's title and the number of its current shot (mianCameraShotImage{N}.png).
	public string CameraSceneImageTitle = string.Empty;
	public int CameraSceneImageNumber = 0;

	// Frames written by the last expression capture (expressionShotImage0..N-1.png).
	public int AniShotCount = 0;

	// Capture rectangle of the expression share and of the head portrait, in screen pixels.
	public Vector2 ExpressionShareScreenBeginPoint;
	public float ExpressionShareScreenW;
	public float ExpressionShareScreenH;

	IRole role;
	uint animationId;

	public void SetRole(IRole role)
	{
		this.role = role;
	}

	public void SetAnimationId(uint animationId)
	{
		this.animationId = animationId;
	}

	// A new photo session: numbering starts again at 0, with no title and no old shots.
	public void BeforeCameraSceneClean()
	{
		CameraSceneImageNumber = 0;
		CameraSceneImageTitle = string.Empty;
		foreach (string file in Directory.GetFiles(GlobalSetting.GetSaveShotPath(), "mianCameraShotImage*.png"))
		{
			File.Delete(file);
		}
	}

	public IEnumerator MainScreenShot(GameObject window)
	{
		yield return new WaitForEndOfFrame();
		SaveShot(0, 0, Screen.width, Screen.height, "mainscreenshot.png");
		window.SendMessage("GetScreenShotSuccess");
	}

	// The window has posed the role and hidden its buttons; the pose shows from the next frame.
	public IEnumerator ChangeRoleScreenShot(GameObject window)
	{
		yield return null;
		yield return new WaitForEndOfFrame();
		SaveShot(0, 0, Screen.width, Screen.height, "changeRoleShotImage.png");
		window.SendMessage("GetScreenShotSuccess");
	}

	public IEnumerator HeadScreenShot()
	{
		yield return new WaitForEndOfFrame();
		SaveShot(ExpressionShareScreenBeginPoint.x, ExpressionShareScreenBeginPoint.y, ExpressionShareScreenW, ExpressionShareScreenH, "headShotImage.png");
	}

	// The full-width band between the screen heights a and b, then the window's GoShow.
	public IEnumerator CutMainImage(GameObject window, float a, float b)
	{
		yield return new WaitForEndOfFrame();
		SaveShot(0, Math.Min(a, b), Screen.width, Math.Abs(b - a), "mianCameraShotImage" + CameraSceneImageNumber + ".png");
		window.SendMessage("GoShow");
	}

	public void AnimationScreenShotOneImage(GameObject window)
	{
		AnimationScreenShotOneImage(window, ActionAnimationConfig.GetActionAnimation(animationId));
	}

	// A still of the role held at the action's pause frame.
	public void AnimationScreenShotOneImage(GameObject window, IActionAnimation action)
	{
		CoroutineProvider.sInstance.StartCoroutine(ExpressionShot(action, true));
	}

	public void AnimationScreenShot(GameObject window)
	{
		AnimationScreenShot(window, ActionAnimationConfig.GetActionAnimation(animationId));
	}

	// Ten frames a second over the action's clip, for an animated picture.
	public void AnimationScreenShot(GameObject window, IActionAnimation action)
	{
		CoroutineProvider.sInstance.StartCoroutine(ExpressionShot(action, false));
	}

	IEnumerator ExpressionShot(IActionAnimation action, bool still)
	{
		bool play = role != null && action != null;
		if (play)
		{
			if (still)
			{
				role.Play(action, action.PauseFrames);
				role.Stop();
			}
			else
			{
				role.Play(action, 0f);
			}
		}
		yield return null;
		int count = 1;
		if (!still)
		{
			float length = 1f;
			if (play && role.GetAnimator() != null)
			{
				AnimationInfo[] info = role.GetAnimator().GetCurrentAnimationClipState(0);
				if (info.Length > 0)
				{
					length = info[0].clip.length;
				}
			}
			count = Math.Max(1, (int)(length * 10));
		}
		for (int i = 0; i < count; i++)
		{
			yield return new WaitForEndOfFrame();
			SaveShot(ExpressionShareScreenBeginPoint.x, ExpressionShareScreenBeginPoint.y, ExpressionShareScreenW, ExpressionShareScreenH, "expressionShotImage" + i + ".png");
			if (i < count - 1)
			{
				yield return new WaitForSeconds(0.1f);
			}
		}
		AniShotCount = count;
		if (still && action != null && role != null)
		{
			role.Play(action);
		}
		// The share sheet, once closed, unlocks the window's buttons (AndroidAndIOSManager.CloseTheLoading).
		ShareSDKManager.sInstance.Share(1, AniShotCount);
	}

	// Reads the rectangle (kept inside the screen, at least one pixel) and writes it as a PNG.
	void SaveShot(float x, float y, float w, float h, string fileName)
	{
		int left = Math.Max(0, Math.Min((int)x, Screen.width - 1));
		int bottom = Math.Max(0, Math.Min((int)y, Screen.height - 1));
		int width = Math.Max(1, Math.Min((int)w, Screen.width - left));
		int height = Math.Max(1, Math.Min((int)h, Screen.height - bottom));
		Texture2D tex = new Texture2D(width, height, TextureFormat.ARGB32, false);
		tex.ReadPixels(new Rect(left, bottom, width, height), 0, 0, false);
		tex.Apply();
		File.WriteAllBytes(GlobalSetting.GetSaveShotPath() + "/" + fileName, tex.EncodeToPNG());
	}
}
