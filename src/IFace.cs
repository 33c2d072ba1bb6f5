using System.Collections.Generic;
using UnityEngine;

// The face layer of a role (under IRole.neckObject). The normal face is the role's own eyes
// (leftEyeObject3/rightEyeObject3) with the face Animator blinking; an expression puts its parts
// on the slots below, by the part's pos, for LoopTime seconds and then the normal face returns.
public class IFace : MonoBehaviour
{
	public UISprite leftEyeObject3 = null;
	public UISprite rightEyeObject3 = null;

	// Expression slots, one per EmExpressionAnmationPos.
	public UISprite leftEyeObject = null;
	public UISprite rightEyeObject = null;
	public UISprite leftEyebrowObject = null;
	public UISprite rightEyebrowObject = null;
	public UISprite mouthObject = null;
	public UISprite decorationObject = null;

	Animator faceAnimator;
	bool showExpression = false;

	void Start()
	{
		if (!showExpression)
		{
			HideParts();
		}
	}

	public void SetRole(IRole role)
	{
		faceAnimator = role.neckObject.GetComponentInChildren<Animator>();
	}

	// An unknown id (0, 11111, ...) shows the normal face.
	public void LoadExpression(uint expressionId)
	{
		CancelInvoke("ShowNormalFace");
		IExpressionAnimation expression = ExpressionAnimationConfig.GetExpressionAnimation(expressionId);
		if (expression == null)
		{
			ShowNormalFace();
			return;
		}
		HideParts();
		UIAtlas atlas = null;
		GameObject atlasObject = Resources.Load(GlobalSetting.RoleAtlasResources + expression.AnimationAtlas, typeof(GameObject)) as GameObject;
		if (atlasObject != null)
		{
			atlas = atlasObject.GetComponent<UIAtlas>();
		}
		foreach (KeyValuePair<byte, IExpressionComponent> kvp in expression.ExpressionComDic)
		{
			UISprite part = GetPart(kvp.Key);
			if (part == null)
			{
				continue;
			}
			part.gameObject.SetActive(true);
			if (atlas != null)
			{
				part.atlas = atlas;
			}
			part.spriteName = kvp.Value.SpriteName;
			part.transform.localPosition = new Vector3(kvp.Value.CoordinateX, kvp.Value.CoordinateY, part.transform.localPosition.z);
			part.MakePixelPerfect();
		}
		// Expression eyes cover the role's own eyes while they show.
		bool eyes = expression.ExpressionComDic.ContainsKey((byte)EmExpressionAnmationPos.EAP_LEFT_EYE)
			|| expression.ExpressionComDic.ContainsKey((byte)EmExpressionAnmationPos.EAP_RIGHT_EYE);
		SetActive(leftEyeObject3, !eyes);
		SetActive(rightEyeObject3, !eyes);
		showExpression = true;
		Invoke("ShowNormalFace", expression.LoopTime);
	}

	void ShowNormalFace()
	{
		HideParts();
		SetActive(leftEyeObject3, true);
		SetActive(rightEyeObject3, true);
		showExpression = false;
		if (faceAnimator != null)
		{
			faceAnimator.enabled = true;
			faceAnimator.Play(ExpressionDefault.EXPRESSION_DEFAULT_NAME);
		}
	}

	void HideParts()
	{
		SetActive(leftEyeObject, false);
		SetActive(rightEyeObject, false);
		SetActive(leftEyebrowObject, false);
		SetActive(rightEyebrowObject, false);
		SetActive(mouthObject, false);
		SetActive(decorationObject, false);
	}

	UISprite GetPart(byte pos)
	{
		switch ((EmExpressionAnmationPos)pos)
		{
		case EmExpressionAnmationPos.EAP_LEFT_EYE: return leftEyeObject;
		case EmExpressionAnmationPos.EAP_RIGHT_EYE: return rightEyeObject;
		case EmExpressionAnmationPos.EAP_LEFT_EYEBROW: return leftEyebrowObject;
		case EmExpressionAnmationPos.EAP_RIGHT_EYEBROW: return rightEyebrowObject;
		case EmExpressionAnmationPos.EAP_MOUTH: return mouthObject;
		case EmExpressionAnmationPos.EAP_DECORATION: return decorationObject;
		}
		return null;
	}

	static void SetActive(UISprite sprite, bool active)
	{
		if (sprite != null)
		{
			sprite.gameObject.SetActive(active);
		}
	}
}
