using UnityEngine;

/// <summary>
/// Public methods are click handlers invoked by UI buttons; renaming one drops its button binding
/// set in the Unity editor.
/// </summary>
public class ShareWindow : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// 微信分享
	/// </summary>
	public void OnClickWeiXinShare()
	{
		// Only logs the click; no share is sent.
		Debug.Log ("点击了微信分享");
	}

	/// <summary>
	/// 微博分享
	/// </summary>
	public void OnClickWeiBoShare()
	{
		Debug.Log("点击了微博分享");
	}
	
	/// <summary>
	/// 朋友圈分享
	/// </summary>
	public void OnClickFriendShare()
	{
		Debug.Log("点击了朋友圈分享");
	}

	/// <summary>
	/// 取消分享
	/// </summary>
	public void OnClickCancelShare()
	{
		Debug.Log ("点击了取消分享");
	}
}
