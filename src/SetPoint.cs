/*
 * Drives a paged indicator. InitPoint and SetNowNumber set the total and current page. MoveLeft
 * and MoveRight step the page with wrap-around and pass it to targetFunctionObj, and a "current /
 * total" label follows each change. SetLittleImage fills up to nine thumbnail sprites, and
 * LoadToolsSprite loads an atlas from Resources only when the sprite's atlas differs.
 */
using UnityEngine;
using System.Collections.Generic;

public class SetPoint : MonoBehaviour {
	
	public UIGrid parentGrid;
	public GameObject pointPrefab;
	public UILabel numberLabel;//指示第几个label
	public class PointInfo{
		public UISprite redImage;
		public UISprite blackImage;
	}

	public GameObject targetFunctionObj;
	private List<PointInfo> pointSpriteArray=new List<PointInfo>();
	private List<GameObject> pointCloneArray=new List<GameObject>();

	private int pointCount;
	private int tempNowPointNum;
	public List<UISprite> littleImageList=new List<UISprite>();
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void InitPoint(int count){
		MyClean();
		// A count of zero or below returns after clearing, leaving pointCount and the label
		// unchanged.
		if(count<=0){
			return;
		}
		pointCount=count;
		tempNowPointNum=0;
		SetOnePointDisplay(0);
		SetNumberLabel();
	}
	
	
	public void SetNowNumber(int index){
		MyClean();
		tempNowPointNum=index;
		SetOnePointDisplay(index);
		SetNumberLabel();
	}
	
	public void SetOnePointDisplay(int index){

	}
	
	public void OverSelf(){
		for(int i=0;i<pointCloneArray.Count;i++){
			NGUITools.DestroyImmediate(pointCloneArray[i]);
		}
		pointSpriteArray.Clear();
		pointCloneArray.Clear();
		this.gameObject.SetActive(false);
	}
	
	public void MoveRight(){
		tempNowPointNum++;
		// For example, with pointCount 3, stepping right from 2 wraps to 0.
		if(tempNowPointNum>=pointCount){
			tempNowPointNum=0;
		}
		ChangeAnimation();
	}
	
	public void MoveLeft(){
		tempNowPointNum--;
		// For example, with pointCount 3, stepping left from 0 wraps to 2.
		if(tempNowPointNum<0){
			tempNowPointNum=pointCount-1;
		}
		ChangeAnimation();
	}
	//給小圖放上貼圖
	public void SetLittleImage(string atlas,List<string> spriteNameArray){
		int count=spriteNameArray.Count;
		
		// Always visits nine slots, so littleImageList needs at least nine entries; slots past the
		// list count are hidden.
		for(int i=0;i<9;i++){
			
			if(i<count){
				LoadToolsSprite(littleImageList[i],atlas,spriteNameArray[i]);
				littleImageList[i].SetDimensions(75,75);
				littleImageList[i].gameObject.SetActive(true);
			}else {
				
				littleImageList[i].gameObject.SetActive(false);
			}
		}
	}
	public void SetLittleImage( List<Color> spriteNameArray){
		int count=spriteNameArray.Count;
		
		for(int i=0;i<9;i++){
			
			if(i<count){
				// Every color slot uses the same fixed sprite, tinted by the color at that index.
				LoadToolsSprite(littleImageList[i],"ToolsBackground1Atlas","4x4");
				littleImageList[i].color=spriteNameArray[i];
				littleImageList[i].SetDimensions(75,75);
				littleImageList[i].gameObject.SetActive(true);
			}else {
				
				littleImageList[i].gameObject.SetActive(false);
			}
		}
	}
	//放變化動畫
	private void ChangeAnimation(){
		SetNumberLabel();
		SetOnePointDisplay(tempNowPointNum);
		// SendMessage calls SetPackageDisplay on the target's components with the zero-based page
		// index.
		targetFunctionObj.SendMessage("SetPackageDisplay",tempNowPointNum);
		
	}
	//讓點全都消失
	private void SetAllNotDisplay(){
		for(int i=0;i<pointSpriteArray.Count;i++){
			pointSpriteArray[i].redImage.alpha=0;
		}
	}
	//清理
	private void MyClean(){
		for(int i=0;i<pointCloneArray.Count;i++){
			NGUITools.DestroyImmediate(pointCloneArray[i]);
		}
		pointSpriteArray.Clear();
		pointCloneArray.Clear();
	}
	
	private void SetNumberLabel(){
		// For example, index 0 of 5 shows "1 / 5".
		numberLabel.text=(tempNowPointNum+1).ToString()+" / "+pointCount.ToString();
	}
	
	private void LoadToolsSprite(UISprite changeObject,string atlasName,string spriteName) {

		if(changeObject !=null){
			// When the atlas already matches, only the sprite name changes, and an empty name is
			// logged instead.
			if(changeObject.atlas!=null && changeObject.atlas.name.Equals(atlasName)){
				
				if(string.IsNullOrEmpty(spriteName)){
					Debug.LogError("Change spriteName is null !"+changeObject.name);
					
				}else{
					changeObject.spriteName=spriteName;
					changeObject.MakePixelPerfect();
				}
				
			}else{
				
				if(atlasName!=string.Empty){
					if(changeObject.atlas==null || (!changeObject.atlas.name.Equals(atlasName))){
						GameObject atlasObject=null;
						
						// Loads a prefab named after the atlas from the tools atlas path; if it or
						// its UIAtlas is missing, the sprite stays unchanged.
						atlasObject=Resources.Load(GlobalSetting.ToolsAtlasResources+atlasName,typeof(GameObject)) as GameObject ;
						if(atlasObject!=null){
							
							UIAtlas ua=atlasObject.GetComponent<UIAtlas>();
							if(ua!=null){
								changeObject.atlas=ua;
								changeObject.spriteName=spriteName;
								changeObject.MakePixelPerfect();
							}
						}
					}
				}
			}
			
			
		}
		
	}


}
