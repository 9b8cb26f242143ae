/*
 * Drives an in-game support panel: it fetches a topic menu from the server, shows it five buttons
 * per page, and loads topic content, reward lists, images and ticket forms on demand. Each server
 * request is a coroutine that builds its query from Config values. Content, reply and ticket
 * requests pass their reply text to xulytrave, whose first ';'-separated field picks which child
 * panel is shown. The current content page, the last topic type and the last opened reward id are
 * kept between calls, and later page clicks and replies reuse them. The menu page buttons read the
 * menu that loadInfoNow stores, so that menu must have loaded first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class support : MonoBehaviour
{
	/// <summary>
	/// Shared by menu buttons and reward rows, which both keep their button object in go. Menu
	/// buttons use str, type and active, and reward rows use idthuong.
	/// </summary>
	private struct ntstruct
	{
		public GameObject go;

		public string str;

		public int type;

		public bool active;

		public int idthuong;
	}

	private int loadme;

	/// <summary>
	/// Server id of the reward row last opened; sendreply posts replies against it.
	/// </summary>
	private int tempview;

	/// <summary>
	/// Content page sent with each loadProcess request; tienlui moves it.
	/// </summary>
	private int currentPage = 1;

	/// <summary>
	/// Last content page index, set from the reward count in a '0' reply.
	/// </summary>
	private int maxPage;

	/// <summary>
	/// Topic type of the last menu click, reused when paging through content.
	/// </summary>
	private int temtype;

	/// <summary>
	/// The five reward rows under listthuong.
	/// </summary>
	private ntstruct[] tkphanthuong = new ntstruct[5];

	/// <summary>
	/// Menu entries as 'type-label' strings, filled by loadInfoNow.
	/// </summary>
	private string[] mymenu;

	/// <summary>
	/// Current menu page index.
	/// </summary>
	private int ppmenu;

	private int maxMenuPage;

	private ntstruct[] ducmenu = new ntstruct[5];

	/// <summary>
	/// Wires every button and hides all content panels, so nothing shows until a reply arrives.
	/// </summary>
	private void Start()
	{
		int num = 1;
		for (int i = 0; i < ducmenu.Length; i++)
		{
			ducmenu[i].go = base.transform.Find("menu" + num).gameObject;
			// Each pass copies the index into its own variable and the delegate captures that
			// copy. Capturing i instead would make all five buttons see its final value of 5.
			int ihi = i;
			ducmenu[i].go.GetComponent<Button>().onClick.AddListener(delegate
			{
				clickmenu(ihi);
			});
			ducmenu[i].go.SetActive(value: false);
			num++;
		}
		num = 0;
		for (int j = 0; j < tkphanthuong.Length; j++)
		{
			num++;
			// Rows are named it1 to it5, so the counter is raised before the lookup.
			tkphanthuong[j].go = base.transform.Find("listthuong/it" + num).gameObject;
			int idthuong = j;
			tkphanthuong[j].go.transform.Find("nhan").GetComponent<Button>().onClick.AddListener(delegate
			{
				nhanthuongnay(idthuong);
			});
			tkphanthuong[j].go.transform.Find("nhan/Text").GetComponent<Text>().text = "View";
			tkphanthuong[j].go.SetActive(value: false);
		}
		base.transform.Find("close").GetComponent<Button>().onClick.AddListener(delegate
		{
			closeme();
		});
		base.transform.Find("listthuong/tienlen").GetComponent<Button>().onClick.AddListener(delegate
		{
			tienlui(1);
		});
		base.transform.Find("listthuong/luilai").GetComponent<Button>().onClick.AddListener(delegate
		{
			tienlui(0);
		});
		base.transform.Find("getticket/xuly").GetComponent<Button>().onClick.AddListener(delegate
		{
			xulylisttext();
		});
		base.transform.Find("listsupport/traloi").GetComponent<Button>().onClick.AddListener(delegate
		{
			traloi();
		});
		base.transform.Find("tienlen").GetComponent<Button>().onClick.AddListener(delegate
		{
			tienluiooo(1);
		});
		base.transform.Find("luilai").GetComponent<Button>().onClick.AddListener(delegate
		{
			tienluiooo(0);
		});
		// waitforload only checks that the server answers and hides the panel if it does not.
		StartCoroutine("waitforload");
		base.transform.Find("listthuong").gameObject.SetActive(value: false);
		base.transform.Find("listsupport").gameObject.SetActive(value: false);
		base.transform.Find("listtext").gameObject.SetActive(value: false);
		base.transform.Find("listimg").gameObject.SetActive(value: false);
		base.transform.Find("getticket").gameObject.SetActive(value: false);
		loadme++;
	}

	/// <summary>
	/// Opens reward row gi. The row's server id becomes the reply target and is requested with act
	/// 'gift' and type -1.
	/// </summary>
	private void nhanthuongnay(int gi)
	{
		tempview = tkphanthuong[gi].idthuong;
		newUIByVelvevel.opennoticenew("Loading...");
		StartCoroutine(loadProcess(-1, "gift", string.Empty + tkphanthuong[gi].idthuong));
	}

	private void clickmenu(int gi)
	{
		MonoBehaviour.print("gi:" + gi);
		// Paging starts again from page 0 for each new topic. temtype keeps the topic's type for
		// the page buttons.
		currentPage = 0;
		temtype = ducmenu[gi].type;
		StartCoroutine(loadProcess(ducmenu[gi].type));
	}

	private void closeme()
	{
		base.gameObject.SetActive(value: false);
	}

	/// <summary>
	/// Sends the reply for the reward last opened, then clears the field; the text was read first,
	/// so clearing it does not change the request.
	/// </summary>
	private void traloi()
	{
		string text = base.transform.Find("listsupport/reply").GetComponent<InputField>().text;
		StartCoroutine(sendreply(tempview, text));
		base.transform.Find("listsupport/reply").GetComponent<InputField>().text = string.Empty;
	}

	private IEnumerator sendreply(int idtemp, string str)
	{
		WWW www = new WWW(Config.linkprocessurl + "/support.php?act=reply&&id=" + idtemp + "&&noidung=" + WWW.EscapeURL(str) + "&&language=" + Config.ngonngu + "&&acc=" + Config.taikhoangame + "&&accuid=" + Config.accuid + "&&nv=" + Config.cid + "&&sv=" + Config.servernao);
		MonoBehaviour.print(Config.linkprocessurl + "/support.php?act=reply&&id=" + idtemp + "&&noidung=" + WWW.EscapeURL(str) + "&&language=" + Config.ngonngu + "&&acc=" + Config.taikhoangame + "&&accuid=" + Config.accuid + "&&nv=" + Config.cid);
		yield return www;
		if (www != null && www.error == null)
		{
			xulytrave(www.text);
		}
	}

	/// <summary>
	/// Generic content request in which gi is the topic type and act defaults to 'getType'.
	/// currentPage is read when the call is made, and the loading notice is closed whether or not
	/// the request failed.
	/// </summary>
	private IEnumerator loadProcess(int gi, string act = "getType", string idthuong = "")
	{
		WWW www = new WWW(Config.linkprocessurl + "/support.php?idthuong=" + idthuong + "&page=" + currentPage + "&&act=" + act + "&&type=" + gi + "&&language=" + Config.ngonngu + "&&acc=" + Config.taikhoangame + "&&accuid=" + Config.accuid + "&&nv=" + Config.cid + "&&sv=" + Config.servernao);
		MonoBehaviour.print(Config.linkprocessurl + "/support.php?idthuong=" + idthuong + "&page=" + currentPage + "&&act=" + act + "&&type=" + gi + "&&language=" + Config.ngonngu + "&&acc=" + Config.taikhoangame + "&&accuid=" + Config.accuid + "&&nv=" + Config.cid);
		yield return www;
		newUIByVelvevel.closeFocusNewNotice();
		if (www != null && www.error == null)
		{
			xulytrave(www.text);
		}
	}

	/// <summary>
	/// Collects the title and content from the ticket form and posts them.
	/// </summary>
	private void xulylisttext()
	{
		newUIByVelvevel.opennoticenew("Loading...");
		string title = base.transform.Find("getticket/tieude").gameObject.GetComponent<InputField>().text;
		string noidung = base.transform.Find("getticket/noidung").gameObject.GetComponent<InputField>().text;
		StartCoroutine(loadsendSupport(title, noidung));
	}

	private IEnumerator loadsendSupport(string title, string noidung)
	{
		WWW www = new WWW(Config.linkprocessurl + "/support.php?act=sendSupport&&language=" + Config.ngonngu + "&&acc=" + Config.taikhoangame + "&&accuid=" + Config.accuid + "&&nv=" + Config.cid + "&&title=" + WWW.EscapeURL(title) + "&&noidung=" + WWW.EscapeURL(noidung) + "&&sv=" + Config.servernao);
		MonoBehaviour.print(Config.linkprocessurl + "/support.php?act=sendSupport&&language=" + Config.ngonngu + "&&acc=" + Config.taikhoangame + "&&accuid=" + Config.accuid + "&&nv=" + Config.cid + "&&title=" + WWW.EscapeURL(title) + "&&noidung=" + WWW.EscapeURL(noidung));
		yield return www;
		newUIByVelvevel.closeFocusNewNotice();
		if (www != null && www.error == null)
		{
			xulytrave(www.text);
		}
	}

	/// <summary>
	/// Menu paging stays local: it only redraws from mymenu and sends no request.
	/// </summary>
	private void tienluiooo(int gi)
	{
		if (gi == 1)
		{
			ppmenu++;
		}
		else
		{
			ppmenu--;
		}
		if (ppmenu < 0)
		{
			ppmenu = 0;
		}
		// maxMenuPage is the last page index (count / 5), so the menu page stays in the range
		// 0..maxMenuPage.
		if (ppmenu > maxMenuPage)
		{
			ppmenu = maxMenuPage;
		}
		loadMenupp(ppmenu);
	}

	/// <summary>
	/// Steps the content page and reloads the same topic. A page below 0 stays at 0 and a page past
	/// maxPage wraps to 0. For example, with maxPage 2 at page 2, going forward gives 3 and then 0.
	/// </summary>
	private void tienlui(int gi)
	{
		if (gi == 1)
		{
			currentPage++;
		}
		else
		{
			currentPage--;
		}
		if (currentPage < 0)
		{
			currentPage = 0;
		}
		if (currentPage > maxPage)
		{
			currentPage = 0;
		}
		StartCoroutine(loadProcess(temtype));
	}

	/// <summary>
	/// The first ';' field selects the view: 0 reward list, 1 text page, 2 image, 3 reward list
	/// shown with no other change, 4 support thread, 5 ticket form, and msg a notice. Any other
	/// value changes nothing.
	/// </summary>
	private void xulytrave(string str)
	{
		string[] array = str.Split(';');
		if (array[0] == "0")
		{
			base.transform.Find("listthuong").gameObject.SetActive(value: true);
			base.transform.Find("listtext").gameObject.SetActive(value: false);
			base.transform.Find("listimg").gameObject.SetActive(value: false);
			base.transform.Find("listsupport").gameObject.SetActive(value: false);
			base.transform.Find("getticket").gameObject.SetActive(value: false);
			// Field 1 is the total reward count. For example, 12 gives maxPage 2, so pages 0 to 2.
			maxPage = int.Parse(array[1]) / 5;
			base.transform.Find("listthuong/page").GetComponent<Text>().text = string.Empty + currentPage + "/" + maxPage;
			int num = 0;
			for (int i = 0; i < tkphanthuong.Length; i++)
			{
				tkphanthuong[i].go.SetActive(value: false);
			}
			// Entries start at index 2 in the form 'id|name|note'. Only the first five fill rows;
			// any later ones are counted but not shown.
			for (int j = 2; j < array.Length; j++)
			{
				string[] array2 = array[j].Split('|');
				if (num < tkphanthuong.Length)
				{
					tkphanthuong[num].go.SetActive(value: true);
					tkphanthuong[num].go.transform.Find("ten").GetComponent<Text>().text = array2[1];
					tkphanthuong[num].go.transform.Find("chuthich").GetComponent<Text>().text = array2[2];
					tkphanthuong[num].idthuong = int.Parse(array2[0]);
				}
				num++;
			}
			return;
		}
		if (array[0] == "1")
		{
			base.transform.Find("listthuong").gameObject.SetActive(value: false);
			base.transform.Find("listimg").gameObject.SetActive(value: false);
			base.transform.Find("listtext").gameObject.SetActive(value: true);
			base.transform.Find("getticket").gameObject.SetActive(value: false);
			base.transform.Find("listsupport").gameObject.SetActive(value: false);
			// Title is field 3 and body is field 4. Fields 1 and 2 are not read here.
			base.transform.Find("listtext/tieude").GetComponent<Text>().text = array[3];
			Text component = base.transform.Find("listtext/noidung/str").GetComponent<Text>();
			component.text = array[4];
			// Width stays at 500 and height becomes the text's preferred height, so the content
			// area fits the whole body.
			base.transform.Find("listtext/noidung/str").GetComponent<RectTransform>().sizeDelta = new Vector2(500f, component.preferredHeight);
			// The reply panel ends up visible under the text page so the player can answer it.
			base.transform.Find("listsupport").gameObject.SetActive(value: true);
			return;
		}
		if (array[0] == "2")
		{
			base.transform.Find("listthuong").gameObject.SetActive(value: false);
			base.transform.Find("listtext").gameObject.SetActive(value: false);
			base.transform.Find("listimg").gameObject.SetActive(value: true);
			base.transform.Find("listsupport").gameObject.SetActive(value: false);
			base.transform.Find("getticket").gameObject.SetActive(value: false);
			RectTransform component2 = base.transform.Find("listimg/img").GetComponent<RectTransform>();
			// Fields 1 and 2 are the image width and height, and field 4 is the image URL.
			component2.sizeDelta = new Vector2(int.Parse(array[1]), int.Parse(array[2]));
			StartCoroutine(loadHinhAnh(array[4]));
			return;
		}
		if (array[0] == "3")
		{
			// Only the list is shown again; other panels and rows keep their current state.
			base.transform.Find("listthuong").gameObject.SetActive(value: true);
			return;
		}
		if (array[0] == "4")
		{
			base.transform.Find("listthuong").gameObject.SetActive(value: false);
			base.transform.Find("listtext").gameObject.SetActive(value: false);
			base.transform.Find("listimg").gameObject.SetActive(value: false);
			base.transform.Find("listsupport").gameObject.SetActive(value: true);
			base.transform.Find("getticket").gameObject.SetActive(value: false);
			base.transform.Find("listsupport/tieude").GetComponent<Text>().text = array[1];
			Text component3 = base.transform.Find("listsupport/noidung/str").GetComponent<Text>();
			component3.text = array[2];
			base.transform.Find("listsupport/noidung/str").GetComponent<RectTransform>().sizeDelta = new Vector2(500f, component3.preferredHeight);
			base.transform.Find("listsupport").gameObject.SetActive(value: true);
			return;
		}
		if (array[0] == "5")
		{
			base.transform.Find("listthuong").gameObject.SetActive(value: false);
			base.transform.Find("listtext").gameObject.SetActive(value: false);
			base.transform.Find("listimg").gameObject.SetActive(value: false);
			base.transform.Find("listsupport").gameObject.SetActive(value: false);
			base.transform.Find("getticket").gameObject.SetActive(value: true);
			// Fields 1 and 2 fill the form labels.
			base.transform.Find("getticket/td").GetComponent<Text>().text = array[1];
			base.transform.Find("getticket/nd").GetComponent<Text>().text = array[2];
		}
		else if (array[0] == "msg")
		{
			newUIByVelvevel.opennoticenew(array[1]);
		}
	}

	/// <summary>
	/// A failed image download hides the whole support panel.
	/// </summary>
	private IEnumerator loadHinhAnh(string url)
	{
		WWW www = new WWW(url);
		yield return www;
		if (www != null)
		{
			if (www.error == null)
			{
				base.transform.Find("listimg/img").GetComponent<RawImage>().texture = www.texture;
			}
			else
			{
				base.gameObject.SetActive(value: false);
			}
		}
	}

	private IEnumerator waitforload()
	{
		WWW www = new WWW(Config.linkprocessurl + "/support.php?language=" + Config.ngonngu + "&&acc=" + Config.taikhoangame + "&&accuid=" + Config.accuid + "&&nv=" + Config.cid + "&&sv=" + Config.servernao);
		yield return www;
		// Only an error matters here; a successful body is ignored.
		if (www != null && www.error != null)
		{
			base.gameObject.SetActive(value: false);
		}
	}

	/// <summary>
	/// Public entry point. It hides the menu buttons, skipping any that Start has not yet found,
	/// then reloads the menu.
	/// </summary>
	public void loadInfo()
	{
		for (int i = 0; i < ducmenu.Length; i++)
		{
			if (ducmenu[i].go != null)
			{
				ducmenu[i].go.SetActive(value: false);
			}
		}
		StartCoroutine("loadInfoNow");
	}

	/// <summary>
	/// Clears all five buttons, then fills them from entry pp*5 up to pp*5+5, capped at the menu
	/// length. For example, with 7 entries on page 1, entries 5 and 6 fill buttons 0 and 1. Each
	/// entry is split on '-' into its type and label.
	/// </summary>
	private void loadMenupp(int pp)
	{
		for (int i = 0; i < 5; i++)
		{
			ducmenu[i].active = false;
			ducmenu[i].go.SetActive(value: false);
		}
		int num = pp * 5;
		int num2 = num + 5;
		if (num2 > mymenu.Length)
		{
			num2 = mymenu.Length;
		}
		// Keeps the loop empty when the page starts past the end of the menu.
		if (num > num2)
		{
			num = num2;
		}
		int num3 = 0;
		for (int j = num; j < num2; j++)
		{
			string[] array = mymenu[j].Split('-');
			ducmenu[num3].active = true;
			ducmenu[num3].str = array[1];
			ducmenu[num3].type = int.Parse(array[0]);
			ducmenu[num3].go.transform.Find("Text").GetComponent<Text>().text = array[1];
			ducmenu[num3].go.SetActive(value: true);
			num3++;
		}
		base.transform.Find("page").GetComponent<Text>().text = string.Empty + ppmenu + "/" + maxMenuPage;
	}

	private IEnumerator loadInfoNow()
	{
		WWW www = new WWW(Config.linkprocessurl + "/support.php?act=default&&language=" + Config.ngonngu + "&&acc=" + Config.taikhoangame + "&&accuid=" + Config.accuid + "&&nv=" + Config.cid + "&&sv=" + Config.servernao);
		MonoBehaviour.print(Config.linkprocessurl + "/support.php?act=default&&language=" + Config.ngonngu + "&&acc=" + Config.taikhoangame + "&&accuid=" + Config.accuid + "&&nv=" + Config.cid);
		yield return www;
		newUIByVelvevel.closeFocusNewNotice();
		if (!(www != null))
		{
			yield break;
		}
		if (www.error == null)
		{
			// The first field is skipped and the rest become menu entries; the menu page goes back
			// to 0.
			string[] array = www.text.Split(';');
			ppmenu = 0;
			mymenu = new string[array.Length - 1];
			int num = 0;
			for (int i = 1; i < array.Length; i++)
			{
				mymenu[num] = array[i];
				num++;
			}
			// For example, 12 entries give maxMenuPage 2, and page 2 shows entries 10 and 11.
			maxMenuPage = num / 5;
			loadMenupp(ppmenu);
		}
		else
		{
			base.gameObject.SetActive(value: false);
		}
	}

	private void Update()
	{
	}
}
