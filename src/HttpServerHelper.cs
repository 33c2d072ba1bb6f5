using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// The app's HTTP requests, run as coroutines on CoroutineProvider: the server address lookup and
// the typed form posts, whose replies go to GetServerDataControler by type.
public class HttpServerHelper
{
	public static HttpServerHelper HSH = new HttpServerHelper();

	// Set by CoroutineProvider.SetOverTimeBreak when no reply came in time.
	public bool isOverTime;

	private const float OverTime = 15f;
	private int waiting;
	private int timeOuts;

	public IEnumerator Get(string url)
	{
		int sent = Send();
		WWW www = new WWW(url);
		yield return www;
		if (Late(sent))
		{
			yield break;
		}
		if (string.IsNullOrEmpty(www.error))
		{
			GetServerDataControler.GDC.ChangeBaseServerIP(www.text);
		}
		else
		{
			GetServerDataControler.GDC.ErrorWork(www.error, "get");
		}
	}

	// Looks up the server address, then posts there.
	public IEnumerator GetNew(string url, Dictionary<string, string> post)
	{
		int sent = Send();
		WWW www = new WWW(url);
		yield return www;
		if (Late(sent))
		{
			yield break;
		}
		Hashtable ht = string.IsNullOrEmpty(www.error) ? MiniJSON.jsonDecode(www.text) as Hashtable : null;
		if (ht != null && ht["statuCode"] != null && ht["statuCode"].ToString() == "0")
		{
			UserInfo.GetUserInfo.WorkServerIP = (ht["data"] as Hashtable)["serverUrl"].ToString();
			CoroutineProvider.sInstance.StartCoroutine(Post(UserInfo.GetUserInfo.WorkServerIP, post));
		}
		else
		{
			GetServerDataControler.GDC.FailGetTrueUrlAndLogin(url, post);
		}
	}

	// watch false: no time-out (the payment checks).
	public IEnumerator Post(string url, Dictionary<string, string> post, bool watch = true)
	{
		WWWForm form = new WWWForm();
		foreach (KeyValuePair<string, string> pair in post)
		{
			form.AddField(pair.Key, pair.Value);
		}
		int sent = watch ? Send() : 0;
		WWW www = new WWW(url, form);
		yield return www;
		if (watch && Late(sent))
		{
			yield break;
		}
		if (string.IsNullOrEmpty(www.error))
		{
			GetServerDataControler.GDC.JsonWork(www.text, post["type"]);
		}
		else
		{
			GetServerDataControler.GDC.ErrorWork(www.error, post["type"]);
		}
	}

	// One time-out watch for all requests in flight, counted from the last one sent. Gives the
	// number of time-outs before the request; those in flight at a time-out no longer count.
	private int Send()
	{
		if (isOverTime)
		{
			isOverTime = false;
			timeOuts++;
			waiting = 0;
		}
		waiting++;
		CoroutineProvider.sInstance.CancelInvoke("SetOverTimeBreak");
		CoroutineProvider.sInstance.Invoke("SetOverTimeBreak", OverTime);
		return timeOuts;
	}

	// True for a reply to a request sent before a time-out, which has already been handled.
	private bool Late(int sent)
	{
		if (isOverTime || sent != timeOuts)
		{
			return true;
		}
		waiting--;
		CoroutineProvider.sInstance.CancelInvoke("SetOverTimeBreak");
		if (waiting > 0)
		{
			CoroutineProvider.sInstance.Invoke("SetOverTimeBreak", OverTime);
		}
		return false;
	}
}
