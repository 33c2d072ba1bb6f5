/*
 * Tracks which daily quests are done. Initialization marks quests done from a comma-separated id
 * string from the backend. FinishQuest marks one quest done and reports quest "5" once all the
 * others are done.
 */
using System.Collections.Generic;

//---------每日任務
public class DailyQuest{
	public bool isAllDone; //當每日任務全部完成時，自動設為true
	public string[] sign_reward; //存放所有任務狀態。
	public List<Quest> QuestList=new List<Quest>();
	
	public DailyQuest(){
		QuestList.Clear();
		isAllDone=false;
	}
	
	//-----------初始化 從後端取得存進json的info，進行初始化----------
	public void Initialization(string info){
		string[] tempString=info.Split(',');
		// When the id count equals the quest count, only isAllDone is set, and no quest's haveDone
		// flag changes.
		if(tempString.Length==this.QuestList.Count){
			isAllDone=true;
			return;
		}
		foreach(string t in tempString){
			foreach(Quest q in QuestList){
				if(q.id==t){
					q.haveDone=true;
					break;
				}
			}
		}
	}
	
	//--------完成任務後，往後端提出抓資料，完成任務的要求
	public void FinishQuest(string id){
		// This local shadows the field. Quest "5" is skipped in the check, and the quest finished
		// in this call counts as done.
		bool isAllDone=true;
		foreach(Quest q in QuestList){
			if(q.id==id){
				q.haveDone=true;
			}
			else if(q.id!="5" && !q.haveDone){
				isAllDone=false;
			}
		}
		if(!this.isAllDone && isAllDone){
			GetServerDataControler.GDC.MessionComplete(null,"5");
			this.isAllDone=isAllDone;
		}
		
	}
}


//-------任務類
public class Quest{
	public string id; //定義任務編號
	public string name; //任務標題
	public string introduction; //描述
	public string gold; //獎勵金幣數
	public string token; //獎勵代幣數
	public bool haveDone; //是否完成
}
