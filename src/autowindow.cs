/*
 * Drives a settings panel for automatic play with three tabs: attack options, item pickup options
 * and display options. Each option button flips a child named "s2" on or off and copies the new
 * state into a static Config flag, while four skill slots cycle through the values 0 to 6. The
 * save button packs every flag and slot into one semicolon-separated line in muauto.txt, which
 * Start reads back before opening the first tab. Every two seconds Update starts a coroutine that
 * sends potion requests when health or mana drops below 90 percent and the matching flag is on.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using UnityEngine.UI;

public class autowindow : MonoBehaviour {
	
	/// <summary>
	/// Tab buttons and the content panel each one shows; openbuttongi keeps exactly one panel
	/// active at a time.
	/// </summary>
	GameObject buttonautoattack, buttonautonhatdo, autoattackgo, autonhatdogo,buttonanhien,anhiengo;
	
	GameObject danhquaitrongphamvigo;
	GameObject biquaitanconggo,tudongbommaugo, tudongbommanago,tuphanconggo;
	GameObject tudongnhatzengo, tudongnhatdobinhthuonggo, tudongnhatdoexlgo, tudongsuadogo, tudongnhatjewelgo;
	
	GameObject hiennguoichoiselect,showmonsterselect,showskillselect,showskillmeselect,showtenitemselect;

	/// <summary>
	/// Buttons for the four skill slots; each entry's value lives at the same index in
	/// Config.bangskillauto.
	/// </summary>
	GameObject[] bangskillauto = new GameObject[4];

	void Start () {

		// The save button is the only path that writes settings to disk, so toggles made without
		// pressing it are lost on the next start.
		transform.Find("luulai").GetComponent<Button>().onClick.AddListener(() => {buildlinkstore();});

		buttonautoattack = transform.Find("autoattack").gameObject;
		buttonautonhatdo = transform.Find("autonhatdo").gameObject;
		buttonanhien = transform.Find("nutanhien").gameObject;

		autoattackgo = transform.Find("configskill").gameObject;
		autonhatdogo = transform.Find("confignhatitem").gameObject;
		anhiengo = transform.Find("anhien").gameObject;


		// Slots are reset to 0 here before loadConfig runs, so values missing from the saved line
		// stay 0.
		for(int i=0;i<Config.bangskillauto.Length;i++){
			Config.bangskillauto[i] = 0;
			// The loop index is copied into gi so each listener keeps its own slot number instead
			// of sharing the loop variable.
			int gi = i;
			bangskillauto[i] = autoattackgo.transform.Find("bangskill/sl"+(gi + 1)).gameObject;
			// A slot with value 0 shows the game message at index 426 rather than a skill number.
			bangskillauto[i].transform.Find("Text").GetComponent<Text>().text = textGame.arrThongBao[426].msg;
			bangskillauto[i].GetComponent<Button>().onClick.AddListener(() => { clickbangskill(gi);});
		}

		buttonautoattack.GetComponent<Button>().onClick.AddListener(() => {clickbutton(1);});
		buttonautonhatdo.GetComponent<Button>().onClick.AddListener(() => {clickbutton(2);});
		buttonanhien.GetComponent<Button>().onClick.AddListener(() => {clickbutton(3);});

		danhquaitrongphamvigo = autoattackgo.transform.Find("danhquaitrongphamvi").gameObject;
		biquaitanconggo = autoattackgo.transform.Find("biquaitancong").gameObject;
		tudongbommaugo = autoattackgo.transform.Find("tudongbommau").gameObject;
		tudongbommanago = autoattackgo.transform.Find("tudongbommana").gameObject;
		tuphanconggo = autoattackgo.transform.Find("tudongphancong").gameObject;

		tudongnhatzengo = autonhatdogo.transform.Find("tudongnhatzen").gameObject;
		tudongnhatdobinhthuonggo = autonhatdogo.transform.Find("tudongnhatdobinhthuong").gameObject;
		tudongnhatdoexlgo = autonhatdogo.transform.Find("tudongnhatdoexl").gameObject;
		tudongsuadogo = autonhatdogo.transform.Find("tudongsuado").gameObject;
		// The repair option is hidden, but its listener and saved flag are still set up below.
		tudongsuadogo.SetActive(false);
		tudongnhatjewelgo = autonhatdogo.transform.Find("tudongnhatjewel").gameObject;
		
		hiennguoichoiselect = anhiengo.transform.Find("hiennguoichoi").gameObject;
		showmonsterselect = anhiengo.transform.Find("showmonster").gameObject;
		showskillselect = anhiengo.transform.Find("showskill").gameObject;
		showskillmeselect = anhiengo.transform.Find("showskillme").gameObject;
		showtenitemselect = anhiengo.transform.Find("showitem").gameObject;

		// Codes 1 to 5 are attack options, 10 to 14 pickup options and 20 to 24 display options;
		// clickbuttontrong branches on these exact numbers.
		danhquaitrongphamvigo.GetComponent<Button>().onClick.AddListener(() => {clickbuttontrong(1);});
		biquaitanconggo.GetComponent<Button>().onClick.AddListener(() => {clickbuttontrong(2);});
		tudongbommaugo.GetComponent<Button>().onClick.AddListener(() => {clickbuttontrong(3);});
		tudongbommanago.GetComponent<Button>().onClick.AddListener(() => {clickbuttontrong(4);});
		tuphanconggo.GetComponent<Button>().onClick.AddListener(() => {clickbuttontrong(5);});

		tudongnhatzengo.GetComponent<Button>().onClick.AddListener(() => {clickbuttontrong(10);});
		tudongnhatdobinhthuonggo.GetComponent<Button>().onClick.AddListener(() => {clickbuttontrong(11);});
		tudongnhatdoexlgo.GetComponent<Button>().onClick.AddListener(() => {clickbuttontrong(12);});
		tudongsuadogo.GetComponent<Button>().onClick.AddListener(() => {clickbuttontrong(13);});
		tudongnhatjewelgo.GetComponent<Button>().onClick.AddListener(() => {clickbuttontrong(14);});
		
		hiennguoichoiselect.GetComponent<Button>().onClick.AddListener(() => {clickbuttontrong(20);});
		showmonsterselect.GetComponent<Button>().onClick.AddListener(() => {clickbuttontrong(21);});
		showskillselect.GetComponent<Button>().onClick.AddListener(() => {clickbuttontrong(22);});
		// Display codes are not in button order: showskillme uses 24 and showitem uses 23,
		// matching the branches in clickbuttontrong.
		showskillmeselect.GetComponent<Button>().onClick.AddListener(() => {clickbuttontrong(24);});
		showtenitemselect.GetComponent<Button>().onClick.AddListener(() => {clickbuttontrong(23);});

		// Config must be loaded after all lookups above, because loadConfig sets the "s2"
		// indicators on these objects.
		loadConfig();


		openbuttongi(1);

		// Starting the timer here delays the first automatic check by two seconds after the panel
		// starts.
		lastcheck = Time.time;
	}

	/// <summary>
	/// Each click moves the slot to the next value and wraps after 6, so 6 becomes 7 and is then
	/// reset to 0; the label shows the message text for 0 and "Skill n" otherwise.
	/// </summary>
	private void clickbangskill(int gi){
		Config.bangskillauto[gi]++;
		if(Config.bangskillauto[gi] > 6){
			Config.bangskillauto[gi] = 0;
		}
		if(Config.bangskillauto[gi] == 0){
			bangskillauto[gi].transform.Find("Text").GetComponent<Text>().text = textGame.arrThongBao[426].msg;
		}else{
			bangskillauto[gi].transform.Find("Text").GetComponent<Text>().text = "Skill "+Config.bangskillauto[gi];
		}
	}

	/// <summary>
	/// Fills Config from the file, then mirrors each flag onto its button's "s2" child so the shown
	/// state matches the stored one.
	/// </summary>
	private void loadConfig(){
		readDataAuto();
		if(Config.autoDanhQuai){
			danhquaitrongphamvigo.transform.Find("s2").gameObject.SetActive(true);
		}else{
			danhquaitrongphamvigo.transform.Find("s2").gameObject.SetActive(false);
		}
		if(Config.autoDanhQuaiKhiBiTanCong){
			biquaitanconggo.transform.Find("s2").gameObject.SetActive(true);
		}else{
			biquaitanconggo.transform.Find("s2").gameObject.SetActive(false);
		}
		if(Config.autobommau){
			tudongbommaugo.transform.Find("s2").gameObject.SetActive(true);
		}else{
			tudongbommaugo.transform.Find("s2").gameObject.SetActive(false);
		}
		if(Config.autobommana){
			tudongbommanago.transform.Find("s2").gameObject.SetActive(true);
		}else{
			tudongbommanago.transform.Find("s2").gameObject.SetActive(false);
		}
		if(Config.tudongphancong){
			tuphanconggo.transform.Find("s2").gameObject.SetActive(true);
		}else{
			tuphanconggo.transform.Find("s2").gameObject.SetActive(false);
		}
		if(Config.autonhatzen){
			tudongnhatzengo.transform.Find("s2").gameObject.SetActive(true);
		}else{
			tudongnhatzengo.transform.Find("s2").gameObject.SetActive(false);
		}

		if(Config.autonhatdobinhthuong){
			tudongnhatdobinhthuonggo.transform.Find("s2").gameObject.SetActive(true);
		}else{
			tudongnhatdobinhthuonggo.transform.Find("s2").gameObject.SetActive(false);
		}
		if(Config.autonhatitemexl){
			tudongnhatdoexlgo.transform.Find("s2").gameObject.SetActive(true);
		}else{
			tudongnhatdoexlgo.transform.Find("s2").gameObject.SetActive(false);
		}
		if(Config.tudongsuado){
			tudongsuadogo.transform.Find("s2").gameObject.SetActive(true);
		}else{
			tudongsuadogo.transform.Find("s2").gameObject.SetActive(false);
		}
		if(Config.autonhatjewel){
			tudongnhatjewelgo.transform.Find("s2").gameObject.SetActive(true);
		}else{
			tudongnhatjewelgo.transform.Find("s2").gameObject.SetActive(false);
		}
		if(Config.hiennguoichoi){
			hiennguoichoiselect.transform.Find("s2").gameObject.SetActive(true);
		}else{
			hiennguoichoiselect.transform.Find("s2").gameObject.SetActive(false);
		}

		if(Config.hienmonster){
			showmonsterselect.transform.Find("s2").gameObject.SetActive(true);
		}else{
			showmonsterselect.transform.Find("s2").gameObject.SetActive(false);
		}

		if(Config.hienskill){
			showskillselect.transform.Find("s2").gameObject.SetActive(true);
		}else{
			showskillselect.transform.Find("s2").gameObject.SetActive(false);
		}
		if(Config.hienskillme){
			showskillmeselect.transform.Find("s2").gameObject.SetActive(true);
		}else{
			showskillmeselect.transform.Find("s2").gameObject.SetActive(false);
		}
		if(Config.hientendo){
			showtenitemselect.transform.Find("s2").gameObject.SetActive(true);
		}else{
			showtenitemselect.transform.Find("s2").gameObject.SetActive(false);
		}
		// Reads the pickup flag back from the indicator just set, which leaves it at the value
		// loaded above.
		Config.autonhatzen = tudongnhatzengo.transform.Find("s2").gameObject.activeSelf;
		// Unlike clickbangskill, this labels every slot as "Skill n", so a 0 slot reads "Skill 0"
		// until it is clicked.
		for(int i=0;i<bangskillauto.Length;i++){
			bangskillauto[i].transform.Find("Text").GetComponent<Text>().text = "Skill "+Config.bangskillauto[i];
		}
	}
	/// <summary>
	/// Each branch reads the indicator's current visibility, inverts it and stores the inverted
	/// value in the flag, so the visible state and Config stay in step; codes with no branch do
	/// nothing.
	/// </summary>
	private void clickbuttontrong(int gi){
		if(gi == 1){
			bool check = danhquaitrongphamvigo.transform.Find("s2").gameObject.activeSelf;
			danhquaitrongphamvigo.transform.Find("s2").gameObject.SetActive(!check);
			Config.autoDanhQuai = !check;
		}else if(gi == 2){
			bool check = biquaitanconggo.transform.Find("s2").gameObject.activeSelf;
			biquaitanconggo.transform.Find("s2").gameObject.SetActive(!check);
			Config.autoDanhQuaiKhiBiTanCong = !check;
		}else if(gi == 3){
			bool check = tudongbommaugo.transform.Find("s2").gameObject.activeSelf;
			tudongbommaugo.transform.Find("s2").gameObject.SetActive(!check);
			Config.autobommau = !check;
		}else if(gi == 4){
			bool check = tudongbommanago.transform.Find("s2").gameObject.activeSelf;
			tudongbommanago.transform.Find("s2").gameObject.SetActive(!check);
			Config.autobommana = !check;
		}else if(gi == 5){
			bool check = tuphanconggo.transform.Find("s2").gameObject.activeSelf;
			tuphanconggo.transform.Find("s2").gameObject.SetActive(!check);
			Config.tudongphancong = !check;
		}else if(gi == 10){
			bool check = tudongnhatzengo.transform.Find("s2").gameObject.activeSelf;
			tudongnhatzengo.transform.Find("s2").gameObject.SetActive(!check);
			Config.autonhatzen = !check;
		}else if(gi == 11){
			bool check = tudongnhatdobinhthuonggo.transform.Find("s2").gameObject.activeSelf;
			tudongnhatdobinhthuonggo.transform.Find("s2").gameObject.SetActive(!check);
			Config.autonhatdobinhthuong = !check;
		}else if(gi == 12){
			bool check = tudongnhatdoexlgo.transform.Find("s2").gameObject.activeSelf;
			tudongnhatdoexlgo.transform.Find("s2").gameObject.SetActive(!check);
			Config.autonhatitemexl = !check;
		}else if(gi == 13){
			bool check = tudongsuadogo.transform.Find("s2").gameObject.activeSelf;
			tudongsuadogo.transform.Find("s2").gameObject.SetActive(!check);
			Config.tudongsuado = !check;
		}else if(gi == 14){
			bool check = tudongnhatjewelgo.transform.Find("s2").gameObject.activeSelf;
			tudongnhatjewelgo.transform.Find("s2").gameObject.SetActive(!check);
			Config.autonhatjewel = !check;
		}else if(gi == 20){
			bool check = hiennguoichoiselect.transform.Find("s2").gameObject.activeSelf;
			hiennguoichoiselect.transform.Find("s2").gameObject.SetActive(!check);
			Config.hiennguoichoi = !check;
		}else if(gi == 21){
			bool check = showmonsterselect.transform.Find("s2").gameObject.activeSelf;
			showmonsterselect.transform.Find("s2").gameObject.SetActive(!check);
			Config.hienmonster = !check;
		}else if(gi == 22){
			bool check = showskillselect.transform.Find("s2").gameObject.activeSelf;
			showskillselect.transform.Find("s2").gameObject.SetActive(!check);
			Config.hienskill = !check;
		}else if(gi == 23){
			bool check = showtenitemselect.transform.Find("s2").gameObject.activeSelf;
			showtenitemselect.transform.Find("s2").gameObject.SetActive(!check);
			Config.hientendo = !check;
		}else if(gi == 24){
			bool check = showskillmeselect.transform.Find("s2").gameObject.activeSelf;
			showskillmeselect.transform.Find("s2").gameObject.SetActive(!check);
			Config.hienskillme = !check;
		}
	}
	/// <summary>
	/// Holds the line built by buildlinkstore; saveDataAuto writes whatever is here, so it must be
	/// built first.
	/// </summary>
	string linktostoredata = string.Empty;
	/// <summary>
	/// Field order must match readDataAuto: nine flags at indices 0 to 8, the skill list at 9, then
	/// six display and attack flags at 10 to 15.
	/// </summary>
	private void buildlinkstore(){
		string danheoruatket = string.Empty;
		for(int i=0;i<Config.bangskillauto.Length;i++){
			// Every value gets a trailing comma. With four slots holding 2, 0, 5, 0 this gives
			// "2,0,5,0,", and the reader skips the empty piece after the last comma.
			danheoruatket+=Config.bangskillauto[i]+",";
		}
		// Booleans become "True" or "False", which bool.Parse accepts on load.
		linktostoredata = Config.autoDanhQuai.ToString()+";"+Config.autoDanhQuaiKhiBiTanCong.ToString()+";"+Config.autobommau.ToString()+";"+Config.autobommana.ToString()+";"+Config.autonhatzen.ToString()+";"+Config.autonhatdobinhthuong.ToString()+";"+Config.autonhatitemexl.ToString()+";"+Config.tudongsuado.ToString()+";"+Config.autonhatjewel.ToString()+";"+danheoruatket+";"+Config.hiennguoichoi+";"+Config.hienmonster+";"+Config.hienskill+";"+Config.hientendo+";"+Config.tudongphancong+";"+Config.hienskillme;
		saveDataAuto();
	}
	private void clickbutton(int gi){
		openbuttongi(gi);
	}

	/// <summary>
	/// Hides the panel by moving it far off screen rather than deactivating it, so Update keeps
	/// running the automatic checks.
	/// </summary>
	void closethis(){
		GetComponent<RectTransform>().anchoredPosition3D = new Vector3(10000f,-10000f,0f);
	}
	/// <summary>
	/// For the chosen tab, its own button shows the "button1" child and hides "button0", and the
	/// other two tabs show the reverse; any value other than 1, 2 or 3 changes nothing.
	/// </summary>
	public void openbuttongi(int gi){
		if(gi == 1){
			buttonautoattack.transform.Find("button0").gameObject.SetActive(false);
			buttonautoattack.transform.Find("button1").gameObject.SetActive(true);
			
			buttonautonhatdo.transform.Find("button0").gameObject.SetActive(true);
			buttonautonhatdo.transform.Find("button1").gameObject.SetActive(false);
			
			buttonanhien.transform.Find("button0").gameObject.SetActive(true);
			buttonanhien.transform.Find("button1").gameObject.SetActive(false);

			autoattackgo.SetActive(true);
			autonhatdogo.SetActive(false);
			anhiengo.SetActive(false);
		}else if(gi == 2){
			buttonautoattack.transform.Find("button0").gameObject.SetActive(true);
			buttonautoattack.transform.Find("button1").gameObject.SetActive(false);
			
			buttonautonhatdo.transform.Find("button0").gameObject.SetActive(false);
			buttonautonhatdo.transform.Find("button1").gameObject.SetActive(true);
			
			buttonanhien.transform.Find("button0").gameObject.SetActive(true);
			buttonanhien.transform.Find("button1").gameObject.SetActive(false);
			
			autoattackgo.SetActive(false);
			autonhatdogo.SetActive(true);
			anhiengo.SetActive(false);
		}else if(gi == 3){
			buttonautoattack.transform.Find("button0").gameObject.SetActive(true);
			buttonautoattack.transform.Find("button1").gameObject.SetActive(false);
			
			buttonautonhatdo.transform.Find("button0").gameObject.SetActive(true);
			buttonautonhatdo.transform.Find("button1").gameObject.SetActive(false);
			
			buttonanhien.transform.Find("button0").gameObject.SetActive(false);
			buttonanhien.transform.Find("button1").gameObject.SetActive(true);
			
			autoattackgo.SetActive(false);
			autonhatdogo.SetActive(false);
			anhiengo.SetActive(true);
		}
	}
	private void checksuado(){
	}

	// TU DONG BOM BINH MAU MANA
	private void checkbommaumana(string bomgi){

		if(bomgi == "mau"){
			if(myPlayerStruct._pObject.lm > 0){
				float tylemau = (float)((float)myPlayerStruct._pObject.lm1/(float)myPlayerStruct._pObject.lm)*100f;

				if(tylemau < 90f && newUIByVelvevel.soluongbinhmau > 0){
					Config.dProtocols.sendBomMauManaSD(1);
				}
			}
		}else if(bomgi == "mana"){
			if(myPlayerStruct._pObject.lmn > 0){
				// Same rule for mana, sending type 2 when lmn1 over lmn is below 90 percent and
				// soluongbinhmana is above zero.
				float tylemau = (float)((float)myPlayerStruct._pObject.lmn1/(float)myPlayerStruct._pObject.lmn)*100f;
				
				if(tylemau < 90f && newUIByVelvevel.soluongbinhmana > 0){
					Config.dProtocols.sendBomMauManaSD(2);
				}
			}
		}
	}

	/// <summary>
	/// Runs each enabled check once, with short waits between them; in the longest case this takes
	/// about 0.6 seconds, well within the two-second spacing set by Update.
	/// </summary>
	IEnumerator checkauto(){
		
		if(Config.tudongsuado){
			checksuado();
			yield return new WaitForSeconds(0.5f);
		}
		
		if(Config.autobommau){
			checkbommaumana("mau");
			yield return new WaitForSeconds(0.1f);
		}
		
		if(Config.autobommana){
			checkbommaumana("mana");
		}
		
		yield break;
	}


	float lastcheck;
	/// <summary>
	/// Once more than two seconds have passed since the last run, the timer resets and a new pass
	/// starts. The coroutine is started by name, so renaming checkauto needs this string changed
	/// too.
	/// </summary>
	void Update () {
		if(Time.time - lastcheck > 2f){
			lastcheck = Time.time;
			StartCoroutine("checkauto");
		}
	}

	/// <summary>
	/// Reads only the first line of the file, and does nothing if the file is missing or that line
	/// is empty.
	/// </summary>
	private void readDataAuto(){
		string path = Application.persistentDataPath + "/muauto.txt";
		
		if(File.Exists(path)){
			StreamReader sr = File.OpenText  (path);
			string data = sr.ReadLine();
			sr.Close();
			if(!string.IsNullOrEmpty(data)){
				string[] splitdata = data.Split (';');
				// Indices 0 to 9 are read with no length check or try, so the line must hold at
				// least ten fields in the order buildlinkstore writes.
				Config.autoDanhQuai = bool.Parse(splitdata[0]);
				Config.autoDanhQuaiKhiBiTanCong = bool.Parse(splitdata[1]);
				Config.autobommau = bool.Parse(splitdata[2]);
				Config.autobommana = bool.Parse(splitdata[3]);
				Config.autonhatzen = bool.Parse(splitdata[4]);
				Config.autonhatdobinhthuong = bool.Parse(splitdata[5]);
				Config.autonhatitemexl = bool.Parse(splitdata[6]);
				Config.tudongsuado = bool.Parse(splitdata[7]);
				Config.autonhatjewel = bool.Parse(splitdata[8]);
				
				string[] danh = splitdata[9].Split (',');
				// A line with only ten fields has no display flags, so the display options default
				// to on.
				if(splitdata.Length > 10){
					try{
						Config.hiennguoichoi = bool.Parse(splitdata[10]);
						Config.hienmonster = bool.Parse(splitdata[11]);
						Config.hienskill = bool.Parse(splitdata[12]);
						Config.hientendo = bool.Parse(splitdata[13]);
						Config.tudongphancong = bool.Parse(splitdata[14]);
						Config.hienskillme = bool.Parse(splitdata[15]);
					}catch{
						Config.hiennguoichoi = true;
						Config.hienskill = true;
						Config.hienmonster = true;
						Config.hientendo = true;
						Config.hienskillme = true;
					}
				}else{
					Config.hiennguoichoi = true;
					Config.hienskill = true;
					Config.hienmonster = true;
					Config.hientendo = true;
					Config.hienskillme = true;
				}
				// Empty pieces are skipped, such as the one after the trailing comma; slot i gets
				// the i-th number.
				for(int i=0;i<danh.Length;i++){
					if(danh[i] != string.Empty){
						Config.bangskillauto[i] = int.Parse(danh[i]);
					}
				}
			}
		}
	}
	/// <summary>
	/// File.CreateText replaces any existing file, so the stored settings are always just the
	/// latest line; the existence check only logs a message.
	/// </summary>
	private void saveDataAuto(){
		string path = Application.persistentDataPath + "/muauto.txt";
		
		if(File.Exists(path))
		{
			print ("Da co file:");
		}
		StreamWriter sr = File.CreateText (path);
		
		sr.WriteLine (linktostoredata);
		sr.Close ();
	}
}
