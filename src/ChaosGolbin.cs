/*
 * Matches the 32 bag slots 116 to 147 of ItemsClass.myArrayItem against recipes loaded from XML,
 * and drives the panel on chaosGo that shows the result. loadMix must fill ducmix first, and
 * install must run once chaosGo is set. openChaosGolbin shows the panel and calls
 * checkInChaosGolbin. That call runs checkitemmix, lists ingredients with xaydungthongtin and, on
 * a match, sends idGet through Config.dProtocols. infoChaos fills in the rate and fee text and
 * reveals the xoay button, whose press sends idGet again and starts particles that updateMe stops
 * 1.5 seconds later.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Xml;
using UnityEngine.Events;

public class chaosGolbin : MonoBehaviour
{
    /// <summary>
    /// First slot of the 32-slot grid that install builds. Slots 116 to 147 are the same range that
    /// checkitemmix and xaydungthongtin scan by literal bounds, so changing this value alone would
    /// make them disagree.
    /// </summary>
    public static int postFrom = 116;
    /// <summary>
    /// Per-recipe count of matched groups, written only for recipes that match partly. checkitemmix
    /// resets the first 32 entries to -1 on each run.
    /// </summary>
    public static int[] miss = new int[50];
    /// <summary>
    /// Set by clickme(2) when the particles start. updateMe clears it after timeout, but only while
    /// the panel is active, so closing the panel mid-effect leaves it set until the panel shows
    /// again.
    /// </summary>
    public static bool needMe = false;

    /// <summary>
    /// One ingredient alternative. gr and id select the item, except for three pairs: -1/-1 means
    /// any item with gr below 12, -2/-2 means gr 12 with id 1, 2 or 3, and -9/-9 means a pair
    /// accepted by isItemsChaos. item is the index of the "||" group, so alternatives in the same
    /// group share it.
    /// </summary>
    public struct nguyenlieu
    {
        public bool active;
        public int gr, id, level, op, levelchinhxac, exl;
        public int item;

    }

    /// <summary>
    /// A recipe slot in ducmix, indexed by its XML id. nlieu has 10 fixed slots filled from index
    /// 0. soluong is the number of "||" groups, and each group needs at least one of its
    /// alternatives.
    /// </summary>
    public struct mixstr
    {
        public bool active;
        public int item;
        public int id;
        public string title;
        public nguyenlieu[] nlieu;
		public int soluong;
    }

    public static mixstr[] ducmix;

    /// <summary>
    /// Rebuilds ducmix from the XML text in Config.ductextasset[8]. Ids must lie in 0..49, and each
    /// node needs "text" and "nguyenlieu" attributes, or the indexing throws. Example:
    /// "14,16,2||-1,-1,4,2 -2,-2,4" gives group 0 with one alternative (gr 14, id 16, level 2). It
    /// gives group 1 with two alternatives that both carry item 1, so soluong is 2.
    /// </summary>
    public static void loadMix()
    {
        ducmix = new mixstr[50];

        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.LoadXml(Config.ductextasset[8]);

        char[] delimiterChars = { ',' };
        char[] delimiterChars1 = { ' ' };





        // Nodes without attributes or without an id are skipped. A repeated id overwrites the
        // earlier recipe's title and ingredients.
        for (int i = 0; i < xmlDoc.DocumentElement.ChildNodes.Count; i++)
        {

            if (xmlDoc.DocumentElement.ChildNodes[i] == null) continue;
            if (xmlDoc.DocumentElement.ChildNodes[i].Attributes == null) continue;
            if (xmlDoc.DocumentElement.ChildNodes[i].Attributes["id"] == null) continue;
            int id = int.Parse(xmlDoc.DocumentElement.ChildNodes[i].Attributes["id"].Value);

            ducmix[id].active = true;

            ducmix[id].title = xmlDoc.DocumentElement.ChildNodes[i].Attributes["text"].Value;

            string[] nl = xmlDoc.DocumentElement.ChildNodes[i].Attributes["nguyenlieu"].Value.Split(new string[] { "||" }, System.StringSplitOptions.None);
            ducmix[id].nlieu = new nguyenlieu[10];

            // j is the next free nlieu slot across all groups, and kk counts groups. More than 10
            // alternatives in total would run past nlieu.
            int j = 0, kk = 0;

            for (int ii = 0; ii < nl.Length; ii++)
            {
                string[] sss = nl[ii].Split(delimiterChars1);

                // A group with no space holds one alternative. After gr,id the tokens are optional
                // and positional: level, op, exl, then levelchinhxac. Missing ones stay 0.
                if (sss.Length == 1)
                {
                    string[] bbbb = nl[ii].Split(delimiterChars);


                    ducmix[id].nlieu[j].gr = int.Parse(bbbb[0]);
                    ducmix[id].nlieu[j].id = int.Parse(bbbb[1]);
                    if (bbbb.Length > 2)
                    {
                        ducmix[id].nlieu[j].level = int.Parse(bbbb[2]);
                    }
                    if (bbbb.Length > 3)
                    {
                        ducmix[id].nlieu[j].op = int.Parse(bbbb[3]);
                    }


                    if (bbbb.Length > 4)
                    {
                        ducmix[id].nlieu[j].exl = int.Parse(bbbb[4]);
                    }
                    if (bbbb.Length > 5)
                    {
                        ducmix[id].nlieu[j].levelchinhxac = int.Parse(bbbb[5]);
                    }

                    ducmix[id].nlieu[j].active = true;
                    ducmix[id].nlieu[j].item = ii;
                    kk++;

                    j++;
                }
                else if (sss.Length > 1)
                {
                    // Space-separated tokens are alternatives for one group. Each takes its own
                    // nlieu slot but shares item = ii, and kk rises once for the group.
                    for (int jj = 0; jj < sss.Length; jj++)
                    {
                        string[] bbbb = sss[jj].Split(delimiterChars);

                        if (bbbb.Length > 0)
                        {


                            ducmix[id].nlieu[j].gr = int.Parse(bbbb[0]);
                            ducmix[id].nlieu[j].id = int.Parse(bbbb[1]);
                            if (bbbb.Length > 2)
                            {
                                ducmix[id].nlieu[j].level = int.Parse(bbbb[2]);
                            }
                            if (bbbb.Length > 3)
                            {
                                ducmix[id].nlieu[j].op = int.Parse(bbbb[3]);
                            }


                            if (bbbb.Length > 4)
                            {
                                ducmix[id].nlieu[j].exl = int.Parse(bbbb[4]);
                            }
                            if (bbbb.Length > 5)
                            {
                                ducmix[id].nlieu[j].levelchinhxac = int.Parse(bbbb[5]);
                            }


                            ducmix[id].nlieu[j].item = ii;

                            ducmix[id].nlieu[j].active = true;




                            j++;

                        }

                    }

                    kk++;
                }
            }

			ducmix[id].soluong = kk;


        }

    }

    public static int inmiss;
    /// <summary>
    /// Returns the first ducmix index whose every group is claimed by a distinct bag item, or -1.
    /// As a side effect it sets inmiss to a partly matched recipe and fills miss.
    /// </summary>
    public static int checkitemmix()
    {
        // bag packs the active slot indices of 116..147 to the front, skipping the item gr 14 id
        // 202, and leaves -1 in the rest. soitem counts the kept items.
        int[] bag = new int[32];
        int id = 0;
        int it = 0;
        int soitem = 0;
		inmiss = -1;
        for (int i = 116; i < 148; i++)
        {
            // Writing -1 before a possible store is harmless, because the packed index id never
            // exceeds i - 116.
            bag[i - 116] = -1;
            if (ItemsClass.myArrayItem[i].active && (ItemsClass.myArrayItem[i].gr != 14 || ItemsClass.myArrayItem[i].id != 202))
            {

                bag[id] = i;

                id++;
                soitem++;
            }

        }
		// cham is indexed by ingredient group: -1 until a bag item claims the group. ya is indexed
		// by bag entry and becomes 1 once that item is claimed, so one item cannot serve two
		// groups.
		int[] ya = new int[32];
		int[] cham = new int[32];
		for(int kk=0;kk<32;kk++){
			cham[kk] = -1;
			ya[kk]=0;
			miss[kk]=-1;
		}
        int ii, i1, i2, i3;
		int ppluuu = 0;
		// Recipes are tried in index order, and the first full match wins.
		for (int i = 0; i < ducmix.Length; i++)
        {
			for (int k = 0; k < 32; k++) {
			
				cham [k] = -1;

				ya [k] = 0;
			}
			bool check3 = false;
			// ccoo starts as the bag count and drops by the level of each gr 14 id 16/17
			// ingredient; the recipe fails if its claimed count it is below ccoo. Example: 3 bag
			// items and a recipe with gr 14 id 16 level 1 give ccoo 2, so both groups must be
			// claimed.
			int ccoo = soitem;
			if (ducmix [i].active) {
				it = 0;
				for (int j = 0; j < ducmix [i].nlieu.Length; j++) {
					int soup1 = 0;
					int soup2 = 0;
					if (ducmix [i].nlieu [j].active) {
					
						// For gr 14 id 16/17 the target is soup1 = level + 1. soup2 sums level + 1
						// over matching bag items for this ingredient, so several smaller items
						// can add up.
						if (ducmix [i].nlieu [j].gr == 14) {
							if (ducmix [i].nlieu [j].id == 16 || ducmix [i].nlieu [j].id == 17) {
								soup1 = ducmix [i].nlieu [j].level + 1;
								ccoo = ccoo - ducmix [i].nlieu [j].level;
							}
						}

						for (int k = 0; k < bag.Length; k++) {
						
							if (bag [k] == -1)
								continue;
							
							// id is reused here as the ingredient's group index into cham; it no
							// longer holds the bag count from above.
							id = ducmix [i].nlieu [j].item;
						
							i1=ItemsClass.myArrayItem [bag [k]].gr;
							i2=ItemsClass.myArrayItem [bag [k]].id;
							i3=ItemsClass.myArrayItem [bag [k]].op;
							ii=ItemsClass.myArrayItem [bag [k]].level;
							int exll = ItemsClass.myArrayItem [bag [k]].exl;

							// For the -1, -9 and -2 wildcards, op is a minimum, and level is exact
							// when levelchinhxac is 1 but a minimum otherwise. exl is not tested
							// here.
							if (ducmix [i].nlieu [j].id == -1 && ducmix [i].nlieu [j].gr == -1) {
							
								if (i1 < 12) {
								
									if (i3 >= ducmix [i].nlieu [j].op) {
										bool oookk = false;

										if(ducmix [i].nlieu [j].levelchinhxac==1){
										 
											if (ii == ducmix [i].nlieu [j].level) {
											
												oookk = true;
											}
											
										}else if (ii >= ducmix [i].nlieu [j].level) {

											oookk = true;
										}

										if (oookk) {
										
											// Only the first unclaimed item that qualifies claims
											// the group and raises it. Later matches only add to
											// cham, which is only ever compared with -1, so they
											// don't change the outcome.
											if (cham [id] == -1) {
											
												if (ya [k] == 0) {
												
													cham [id] = 1;

													ya [k] = 1;

													it++;
												}
											
											} else {
											
												cham [id] += 1;
											}
										}
									
									}
								}
							} else if (ducmix[i].nlieu [j].id == -9 && ducmix[i].nlieu [j].gr == -9) {
								if(isItemsChaos(i1,i2)){
									if (i3 >= ducmix [i].nlieu [j].op) {
										bool oookk = false;

										if(ducmix [i].nlieu [j].levelchinhxac==1){
										 
											if (ii == ducmix [i].nlieu [j].level) {
											
												oookk = true;
											}
											
										}else if (ii >= ducmix [i].nlieu [j].level) {

											oookk = true;
										}

										if (oookk) {
										
											if (cham [id] == -1) {
											
												if (ya [k] == 0) {
												
													cham [id] = 1;

													ya [k] = 1;

													it++;
												}
											
											} else {
											
												cham [id] += 1;
											}
										}
									
									}
								}
							} else if (ducmix [i].nlieu [j].id == -2 && ducmix [i].nlieu [j].gr == -2) {
							
								if (i1 == 12) {
								
									if (i2 == 1 || i2 == 2 || i2 == 3) {
									
										if (i3 >= ducmix [i].nlieu [j].op) {
											bool oookk = false;

											if(ducmix [i].nlieu [j].levelchinhxac==1){
											 
												if (ii == ducmix [i].nlieu [j].level) {
												
													oookk = true;
												}
												
											}else if (ii >= ducmix [i].nlieu [j].level) {

												oookk = true;
											}

											if (oookk) {

												if (cham [id] == -1) {

													if (ya [k] == 0) {

														cham [id] = 1;

														ya [k] = 1;

														it++;
													}

												} else {

													cham [id] += 1;
												}
											}

										}
									
									}
								}


							} else if (ducmix [i].nlieu [j].id == i2 && ducmix [i].nlieu [j].gr == i1 && ducmix [i].nlieu [j].op <= i3) {
							
								// Specific items need the same gr and id and an op of at least the
								// recipe's. Items with gr above 12 need the exact level, and the
								// others need at least that level.
								bool oppkk = false;
							

								// Example: recipe level 3 gives soup1 = 4. Two bag items of level
								// 1 bring soup2 to 2, then to 4, so the second item claims the
								// group. A third item would push soup2 to 6 and fail, but by then
								// the group is already claimed.
								if (i1 == 14 && (i2 == 16 || i2 == 17)) {
									soup2 += ii + 1;
								} else if (ducmix [i].nlieu [j].gr > 12) {
								
									if (ducmix [i].nlieu [j].level == ii) {
									
										oppkk = true;
									}
								
								} else {
									if (ducmix [i].nlieu [j].level <= ii) {

										oppkk = true;
									}
								}

							
								// For group 14 ids 16/17 oppkk is soup1 == soup2 alone: the recipe
								// needs level+1 and one bag item supplies its own level+1 (recipe
								// level 2 matches a bag item of level 2, 3 == 3). Other items keep
								// the level check above.
								if (soup1 != soup2) {
								
									oppkk = false;
								
								} else if (i1 == 14 && (i2 == 16 || i2 == 17)) {
								
									oppkk = true;
								}

								if (oppkk) {
								
									if (cham [id] == -1) {
										
										print (k + "co gi ?" + ya [k]);

										if (ya [k] == 0) {
										
											ya [k] = 1;

											cham [id] = 1;

											it++;
										
									
										}
									
									} else {
										// Once a gr 14 id 16/17 group is claimed, further items
										// skip the increment.
										if (i1 == 14 && (i2 == 16 || i2 == 17)) {
										
											continue;
										}
										cham [id] += 1;
									}
								
								}
							}
						}
					}

				

				}

				// A full match needs at least soluong claimed groups, no fewer than ccoo, and
				// every group index 0..soluong-1 claimed. Failing any of these moves on to the
				// next recipe.
				if (it >= ducmix [i].soluong && it > 0) {
					if (it < ccoo) {
					
						continue;
					}
					for (int oo = 0; oo < ducmix [i].soluong; oo++) {
						if (cham [oo] == -1) {
							check3 = true;
						}
					}

					if (check3)
						continue;
				
					return i;
				} else if (it > 0) {
					if (it > ppluuu) {
					
						inmiss = i;
					}
				
					ppluuu = it;
				
					miss [i] = it;
				}
			
			}
		}
        return -1;
    }



    public static int idGet;

    /// <summary>
    /// Splits "data" on spaces. Token 1 goes into the tylethanhcong text with a percent sign, and
    /// token 2 goes into lephi; fewer than three tokens throws. Showing xoay enables clickme(2).
    /// </summary>
    public static void infoChaos(XmlAttributeCollection xxx)

    {

        string[] aass = xxx["data"].Value.Split(new char[] { ' ' });
        chaosGo.transform.Find("tylethanhcong").gameObject.GetComponent<Text>().text = "<color=white>" + textGame.arrThongBao[29].msg + ": " + aass[1] + "%</color>";

        chaosGo.transform.Find("lephi").gameObject.GetComponent<Text>().text = "<color=white>" + textGame.arrThongBao[30].msg + ": " + aass[2] + "</color>";
        chaosGo.transform.Find("xoay").gameObject.SetActive(true);
    }

    /// <summary>
    /// Hides xoay until infoChaos shows it. With no match it shows message 411, clears both texts
    /// and lists inmiss, or clears the list when inmiss is -1. With a match it shows the title,
    /// lists the ingredients and sends idGet.
    /// </summary>
    public static void checkInChaosGolbin()
    {
        idGet = chaosGolbin.checkitemmix();
        chaosGo.transform.Find("xoay").gameObject.SetActive(false);
        print("ket qua la :" + idGet);

        if (idGet == -1)
        {
            chaosGo.transform.Find("taoitem").gameObject.GetComponent<Text>().text = "<color=red>" + textGame.arrThongBao[411].msg + "</color>";

            chaosGo.transform.Find("tylethanhcong").gameObject.GetComponent<Text>().text = string.Empty;
            chaosGo.transform.Find("lephi").gameObject.GetComponent<Text>().text = string.Empty;
            xaydungthongtin(inmiss);
        }
        else
        {
            chaosGo.transform.Find("taoitem").gameObject.GetComponent<Text>().text = "<color=yellow>" + ducmix[idGet].title + "</color>";

            xaydungthongtin(idGet);
            Config.dProtocols.sendGetInfoChaosGolbin(idGet);
        }

    }
    /// <summary>
    /// Builds the rich-text ingredient list for recipe id into thongtin. isEnough starts true and
    /// turns false when a fitting bag item exists. So true renders red, and false renders yellow,
    /// or #CCE6FF when exl is 1. Each alternative gets its own line.
    /// </summary>
    public static void xaydungthongtin(int id)
    {

        // A negative id, such as inmiss at -1, just clears the list.
        if (id < 0 || id > ducmix.Length)
        {
            chaosGo.transform.Find("thongtin").gameObject.GetComponent<Text>().text = string.Empty;
            return;
        }
        print("Id la :" + id);

        string st = ducmix[id].title + "\n\n";
        string leveltxt = string.Empty;
        string optxt = string.Empty;
        bool isEnough;

        for (int i = 0; i < ducmix[id].nlieu.Length; i++)
        {

            if (ducmix[id].nlieu[i].active == false)
            {
                continue;
            }
            isEnough = true;
            bool daKiemTra = false;

            // A gr 14 id 16/17 line counts as present only when level + 1, summed over all
            // matching bag items, equals the recipe's level + 1. Recipe level 2 needs 3, for
            // example one level-2 item, or items of level 0 and level 1. daKiemTra then skips the
            // general scan.
            if (ducmix[id].nlieu[i].gr == 14)
            {
                if (ducmix[id].nlieu[i].id == 16 || ducmix[id].nlieu[i].id == 17)
                {
                    int aaa1 = ducmix[id].nlieu[i].level + 1;
                    int aaa2 = 0;
                    for (int j = 116; j < 148; j++)
                    {
                        if (ItemsClass.myArrayItem[j].active)
                        {
                            if (ItemsClass.myArrayItem[j].gr == ducmix[id].nlieu[i].gr && ItemsClass.myArrayItem[j].id == ducmix[id].nlieu[i].id)
                            {
                                aaa2 += ItemsClass.myArrayItem[j].level + 1;
                            }
                        }
                    }

                    if (aaa1 == aaa2)
                    {
                        isEnough = false;
                    }


                    daKiemTra = true;
                }
            }

            // The first bag item meeting every condition marks the line present. Unlike
            // checkitemmix, wildcard levels here are always minimums and exl is a minimum. Items
            // are not reserved, so one item can mark several lines.
            for (int j = 116; !daKiemTra && j < 148; j++)
            {


                if (ItemsClass.myArrayItem[j].active)
                {
                    if (ducmix[id].nlieu[i].id == -1 && ducmix[id].nlieu[i].gr == -1)
                    {
                        if (ItemsClass.myArrayItem[j].gr < 12)
                        {
                            if (ducmix[id].nlieu[i].level <= ItemsClass.myArrayItem[j].level && ducmix[id].nlieu[i].op <= ItemsClass.myArrayItem[j].op)
                            {
                                if (ducmix[id].nlieu[i].exl <= ItemsClass.myArrayItem[j].exl)
                                {
                                    isEnough = false;
                                    break;
                                }

                            }
                        }
                    }
                    else if (ducmix[id].nlieu[i].id == -2 && ducmix[id].nlieu[i].gr == -2)
                    {
                        if (ItemsClass.myArrayItem[j].gr == 12)
                        {
                            if (ItemsClass.myArrayItem[j].id == 1 || ItemsClass.myArrayItem[j].id == 2 || ItemsClass.myArrayItem[j].id == 3)
                            {
                                if (ducmix[id].nlieu[i].level <= ItemsClass.myArrayItem[j].level && ducmix[id].nlieu[i].op <= ItemsClass.myArrayItem[j].op)
                                {

                                    if (ducmix[id].nlieu[i].exl <= ItemsClass.myArrayItem[j].exl)
                                    {
                                        isEnough = false;
                                        break;
                                    }
                                }
                            }
                        }

                    }
                    else if (ducmix[id].nlieu[i].id == -9 && ducmix[id].nlieu[i].gr == -9)
                    {

                        if(isItemsChaos(ItemsClass.myArrayItem[j].gr,ItemsClass.myArrayItem[j].id)){
    						if (ducmix[id].nlieu[i].level <= ItemsClass.myArrayItem[j].level && ducmix[id].nlieu[i].op <= ItemsClass.myArrayItem[j].op)
    						{

                                if (ducmix[id].nlieu[i].exl <= ItemsClass.myArrayItem[j].exl)
                                {
    							    isEnough = false;
    							    break;
                                }
    						}
                        }
                    }
                    else
                    {
                        if (ducmix[id].nlieu[i].id == ItemsClass.myArrayItem[j].id && ducmix[id].nlieu[i].gr == ItemsClass.myArrayItem[j].gr)
                        {
                            if (ducmix[id].nlieu[i].exl <= ItemsClass.myArrayItem[j].exl)
                            {
                                if (ducmix[id].nlieu[i].op <= ItemsClass.myArrayItem[j].op)
                                {

                                    if (ducmix[id].nlieu[i].gr > 12)
                                    {

                                        if (ducmix[id].nlieu[i].level == ItemsClass.myArrayItem[j].level)
                                        {
                                            isEnough = false;
                                            break;
                                        }
                                    }
                                    else if (ducmix[id].nlieu[i].level <= ItemsClass.myArrayItem[j].level)
                                    {
                                        isEnough = false;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // gr 14 id 15, 16 or 17 shows the required count, level + 1, instead of a "+level"
            // tag.
            bool dcnaoa = false;
            if (ducmix[id].nlieu[i].gr == 14)
            {
                if (ducmix[id].nlieu[i].id == 16 || ducmix[id].nlieu[i].id == 17 || ducmix[id].nlieu[i].id == 15)
                {
                    dcnaoa = true;
                }
            }

            string itt = string.Empty;
            if (ducmix[id].nlieu[i].id == -1 && ducmix[id].nlieu[i].gr == -1)
            {
                itt = textGame.arrThongBao[412].msg;
            }
            else if (ducmix[id].nlieu[i].id == -2 && ducmix[id].nlieu[i].gr == -2)
            {
                itt = textGame.arrThongBao[415].msg;
            }
            else if (ducmix[id].nlieu[i].id == -9 && ducmix[id].nlieu[i].gr == -9)
            {
                itt = textGame.arrThongBao[416].msg;
            }
            else
            {
                // Specific ingredients take their name from ItemsClass.itemAr by gr and id; an id
                // outside that table throws.
                itt = ItemsClass.itemAr[ducmix[id].nlieu[i].gr].itGr[ducmix[id].nlieu[i].id].name;
            }
            if (!dcnaoa)
            {
                if (ducmix[id].nlieu[i].levelchinhxac == 1)
                {
                    leveltxt = ducmix[id].nlieu[i].level > 0 ? "+" + ducmix[id].nlieu[i].level + " 1 (item)" : string.Empty;
                }
                else
                {
                    leveltxt = ducmix[id].nlieu[i].level > 0 ? "+" + ducmix[id].nlieu[i].level + "(" + textGame.arrThongBao[414].msg + ")" : string.Empty;
                }

            }
            else
            {
                leveltxt = ducmix[id].nlieu[i].level > 0 ? " " + (ducmix[id].nlieu[i].level + 1) + "(item)" : string.Empty;
            }
            // Level and op tags are left out when their value is 0.
            optxt = ducmix[id].nlieu[i].op > 0 ? "+" + ducmix[id].nlieu[i].op + " op(" + textGame.arrThongBao[414].msg + ")" : string.Empty;

            // Lines with exl 1 are prefixed with message 19.
            if (ducmix[id].nlieu[i].exl==1)
            {
                if (isEnough)
                {

                    st += "<color=red>" + textGame.arrThongBao[19].msg + itt + leveltxt + optxt + "</color>";
                }
                else
                {

                    st += "<color=#CCE6FF>" + textGame.arrThongBao[19].msg + itt + leveltxt + optxt + "</color>";

                }

            }
            else if (isEnough)
            {

                st += "<color=red>" + itt + leveltxt + optxt + "</color>";

            }
            else
            {

                st += "<color=yellow>" + itt + leveltxt + optxt + "</color>";

            }

            st += "\n";
        }


        // Footer line with message 413 in red.
        st += "\n\n<color=red>" + textGame.arrThongBao[413].msg + "</color>";
        chaosGo.transform.Find("thongtin").gameObject.GetComponent<Text>().text = st;
    }

    /// <summary>
    /// True only for the three listed (gr, id) pairs; these are the items a -9/-9 ingredient
    /// accepts.
    /// </summary>
    public static bool isItemsChaos(int gr,int id){
        if ((gr == 2 && id == 7) || (gr == 4 && id == 7) || (gr == 5 && id == 8))
        {
            return true;
        }
        
        return false;
    }


    public static GameObject chaosGo, itemsChaos;

    /// <summary>
    /// Needs chaosGo set first. It wires close to clickme(1) and xoay to clickme(2), hides xoay and
    /// stops the particles. It then builds a 4 by 8 grid of 32-pixel buttons under icon, registers
    /// them in homcanhanpos from postFrom on, and hides the panel. Each call adds the listeners
    /// again.
    /// </summary>
    public static void install()
    {
        GameObject hanged = chaosGo.transform.Find("icon").gameObject;

        itemsChaos = chaosGo.transform.Find("itemshow").gameObject;

        UnityEvent myev = chaosGo.transform.Find("close").GetComponent<Button>().onClick;

        myev.AddListener(
            delegate ()
            {
                clickme(1);

            }
            );

        myev = chaosGo.transform.Find("xoay").GetComponent<Button>().onClick;

        myev.AddListener(
            delegate ()
            {
                clickme(2);

            }
        );

        chaosGo.transform.Find("xoay").gameObject.SetActive(false);

        chaosGo.transform.Find("xoaychaos").gameObject.GetComponent<ParticleSystem>().enableEmission = false;


        int f = postFrom;

        for (int i = 0; i < 4; i++)
        {
            for (int j = 0; j < 8; j++)
            {
                float fff = 32;
                // Example: i = 1 and j = 3 give slot 116 + 8 + 3 = 127, placed at (96, 32) with
                // grid x 3 and y 1.
                newUIByVelvevel.homcanhanpos[f].x = j;
                newUIByVelvevel.homcanhanpos[f].y = i;
                newUIByVelvevel.homcanhanpos[f].pos = -1;

                GameObject gg = lorvotro.createSimpleImageButton(
                    hanged.transform,
                    j * fff,
                    i * fff,
                    fff,
                    fff,
                    "icon" + i + j,
                    "3366FF",
                    0,
                    i, j, f,
                    0, 0);



                newUIByVelvevel.homcanhanpos[f].go = gg;


                f++;


            }
        }
        chaosGo.SetActive(false);


    }

    /// <summary>
    /// Hides the warehouse and person panels, shows this panel with the inventory, checks the bag
    /// again and narrows the camera to 0.28.
    /// </summary>
    public static void openChaosGolbin(XmlAttributeCollection xxx)
    {
        newUIByVelvevel.warehouseGO.SetActive(false);

        person.personGo.SetActive(false);
        person.personGo1.SetActive(false);

        chaosGo.SetActive(true);

        newUIByVelvevel.inventoryGO.SetActive(true);
        checkInChaosGolbin();
        lorvotro.updateCamera(0.28f, 1f);
    }

    /// <summary>
    /// gi 1 closes the panel and sets the camera to 0.65 if the inventory is still open, otherwise
    /// to 1. Any other value plays sound 203 and hides xoay so it can't be pressed twice. It also
    /// sends idGet and runs the particles for 1.5 seconds.
    /// </summary>
    public static void clickme(int gi)
    {
        if (gi == 1)
        {

            chaosGo.SetActive(false);
            if (newUIByVelvevel.inventoryGO.activeSelf)
            {
                lorvotro.updateCamera(0.65f, 1f);
            }
            else
            {
                lorvotro.updateCamera(1f, 1f);
            }
        }
        else
        {
            soundmusic.playSound(203);

            chaosGo.transform.Find("xoay").gameObject.SetActive(false);

            print("Xoay diiiii");

            Config.dProtocols.sendChaosGolbin(idGet);
            chaosGo.transform.Find("xoaychaos").gameObject.GetComponent<ParticleSystem>().enableEmission = true;

            needMe = true;

            timeout = Time.time + 1.5f;
        }
    }


    public static float timeout;


    /// <summary>
    /// Turns emission off once Time.time reaches timeout. It returns early while chaosGo is null or
    /// inactive, so needMe stays set until the panel is active again.
    /// </summary>
    public static void updateMe()
    {
        if (chaosGo == null) return;

        if (!chaosGo.activeSelf)
        {
            return;
        }

        if (needMe)
        {


            if (Time.time >= timeout)
            {
                chaosGo.transform.Find("xoaychaos").gameObject.GetComponent<ParticleSystem>().enableEmission = false;

                needMe = false;
            }
        }

    }

    /// <summary>
    /// Stops emission at once but leaves needMe and timeout unchanged; updateMe later just disables
    /// emission again.
    /// </summary>
    public static void stopEffect()
    {
        chaosGo.transform.Find("xoaychaos").gameObject.GetComponent<ParticleSystem>().enableEmission = false;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
