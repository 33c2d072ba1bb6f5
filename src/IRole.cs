/*
 * Builds a layered 2D avatar from NGUI sprites and drives its body animation, facial expression
 * and effect sprites. The outfit methods take an IItem, pull numbered components out of it, and
 * pass each component's sprite name, atlas name and offset to Change. Change loads a role atlas
 * from Resources only when the slot's current atlas has a different name; a null item clears the
 * matching slots instead. The userRole record holds the current selection: Random, MySetItem and
 * ChangeDefault write to it before applying it, and ChangeSelected applies it again. The Play
 * overloads resolve an action, load its expression on the IFace found under neckObject, fill
 * effect nodes through LoadEffect, start the Animator state and usually schedule InvokeCloseEffect
 * for the clip's length so the effects are blanked afterwards.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Every UISprite field is a slot that the helpers below write into, and each is expected to be
/// assigned in the scene. Change and LoadSprite skip null slots. ChangeColor and
/// HideAllEffectSprite dereference their slots with no null check, so a missing slot there throws a
/// NullReferenceException.
/// </summary>
public class IRole : MonoBehaviour
{
    //前发物体
    public UISprite forntHairObject = null;
    //左发物体
    public UISprite leftHairObject = null;
    //右发物体
    public UISprite rightHairObject = null;
    //中发上物体
    public UISprite backUpHairObject = null;
    //中发下物体
    public UISprite backDownHairObject = null;
    //后发物体
    public UISprite backHairObject = null;

    //脸型物体
    public UISprite faceObject = null;
    //左眉毛物体
    public UISprite leftEyebrowsObject = null;
    //右眉毛物体
    public UISprite rightEyebrowsObject = null;
    //左眼睛物体
    public UISprite leftEyeObject = null;
    //右眼睛物体
    public UISprite rightEyeObject = null;
    //鼻子物体
    public UISprite noseObject = null;
    //嘴巴物体
    public UISprite mouthObject = null;
    //上眼线
    public UISprite upFeatures = null;
    //下眼线
    public UISprite downFeatures = null;
    //左眼线
    public UISprite leftFeatures = null;
    //右眼线
    public UISprite rightFeatures = null;

    //眼镜物体
    public UISprite glassesObject = null;

    //上半身物体
    public UISprite upperbodyObject = null;
    //左大臂物体
    public UISprite leftBigArmObject = null;
    //左小臂物体
    public UISprite leftSmallArmObject = null;
    //右大臂物体
    public UISprite rightBigArmObject = null;
    //右小臂物体
    public UISprite rightSmallArmObject = null;
    //上衣物体
    public UISprite upperClothesObject = null;
    //左大袖物体
    public UISprite leftBigSleevesObject = null;
    //左小袖物体
    public UISprite leftSmallSleevesObject = null;
    //右大袖物体
    public UISprite rightBigSleevesObject = null;
    //右小袖物体
    public UISprite rightSmallSleevesObject = null;

    //左大腿物体
    public UISprite leftBigLegObject = null;
    //左小腿物体
    public UISprite leftSmallLegObject = null;
    //右大腿物体
    public UISprite rightBigLegObject = null;
    //右小腿物体
    public UISprite rightSmallLegObject = null;
    //下装物体
    public UISprite lowerClothesObject = null;
    //左大裤衩物体
    public UISprite leftBigPantsObject = null;
    //左小裤衩物体
    public UISprite leftSmallPantsObject = null;
    //右大裤衩物体
    public UISprite rightBigPantsObject = null;
    //右小裤衩物体
    public UISprite rightSmallPantsObject = null;

    //左鞋物体
    public UISprite leftShoesObject = null;
    //右鞋物体
    public UISprite rightShoesObject = null;

    //表情脖子节点
    public GameObject neckObject = null;
    /// <summary>
    /// Assigned in Start and used without a null check by both ChangeEye overloads. Those overloads
    /// therefore only work after Start, or after this field has been set from outside.
    /// </summary>
    public IFace face = null;
    /// <summary>
    /// The first Animator found on neckObject or its children. Every Play overload disables it
    /// before loading an expression, and nothing in this class enables it again.
    /// </summary>
    Animator faceAnimator;

    //前特效节点
    public UISprite frontEffectNode1 = null;
    /// <summary>
    /// LoadEffect maps effect keys 1, 2 and 3 to the three front nodes in that order, and
    /// HideAllEffectSprite clears all three.
    /// </summary>
    public UISprite frontEffectNode2 = null;
    public UISprite frontEffectNode3 = null;

    //后特效节点
    public UISprite backEffectNode1 = null;
    /// <summary>
    /// Effect keys 4, 5 and 6 fill the three back nodes in order.
    /// </summary>
    public UISprite backEffectNode2 = null;
    public UISprite backEffectNode3 = null;

    //左头部特效节点
    public UISprite leftHeadEffectNode1 = null;
    /// <summary>
    /// Effect keys 7, 8 and 9 fill the two left-head nodes and then leftHeadFrontEffectNode.
    /// </summary>
    public UISprite leftHeadEffectNode2 = null;
    public UISprite leftHeadFrontEffectNode = null;

    //右头部特效节点
    public UISprite rightHeadEffectNode1 = null;
    /// <summary>
    /// Effect keys 10 to 14 fill the five right-head nodes in declaration order.
    /// </summary>
    public UISprite rightHeadEffectNode2 = null;
    public UISprite rightHeadFrontEffectNode1 = null;
    public UISprite rightHeadFrontEffectNode2 = null;
    public UISprite rightHeadFrontEffectNode3 = null;

    //脚部特效节点
    public UISprite footEffectNode1 = null;
    /// <summary>
    /// Effect keys 15, 16 and 17 fill the three foot nodes.
    /// </summary>
    public UISprite footEffectNode2 = null;
    public UISprite footEffectNode3 = null;

    //前双脸特效节点
    public UISprite frontFaceEffectNode1 = null;
    /// <summary>
    /// Effect keys 18 to 21 fill the four front-face nodes.
    /// </summary>
    public UISprite frontFaceEffectNode2 = null;
    public UISprite frontFaceEffectNode3 = null;
    public UISprite frontFaceEffectNode4 = null;

    //左手大臂部特效节点
    public UISprite leftHandEffetNode1 = null;

    //左手大臂部特效节点
    public UISprite leftHandEffetNode2 = null;

    //右手大臂部特效节点
    public UISprite rightHandEffetNode1 = null;

    /// <summary>
    /// Filled by effect key 25 in LoadEffect.
    /// </summary>
    public UISprite Symbol = null;

    //是否循环播放
    bool isLoop = false;

    //角色名
    string roleName = string.Empty;

    /// <summary>
    /// 角色名
    /// </summary>
    public string RoleName
    {
        get { return roleName; }
        set { roleName = value; }
    }

    //角色ID
    uint roleId = 0;

    /// <summary>
    /// 角色ID
    /// </summary>
    public uint RoleID
    {
        get { return roleId; }
        set { roleId = value; }
    }

    //角色性別
    byte roleSex = 0;

    /// <summary>
    /// 角色性別
    /// </summary>
    public byte RoleSex
    {
        get { return roleSex; }
        set { roleSex = value; }
    }

    /// <summary>
    /// The selection record shared by the outfit methods. Random, MySetItem and ChangeDefault write
    /// to it without a null check, so it must be set first; ChangeSelected reads it back and does
    /// nothing while it is null.
    /// </summary>
    UserRole userRole = null;

    /// <summary>
    /// 用戶角色
    /// </summary>
    public UserRole ThisUserRole
    {
        get { return userRole; }
        set { userRole = value; }
    }

    /// <summary>
    /// Cached in both Awake and Start. Every animation call goes through this field, and each one
    /// logs an error instead of throwing when it is null.
    /// </summary>
    Animator animator;

    /// <summary>
    /// Awake runs before any Start, so caching here lets other components call Play on this role
    /// during their own Start.
    /// </summary>
    void Awake()
    {
        animator = GetComponent<Animator>();
    }

    /// <summary>
    /// Returns the cached Animator. This is null before Awake, or when the GameObject has no
    /// Animator component.
    /// </summary>
    public Animator GetAnimator()
    {
        return animator;
    }

    /// <summary>
    /// Start registers this role with ScreenshotManager and then wires the face. face.SetRole runs
    /// without a null check, so an IFace must exist under neckObject or Start throws.
    /// </summary>
    void Start()
    {
        animator = GetComponent<Animator>();
        ScreenshotManager.sInstance.SetRole(GetComponent<IRole>());

        face = neckObject.GetComponentInChildren<IFace>();

        // GetComponentInChildren also checks neckObject itself, so an Animator placed directly on
        // the neck node would be the one picked up here.
        faceAnimator = neckObject.GetComponentInChildren<Animator>();
        face.SetRole(this);
    }

    void Update()
    {
        AnimatorStateInfo currentInfo = animator.GetCurrentAnimatorStateInfo(0);
        if (Animator.StringToHash("Base Layer.stand") != currentInfo.nameHash && currentInfo.normalizedTime >= 1.0f)
        {
        }

        if (isLoop && Animator.StringToHash("Base Layer.stand") != currentInfo.nameHash)
        {
        }
    }

    /// <summary>
    /// Resolves an action id through ActionAnimationConfig, then applies the expression, the effect
    /// and the body animation, and finally arms the timer that clears the effects. An unknown id,
    /// for which the lookup returns null, changes nothing.
    /// </summary>
    public void Play(uint id)
    {
        IActionAnimation action = ActionAnimationConfig.GetActionAnimation(id);
        if (action != null)
        {
            if (faceAnimator != null)
            {
                // The face animator is switched off before the expression is loaded, and it stays
                // off after this call.
                faceAnimator.enabled = false;
            }
            // The effect, the animation and the timer all sit inside this check. If face is null,
            // the only visible result of this overload is the disabled face animator.
            if (face != null)
            {
                face.LoadExpression(action.ExpressionId);
                LoadEffect(action.EffectId);
                Play(action.AnimationName);
                if (animator != null)
                {
                    // The timer length comes from the first clip reported for layer 0. For
                    // example, a 2.5-second clip schedules InvokeCloseEffect 2.5 seconds from now.
                    AnimationInfo[] animationInfo = animator.GetCurrentAnimationClipState(0);

                    if (animationInfo.Length > 0)
                    {
                        // Invoke does not cancel earlier pending calls, so the timer of an earlier
                        // action still running is cancelled here; else it would hide this action's
                        // effects early and cancel this timer.
                        CancelInvoke("InvokeCloseEffect");
                        Invoke("InvokeCloseEffect", animationInfo[0].clip.length);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same sequence as the id overload, but the caller passes an action that is already resolved.
    /// A null action does nothing.
    /// </summary>
    public void Play(IActionAnimation action)
    {
        if (action != null)
        {
            if (faceAnimator != null)
            {
                faceAnimator.enabled = false;
            }
            if (face != null)
            {
                face.LoadExpression(action.ExpressionId);
                LoadEffect(action.EffectId);
                Play(action.AnimationName);
                if (animator != null)
                {
                    AnimationInfo[] animationInfo = animator.GetCurrentAnimationClipState(0);

                    if (animationInfo.Length > 0)
                    {
                        CancelInvoke("InvokeCloseEffect");
                        Invoke("InvokeCloseEffect", animationInfo[0].clip.length);
                    }
                }
            }
        }
    }

    //套装动作
    public void PlayForPackage(string packageid, uint id)
    {
        IActionAnimation action = AnimationPackage.GetAnimationByID(packageid, id);
        if (action != null)
        {
            if (faceAnimator != null)
            {
                faceAnimator.enabled = false;
            }
            if (face != null)
            {
                face.LoadExpression(action.ExpressionId);
                LoadEffect(action.EffectId);
                Play(action.AnimationName);
                if (animator != null)
                {
                    AnimationInfo[] animationInfo = animator.GetCurrentAnimationClipState(0);

                    if (animationInfo.Length > 0)
                    {
                        CancelInvoke("InvokeCloseEffect");
                        Invoke("InvokeCloseEffect", animationInfo[0].clip.length);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Like PlayForPackage, but no clearing timer is scheduled. The loaded effect sprites stay
    /// until HideAllEffectSprite runs, either directly or through a later InvokeCloseEffect.
    /// </summary>
    public void PlayForPackageNotClean(string packageid, uint id)
    {
        IActionAnimation action = AnimationPackage.GetAnimationByID(packageid, id);
        if (action != null)
        {
            if (faceAnimator != null)
            {
                faceAnimator.enabled = false;
            }
            if (face != null)
            {
                face.LoadExpression(action.ExpressionId);
                LoadEffect(action.EffectId);
                Play(action.AnimationName);
            }
        }
    }

    /// <summary>
    /// Coroutine that must be started with StartCoroutine. It waits for four end-of-frame points,
    /// which is about four rendered frames, then plays the named state and arms the clearing timer.
    /// It loads no expression and no effect.
    /// </summary>
    IEnumerator TheThreadPlayAnimation(string AnimationName)
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        Play(AnimationName);
        if (animator != null)
        {
            AnimationInfo[] animationInfo = animator.GetCurrentAnimationClipState(0);

            if (animationInfo.Length > 0)
            {
                CancelInvoke("InvokeCloseEffect");
                Invoke("InvokeCloseEffect", animationInfo[0].clip.length);
            }
        }
    }

    /// <summary>
    /// Timer target that blanks every effect node. It is also called directly before a new action
    /// is played.
    /// </summary>
    void InvokeCloseEffect()
    {
        // In these four application states the method returns before hiding anything and before
        // CancelInvoke. The effects stay visible, and any other pending InvokeCloseEffect calls
        // still fire later.
        if (ApplicationStateManager.sInstance.CurrentState == ApplicationState.AS_Expression ||
            ApplicationStateManager.sInstance.CurrentState == ApplicationState.AS_BeginPanelWindow ||
                    ApplicationStateManager.sInstance.CurrentState == ApplicationState.AS_Shop ||
                    ApplicationStateManager.sInstance.CurrentState == ApplicationState.AS_AndroidCutScreen)
        {
            return;
        }

        HideAllEffectSprite();
        // Cancels every other pending InvokeCloseEffect on this component, so only the first timer
        // to run does the clearing.
        CancelInvoke("InvokeCloseEffect");
    }

    /// <summary>
    /// Timer target for the main-action overload. It clears effects under the same state gate as
    /// InvokeCloseEffect and then returns the body to the default animation.
    /// </summary>
    void InvokeCloseEffectAndPlayDefual()
    {
        if (ApplicationStateManager.sInstance.CurrentState == ApplicationState.AS_Expression ||
            ApplicationStateManager.sInstance.CurrentState == ApplicationState.AS_BeginPanelWindow ||
                    ApplicationStateManager.sInstance.CurrentState == ApplicationState.AS_Shop ||
                    ApplicationStateManager.sInstance.CurrentState == ApplicationState.AS_AndroidCutScreen)
        {
            return;
        }

        HideAllEffectSprite();
        // Only InvokeCloseEffect timers are cancelled here. Other pending calls of this method
        // still run.
        CancelInvoke("InvokeCloseEffect");
        // Play(string) sets the speed back to 1, so a pose frozen by Stop starts moving again when
        // the default animation begins.
        Play(ActionDefault.ANIMATION_MOREN);
    }

    /// <summary>
    /// Loads the expression and the effect for the action id but schedules no clearing timer. When
    /// isStop is false the body animation is left exactly as it was.
    /// </summary>
    public void Play(uint id, bool isStop)
    {
        IActionAnimation action = ActionAnimationConfig.GetActionAnimation(id);
        if (action != null)
        {
            if (faceAnimator != null)
            {
                faceAnimator.enabled = false;
            }
            if (face != null)
            {
                face.LoadExpression(action.ExpressionId);
                LoadEffect(action.EffectId);
            }
            if (isStop)
            {
                // PauseFrames is passed as the normalized start time. Stop has to come after it
                // because this Play overload sets the speed to 1. For example, PauseFrames 0.5
                // holds the pose at the middle of the clip.
                Play(action.AnimationName, action.PauseFrames, 1.0f);
                Stop();
            }
        }
    }

    /// <summary>
    /// Unlike Play(uint), the body animation and the timer run even when face is null; only the
    /// expression and the effect depend on it.
    /// </summary>
    public void Play(uint id, float frame)
    {
        IActionAnimation action = ActionAnimationConfig.GetActionAnimation(id);
        if (action != null)
        {

            if (faceAnimator != null)
            {
                faceAnimator.enabled = false;
            }
            if (face != null)
            {
                face.LoadExpression(action.ExpressionId);
                LoadEffect(action.EffectId);
            }
            // frame is a normalized time on layer 0: 0 starts the state from the beginning and 0.5
            // starts it halfway through.
            Play(action.AnimationName, frame);
            if (animator != null)
            {
                AnimationInfo[] animationInfo = animator.GetCurrentAnimationClipState(0);

                if (animationInfo.Length > 0)
                {
                    CancelInvoke("InvokeCloseEffect");
                    Invoke("InvokeCloseEffect", animationInfo[0].clip.length);
                }
            }
        }
    }

    /// <summary>
    /// Clears the current effects and pending timers first, then plays the action from the
    /// normalized time frame and arms a fresh clearing timer.
    /// </summary>
    public void Play(IActionAnimation action, float frame)
    {
        if (action != null)
        {
            // LoadEffect only writes the nodes the new effect lists, so the earlier effect's
            // sprites are hidden here first to keep them from mixing with the new ones. In the
            // four gated application states this call does nothing.
            InvokeCloseEffect();
            if (faceAnimator != null)
            {
                faceAnimator.enabled = false;
            }
            if (face != null)
            {
                face.LoadExpression(action.ExpressionId);
                LoadEffect(action.EffectId);
            }
            Play(action.AnimationName, frame);
            if (animator != null)
            {
                AnimationInfo[] animationInfo = animator.GetCurrentAnimationClipState(0);

                if (animationInfo.Length > 0)
                {
                    Invoke("InvokeCloseEffect", animationInfo[0].clip.length);
                }
            }
        }
    }

    /// <summary>
    /// Same as Play(IActionAnimation, float), except that the timer runs
    /// InvokeCloseEffectAndPlayDefual. Once the clip length has passed, the body returns to the
    /// default animation as well as dropping its effects.
    /// </summary>
    public void Play(IActionAnimation action, float frame, bool isMain)
    {
        if (action != null)
        {
            InvokeCloseEffect();
            if (faceAnimator != null)
            {
                faceAnimator.enabled = false;
            }
            if (face != null)
            {
                face.LoadExpression(action.ExpressionId);
                LoadEffect(action.EffectId);
            }
            Play(action.AnimationName, frame);
            if (animator != null)
            {
                AnimationInfo[] animationInfo = animator.GetCurrentAnimationClipState(0);

                if (animationInfo.Length > 0)
                {
                    // InvokeCloseEffect above cancels only its own timers; an earlier main
                    // action's return to the default animation is cancelled here.
                    CancelInvoke("InvokeCloseEffectAndPlayDefual");
                    Invoke("InvokeCloseEffectAndPlayDefual", animationInfo[0].clip.length);
                }
            }
        }
    }

    /// <summary>
    /// The speed is reset to 1 before Animator.Play, which undoes an earlier Stop. The state starts
    /// on layer 0 at the Animator's default time.
    /// </summary>
    public void Play(string name)
    {
        if (animator != null)
        {
            animator.speed = 1;
            animator.Play(name);
            // Animator.Play takes effect at the animator's next update, so Update(0) starts the new
            // state now and a clip read right after this call is the new one.
            animator.Update(0);
        }
        else
        {
            Debug.LogError("animator is null !!!");
        }
    }

    /// <summary>
    /// Starts the named state on layer 0 at the normalized time frame, then restores normal
    /// playback speed.
    /// </summary>
    public void Play(string name, float frame)
    {
        if (animator != null)
        {
            animator.Play(name, 0, frame);
            animator.speed = 1;
            animator.Update(0);
        }
        else
        {
            Debug.LogError("animator is null !!!");
        }
    }

    /// <summary>
    /// speed 2 plays the state at double rate, and speed 0 starts it already frozen at frame.
    /// </summary>
    public void Play(string name, float frame, float speed)
    {
        if (animator != null)
        {
            animator.Play(name, 0, frame);
            animator.speed = speed;
        }
        else
        {
            Debug.LogError("animator is null !!!");
        }
    }

    /// <summary>
    /// Freezes the Animator by setting its speed to 0. The current state and time are kept, and any
    /// Play overload that sets the speed resumes playback.
    /// </summary>
    public void Stop()
    {
        if (animator != null)
        {
            animator.speed = 0;
        }
        else
        {
            Debug.LogError("animator is null !!!");
        }
    }

    /// <summary>
    /// Picks one entry uniformly by its position in the dictionary's enumeration order. With 3
    /// entries, current is 0, 1 or 2, and the matching entry is returned when the loop reaches that
    /// index. An empty dictionary gives current 0, the loop never runs and null is returned. A null
    /// dictionary throws on Count.
    /// </summary>
    IItem RandomItem(Dictionary<uint, IItem> itemDic)
    {
        // The int overload of Random.Range excludes its upper bound, so current always indexes an
        // existing entry when Count is above zero.
        int current = UnityEngine.Random.Range(0, itemDic.Count);
        int index = 0;
        foreach (KeyValuePair<uint, IItem> kvp in itemDic)
        {
            if (index == current)
            {
                return kvp.Value;
            }
            index++;
        }
        return null;
    }

    /// <summary>
    /// Randomizes a full appearance by drawing one item from each category dictionary. It logs any
    /// category that produced null, stores the picks in userRole and applies them to the sprites.
    /// </summary>
    public void Random(Dictionary<uint, IItem> hairItemDic, Dictionary<uint, IItem> faceItemDic,
       Dictionary<uint, IItem> eyeItemDic, Dictionary<uint, IItem> eyebrowItemDic, Dictionary<uint, IItem> noseItemDic,
       Dictionary<uint, IItem> featuresItemDic, Dictionary<uint, IItem> mouthItemDic, Dictionary<uint, IItem> glassesItemDic,
       Dictionary<uint, IItem> upperClothesItemDic, Dictionary<uint, IItem> lowerClothesItemDic, Dictionary<uint, IItem> shoesItemDic, Dictionary<uint, IItem> skinColorItemDic)
    {
        IItem hairItem = RandomItem(hairItemDic);
        IItem faceItem = RandomItem(faceItemDic);
        IItem eyeItem = RandomItem(eyeItemDic);
        IItem eyebrowItem = RandomItem(eyebrowItemDic);
        IItem noseItem = RandomItem(noseItemDic);
        IItem featuresItem = RandomItem(featuresItemDic);
        IItem mouthItem = RandomItem(mouthItemDic);
        IItem glassesItem = RandomItem(glassesItemDic);
        IItem upperClothesItem = RandomItem(upperClothesItemDic);
        IItem lowerClothesItem = RandomItem(lowerClothesItemDic);
        IItem shoesItem = RandomItem(shoesItemDic);
        IItem skinColorItem = RandomItem(skinColorItemDic);

        // These checks only log. A null pick still flows into userRole and into its Change method,
        // where a null item clears that part's sprites; a null skin item leaves the tint
        // unchanged.
        if (hairItem == null)
        {
            Debug.LogError("Random hairItem is null !");
        }
        if (faceItem == null)
        {
            Debug.LogError("Random faceItem is null !");
        }
        if (eyeItem == null)
        {
            Debug.LogError("Random eyeItem is null !");
        }
        if (eyebrowItem == null)
        {
            Debug.LogError("Random eyebrowItem is null !");
        }
        if (noseItem == null)
        {
            Debug.LogError("Random noseItem is null !");
        }
        if (featuresItem == null)
        {
            Debug.LogError("Random featuresItem is null !");
        }
        if (mouthItem == null)
        {
            Debug.LogError("Random mouthItem is null !");
        }
        if (glassesItem == null)
        {
            Debug.LogError("Random glassesItem is null !");
        }
        if (upperClothesItem == null)
        {
            Debug.LogError("Random upperClothesItem is null !");
        }
        if (lowerClothesItem == null)
        {
            Debug.LogError("Random lowerClothesItem is null !");
        }
        if (shoesItem == null)
        {
            Debug.LogError("Random shoesItem is null !");
        }
        if (skinColorItem == null)
        {
            Debug.LogError("Random skinColorItem is null !");
        }

        // The picks are stored before they are applied, so a later ChangeSelected can draw the
        // same appearance again.
        userRole.HairItem = hairItem;
        userRole.FaceItem = faceItem;
        userRole.EyeItem = eyeItem;
        userRole.EyebrowItem = eyebrowItem;
        userRole.NoseItem = noseItem;
        userRole.MouthItem = mouthItem;
        userRole.FeaturesItem = featuresItem;
        userRole.GlassesItem = glassesItem;
        userRole.UpperClothesItem = upperClothesItem;
        userRole.LowerClothesItem = lowerClothesItem;
        userRole.ShoesItem = shoesItem;
        userRole.SkinColorItem = skinColorItem;
        
        ChangeHairComponent(hairItem);
        ChangeFaceComponent(faceItem);
        ChangeEyeComponent(eyeItem);
        ChangeEyebrowsComponent(eyebrowItem);
        ChangeNoseComponent(noseItem);
        ChangeMouthComponent(mouthItem);
        ChangeFeaturesComponent(featuresItem);
        ChangeGlassesComponent(glassesItem);
        ChangeUpperClothesComponent(upperClothesItem);
        ChangeLowerClothesComponent(lowerClothesItem);
        ChangeShoesComponent(shoesItem);
        ChangeSkinColorComponent(skinColorItem);
    }

    /// <summary>
    /// Randomizes only glasses, upper clothes, lower clothes and shoes. Hair, face features and
    /// skin stay as they are.
    /// </summary>
    public void Random(Dictionary<uint, IItem> glassesItemDic,
        Dictionary<uint, IItem> upperClothesItemDic, Dictionary<uint, IItem> lowerClothesItemDic, Dictionary<uint, IItem> shoesItemDic)
    {
        IItem glassesItem = RandomItem(glassesItemDic);
        IItem upperClothesItem = RandomItem(upperClothesItemDic);
        IItem lowerClothesItem = RandomItem(lowerClothesItemDic);
        IItem shoesItem = RandomItem(shoesItemDic);

        if (glassesItem == null)
        {
            Debug.LogError("Random glassesItem is null !");
        }
        if (upperClothesItem == null)
        {
            Debug.LogError("Random upperClothesItem is null !");
        }
        if (lowerClothesItem == null)
        {
            Debug.LogError("Random lowerClothesItem is null !");
        }
        if (shoesItem == null)
        {
            Debug.LogError("Random shoesItem is null !");
        }

        userRole.GlassesItem = glassesItem;
        userRole.UpperClothesItem = upperClothesItem;
        userRole.LowerClothesItem = lowerClothesItem;
        userRole.ShoesItem = shoesItem;


        ChangeGlassesComponent(glassesItem);
        ChangeUpperClothesComponent(upperClothesItem);
        ChangeLowerClothesComponent(lowerClothesItem);
        ChangeShoesComponent(shoesItem);
    }
    /// <summary>
    /// Applies an explicit set of twelve items. Each item is stored in userRole first and then
    /// drawn through its Change method. Null items clear their parts, except skin color, which
    /// leaves the current tint.
    /// </summary>
    public void MySetItem(IItem hairItem, IItem faceItem, IItem eyeItem, IItem eyebrowItem, IItem noseItem, IItem featuresItem, IItem mouthItem, IItem glassesItem, IItem upperClothesItem, IItem lowerClothesItem, IItem shoesItem, IItem skinColorItem)
    {
        userRole.HairItem = hairItem;
        userRole.FaceItem = faceItem;
        userRole.EyeItem = eyeItem;
        userRole.EyebrowItem = eyebrowItem;
        userRole.NoseItem = noseItem;
        userRole.FeaturesItem = featuresItem;
        userRole.MouthItem = mouthItem;
        userRole.GlassesItem = glassesItem;
        userRole.UpperClothesItem = upperClothesItem;
        userRole.LowerClothesItem = lowerClothesItem;
        userRole.ShoesItem = shoesItem;
        userRole.SkinColorItem = skinColorItem;

        ChangeHairComponent(hairItem);
        ChangeFaceComponent(faceItem);
        ChangeEyeComponent(eyeItem);
        ChangeEyebrowsComponent(eyebrowItem);
        ChangeNoseComponent(noseItem);
        ChangeFeaturesComponent(featuresItem);
        ChangeMouthComponent(mouthItem);
        ChangeGlassesComponent(glassesItem);
        ChangeUpperClothesComponent(upperClothesItem);
        ChangeLowerClothesComponent(lowerClothesItem);
        ChangeShoesComponent(shoesItem);
        ChangeSkinColorComponent(skinColorItem);
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Central slot writer. It first makes sure the slot is active. If the slot already uses an
    /// atlas with this name, only the sprite and the x, y offset change. A non-empty atlas name
    /// loads a new atlas from Resources. An empty atlas name clears the slot. A null slot is
    /// ignored.
    /// </summary>
    void Change(UISprite changeObject, string spriteName, string atlasName, float x, float y)
    {
        if (changeObject != null)
        {
            // The slot is reactivated before the atlas checks. Every branch below, including a
            // failed atlas load, therefore leaves the slot active unless the literal "null" atlas
            // case hides it again.
            if (!changeObject.gameObject.activeSelf)
            {
                changeObject.gameObject.SetActive(true);
            }
            // Atlases are compared by name only. Two different atlas assets that share a name
            // count as the same atlas, and no reload happens.
            if (changeObject.atlas != null && changeObject.atlas.name.Equals(atlasName))
            {
                // With a matching atlas, an empty sprite name is logged and the sprite, offset and
                // size stay as they were.
                if (string.IsNullOrEmpty(spriteName))
                {
                    Debug.LogError("Change spriteName is null !" + changeObject.name);
                }
                else
                {
                    // When the slot's current atlas is named with the literal text "null", the
                    // slot is deactivated and nothing else changes. This happens only on the
                    // matching-atlas path.
                    if (changeObject.atlas.name.Equals("null"))
                    {
                        changeObject.gameObject.SetActive(false);
                        return;
                    }

                    changeObject.spriteName = spriteName;
                    // Only x and y come from the item component. The existing z is kept, so
                    // layering that depends on z does not change.
                    changeObject.transform.localPosition = new Vector3(x, y, changeObject.transform.localPosition.z);
                    // MakePixelPerfect resizes the widget to the new sprite's own pixel size, so
                    // items do not inherit the previous sprite's dimensions.
                    changeObject.MakePixelPerfect();
                }
            }
            else
            {
                if (atlasName != string.Empty)
                {
                    // The load path is GlobalSetting.RoleAtlasResources followed by the atlas
                    // name. If no prefab is found, or the prefab has no UIAtlas, the slot keeps
                    // its old atlas and sprite.
                    GameObject atlasObject = Resources.Load(GlobalSetting.RoleAtlasResources + atlasName, typeof(GameObject)) as GameObject;
                    if (atlasObject != null)
                    {
                        UIAtlas atlas = atlasObject.GetComponent<UIAtlas>();
                        if (atlas != null)
                        {
                            changeObject.atlas = atlas;
                            changeObject.spriteName = spriteName;
                            changeObject.transform.localPosition = new Vector3(x, y, changeObject.transform.localPosition.z);
                            changeObject.MakePixelPerfect();
                        }
                    }
                }
                else
                {
                    // An empty atlas name clears the slot: it keeps the new sprite name but gets
                    // no atlas, so it draws nothing. This is how a null item blanks its parts.
                    changeObject.spriteName = spriteName;
                    changeObject.atlas = null;
                    changeObject.MakePixelPerfect();
                }

            }
        }
    }

    /// <summary>
    /// Same three paths as the overload with coordinates, but the slot's position is never touched.
    /// The string-based Change methods use this form.
    /// </summary>
    void Change(UISprite changeObject, string spriteName, string atlasName)
    {
        if (changeObject != null)
        {
            if (!changeObject.gameObject.activeSelf)
            {
                changeObject.gameObject.SetActive(true);
            }
            if (changeObject.atlas != null && changeObject.atlas.name.Equals(atlasName))
            {
                if (string.IsNullOrEmpty(spriteName))
                {
                    Debug.LogError("Change spriteName is null !" + changeObject.name);
                }
                else
                {
                    if (changeObject.atlas.name.Equals("null"))
                    {
                        changeObject.gameObject.SetActive(false);
                        return;
                    }

                    changeObject.spriteName = spriteName;
                    changeObject.MakePixelPerfect();
                }
            }
            else
            {
                if (atlasName != string.Empty)
                {
                    GameObject atlasObject = Resources.Load(GlobalSetting.RoleAtlasResources + atlasName, typeof(GameObject)) as GameObject;
                    if (atlasObject != null)
                    {
                        UIAtlas atlas = atlasObject.GetComponent<UIAtlas>();
                        if (atlas != null)
                        {
                            changeObject.atlas = atlas;
                            changeObject.spriteName = spriteName;
                            changeObject.MakePixelPerfect();
                        }
                    }
                }
                else
                {
                    changeObject.spriteName = spriteName;
                    changeObject.atlas = null;
                    changeObject.MakePixelPerfect();
                }

            }
        }
    }

    /// <summary>
    /// Hair components are read by index: 1 front, 2 left, 3 right, 4 upper back, 5 back, 6 lower
    /// back. A null item passes empty names and an empty atlas, which clears all six hair slots.
    /// </summary>
    public void ChangeHairComponent(IItem item)
    {
        if (item != null)
        {
            IItemComponent frontHair = item.GetItemComponent(1);
            IItemComponent leftHair = item.GetItemComponent(2);
            IItemComponent rightHair = item.GetItemComponent(3);
            IItemComponent backUpHair = item.GetItemComponent(4);
            IItemComponent backHair = item.GetItemComponent(5);
            IItemComponent backDownHair = item.GetItemComponent(6);
            // ChangeHair takes its arguments in a different order from the index numbering above
            // (left, right, front, back, upper back, lower back), so both lists must change
            // together.
            ChangeHair(leftHair, rightHair, frontHair, backHair, backUpHair, backDownHair);
        }
        else
        {
            ChangeHair(string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
        }
    }

    /// <summary>
    /// All six components must be present. If any one of them is null, nothing is written and the
    /// whole hair stays as it was.
    /// </summary>
    public void ChangeHair(IItemComponent leftHair, IItemComponent rightHair, IItemComponent frontHair, IItemComponent backHair, IItemComponent backUpHair, IItemComponent backDownHair)
    {
        if (leftHair != null && rightHair != null && frontHair != null && backHair != null && backUpHair != null && backDownHair != null)
        {
            // The slots are written back-up, back-down, left, right, front, back. Since each
            // Change call is independent, this order only matters for which slot changes first
            // within the frame.
            Change(backUpHairObject, backUpHair.SpriteName, backUpHair.AtlasName, backUpHair.CoordinateX, backUpHair.CoordinateY);
            Change(backDownHairObject, backDownHair.SpriteName, backDownHair.AtlasName, backDownHair.CoordinateX, backDownHair.CoordinateY);
            Change(leftHairObject, leftHair.SpriteName, leftHair.AtlasName, leftHair.CoordinateX, leftHair.CoordinateY);
            Change(rightHairObject, rightHair.SpriteName, rightHair.AtlasName, rightHair.CoordinateX, rightHair.CoordinateY);
            Change(forntHairObject, frontHair.SpriteName, frontHair.AtlasName, frontHair.CoordinateX, frontHair.CoordinateY);
            Change(backHairObject, backHair.SpriteName, backHair.AtlasName, backHair.CoordinateX, backHair.CoordinateY);
        }
    }

    /// <summary>
    /// Writes six hair slots from one shared atlas with no offsets. middleHairName goes to the
    /// front hair slot.
    /// </summary>
    public void ChangeHair(string leftHairName, string rightHairName, string middleHairName, string backHairName, string backUpHairName, string backDownHairName, string atlasName)
    {
        Change(leftHairObject, leftHairName, atlasName);
        Change(rightHairObject, rightHairName, atlasName);
        Change(forntHairObject, middleHairName, atlasName);
        Change(backHairObject, backHairName, atlasName);
        Change(backUpHairObject, backUpHairName, atlasName);
        Change(backDownHairObject, backDownHairName, atlasName);
    }

    /// <summary>
    /// A face item uses component 1. A null item clears the face slot through the empty-atlas path.
    /// </summary>
    public void ChangeFaceComponent(IItem item)
    {
        if (item != null)
        {
            IItemComponent face = item.GetItemComponent(1);
            ChangeFace(face);
        }
        else
        {
            ChangeFace(string.Empty, string.Empty);
        }
    }

    /// <summary>
    /// The component is dereferenced without a check, so a face item must contain component 1.
    /// </summary>
    public void ChangeFace(IItemComponent face)
    {
        Change(faceObject, face.SpriteName, face.AtlasName, face.CoordinateX, face.CoordinateY);
    }

    public void ChangeFace(string faceName, string atlasName)
    {
        Change(faceObject, faceName, atlasName);
    }

    /// <summary>
    /// Eyebrow items use component 1 for the left brow and component 2 for the right one. A null
    /// item clears both.
    /// </summary>
    public void ChangeEyebrowsComponent(IItem item)
    {
        if (item != null)
        {
            IItemComponent leftEyebrows = item.GetItemComponent(1);
            IItemComponent rightEyebrows = item.GetItemComponent(2);
            ChangeEyebrows(leftEyebrows, rightEyebrows);
        }
        else
        {
            ChangeEyebrows(string.Empty, string.Empty, string.Empty);
        }
    }

    /// <summary>
    /// Both components are read without null checks, so the item must contain indices 1 and 2.
    /// </summary>
    public void ChangeEyebrows(IItemComponent leftEyebrows, IItemComponent rightEyebrows)
    {
        Change(leftEyebrowsObject, leftEyebrows.SpriteName, leftEyebrows.AtlasName, leftEyebrows.CoordinateX, leftEyebrows.CoordinateY);
        Change(rightEyebrowsObject, rightEyebrows.SpriteName, rightEyebrows.AtlasName, rightEyebrows.CoordinateX, rightEyebrows.CoordinateY);
    }

    public void ChangeEyebrows(string leftEyebrowsName, string rightEyebrowsName, string atlasName)
    {
        Change(leftEyebrowsObject, leftEyebrowsName, atlasName);
        Change(rightEyebrowsObject, rightEyebrowsName, atlasName);
    }

    /// <summary>
    /// Eye items use component 1 for the left eye and component 2 for the right one. Both overloads
    /// below also write the IFace eye slots, so face must already be set.
    /// </summary>
    public void ChangeEyeComponent(IItem item)
    {
        if (item != null)
        {
            IItemComponent leftEye = item.GetItemComponent(1);
            IItemComponent rightEye = item.GetItemComponent(2);
            ChangeEye(leftEye, rightEye);
        }
        else
        {
            ChangeEye(string.Empty, string.Empty, string.Empty);
        }
    }

    /// <summary>
    /// The same names and atlas go to the body eyes and to face.leftEyeObject3 and
    /// face.rightEyeObject3, keeping the expression face in step with the body.
    /// </summary>
    public void ChangeEye(string leftEyeName, string rightEyeName, string atlasName)
    {
        Change(leftEyeObject, leftEyeName, atlasName);
        Change(rightEyeObject, rightEyeName, atlasName);

        Change(face.leftEyeObject3, leftEyeName, atlasName);
        Change(face.rightEyeObject3, rightEyeName, atlasName);
    }

    /// <summary>
    /// The expression-face eyes also receive the component offsets, so both sets of eyes sit at the
    /// same x, y.
    /// </summary>
    public void ChangeEye(IItemComponent leftEye, IItemComponent rightEye)
    {
        Change(leftEyeObject, leftEye.SpriteName, leftEye.AtlasName, leftEye.CoordinateX, leftEye.CoordinateY);
        Change(rightEyeObject, rightEye.SpriteName, rightEye.AtlasName, rightEye.CoordinateX, rightEye.CoordinateY);

        Change(face.leftEyeObject3, leftEye.SpriteName, leftEye.AtlasName, leftEye.CoordinateX, leftEye.CoordinateY);
        Change(face.rightEyeObject3, rightEye.SpriteName, rightEye.AtlasName, rightEye.CoordinateX, rightEye.CoordinateY);
    }

    /// <summary>
    /// A nose item uses component 1. A null item clears the nose slot.
    /// </summary>
    public void ChangeNoseComponent(IItem item)
    {
        if (item != null)
        {
            IItemComponent nose = item.GetItemComponent(1);
            ChangeNose(nose);
        }
        else
        {
            ChangeNose(string.Empty, string.Empty);
        }
    }

    public void ChangeNose(string noseName, string atlasName)
    {
        Change(noseObject, noseName, atlasName);
    }

    public void ChangeNose(IItemComponent nose)
    {
        Change(noseObject, nose.SpriteName, nose.AtlasName, nose.CoordinateX, nose.CoordinateY);
    }

    /// <summary>
    /// Feature components are read as 1 up, 2 down, 3 left, 4 right. A null item clears all four
    /// eye-line slots.
    /// </summary>
    public void ChangeFeaturesComponent(IItem item)
    {
        if (item != null)
        {
            IItemComponent up = item.GetItemComponent(1);
            IItemComponent down = item.GetItemComponent(2);
            IItemComponent left = item.GetItemComponent(3);
            IItemComponent right = item.GetItemComponent(4);
            ChangeFeatures(up, down, left, right);
        }
        else
        {
            ChangeFeatures(string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
        }
    }

    public void ChangeFeatures(string upFeaturesName, string downFeaturesName, string leftFeaturesName, string rightFeaturesName, string atlasName)
    {
        Change(upFeatures, upFeaturesName, atlasName);
        Change(downFeatures, downFeaturesName, atlasName);
        Change(leftFeatures, leftFeaturesName, atlasName);
        Change(rightFeatures, rightFeaturesName, atlasName);
    }

    /// <summary>
    /// All four components are dereferenced, so a features item must contain indices 1 to 4.
    /// </summary>
    public void ChangeFeatures(IItemComponent up, IItemComponent down, IItemComponent left, IItemComponent right)
    {
        Change(upFeatures, up.SpriteName, up.AtlasName, up.CoordinateX, up.CoordinateY);
        Change(downFeatures, down.SpriteName, down.AtlasName, down.CoordinateX, down.CoordinateY);
        Change(leftFeatures, left.SpriteName, left.AtlasName, left.CoordinateX, left.CoordinateY);
        Change(rightFeatures, right.SpriteName, right.AtlasName, right.CoordinateX, right.CoordinateY);
    }

    /// <summary>
    /// A mouth item uses component 1. A null item clears the mouth slot.
    /// </summary>
    public void ChangeMouthComponent(IItem item)
    {
        if (item != null)
        {
            IItemComponent mouth = item.GetItemComponent(1);
            ChangeMouth(mouth);
        }
        else
        {
            ChangeMouth(string.Empty, string.Empty);
        }
    }

    public void ChangeMouth(string mouthName, string atlasName)
    {
        Change(mouthObject, mouthName, atlasName);
    }

    public void ChangeMouth(IItemComponent mouth)
    {
        Change(mouthObject, mouth.SpriteName, mouth.AtlasName, mouth.CoordinateX, mouth.CoordinateY);
    }

    /// <summary>
    /// A glasses item uses component 1. A null item clears the glasses slot, which removes the
    /// glasses from view.
    /// </summary>
    public void ChangeGlassesComponent(IItem item)
    {
        if (item != null)
        {
            IItemComponent glasses = item.GetItemComponent(1);
            ChangeGlasses(glasses);
        }
        else
        {
            ChangeGlasses(string.Empty, string.Empty);
        }
    }

    public void ChangeGlasses(string glassesName, string atlasName)
    {
        Change(glassesObject, glassesName, atlasName);
    }

    public void ChangeGlasses(IItemComponent glasses)
    {
        Change(glassesObject, glasses.SpriteName, glasses.AtlasName, glasses.CoordinateX, glasses.CoordinateY);
    }

    /// <summary>
    /// Upper-clothes components are read by index 1 to 5. They are passed on in the order body,
    /// left big, right big, left small, right small, which differs from the index order.
    /// </summary>
    public void ChangeUpperClothesComponent(IItem item)
    {
        if (item != null)
        {
            IItemComponent upperClothes = item.GetItemComponent(1);
            IItemComponent leftBigSleeves = item.GetItemComponent(2);
            IItemComponent leftSmallSleeves = item.GetItemComponent(3);
            IItemComponent rightBigSleeves = item.GetItemComponent(4);
            IItemComponent rightSmallSleeves = item.GetItemComponent(5);
            ChangeUpperClothes(upperClothes, leftBigSleeves, rightBigSleeves, leftSmallSleeves, rightSmallSleeves);
        }
        else
        {
            ChangeUpperClothes(string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
        }
    }

    /// <summary>
    /// The parameter order pairs the big sleeves first and the small sleeves second. The index
    /// order in ChangeUpperClothesComponent is left big, left small, right big, right small.
    /// </summary>
    public void ChangeUpperClothes(IItemComponent upperClothes, IItemComponent leftBigSleeves, IItemComponent rightBigSleeves, IItemComponent leftSmallSleeves, IItemComponent rightSmallSleeves)
    {
        Change(upperClothesObject, upperClothes.SpriteName, upperClothes.AtlasName, upperClothes.CoordinateX, upperClothes.CoordinateY);
        Change(leftBigSleevesObject, leftBigSleeves.SpriteName, leftBigSleeves.AtlasName, leftBigSleeves.CoordinateX, leftBigSleeves.CoordinateY);
        Change(rightBigSleevesObject, rightBigSleeves.SpriteName, rightBigSleeves.AtlasName, rightBigSleeves.CoordinateX, rightBigSleeves.CoordinateY);
        Change(leftSmallSleevesObject, leftSmallSleeves.SpriteName, leftSmallSleeves.AtlasName, leftSmallSleeves.CoordinateX, leftSmallSleeves.CoordinateY);
        Change(rightSmallSleevesObject, rightSmallSleeves.SpriteName, rightSmallSleeves.AtlasName, rightSmallSleeves.CoordinateX, rightSmallSleeves.CoordinateY);
    }

    public void ChangeUpperClothes(string upperClothesName, string leftBigSleevesName, string rightBigSleevesName, string leftSmallSleevesName, string rightSmallSleevesName, string atlasName)
    {
        Change(upperClothesObject, upperClothesName, atlasName);

        Change(leftBigSleevesObject, leftBigSleevesName, atlasName);
        Change(rightBigSleevesObject, rightBigSleevesName, atlasName);
        Change(leftSmallSleevesObject, leftSmallSleevesName, atlasName);
        Change(rightSmallSleevesObject, rightSmallSleevesName, atlasName);
    }

    /// <summary>
    /// Lower-clothes components are read by index 1 to 5 and reordered the same way as the upper
    /// clothes before being passed on.
    /// </summary>
    public void ChangeLowerClothesComponent(IItem item)
    {
        if (item != null)
        {
            IItemComponent lowerClothes = item.GetItemComponent(1);
            IItemComponent leftBigPants = item.GetItemComponent(2);
            IItemComponent leftSmallPants = item.GetItemComponent(3);
            IItemComponent rightBigPants = item.GetItemComponent(4);
            IItemComponent rightSmallPants = item.GetItemComponent(5);
            ChangeLowerClothes(lowerClothes, leftBigPants, rightBigPants, leftSmallPants, rightSmallPants);
        }
        else
        {
            ChangeLowerClothes(string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
        }
    }

    public void ChangeLowerClothes(IItemComponent lowerClothes, IItemComponent leftBigPants, IItemComponent rightBigPants, IItemComponent leftSmallPants, IItemComponent rightSmallPants)
    {
        Change(lowerClothesObject, lowerClothes.SpriteName, lowerClothes.AtlasName, lowerClothes.CoordinateX, lowerClothes.CoordinateY);
        Change(leftBigPantsObject, leftBigPants.SpriteName, leftBigPants.AtlasName, leftBigPants.CoordinateX, leftBigPants.CoordinateY);
        Change(rightBigPantsObject, rightBigPants.SpriteName, rightBigPants.AtlasName, rightBigPants.CoordinateX, rightBigPants.CoordinateY);
        Change(leftSmallPantsObject, leftSmallPants.SpriteName, leftSmallPants.AtlasName, leftSmallPants.CoordinateX, leftSmallPants.CoordinateY);
        Change(rightSmallPantsObject, rightSmallPants.SpriteName, rightSmallPants.AtlasName, rightSmallPants.CoordinateX, rightSmallPants.CoordinateY);
    }

    public void ChangeLowerClothes(string lowerClothesName, string leftBigPantsName, string rightBigPantsName, string leftSmallPantsName, string rightSmallPantsName, string atlasName)
    {
        Change(lowerClothesObject, lowerClothesName, atlasName);
        Change(leftBigPantsObject, leftBigPantsName, atlasName);
        Change(rightBigPantsObject, rightBigPantsName, atlasName);
        Change(leftSmallPantsObject, leftSmallPantsName, atlasName);
        Change(rightSmallPantsObject, rightSmallPantsName, atlasName);
    }

    /// <summary>
    /// Shoe items use component 1 for the left foot and component 2 for the right foot. A null item
    /// clears both shoe slots.
    /// </summary>
    public void ChangeShoesComponent(IItem item)
    {
        if (item != null)
        {
            IItemComponent leftShoes = item.GetItemComponent(1);
            IItemComponent rightShoes = item.GetItemComponent(2);
            ChangeShoes(leftShoes, rightShoes);
        }
        else
        {
            ChangeShoes(string.Empty, string.Empty, string.Empty);
        }
    }

    public void ChangeShoes(string leftShoesName, string rightShoesName, string atlasName)
    {
        Change(leftShoesObject, leftShoesName, atlasName);
        Change(rightShoesObject, rightShoesName, atlasName);
    }

    public void ChangeShoes(IItemComponent leftShoes, IItemComponent rightShoes)
    {
        Change(leftShoesObject, leftShoes.SpriteName, leftShoes.AtlasName, leftShoes.CoordinateX, leftShoes.CoordinateY);
        Change(rightShoesObject, rightShoes.SpriteName, rightShoes.AtlasName, rightShoes.CoordinateX, rightShoes.CoordinateY);
    }

    /// <summary>
    /// Dresses the role in the default set for the given sex. It builds item ids from
    /// ItemDefaultId, resolves them through ItemConfig, stores all twelve items in userRole and
    /// applies them.
    /// </summary>
    public void ChangeDefault(EmItemSex sex)
    {
        uint hairId = 0;
        uint faceId = 0;
        uint eyeId = 0;
        uint eyebrowsId = 0;
        uint noseId = 0;
        uint featuresId = 0;
        uint mouthId = 0;
        uint glassesId = 0;
        uint upperClothesId = 0;
        uint lowerClothesId = 0;
        uint shoesId = 0;
        uint skinColorId = 0;
        // Skin color is the same default for both sexes and is set before the sex branch.
        skinColorId = ItemDefaultId.SKIN_COLOR;
        // For any sex value other than the two handled here, every id except skin color stays 0
        // and is looked up as 0.
        if (sex == EmItemSex.IS_FEMALE)
        {
            hairId = ItemDefaultId.FEMALE_HAIR_DEFAULT;
            faceId = ItemDefaultId.FEMALE_FACE_DEFAULT;
            eyeId = ItemDefaultId.FEMALE_EYE_DEFAULT;
            eyebrowsId = ItemDefaultId.FEMALE_EYEBROWS_DEFAULT;
            noseId = ItemDefaultId.FEMALE_NOSE_DEFAULT;
            featuresId = ItemDefaultId.FEMALE_FEATURES_DEFAULT;
            mouthId = ItemDefaultId.FEMALE_MOUTH_DEFAULT;
            glassesId = ItemDefaultId.FEMALE_GLASSES_DEFAULT;
            upperClothesId = ItemDefaultId.FEMALE_UPPERCLOTHES_DEFAULT;
            lowerClothesId = ItemDefaultId.FEMALE_LOWERCLOTHES_DEFAULT;
            shoesId = ItemDefaultId.FEMALE_SHOES_DEFAULT;
        }
        else if (sex == EmItemSex.IS_MALE)
        {
            hairId = ItemDefaultId.MALE_HAIR_DEFAULT;
            faceId = ItemDefaultId.MALE_FACE_DEFAULT;
            eyeId = ItemDefaultId.MALE_EYE_DEFAULT;
            eyebrowsId = ItemDefaultId.MALE_EYEBROWS_DEFAULT;
            noseId = ItemDefaultId.MALE_NOSE_DEFAULT;
            featuresId = ItemDefaultId.MALE_FEATURES_DEFAULT;
            mouthId = ItemDefaultId.MALE_MOUTH_DEFAULT;
            glassesId = ItemDefaultId.MALE_GLASSES_DEFAULT;
            upperClothesId = ItemDefaultId.MALE_UPPERCLOTHES_DEFAULT;
            lowerClothesId = ItemDefaultId.MALE_LOWERCLOTHES_DEFAULT;
            shoesId = ItemDefaultId.MALE_SHOES_DEFAULT;
        }

        // Each lookup may return null for an unknown id. That item is then stored as null and its
        // parts are cleared when it is applied.
        IItem hairItem = ItemConfig.GetHairItem(hairId);
        IItem faceItem = ItemConfig.GetFaceItem(faceId);
        IItem eyeItem = ItemConfig.GetEyeItem(eyeId);
        IItem eyebrowItem = ItemConfig.GetEyebrowItem(eyebrowsId);
        IItem noseItem = ItemConfig.GetNoseItem(noseId);
        IItem featuresItem = ItemConfig.GetFeaturesItem(featuresId);
        IItem mouthItem = ItemConfig.GetMouthItem(mouthId);
        IItem glassesItem = ItemConfig.GetGlassesItem(glassesId);
        IItem upperClothesItem = ItemConfig.GetUpperClothesItem(upperClothesId);
        IItem lowerClothesItem = ItemConfig.GetLowerClothesItem(lowerClothesId);
        IItem shoesItem = ItemConfig.GetShoesItem(shoesId);
        IItem skinColorItem = ItemConfig.GetSkinColorItem(skinColorId);

        userRole.HairItem = hairItem;
        userRole.FaceItem = faceItem;
        userRole.EyeItem = eyeItem;
        userRole.EyebrowItem = eyebrowItem;
        userRole.NoseItem = noseItem;
        userRole.FeaturesItem = featuresItem;
        userRole.MouthItem = mouthItem;
        userRole.GlassesItem = glassesItem;
        userRole.UpperClothesItem = upperClothesItem;
        userRole.LowerClothesItem = lowerClothesItem;
        userRole.ShoesItem = shoesItem;
        userRole.SkinColorItem = skinColorItem;
        ChangeHairComponent(hairItem);
        ChangeFaceComponent(faceItem);
        ChangeEyeComponent(eyeItem);
        ChangeEyebrowsComponent(eyebrowItem);
        ChangeNoseComponent(noseItem);
        ChangeFeaturesComponent(featuresItem);
        ChangeMouthComponent(mouthItem);
        ChangeGlassesComponent(glassesItem);
        ChangeUpperClothesComponent(upperClothesItem);
        ChangeLowerClothesComponent(lowerClothesItem);
        ChangeShoesComponent(shoesItem);
        ChangeSkinColorComponent(skinColorItem);
    }

    /// <summary>
    /// Draws again whatever userRole currently holds, in the same order that the other outfit
    /// methods use. It does nothing while userRole is null.
    /// </summary>
    public void ChangeSelected()
    {
        if (userRole != null)
        {
            ChangeHairComponent(userRole.HairItem);
            ChangeFaceComponent(userRole.FaceItem);
            ChangeEyeComponent(userRole.EyeItem);
            ChangeEyebrowsComponent(userRole.EyebrowItem);
            ChangeNoseComponent(userRole.NoseItem);
            ChangeFeaturesComponent(userRole.FeaturesItem);
            ChangeMouthComponent(userRole.MouthItem);
            ChangeGlassesComponent(userRole.GlassesItem);
            ChangeUpperClothesComponent(userRole.UpperClothesItem);
            ChangeLowerClothesComponent(userRole.LowerClothesItem);
            ChangeShoesComponent(userRole.ShoesItem);
            ChangeSkinColorComponent(userRole.SkinColorItem);
        }
    }

    /// <summary>
    /// The component's Pos value chooses the tint: Pos 1 to 12 select ItemColorId.SKINCOLOR_1 to
    /// SKINCOLOR_12, so Pos 3 gives SKINCOLOR_3. A null component changes nothing.
    /// </summary>
    public void ChangeSkinColor(IItemComponent wholeBody)
    {
        if (wholeBody != null)
        {
            Color color = new Color();
            if (wholeBody.Pos == 1)
            {
                color = ItemColorId.SKINCOLOR_1;
            }
            else if (wholeBody.Pos == 2)
            {
                color = ItemColorId.SKINCOLOR_2;
            }
            else if (wholeBody.Pos == 3)
            {
                color = ItemColorId.SKINCOLOR_3;
            }
            else if (wholeBody.Pos == 4)
            {
                color = ItemColorId.SKINCOLOR_4;
            }
            else if (wholeBody.Pos == 5)
            {
                color = ItemColorId.SKINCOLOR_5;
            }
            else if (wholeBody.Pos == 6)
            {
                color = ItemColorId.SKINCOLOR_6;
            }
            else if (wholeBody.Pos == 7)
            {
                color = ItemColorId.SKINCOLOR_7;
            }
            else if (wholeBody.Pos == 8)
            {
                color = ItemColorId.SKINCOLOR_8;
            }
            else if (wholeBody.Pos == 9)
            {
                color = ItemColorId.SKINCOLOR_9;
            }
            else if (wholeBody.Pos == 10)
            {
                color = ItemColorId.SKINCOLOR_10;
            }
            else if (wholeBody.Pos == 11)
            {
                color = ItemColorId.SKINCOLOR_11;
            }
            else if (wholeBody.Pos == 12)
            {
                color = ItemColorId.SKINCOLOR_12;
            }
            ChangeColor(color);
        }
    }

    /// <summary>
    /// Applies one tint to the thirteen skin-bearing slots: the arms, legs, torso, face, nose and
    /// the left and right eye lines. Hair, eyes, mouth, clothing and the up and down eye lines keep
    /// their own colors. There are no null checks, so all thirteen slots must be assigned.
    /// </summary>
    public void ChangeColor(Color color)
    {
        leftBigArmObject.color = color;
        leftSmallArmObject.color = color;
        rightBigArmObject.color = color;
        rightSmallArmObject.color = color;
        leftBigLegObject.color = color;
        leftSmallLegObject.color = color;
        rightBigLegObject.color = color;
        rightSmallLegObject.color = color;
        faceObject.color = color;
        noseObject.color = color;
        upperbodyObject.color = color;
        leftFeatures.color = color;
        rightFeatures.color = color;
    }

    /// <summary>
    /// Skin takes its single component through GetItemComponentOne rather than a numbered index. A
    /// null item leaves the current tint unchanged.
    /// </summary>
    public void ChangeSkinColorComponent(IItem item)
    {
        if (item != null)
        {
            IItemComponent wholeBody = item.GetItemComponentOne();
            ChangeSkinColor(wholeBody);
        }
        else
        {
            ChangeSkinColor(null);
        }
    }

    /// <summary>
    /// Clears the effect nodes by removing their atlases while leaving their GameObjects active.
    /// The next LoadSprite on a cleared node finds no atlas and reloads one from Resources. Every
    /// node listed here must be assigned.
    /// </summary>
    public void HideAllEffectSprite()
    {
        frontEffectNode1.atlas = null;
        frontEffectNode2.atlas = null;
        frontEffectNode3.atlas = null;

        backEffectNode1.atlas = null;
        backEffectNode2.atlas = null;
        backEffectNode3.atlas = null;

        leftHeadEffectNode1.atlas = null;
        leftHeadEffectNode2.atlas = null;
        leftHeadFrontEffectNode.atlas = null;

        rightHeadEffectNode1.atlas = null;
        rightHeadEffectNode2.atlas = null;
        rightHeadFrontEffectNode1.atlas = null;
        rightHeadFrontEffectNode2.atlas = null;
        rightHeadFrontEffectNode3.atlas = null;

        footEffectNode1.atlas = null;
        footEffectNode2.atlas = null;
        footEffectNode3.atlas = null;

        frontFaceEffectNode1.atlas = null;
        frontFaceEffectNode2.atlas = null;
        frontFaceEffectNode3.atlas = null;
        frontFaceEffectNode4.atlas = null;

        leftHandEffetNode1.atlas = null;

        leftHandEffetNode2.atlas = null;

        rightHandEffetNode1.atlas = null;

        Symbol.atlas = null;
    }

    /// <summary>
    /// Places each component of an effect on the node that matches its key, with all components
    /// drawn from the effect's single atlas. Nodes whose key does not appear in this effect keep
    /// whatever they showed before. An unknown effect id, or one with no component dictionary, does
    /// nothing.
    /// </summary>
    public void LoadEffect(uint effecId)
    {
        IEffectAnimation effect = EffectAnimationConfig.GetEffect(effecId);
        if (effect != null)
        {
            Dictionary<uint, IEffectComponent> effectCom = effect.EffectComDic;
            if (effectCom != null)
            {
                foreach (KeyValuePair<uint, IEffectComponent> kvp in effectCom)
                {
                    // Key mapping: 1 to 3 front, 4 to 6 back, 7 to 9 left head, 10 to 14 right
                    // head, 15 to 17 foot, 18 to 21 front face, 22 left hand 1, 24 left hand 2, 23
                    // right hand, 25 Symbol. Any other key is skipped.
                    if (kvp.Key == 1)
                    {
                        LoadSprite(frontEffectNode1, effect.EffectAtlas, kvp.Value.SpriteName, kvp.Value.CoordinateX, kvp.Value.CoordinateY);
                    }
                    else if (kvp.Key == 2)
                    {
                        LoadSprite(frontEffectNode2, effect.EffectAtlas, kvp.Value.SpriteName, kvp.Value.CoordinateX, kvp.Value.CoordinateY);
                    }
                    else if (kvp.Key == 3)
                    {
                        LoadSprite(frontEffectNode3, effect.EffectAtlas, kvp.Value.SpriteName, kvp.Value.CoordinateX, kvp.Value.CoordinateY);
                    }
                    else if (kvp.Key == 4)
                    {
                        LoadSprite(backEffectNode1, effect.EffectAtlas, kvp.Value.SpriteName, kvp.Value.CoordinateX, kvp.Value.CoordinateY);
                    }
                    else if (kvp.Key == 5)
                    {
                        LoadSprite(backEffectNode2, effect.EffectAtlas, kvp.Value.SpriteName, kvp.Value.CoordinateX, kvp.Value.CoordinateY);
                    }
                    else if (kvp.Key == 6)
                    {
                        LoadSprite(backEffectNode3, effect.EffectAtlas, kvp.Value.SpriteName, kvp.Value.CoordinateX, kvp.Value.CoordinateY);
                    }
                    else if (kvp.Key == 7)
                    {
                        LoadSprite(leftHeadEffectNode1, effect.EffectAtlas, kvp.Value.SpriteName, kvp.Value.CoordinateX, kvp.Value.CoordinateY);
                    }
                    else if (kvp.Key == 8)
                    {
                        LoadSprite(leftHeadEffectNode2, effect.EffectAtlas, kvp.Value.SpriteName, kvp.Value.CoordinateX, kvp.Value.CoordinateY);
                    }
                    else if (kvp.Key == 9)
                    {
                        LoadSprite(leftHeadFrontEffectNode, effect.EffectAtlas, kvp.Value.SpriteName, kvp.Value.CoordinateX, kvp.Value.CoordinateY);
                    }
                    else if (kvp.Key == 10)
                    {
                        LoadSprite(rightHeadEffectNode1, effect.EffectAtlas, kvp.Value.SpriteName, kvp.Value.CoordinateX, kvp.Value.CoordinateY);
                    }
                    else if (kvp.Key == 11)
                    {
                        LoadSprite(rightHeadEffectNode2, effect.EffectAtlas, kvp.Value.SpriteName, kvp.Value.CoordinateX, kvp.Value.CoordinateY);
                    }
                    else if (kvp.Key == 12)
                    {
                        LoadSprite(rightHeadFrontEffectNode1, effect.EffectAtlas, kvp.Value.SpriteName, kvp.Value.CoordinateX, kvp.Value.CoordinateY);
                    }
                    else if (kvp.Key == 13)
                    {
                        LoadSprite(rightHeadFrontEffectNode2, effect.EffectAtlas, kvp.Value.SpriteName, kvp.Value.CoordinateX, kvp.Value.CoordinateY);
                    }
                    else if (kvp.Key == 14)
                    {
                        LoadSprite(rightHeadFrontEffectNode3, effect.EffectAtlas, kvp.Value.SpriteName, kvp.Value.CoordinateX, kvp.Value.CoordinateY);
                    }
                    else if (kvp.Key == 15)
                    {
                        LoadSprite(footEffectNode1, effect.EffectAtlas, kvp.Value.SpriteName, kvp.Value.CoordinateX, kvp.Value.CoordinateY);
                    }
                    else if (kvp.Key == 16)
                    {
                        LoadSprite(footEffectNode2, effect.EffectAtlas, kvp.Value.SpriteName, kvp.Value.CoordinateX, kvp.Value.CoordinateY);
                    }
                    else if (kvp.Key == 17)
                    {
                        LoadSprite(footEffectNode3, effect.EffectAtlas, kvp.Value.SpriteName, kvp.Value.CoordinateX, kvp.Value.CoordinateY);
                    }
                    else if (kvp.Key == 18)
                    {
                        LoadSprite(frontFaceEffectNode1, effect.EffectAtlas, kvp.Value.SpriteName, kvp.Value.CoordinateX, kvp.Value.CoordinateY);
                    }
                    else if (kvp.Key == 19)
                    {
                        LoadSprite(frontFaceEffectNode2, effect.EffectAtlas, kvp.Value.SpriteName, kvp.Value.CoordinateX, kvp.Value.CoordinateY);
                    }
                    else if (kvp.Key == 20)
                    {
                        LoadSprite(frontFaceEffectNode3, effect.EffectAtlas, kvp.Value.SpriteName, kvp.Value.CoordinateX, kvp.Value.CoordinateY);
                    }
                    else if (kvp.Key == 21)
                    {
                        LoadSprite(frontFaceEffectNode4, effect.EffectAtlas, kvp.Value.SpriteName, kvp.Value.CoordinateX, kvp.Value.CoordinateY);
                    }
                    else if (kvp.Key == 22)
                    {
                        LoadSprite(leftHandEffetNode1, effect.EffectAtlas, kvp.Value.SpriteName, kvp.Value.CoordinateX, kvp.Value.CoordinateY);
                    }
                    else if (kvp.Key == 24)
                    {
                        LoadSprite(leftHandEffetNode2, effect.EffectAtlas, kvp.Value.SpriteName, kvp.Value.CoordinateX, kvp.Value.CoordinateY);
                    }
                    else if (kvp.Key == 23)
                    {
                        LoadSprite(rightHandEffetNode1, effect.EffectAtlas, kvp.Value.SpriteName, kvp.Value.CoordinateX, kvp.Value.CoordinateY);
                    }
                    else if (kvp.Key == 25)
                    {
                        LoadSprite(Symbol, effect.EffectAtlas, kvp.Value.SpriteName, kvp.Value.CoordinateX, kvp.Value.CoordinateY);
                        LoadSprite(Symbol, effect.EffectAtlas, kvp.Value.SpriteName, kvp.Value.CoordinateX, kvp.Value.CoordinateY);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Effect-node writer. It matches atlases by name like Change, but it never activates the node,
    /// has no literal "null" atlas case, and leaves the node untouched when the atlas name is
    /// empty.
    /// </summary>
    public void LoadSprite(UISprite changeObject, string atlasName, string spriteName, float x, float y)
    {
        if (changeObject != null)
        {
            if (changeObject.atlas != null && changeObject.atlas.name.Equals(atlasName))
            {
                // With a matching atlas, an empty sprite name is logged and the node keeps its
                // current sprite and position.
                if (string.IsNullOrEmpty(spriteName))
                {
                    Debug.LogError("Change spriteName is null !" + changeObject.name);
                }
                else
                {
                    changeObject.spriteName = spriteName;
                    changeObject.transform.localPosition = new Vector3(x, y, changeObject.transform.localPosition.z);
                    changeObject.MakePixelPerfect();
                }
            }
            else
            {
                // An empty atlas name falls through with no change, so an effect without an atlas
                // never clears a node; clearing is done only by HideAllEffectSprite.
                if (atlasName != string.Empty)
                {
                    if (changeObject.atlas == null || !changeObject.atlas.name.Equals(atlasName))
                    {
                        // Effect atlases sit in a folder named after the atlas. For an atlas named
                        // Spark, the path is GlobalSetting.EffectAtlasResources followed by
                        // "Spark/Spark". A failed load leaves the node as it was.
                        GameObject atlasObject = Resources.Load(GlobalSetting.EffectAtlasResources + atlasName + "/" + atlasName, typeof(GameObject)) as GameObject;
                        if (atlasObject != null)
                        {
                            UIAtlas atlas = atlasObject.GetComponent<UIAtlas>();
                            if (atlas != null)
                            {
                                changeObject.atlas = atlas;
                                changeObject.spriteName = spriteName;
                                changeObject.transform.localPosition = new Vector3(x, y, changeObject.transform.localPosition.z);
                                changeObject.MakePixelPerfect();
                            }
                        }
                    }
                }
            }
        }
    }
}
