/*
 * At start, places each scroll-view sprite named Sprite(i+1) at x = i × its width; the third
 * sprite, Sprite3 at width 640, goes to x 1280.
 */
using UnityEngine;

public class GuideWindow : IWindow {

	public UIScrollView scrollView;

	void Awake() 
	{
       
    }

	// 初始化
	void Start ()
	{
		UISprite[] sprites = scrollView.GetComponentsInChildren<UISprite>();
		for(int i = 0;i < sprites.Length;i++)
		{
			if(sprites[i].name == "Sprite"+(i+1).ToString())
			{
				sprites[i].transform.localPosition = new Vector3(i*sprites[i].width,sprites[i].transform.localPosition.y,sprites[i].transform.localPosition.z);
			}
		}
    }
	
	void Update ()
	{
       
    }

	public void OnClickStart(GameObject control)
	{
		Debug.Log("点击的启动按钮");
	}
}
