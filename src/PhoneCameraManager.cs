/*
 * Keeps one scene-wide instance whose public camera methods only write a log line, while private
 * helpers call native iOS entry points behind a platform check. Awake stores the instance, so the
 * last object to wake replaces any earlier one, and callers must wait until after Awake to use
 * sInstance.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class PhoneCameraManager : MonoBehaviour
{
    /// <summary>
    /// "__Internal" binds these to symbols linked statically into the iOS player, so calling them
    /// on other platforms throws an entry-point error.
    /// </summary>
    [DllImport("__Internal")]
    private extern static void _ExpressionActivateCamera();

    [DllImport("__Internal")]
    private extern static void _ActivateCamera();

    public static PhoneCameraManager sInstance     = null;

	void Awake()   
	{   
		sInstance = this;
	}
	
	void Start () 
	{
	
	}
	
	void Update () 
	{
	
	}

    //激活照相机
    public void ActivateCamera()
    {
        Debug.Log("我是从Windows的电脑上运行的T_T");
    }
    public void ActivateExpressionCamera()
    {
        Debug.Log("我是从Windows的电脑上运行的T_T");
    }

    //安卓拍照
    private void ActicvateAndroidCamera()
    {
    }
    //安卓Exp
    private void ActicvateAndroidExpCamera()
    {
    }

    //IOS拍照
    private void ExpressionActivateCamera()
    {
        // The platform check keeps the native call from running where the symbol does not exist.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            _ExpressionActivateCamera();
        }
    }
    //IOS相册
    private void ActicvateIOSCamera()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            _ActivateCamera();
        }
    }
}
