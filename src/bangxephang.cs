/*
 * Shows a paged ranking table. Clicking a category button highlights it, goes back to page 1 and
 * starts a web request for that category. The reply is split into rows and columns and written
 * into the column Text fields, with a running rank number beside each row. The forward and back
 * buttons move the shared page counter between 1 and 100 and reload the category that loadpage
 * last stored in whatxxx. Awake has to run first, because it finds every Text and button that the
 * other methods write to.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using System.Collections;
public class bangxephang : MonoBehaviour
{

	#region Prefabs
	/// <summary>
	/// Category buttons, indexed by the category number sent to the server. Awake fills slots 0 to
	/// 13 and leaves slot 14 null, which both loops skip.
	/// </summary>
	private GameObject[] allbutton;
	private RectTransform myrec;
	private Text bxhnv_name;
	private Text bxhnv_level;
	private Text bxhnv_reset;
	private Text bxhnv_chungtoc;
	private Text bxhnv_page;
	/// <summary>
	/// Category of the most recent load, reused by tienlui when paging.
	/// </summary>
	private int whatxxx;
	#endregion
	private Text texttop;
	private Text texttitle;
	/// <summary>
	/// Current page, counted from 1. tienlui keeps it between 1 and 100, and buildRanking uses it
	/// to number the rows.
	/// </summary>
	private int pagegi = 1;
	/// <summary>
	/// Column headers: category 3 uses guildtitle, category 9 uses phohotitle, and every other
	/// category uses resettitle.
	/// </summary>
	private string resettitle= "Top\t\t\t\tName\t\t\tLevel\t\tReset\t\tClass";
	private string guildtitle = "Top\t\t\tGuild\t\t\t\tCount   \tStats\t         Master";
	private string phohotitle= "Top\t\t\tName\t\t\t\tLevel   \tReset\t         Dcoins";
	/// <summary>
	/// Returns early if Awake has not built the button array. Otherwise it shows the button1 child
	/// only on the clicked index and button0 on all the others, then loads page 1 of that category.
	/// </summary>
	public void clicktopreset(int gi)
	{
		if (allbutton==null)
		{
			return;
		}
		// Resetting here means a newly chosen category always opens on its first page.
		pagegi = 1;
		print("chon cai gi "+ gi);
		for (var i=0; i <allbutton.Length;i++)
		{
			if (allbutton[i]==null)
			{
				continue;
			}
			if (gi!=i)
			{
				allbutton[i].transform.Find("button0").gameObject.SetActive(true);
				allbutton[i].transform.Find("button1").gameObject.SetActive(false);
			}
			else
			{
				allbutton[i].transform.Find("button0").gameObject.SetActive(false);
				allbutton[i].transform.Find("button1").gameObject.SetActive(true);
			}
		}
		StartCoroutine(loadpage(gi,1));
	}
	/// <summary>
	/// Coroutine that fetches one page of category gi and rebuilds the table. On a request error it
	/// only logs, so the previous rows stay on screen.
	/// </summary>
	IEnumerator loadpage(int gi,int page=1)
	{
		whatxxx = gi;
		
		if (gi==3)
		{
			texttitle.text = guildtitle;
		}
		else if (gi==9)
		{
			texttitle.text = phohotitle;
		}
		else
		{
			texttitle.text = resettitle;
		}
		// The query carries category, page, language and server. buildRanking parses the text that
		// comes back.
		WWW rank = new WWW (Config.urlRanking+"?load="+gi+"&&page="+page+"&&lang="+Config.ngonngu+"&&sv="+Config.servernao);
		print (Config.urlRanking+"?load="+gi+"&&page="+page+"&&lang="+Config.ngonngu+"&&sv="+Config.servernao);
		yield return rank;
		if (rank.error != null) {
			print ("Loi roi :" + rank.error);
		} else {
			buildRanking (rank.text,gi);
		}
		rank.Dispose ();
		rank = null;
	}
	/// <summary>
	/// Rows are separated by '|' and fields by ';', and each non-empty row needs at least four
	/// fields. Fields 0 to 3 go into the name, level, reset and class columns, one line per row.
	/// Empty segments, such as the one after a trailing '|', are skipped and do not use up a rank
	/// number.
	/// </summary>
	private void buildRanking(string text,int gi)
	{
		string[] arr=text.Split ('|');
		string xs0 = string.Empty;
		string xs1= string.Empty;
		string xs2 = string.Empty;
		string xs3 = string.Empty;
		string xs4 = string.Empty;
		string xt= string.Empty;
		int helu = 1;
		for (int i=0; i<arr.Length;i++)
		{
			if (arr[i]!=string.Empty)
			{
				print("???" + arr[i]);
				string[] so = arr[i].Split(';');
				xs0 =  xs0+so[0] +"\n";
				xs1 = xs1+so[1] +"\n";
				xs2 = xs2 +so[2] +"\n";
				xs3 = xs3+ so[3] +"\n";
				// The rank is the position on the page plus 15 for each earlier page. For example,
				// the third row on page 2 is 3 + (2-1)*15 = 18.
				xt= xt+ (helu+(pagegi-1)*15) +"\n" ;
				helu++;
			}
		}
		bxhnv_name.text = xs0;
		bxhnv_level.text = xs1;
		bxhnv_reset.text = xs2;
		bxhnv_chungtoc.text = xs3;
		// The denominator is fixed at 100, matching the upper clamp in tienlui.
		bxhnv_page.text = pagegi +"/100";
		texttop.text = xt;
	}
	/// <summary>
	/// gi 0 steps back and any other value steps forward. The page is then clamped to 1..100 and
	/// the last category reloaded, so pressing back on page 1 stays on page 1 but still reloads.
	/// </summary>
	private void tienlui(int gi)
	{
		if (gi==0)
		{
			pagegi--;
		}
		else
		{
			pagegi++;
		}
		if (pagegi < 1) {
			pagegi = 1;
		}
		if (pagegi > 100) {
			pagegi = 100;
		}
		StartCoroutine (loadpage (whatxxx, pagegi));
	}
	public void loadBangxephangAll ()
	{
		clicktopreset (0);
	}
	void Awake ()
	{
		
		myrec = gameObject.GetComponent<RectTransform> ();
		bxhnv_name = transform.Find ("topnv/tennv").GetComponent<Text> ();
		bxhnv_level = transform.Find ("topnv/level").GetComponent<Text> ();
		bxhnv_reset = transform.Find ("topnv/reset").GetComponent<Text> ();
		bxhnv_chungtoc = transform.Find ("topnv/class").GetComponent<Text> ();
		bxhnv_page = transform.Find ("topnv/pagenum").GetComponent<Text> ();
		texttitle = transform.Find ("topnv/Text").GetComponent<Text> ();
		texttop = transform.Find ("topnv/top").GetComponent<Text> ();
		bxhnv_name.text = string.Empty;
		bxhnv_level.text = string.Empty;
		bxhnv_reset.text = string.Empty;
		bxhnv_chungtoc.text = string.Empty;
		// Fifteen slots, but only 0 to 13 are assigned. Each index is the category number passed
		// to clicktopreset and sent in the request.
		allbutton = new GameObject[15];
		allbutton [0] = transform.Find ("topall").gameObject;
		allbutton [1] = transform.Find ("topreset").gameObject;
		allbutton [2] = transform.Find ("toprelife").gameObject;
		allbutton [3] = transform.Find ("topguild").gameObject;
		allbutton [4] = transform.Find ("topdw").gameObject;
		allbutton [5] = transform.Find ("topdk").gameObject;
		allbutton [6] = transform.Find ("topelf").gameObject;
		allbutton [7] = transform.Find ("topmg").gameObject;
		allbutton [8] = transform.Find ("topdl").gameObject;
		allbutton [9] = transform.Find ("topphuho").gameObject;
		allbutton [10] = transform.Find ("topevent1").gameObject;
		allbutton [11] = transform.Find ("topevent2").gameObject;
		allbutton [12] = transform.Find ("topsm").gameObject;
		allbutton [13] = transform.Find ("toprf").gameObject;
		// tien pages forward with tienlui(1), and lui pages back with tienlui(0).
		transform.Find ("topnv/tien").GetComponent<Button> ().onClick.AddListener (()=>{
			tienlui(1);
		});
		transform.Find ("topnv/lui").GetComponent<Button> ().onClick.AddListener (()=>{
			tienlui(0);
		});
		for (var i=0; i <allbutton.Length;i++)
		{
			if (allbutton[i]!=null)
			{
				// A per-iteration copy, so each listener captures its own index rather than the
				// single loop variable i shared by every iteration.
				int newint = i;
				allbutton[i].GetComponent<Button>().onClick.AddListener(()=>{
					clicktopreset(newint);
				});
				// Every button starts unselected until a category is clicked.
				allbutton[i].transform.Find("button0").gameObject.SetActive(true);
				allbutton[i].transform.Find("button1").gameObject.SetActive(false);
			}
		}
	}
	void Update ()
	{
	}
}
