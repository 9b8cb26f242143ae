/*
 * Holds one character's animation-driving flags and turns them into animation clip names. Setters
 * for isMove, isSafe, isSudungVukhi and _sudungwing, and isAttack when it turns false, call
 * capnhattrangthainhanvat. That method walks a priority tree over the flags and the static Config
 * values, then calls Play or PlayWithString. Both of those send a clip name to every PlayerDetail
 * under this GameObject. Plain public fields such as traigai, myClass, _chaynhanh, _vukhihaitay,
 * _rekiem and aasit do not refresh anything, so set them before the triggering setter runs.
 */
using System;
using UnityEngine;
using MuPlayer;
using Util;

namespace MuPlayer
{
    public class PlayerState : MonoBehaviour
    {
        /// <summary>
        /// Read only by isSwim. Play and SetState take a parameter with the same name, so they
        /// leave this field unchanged.
        /// </summary>
        public Action state = Action.Stay;
        public bool isupdatetrangthai = false;
        /// <summary>
        /// -1 and 1, 3, 4, 10, 11 have branches in capnhattrangthainhanvat. Any other value plays
        /// nothing unless an earlier check matches. Write it through isSudungVukhi so the clip
        /// refreshes.
        /// </summary>
        private int _sudungvukhi = -1;
        public bool isDie = false;
        public bool isMe = false;
        /// <summary>
        /// Written through isSafe, which forces it false whenever Config.stageState is 2.
        /// </summary>
        private bool _isSafe = false;
        private bool _isMove = false;
        /// <summary>
        /// Written through map, which also recomputes isSwimZone from the location.
        /// </summary>
        private Util.Map.Location _map;
       
        public bool _vukhihaitay;
        public bool _rekiem;
        private int _swimCount = 0;
        /// <summary>
        /// Backing field for _sudungwing. The stay branch of capnhattrangthainhanvat reads this
        /// field directly.
        /// </summary>
        private bool sudungwing___ = false;
        /// <summary>
        /// Only the value 1 selects the alternate clips. The stop branch of capnhattrangthainhanvat
        /// resets it to 0.
        /// </summary>
        public int _chaynhanh;
      
        public int traigai = 0;
        public int AttackNo = 0;
        public int AttackNo1 = 0;
        public int dungYen = 0;
        public int diChuyen = 0;
        public int diChuyen1 = 0;
        public int Attack = 0;
        public int CurrentStateOfPath = -1;
        public bool trungbang = false;
        public bool trungdoc = false;
        public helperpet helpercl = null;
        public effectitemsplayer duceffectitem = null;
        public quatinhclass quatinh = null;
        /// <summary>
        /// A nonzero boneid overrides every other stay clip with "bone" followed by the id.
        /// </summary>
        public Config.sitdownstr aasit;
        public bool myspeed;
        public int myClass = 0;
        /// <summary>
        /// Last speed passed to Play, PlayWithString, SetState or updateSpeed.
        /// </summary>
        public float speedla = 1f;
        public bool sudungpos8 = false;
        public bool sudungthucuoi = false;
        /// <summary>
        /// While true, PlayWithString and SetState force their stop argument to false. It is
        /// cleared only when capnhattrangthainhanvat runs to its end, so any early return leaves it
        /// set.
        /// </summary>
        public bool needReborn = false;
        public tocdlclass tocdl;
        public int tienluiaIndex = -1;
        public int runningTienLui = 0;
        public float totaldayxa;
        public bool needdayxa;
        /// <summary>
        /// Recomputed on every refresh as true only for myClass 90 through 99.
        /// </summary>
        public bool isrf = false;
        public bool _isAttack = false;
        public bool dangtancong = false;
        /// <summary>
        /// Name of the last Action sent through SetState. PlayWithString does not update it.
        /// </summary>
        string lastppp = string.Empty;

        /// <summary>
        /// Unlike isMove, this setter refreshes the clip on every assignment, even when the value
        /// is unchanged.
        /// </summary>
        public bool _sudungwing
        {
            get
            {
                return sudungwing___;
            }
            set
            {
                sudungwing___ = value;
                capnhattrangthainhanvat();
            }
        }

        /// <summary>
        /// Returns at once for a dead character, leaving needReborn as it was. Otherwise the first
        /// matching case picks the clip. A helper pet of typepet 100 comes first, then moving or
        /// stopped. When moving: safe zone, then the 30–39 map range, then _sudungwing, then swim
        /// zone, then the _sudungvukhi value. Example: not safe, map 12, no wing, no swim zone,
        /// _sudungvukhi 3, _chaynhanh 1, _vukhihaitay false ends at
        /// dichuyen_chaynhanh_khuvuckotoancovukhi_loaivukhi3.
        /// </summary>
        public void capnhattrangthainhanvat()
        {
            if (isDie)
            {
                return;
            }
            if (isMe)
            {
                // Publishes the local player's moving flag before any later return can skip it.
                Config.playerIsMove = isMove;
            }
            bool king = false;

            // Map ids 30 through 39 inclusive take the king branches below, in both the moving and
            // the stopped case.
            if (Config.myMapId >= 30 && Config.myMapId < 40)
            {
                king = true;
            }

            isrf = false;
            if (myClass >= 90 && myClass < 100)
            {
                isrf = true;
            }

            // Overwrites whatever the map setter computed, so isSwimZone follows
            // Config.isSwimMapBoi after each refresh.
            isSwimZone = Config.isSwimMapBoi;
          

            if (quatinh != null)
            {
                // quatinh is told the current _isSafe on every refresh, whether or not its clip is
                // chosen below.
                quatinh.checkSafe(_isSafe);
                
            }

            // The helper is consulted only when sudungpos8 is true. A pet with typepet 100 that
            // reports active takes over the clip entirely.
            if (helpercl != null && sudungpos8)
            {
                helpercl.checkSafe(_isSafe);
                if (helpercl.typepet == 100)
                {
                    if (helpercl.checkactive())
                    {
                        if (_isMove)
                        {
                            // The pet supplies the bone name, played with stop true. moveandstop
                            // then gets the same moving flag.
                            this.PlayWithString(helpercl.getmovebone(false), 1, true);
                        }
                        else
                        {
                            this.PlayWithString(helpercl.getstopbone(), 1, true);
                        }
                        helpercl.moveandstop(_isMove);

                        // Skips all character clips and the needReborn reset at the end.
                        return;
                    }
                }
              
            }
            if (_isMove)
            {
                if (_isSafe)
                {
                    if (quatinh != null)
                    {
                        Play(Action.darklord_dichuyen_trongthanh_quatinh, 1, false);
                    }
                    else
                    {
                        if (this.traigai == 1)
                        {
                            Play(Action.nugioi_dichuyen_khuvucantoan);
                        }
                        else
                        {
                            Play(Action.namgioi_dichuyen_khuvucantoan);
                        }
                    }
                }
                else
                {
                    // Inside the king range, wing, swim zone and _sudungvukhi are ignored. myClass
                    // 30–39 selects the variant-11 clips, and every other class uses the variant-1
                    // clips.
                    if (king)
                    {
                        if (this.myClass >= 30 && this.myClass < 40)
                        {
                            if (_chaynhanh == 1)
                            {
                                Play(Action.dichuyen_chaynhanh_khuvuckotoancovukhi_loaivukhi11);
                            }
                            else
                            {
                                Play(Action.dichuyen_khuvuckotoancovukhi_loaivukhi11);
                            }
                        }
                        else
                            if (_chaynhanh == 1)
                        {
                            Play(Action.dichuyen_chaynhanh_khuvuckotoancovukhi_loaivukhi1);
                        }
                        else
                        {
                            Play(Action.namgioi_dichuyen_khuvuckotoancovukhi_loaivukhi1);
                        }
                        return;
                    }

                    // Wing is checked before swim zone, so a character with _sudungwing in a swim
                    // zone plays the wing clip.
                    if (_sudungwing && !king)
                    {
                        if (_sudungvukhi == 11)
                        {
                            Play(Action.dichuyen_khuvuckotoancovukhi_cowing_loaivukhi11);
                        }
                        else
                        {
                            Play(Action.dichuyen_khongantoan_voiwing);
                        }
                        return;
                    }
                    // _chaynhanh 1 selects boi_cobaotay and any other value boi_khongcobaotay.
                    if (isSwimZone)
                    {
                        if (_chaynhanh == 1)
                        {
                            Play(Action.boi_cobaotay);
                        }
                        else
                        {
                            Play(Action.boi_khongcobaotay);
                        }

                        return;
                    }

                    // With -1, _chaynhanh 1 wins over traigai. Only when it is not 1 does traigai
                    // 1 choose the other clip.
                    if (_sudungvukhi == -1)
                    {
                        if (_chaynhanh == 1)
                        {
                            Play(Action.dichuyen_chaynhanh_khuvuckotoancovukhi);
                        }
                        else
                            if (this.traigai == 1)
                            {
                                Play(Action.nugioi_dichuyen_khuvuckoantoan_khongvukhi);
                            }
                            else
                            {
                                Play(Action.namgioi_dichuyen_khuvuckoantoan_khongvukhi);
                            }
                    }
                    else
                        if (_rekiem)
                        {
                            if (_chaynhanh == 1)
                            {
                                PlayWithString("bone144");
                            }
                            else
                            {
                                PlayWithString("bone143");
                            }
                        }
                        else
                            if (_sudungvukhi == 1)
                            {


                                // For values 1, 3 and 4, _chaynhanh picks the speed variant first
                                // and _vukhihaitay then picks the two-hand clip. Values 10 and 11
                                // have no two-hand variant.
                                if (_chaynhanh == 1)
                                {
                                    if (_vukhihaitay)
                                    {
                                        Play(Action.dichuyen_chaynhanh_vukhi_haytay_loai1);
                                    }
                                    else
                                    {
                                        Play(Action.dichuyen_chaynhanh_khuvuckotoancovukhi_loaivukhi1);
                                    }
                                }
                                else
                                {
                                    if (_vukhihaitay)
                                    {
                                        Play(Action.dichuyen_vukhi_haytay_loai1);
                                    }
                                    else
                                    {
                                        Play(Action.namgioi_dichuyen_khuvuckotoancovukhi_loaivukhi1);
                                    }
                                }
                            }
                            else
                                if (_sudungvukhi == 3)
                                {


                                    if (_chaynhanh == 1)
                                    {
                                        if (_vukhihaitay)
                                        {
                                            Play(Action.dichuyen_chaynhanh_vukhi_haytay_loai3);
                                        }
                                        else
                                        {
                                            Play(Action.dichuyen_chaynhanh_khuvuckotoancovukhi_loaivukhi3);
                                        }
                                    }
                                    else
                                    {
                                        if (_vukhihaitay)
                                        {
                                            Play(Action.dichuyen_vukhi_haytay_loai3);
                                        }
                                        else
                                        {
                                            Play(Action.namgioi_dichuyen_khuvuckotoancovukhi_loaivukhi3);
                                        }

                                    }
                                }
                                else
                                    if (_sudungvukhi == 4)
                                    {


                                        if (_chaynhanh == 1)
                                        {
                                            if (_vukhihaitay)
                                            {
                                                Play(Action.dichuyen_chaynhanh_vukhi_haytay_loai4);
                                            }
                                            else
                                            {
                                                Play(Action.dichuyen_chaynhanh_khuvuckotoancovukhi_loaivukhi4);
                                            }
                                        }
                                        else
                                        {
                                            if (_vukhihaitay)
                                            {
                                                Play(Action.dichuyen_vukhi_haytay_loai4);
                                            }
                                            else
                                            {
                                                Play(Action.namgioi_dichuyen_khuvuckotoancovukhi_loaivukhi4);
                                            }

                                        }
                                    }
                                    else
                                        if (_sudungvukhi == 10)
                                        {


                                            if (_chaynhanh == 1)
                                            {
                                                Play(Action.dichuyen_chaynhanh_khuvuckotoancovukhi_loaivukhi10);
                                            }
                                            else
                                            {
                                                Play(Action.dichuyen_khuvuckotoancovukhi_loaivukhi10);
                                            }
                                        }
                                        else
                                            if (_sudungvukhi == 11)
                                            {


                                                if (_chaynhanh == 1)
                                                {
                                                    Play(Action.dichuyen_chaynhanh_khuvuckotoancovukhi_loaivukhi11);
                                                }
                                                else
                                                {
                                                    Play(Action.dichuyen_khuvuckotoancovukhi_loaivukhi11);
                                                }

                                            }
                }
            }
            else
            {
                // Stopping always clears _chaynhanh, so the next move starts from the non-1 clips
                // unless it is set again.
                _chaynhanh = 0;
                if (isMe)
                {
                    // Records when the local player last stopped.
                    World._lastStopPlayer = Time.time;
                }
                // Example: boneid 12 plays "bone12" with stop true and returns before any
                // safe-zone or _sudungvukhi check.
                if (aasit.boneid != 0)
                {
                    PlayWithString("bone" + aasit.boneid.ToString(), 1, true);
                    return;
                }
                if (_isSafe)
                {
                    if (quatinh != null)
                    {
                        Play(Action.darklord_dungyen_trongthanh_quatinh, 1, false);
                    }
                    else
                    {
                        // Only traigai 1 gets the alternate safe stay clip. Among the others, isrf
                        // characters use a fixed bone name.
                        if (this.traigai != 1)
                        {
                            if (isrf)
                            {
                                PlayWithString("bone283");
                            }
                            else
                            {
                                Play(Action.namgioi_dungyen_trongkhuantoan, 1, true);
                            }
                        }
                        else
                        {
                            Play(Action.nugioi_dungyen_trongkhuantoan, 1, true);
                        }
                    }
                }
                else
                {
                    // Same map-range rule as the moving branch: myClass 30–39 uses the variant-11
                    // stay clip, and any other class uses the variant-1 clip.
                    if (king)
                    {
                        if (this.myClass >= 30 && this.myClass < 40)
                        {
                            Play(Action.DungYen_benNgoai_CoVukhi_loaivukhi11);
                        }
                        else
                        {
                            Play(Action.DungYen_benNgoai_CoVukhi_loaivukhi1);
                        }

                        return;
                    }

                    // When stopped, a swim zone shares the wing stay clips. There is no separate
                    // swim stay clip here, unlike the moving branch.
                    if ((!king && sudungwing___) || isSwimZone)
                    {
                        if (_sudungvukhi == 11)
                        {
                            Play(Action.DungYen_benNgoai_CoVukhi_cowing_loaivukhi11, 1, true);
                        }
                        else
                        {
                            Play(Action.DungYen_BenNgoai_anToan_VoiWing, 1, true);
                        }
                    }
                    else
                        if (_sudungvukhi == -1)
                        {
                            PlayWithString("bone283");
                            if (isrf)
                            {
                                PlayWithString("bone283");
                            }
                            else
                            {
                                Play(Action.NamGioi_DungYen_oNgoaiKhuVucAnToan_KhongCoVuKhi_KhongWing_khongGiCa, 1, true);
                            }
                        }
                        else
                            if (_rekiem)
                            {
                                PlayWithString("bone142");
                            }
                            else
                                if (_sudungvukhi == 1)
                                {
                                    if (_vukhihaitay)
                                    {
                                        Play(Action.dungyen_vukhi_haitay_loai1, 1, true);
                                    }
                                    else
                                    {
                                        Play(Action.DungYen_benNgoai_CoVukhi_loaivukhi1, 1, true);
                                    }
                                }
                                else
                                    if (_sudungvukhi == 3)
                                    {
                                        if (_vukhihaitay)
                                        {
                                            Play(Action.dungyen_vukhi_haitay_loai3, 1, true);
                                        }
                                        else
                                        {
                                            Play(Action.DungYen_benNgoai_CoVukhi_loaivukhi3, 1, true);
                                        }
                                    }
                                    else
                                        if (_sudungvukhi == 4)
                                        {
                                            if (_vukhihaitay)
                                            {
                                                Play(Action.dungyen_vukhi_haitay_loai4, 1, true);
                                            }
                                            else
                                            {
                                                Play(Action.DungYen_benNgoai_CoVukhi_loaivukhi4, 1, true);
                                            }
                                        }
                                        else
                                            if (_sudungvukhi == 10)
                                            {
                                                Play(Action.DungYen_benNgoai_CoVukhi_loaivukhi10, 1, true);
                                            }
                                            else
                                                if (_sudungvukhi == 11)
                                                {
                                                    Play(Action.DungYen_benNgoai_CoVukhi_loaivukhi11, 1, true);
                                                }
                }

            }
            // Reached only when no branch returned early.
            needReborn = false;
        }

        /// <summary>
        /// True only for the two swim Action values held in the state field.
        /// </summary>
        public bool isSwim
        {
            get { return state == Action.Swim || state == Action.SwimWithoutHands; }
        }

        /// <summary>
        /// Written by the map setter and again on each refresh from Config.isSwimMapBoi. The last
        /// writer wins.
        /// </summary>
        public bool isSwimZone
        {
            get;
            set;
        }

        /// <summary>
        /// Refreshes on every set, including when the value is unchanged.
        /// </summary>
        public int isSudungVukhi
        {
            get { return _sudungvukhi; }
            set
            {
                _sudungvukhi = value;
                capnhattrangthainhanvat();
            }

        }
        /// <summary>
        /// Acts only for _sudungvukhi 1 outside a safe zone while stopped and without wing, and
        /// plays the variant-1 stay clip. Every other case does nothing.
        /// </summary>
        private void stateCheckKing()
        {

            if (_sudungvukhi == 1)
            {

                if (_isSafe)
                {

                }
                else
                {
                    if (!_isMove)
                    {
                        if (sudungwing___)
                        {
                            return;
                        }
                        Play(Action.DungYen_benNgoai_CoVukhi_loaivukhi1);
                    }
                }

            }
        }



        /// <summary>
        /// Setting the location updates isSwimZone but does not refresh the clip. The next refresh
        /// replaces that value from Config.
        /// </summary>
        public Util.Map.Location map
        {
            get { return _map; }
            set
            {
                _map = value;

                isSwimZone = Util.Map.isSwimZone(value);
            }
        }

        /// <summary>
        /// Refreshes only on a real change, so repeated true or false assignments do not restart
        /// the clip.
        /// </summary>
        public bool isMove
        {
            get { return _isMove; }
            set
            {
                if (value != _isMove)
                {
                    _isMove = value;
                    capnhattrangthainhanvat();
                }
            }
        }
        /// <summary>
        /// Only a change from true to false refreshes. Turning attack on plays nothing here.
        /// </summary>
        public bool isAttack
        {
            get { return _isAttack; }
            set
            {
                if (value != _isAttack)
                {
                    _isAttack = value;
                    if (!_isAttack)
                    {
                        capnhattrangthainhanvat();
                    }

                }
            }
        }
        /// <summary>
        /// The change test uses the incoming value, and stageState 2 then forces false. Example: in
        /// stage 2, setting true while false stores false yet still refreshes, and a later true
        /// repeats this.
        /// </summary>
        public bool isSafe
        {
            get { return _isSafe; }
            set
            {
                if (value != _isSafe)
                {
                    _isSafe = value;
                    if (Config.stageState == 2)
                    {
                        _isSafe = false;
                    }
                    capnhattrangthainhanvat();
                }
            }
        }

        /// <summary>
        /// Maps generic actions by zone: Move becomes SwimWithoutHands when not safe in a swim
        /// zone, and Stay becomes StaySwim under the same condition. Every other action, and every
        /// action in a safe zone, comes back unchanged.
        /// </summary>
        public Action ApplyState(Action state)
        {
            switch (state)
            {
                case Action.Move:
                    if (isSafe)
                    {
                        state = Action.Move;
                    }
                    else
                    {
                        if (isSwimZone)
                        {
                            state = Action.SwimWithoutHands;
                        }
                    }
                    break;
                case Action.Stay:
                    if (isSwimZone && !isSafe)
                    {
                        state = Action.StaySwim;
                    }
                    break;
            }
            return state;
        }

        /// <summary>
        /// GetComponentsInChildren includes this GameObject itself. Indexing [0] throws when no
        /// PlayerDetail exists.
        /// </summary>
        public PlayerDetail getDetail()
        {
            return this.gameObject.GetComponentsInChildren<PlayerDetail>()[0];
        }

        /// <summary>
        /// SetState sends member names as strings through ToString. Each name must therefore match
        /// a clip name in PlayerDetail, and renaming a member changes the clip requested.
        /// </summary>
        public enum Action
        {
            Move, Stay, Swim, Run, StaySwim, SwimWithoutHands,
            sudungvukhi_antoan_namgioi, khongsudungvukhi_antoan_namgioi, sudungvukhi_khongantoan_namgioi,
            namgioi_dichuyen_khuvucantoan, namgioi_dichuyen_khuvuckoantoan_khongvukhi, nugioi_dichuyen_khuvuckoantoan_khongvukhi,
            namgioi_dichuyen_khuvuckotoancovukhi_loaivukhi1, nugioi_dichuyen_khuvucantoan, dichuyen_khongantoan_voiwing, DungYen_BenNgoai_anToan_VoiWing,
            DungYen_benNgoai_CoVukhi_loaivukhi1, DungYen_benNgoai_CoVukhi_loaivukhi3, DungYen_benNgoai_CoVukhi_loaivukhi10, DungYen_benNgoai_CoVukhi_loaivukhi11,
            dichuyen_khuvuckotoancovukhi_loaivukhi10, dichuyen_khuvuckotoancovukhi_loaivukhi11,dichuyen_khuvuckotoancovukhi_cowing_loaivukhi10,dichuyen_khuvuckotoancovukhi_cowing_loaivukhi11,
            NamGioi_DungYen_oNgoaiKhuVucAnToan_KhongCoVuKhi_KhongWing_khongGiCa,namgioi_dungyen_trongkhuantoan,
            DungYen_benNgoai_CoVukhi_cowing_loaivukhi11, DungYen_benNgoai_CoVukhi_cowing_loaivukhi10,
            dichuyen_chaynhanh_khuvuckotoancovukhi_loaivukhi11, dichuyen_chaynhanh_khuvuckotoancovukhi_loaivukhi10,dichuyen_chaynhanh_khuvuckotoancovukhi_loaivukhi1,dichuyen_chaynhanh_khuvuckotoancovukhi,
            dungyen_vukhi_haitay_loai1, dichuyen_vukhi_haytay_loai3, dungyen_vukhi_haitay_loai3, dichuyen_vukhi_haytay_loai1, dichuyen_chaynhanh_vukhi_haytay_loai1, dichuyen_chaynhanh_vukhi_haytay_loai3,dichuyen_chaynhanh_khuvuckotoancovukhi_loaivukhi3,namgioi_dichuyen_khuvuckotoancovukhi_loaivukhi3,nugioi_dungyen_trongkhuantoan,
            dungyen_vukhi_haitay_loai4,DungYen_benNgoai_CoVukhi_loaivukhi4,dichuyen_chaynhanh_vukhi_haytay_loai4,dichuyen_chaynhanh_khuvuckotoancovukhi_loaivukhi4,dichuyen_vukhi_haytay_loai4,namgioi_dichuyen_khuvuckotoancovukhi_loaivukhi4,
            boi_khongcobaotay, boi_cobaotay, darklord_dungyen_trongthanh_quatinh, darklord_dichuyen_trongthanh_quatinh,ishp,Die
        }

        #region Ham play

        /// <summary>
        /// In maps 30–39 "bone50" becomes "bone51". Unlike Play, moving does not replace the speed,
        /// and lastppp is not updated.
        /// </summary>
        public void PlayWithString(string ac, float speed = 1, bool stop = false)
        {

            if (Config.myMapId >= 30 && Config.myMapId < 40)
            {
                if (ac == "bone50")
                {
                    ac = "bone51";
                }
            }

            this.speedla = speed;

            PlayerDetail[] detail = this.gameObject.GetComponentsInChildren<PlayerDetail>();
            if (needReborn)
            {
                stop = false;
            }
            foreach (PlayerDetail d in detail)
            {
                d.Play(ac, speed, stop);
            }
        }

        /// <summary>
        /// Forwards the value to every PlayerDetail under this GameObject. The default is 5.
        /// </summary>
        public void SleepNow(int tisleep = 5)
        {
            PlayerDetail[] detail = this.gameObject.GetComponentsInChildren<PlayerDetail>();
            foreach (PlayerDetail d in detail)
            {
                d.SleepNow(tisleep);
            }
        }

        /// <summary>
        /// While moving, the caller's speed is always replaced by Config.speedKhiDiChuyen. stop
        /// defaults to false here, although SetState defaults it to true.
        /// </summary>
        public void Play(Action state, float speed = 1, bool stop = false)
        {
            if (isMove)
            {
                speed = Config.speedKhiDiChuyen;

            }
            speedla = speed;
            SetState(state, speed, stop);
        }

        /// <summary>
        /// Clearing isMove and isAttack can each trigger a refresh. Die is played last so it is the
        /// final clip sent.
        /// </summary>
        public void PlayDie()
        {
            isMove = false;
            dangtancong = false;
            isAttack = false;
            Play(Action.Die);
        }

        public void PlayMatMau()
        {
            Play(Action.ishp);
        }
        /// <summary>
        /// Unlike the other helpers, this uses GetComponent on this GameObject only, not its
        /// children. It indexes the animator's animation by clip name.
        /// </summary>
        public AnimationState getAnimation(string state)
        {
            PlayerDetail detail = this.gameObject.GetComponent<PlayerDetail>();
            return detail.animator.animation[state];
        }

        /// <summary>
        /// Sends the same clip, speed and stop to every PlayerDetail found, then records the name
        /// in lastppp.
        /// </summary>
        private void SetState(Action state, float speed = 1, bool stop = true)
        {
            PlayerDetail[] detail = this.gameObject.GetComponentsInChildren<PlayerDetail>();
            if (needReborn)
            {
                stop = false;
            }
            this.speedla = speed;
            foreach (PlayerDetail d in detail)
            {
                d.Play(state.ToString(), speed, stop);
            }
            lastppp = state.ToString();

        }

        #endregion

        /// <summary>
        /// Transform.Find with a bare name searches direct children only. Each named part that
        /// exists is activated, and missing ones are skipped.
        /// </summary>
        public void showme()
        {
            if (this.transform.Find("Helm") != null)
            {
                this.transform.Find("Helm").gameObject.SetActive(true);
            }

            if (this.transform.Find("Armor") != null)
            {
                this.transform.Find("Armor").gameObject.SetActive(true);
            }

            if (this.transform.Find("Glove") != null)
            {
                this.transform.Find("Glove").gameObject.SetActive(true);
            }

            if (this.transform.Find("Pant") != null)
            {
                this.transform.Find("Pant").gameObject.SetActive(true);
            }

            if (this.transform.Find("Boot") != null)
            {
                this.transform.Find("Boot").gameObject.SetActive(true);
            }

            if (this.transform.Find("Helm_item") != null)
            {
                this.transform.Find("Helm_item").gameObject.SetActive(true);
            }

            if (this.transform.Find("Armor_item") != null)
            {
                this.transform.Find("Armor_item").gameObject.SetActive(true);
            }

            if (this.transform.Find("Glove_item") != null)
            {
                this.transform.Find("Glove_item").gameObject.SetActive(true);
            }

            if (this.transform.Find("Pant_item") != null)
            {
                this.transform.Find("Pant_item").gameObject.SetActive(true);
            }

            if (this.transform.Find("Boot_item") != null)
            {
                this.transform.Find("Boot_item").gameObject.SetActive(true);
            }

        }

        /// <summary>
        /// Sets animator.speed on every PlayerDetail directly without replaying any clip, and logs
        /// the value with print.
        /// </summary>
        public void updateSpeed(float speed = 0.2f)
        {
            print("speed la:" + speed);
            this.speedla = speed;
            PlayerDetail[] detail = this.gameObject.GetComponentsInChildren<PlayerDetail>();
            foreach (PlayerDetail d in detail)
            {

                d.animator.speed = speed;

            }

        }

    }
}
